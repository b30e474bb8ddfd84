/*
 * Runs email and password login for the login scene. Input fields fill email and password, then
 * loginbtnClick or autoLogin posts them to the server, and the reply leads to success, unverified
 * or failure handling. A successful login stores the credentials in PlayerPrefs with remember set
 * to 1, which lets togleBtn log in automatically next time; failures set remember back to 0. The
 * same object also sends verification emails and switches the form to an email-change field that
 * drives a change-of-email verification. Awake publishes the object as instance, and the buttons
 * also find it by the object name loginManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class loginManager : MonoBehaviour {
	public static loginManager instance;
	string email, emailChange, password;
	public GameObject loadingWindow, suksesWindow, gagalWindow, canvas, quit, EmailField, PassField, emailChangeField;
	public GameObject lupaPass, ingatSaya;
	int temp1, temp2, temp3;
	/// <summary>
	/// Blocks repeat presses while a login request is in flight. Start and gagalLogin set it back
	/// to true.
	/// </summary>
	bool canClick;
	public bool autologin;

	void Awake () {
		instance = this;
	}

	void Start () {
		temp1 = temp2 = temp3 = 0;
		canClick = true;
		email = password = string.Empty;
		emailManager.mEmail = string.Empty;
		emailChangeField.SetActive(false);
	}

	public void getEmail () {
		string em = EmailField.GetComponent <UnityEngine.UI.InputField>().text;
		if (em.Length > 0 && em [em.Length - 1] == ' ') {
			Debug.Log ("ada spasi");
			em = em.Substring (0, em.Length - 1);
		}

		email = em;
		temp1 = em.Length;
	}

	public void getPassword () {
		string pw = PassField.GetComponent <UnityEngine.UI.InputField>().text;
		password = pw;
	}

	public void getEmailChange () {
		string em = emailChangeField.GetComponent <UnityEngine.UI.InputField>().text;
		if (em.Length > 0 && em [em.Length - 1] == ' ') {
			Debug.Log ("ada sapasi");
			em = em.Substring (0, em.Length - 1);
		}

		emailChange = em;
	}

	public void loginbtnClick () {
		if (!canClick) {
			return;
		}

		canClick = false;
		Debug.Log ("email : " + email);
		canvas.SetActive (false);

		// Both fields must be non-empty. Otherwise the failure window shows a message and the
		// server is not contacted.
		if (email != null && password != null && email != string.Empty && password != string.Empty) {
			StartCoroutine (checkLogin (email, password));
		} else {
			gagalLogin("Email Atau \n Password Kosong");
		}
	}

	/// <summary>
	/// Called by togleBtn with saved credentials. Unlike loginbtnClick it does not check canClick,
	/// and it rejects only null values, so empty strings still go to the server.
	/// </summary>
	public void autoLogin (string em, string pas) {
		autologin = true;
		Debug.Log ("email auto: " + em);
		canvas.SetActive (false);

		if (em != null && pas != null) {
			StartCoroutine (checkLogin (em, pas));
		} else {
			gagalLogin ("Error Code: \n 666");
		}
	}

	/// <summary>
	/// Reply mapping: "success#0" or "success#1" sets dailybonus to the digit and completes the
	/// login. "unverified", "not found" and "failed" each have their own path, and any other text
	/// shows a server connection failure.
	/// </summary>
	IEnumerator checkLogin (string mail, string pas) {
		print ("autologin");
		loadingWindow.SetActive (true);
		string mUrl = (string)mGameManager.server + "login3.php";

		WWWForm form = new WWWForm();
		form.AddField("email", mail);
		form.AddField("password", pas);

		WWW myWWW = new WWW( mUrl, form );
		yield return myWWW;

		print ("error: " + myWWW.error);
		print ("login: " + myWWW.text);

		if (myWWW.text == "success#0" || myWWW.text == "success#1") {
			string[] split = myWWW.text.Split('#');
			mGameManager.instance.dailybonus = split [1];
			suksesLogin (mail, pas);
		} else if (myWWW.text == "unverified") {
			belumVerifikasi (mail);
		} else if (myWWW.text == "not found") {
			gagalLogin ("Email Belum \n Terdaftar!");
		} else if (myWWW.text == "failed") {
			gagalLogin ("Email Atau \n Password Tidak \n Ditemukan!");
		} else {
			gagalLogin ("Gagal Terhubung \n Ke Server!");
		}
	}

	/// <summary>
	/// Saves the credentials for the next start's auto-login. An auto-login goes straight to
	/// eventscene, and a manual one shows suksesWindow.
	/// </summary>
	void suksesLogin (string s, string p) {
		print ("sukses login");
		PlayerPrefs.SetInt ("remember", 1);
		PlayerPrefs.SetString ("userMail", s);
		PlayerPrefs.SetString ("userPass", p);
		emailManager.mEmail = s;

		if (!autologin) {
			loadingWindow.SetActive(false);
			canvas.SetActive (false);
			suksesWindow.SetActive(true);
		} else {
			SceneManager.LoadScene("eventscene");
		}
	}

	/// <summary>
	/// Enables the login button again and writes status into the GUIText on the gagalWindow child
	/// named text.
	/// </summary>
	void gagalLogin (string status) {
		canClick = true;
		loadingWindow.SetActive(false);
		canvas.SetActive (false);
		PlayerPrefs.SetInt ("remember", 0);
		gagalWindow.SetActive (true);
		gagalWindow.transform.FindChild ("text").GetComponent<GUIText> ().text = status;
	}

	/// <summary>
	/// Keeps the address in email, where sendVerif and resendVerif read it. This path does not set
	/// canClick back to true.
	/// </summary>
	void belumVerifikasi (string s) {
		loadingWindow.SetActive (false);
		Debug.Log ("belum verifikasi");
		PlayerPrefs.SetInt ("remember", 0);
		canvas.SetActive (false);
		email = s;
	}

	public void sendVerif () {
		Debug.Log ("mulai verifikasi");
		StartCoroutine (sendEmailVerifikasi (email));
	}

	IEnumerator sendEmailVerifikasi (string email) {
		loadingWindow.SetActive (true);

		string mUrl = (string)mGameManager.server + "email_verification_send.php";

		WWWForm form = new WWWForm();
		form.AddField("email", email);

		WWW myWWW = new WWW( mUrl, form );
		yield return myWWW;

		if (myWWW.text == "success") {
			suksesVerifikasi ();
		} else {
			gagalVerifikasi ();
		}
	}

	void suksesVerifikasi () {
		loadingWindow.SetActive (false);
		Debug.Log ("email verifikasi terkirim");
	}

	void gagalVerifikasi () {
		loadingWindow.SetActive (false);
		Debug.Log ("gagal verifikasi");
		canvas.SetActive (false);
		gagalWindow.SetActive (true);
	}

	/// <summary>
	/// Hides the login inputs and shows the field that getEmailChange reads for resendVerif.
	/// </summary>
	public void changeEmail () {
		canvas.SetActive (true);
		EmailField.SetActive(false);
		PassField.SetActive(false);
		ingatSaya.SetActive (false);
		lupaPass.SetActive (false);
		emailChangeField.SetActive (true);
	}

	public void resendVerif () {
		Debug.Log ("mulai resend verif");
		StartCoroutine (resendEmailVerif ());
	}

	/// <summary>
	/// Sends the old address from the unverified login together with the new one. Either result
	/// hides the change field.
	/// </summary>
	IEnumerator resendEmailVerif () {
		loadingWindow.SetActive (true);
		string mUrl = (string)mGameManager.server + "email_change_verification_send.php";

		WWWForm form = new WWWForm();
		form.AddField ("email", email);
		form.AddField ("email_change", emailChange);

		WWW myWWW = new WWW( mUrl, form );
		yield return myWWW;

		if (myWWW.text == "success") {
			suksesReverif ();
		} else {
			gagalReverif ();
		}
	}

	void suksesReverif () {
		Debug.Log ("sukses reverif");
		loadingWindow.SetActive (false);
		canvas.SetActive(false);
		emailChangeField.SetActive (false);
	}

	void gagalReverif () {
		Debug.Log ("gagal reverif");
		loadingWindow.SetActive (false);
		canvas.SetActive(false);
		emailChangeField.SetActive(false);
		gagalWindow.SetActive(true);
	}

	/// <summary>
	/// num 1 quits the application and num 0 closes the quit dialog. Any other value only plays the
	/// sound.
	/// </summary>
	public void TapQuit (int num) {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}

		if (num == 1) {
			Application.Quit ();
		} else if (num == 0) {
			quit.SetActive (false);
		}
	}

	public void Privacy () {
		Application.OpenURL ("https://ralratra.example/privacy.html");
	}
}
