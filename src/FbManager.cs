/*
 * Runs Facebook sign-in for the login scene. It starts the SDK and reuses an existing session or
 * opens a login, then reads the user's first name, id and email from the Graph API. It then
 * registers that user on the game server, fetches the profile picture URL and asks the server to
 * log the account in. Each step starts from the callback or coroutine of the one before, and the
 * id and email pass between steps through emailManager. A failure at any step hides the loading
 * window and canvas and shows gagalWindow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Facebook.MiniJSON;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class FbManager : MonoBehaviour {

	private string lastResponse;
	private string fbId;
	private string fbname;
	private string fbemail;

	public GameObject loadingWindow;
	public GameObject gagalWindow;
	public GameObject suksesWindow;
	public GameObject canvas;
	public Text tesID, tesEmail;

	/// <summary>
	/// Set when the SDK already had a logged-in session at start. A later successful server login
	/// then loads eventscene directly instead of showing suksesWindow.
	/// </summary>
	public bool autologin;

	void Start () {
		if (!FB.IsInitialized) {
			FB.Init (InitCallback, OnHideUnity, null);
		} else {
			InitCallback ();
		}
	}

	/// <summary>
	/// A saved session goes straight to fetching profile data. With no session, or if init failed,
	/// control passes to togleBtn, which either logs in with stored email credentials or shows the
	/// login canvas.
	/// </summary>
	void InitCallback () {
		if (FB.IsInitialized) {
			FB.ActivateApp ();
			if (FB.IsLoggedIn) {
				SetInitialiazion ();
				autologin = true;
			} else {
				togleBtn.instance.StartCheckToggle ();
			}
		} else {
			togleBtn.instance.StartCheckToggle ();
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}

	/// <summary>
	/// Stops the game clock while the Facebook UI covers the game and restarts it when the game is
	/// shown again.
	/// </summary>
	void OnHideUnity (bool isGameShown) {
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// Logging out first forces a fresh login dialog even when a session exists. This path never
	/// sets autologin.
	/// </summary>
	public void goLogin () {
		FB.LogOut (); FacebookLogin ();
	}

	void SetInitialiazion () {
		Debug.Log ("The Facebook Initialization has completed");
		if (FB.IsLoggedIn) {
			Debug.Log ("User is logged in");
			FB.API ("/me?fields=first_name,email", HttpMethod.GET, userFBDetailCallback, new Dictionary<string, string> ());
		} else {
			FacebookLogin ();
		}
	}

	void FacebookLogin () {
		List<string> permission = new List<string> ();
		permission.Add ("email, public_profile, user_friends, publish_actions");
		FB.LogInWithReadPermissions (permission, AuthCallback);
	}

	/// <summary>
	/// On success it shows the loading window and requests the same profile fields as
	/// SetInitialiazion. The token's user id and permissions are only logged.
	/// </summary>
	void AuthCallback (ILoginResult result) {
		if (FB.IsLoggedIn) {
			FB.ActivateApp ();
			loadingWindow.SetActive (true);
			canvas.SetActive (false);

			Debug.Log ("Facebook login has worked");
			var aToken = AccessToken.CurrentAccessToken;
			Debug.Log (aToken.UserId);
			foreach (string perm in aToken.Permissions) {
				Debug.Log ("perm: " + perm);
			}

			FB.API ("/me?fields=first_name,email", HttpMethod.GET, userFBDetailCallback, new Dictionary<string, string> ());
		} else {
			Debug.Log ("Facebook login has failed");
			loadingWindow.SetActive (false);
			canvas.SetActive (false);
			gagalWindow.SetActive (true);
		}
	}

	/// <summary>
	/// A Graph error or a lost session shows the failure window. Otherwise the raw JSON is parsed
	/// for first_name and id, and only a present email is stored before registration starts.
	/// </summary>
	void userFBDetailCallback (IGraphResult result) {
		if (result.Error != null) {
			lastResponse = "Error Response:\n" + result.Error;
			loadingWindow.SetActive (false);
			canvas.SetActive (false);
			gagalWindow.SetActive (true);
		} else if (!Facebook.Unity.FB.IsLoggedIn) {
			lastResponse = "Login cancelled by Player";
			loadingWindow.SetActive (false);
			canvas.SetActive (false);
			gagalWindow.SetActive (true);
		} else {
			Debug.Log ("success get user information: " + result.RawResult);
			IDictionary dictionary = Json.Deserialize (result.RawResult) as IDictionary;
			fbname = dictionary["first_name"].ToString ();
			fbId = dictionary["id"].ToString ();

			if (dictionary["email"] != null) {
				fbemail = dictionary["email"].ToString ();
				emailManager.mEmail = fbemail;
				emailManager.instance.mFbID = fbId;
				StartCoroutine (successLoginFB ());
			} else {
				print ("EMAIL MISSING");
				loadingWindow.SetActive (false);
				canvas.SetActive (false);
				gagalWindow.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Registers with a fixed phone value and a random 32-hex-digit password made from a GUID in N
	/// format. Either reply goes on to the picture request: "success" asks for the default size,
	/// and any other reply asks for the large size.
	/// </summary>
	IEnumerator successLoginFB () {
		print("to server");
		string mUrl = (string)mGameManager.server + "register.php";
		WWWForm form = new WWWForm();
		form.AddField("fb_id", emailManager.instance.mFbID);
		form.AddField("nama", fbname);
		form.AddField("phone", "0800");
		form.AddField("email", emailManager.mEmail);
		form.AddField("password", System.Guid.NewGuid().ToString("N"));

		WWW myWWW = new WWW( mUrl, form );
		yield return myWWW;
		if (myWWW.text == "success") {
			Debug.Log ("register to ralratra sukses");
			FB.API ("/me/picture?redirect=false", HttpMethod.GET, ProfilePhotoCallback);
		} else {
			Debug.Log ("sudah pernah keregis di ralratra");
			FB.API ("/me/picture?redirect=false&type=large", HttpMethod.GET, ProfilePhotoCallback);
		}
	}

	/// <summary>
	/// With redirect=false the reply carries the picture URL under data.url. That URL is stored in
	/// emailManager before the server login begins.
	/// </summary>
	void ProfilePhotoCallback (IGraphResult result) {
		if (string.IsNullOrEmpty (result.Error) && !result.Cancelled) {
			IDictionary dict = result.ResultDictionary["data"] as IDictionary;
			string url = dict["url"] as string;
			emailManager.instance.mFbAvatar = url;

			verifEmailFB ();
		} else {
			loadingWindow.SetActive (false);
			canvas.SetActive (false);
			gagalWindow.SetActive (true);
		}
	}

	public void verifEmailFB () {
		StartCoroutine (verifikasiEmailFB());
	}

	IEnumerator verifikasiEmailFB () {
		Debug.Log("mulai verifikasi email");
		string myUrl = (string)mGameManager.server + "login_facebook3.php";

		WWWForm form = new WWWForm();
		form.AddField("fb_id", emailManager.instance.mFbID);
		form.AddField("email", emailManager.mEmail);
		form.AddField("nama", fbname);

		WWW myWWW = new WWW( myUrl, form );
		yield return myWWW;
		Debug.Log (string.Empty + myWWW.text);

		// For example, "success#1" splits into ["success","1"], so dailybonus becomes "1".
		if (myWWW.text == "success#0" || myWWW.text == "success#1") {			
			string[] split = myWWW.text.Split('#');
			mGameManager.instance.dailybonus = split [1];

			if (!autologin) {
				canvas.SetActive (false);
				loadingWindow.SetActive (false);
				suksesWindow.SetActive (true);
			} else {
				canvas.SetActive (false);
				SceneManager.LoadScene ("eventscene");
			}
		} else {
			// Any other reply clears the shared email and id, so the failed Facebook login leaves
			// nothing behind for later screens.
			emailManager.mEmail = string.Empty;
			emailManager.instance.mFbID = string.Empty;
			canvas.SetActive (false);
			loadingWindow.SetActive (false);
			gagalWindow.SetActive (true);
		}
	}
}
