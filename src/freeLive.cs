/*
 * Runs a rewarded-video popup. On start it asks the server for a view limit and then for this
 * user's view count, and picks a mode: "nyawa" while views are under the limit, "tiket" after. The
 * mode sets which field and popup sprite show. PlayVideo reads the provider order from
 * emailManager.instance.splitt and invokes the first name as a method on this object. Each
 * provider method either plays a video or invokes the next name through cekPosisi and nextAds,
 * ending at NOADS. When UpdateData is called, it posts the reward for the current mode, reports
 * the click through adsClickManager and reopens the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Advertisements;

public class freeLive : MonoBehaviour {
	/// <summary>
	/// Each Awake overwrites this static field, so freeLive.instance is the most recently awakened
	/// component.
	/// </summary>
	public static freeLive instance;

	/// <summary>
	/// Rewards granted by this instance; ClosePopUp reloads homescene when it is above zero.
	/// </summary>
	private int count;
	/// <summary>
	/// Server view limit. It is 0 when the reply does not parse, and then getMyView skips the
	/// per-user request, so the mode stays empty.
	/// </summary>
	private int limitView;

	public GameObject button;
	public GameObject popup;
	public GameObject fieldNyawa;
	public GameObject fieldTiket;
	public GameObject sparks;
	public UnityEngine.UI.Text vidText;
	public ObscuredInt nyawa;
	public int nyawaCount;
	public int myView;
	public Sprite freeNyawa;
	public Sprite freeTiket;

	/// <summary>
	/// Holds "nyawa", "tiket" or empty. UpdateData and the popup text switch on it; when it is
	/// empty, UpdateData only hides the loading UI again.
	/// </summary>
	public string mode = string.Empty;

	/// <summary>
	/// Provider label set when a video starts; it is sent with the click report and mixed into its
	/// token.
	/// </summary>
	private string adsName = string.Empty;

	/// <summary>
	/// Provider method names copied from emailManager; cekPosisi reads indexes 0 to 3, so it needs
	/// at least four entries.
	/// </summary>
	private string[] splitt;

	private void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
		sparks.GetComponent<ParticleSystem>().Stop();
		popup.SetActive(false);
		button.SetActive(true);
		// The button is hidden here only when neither the Unity video placement nor the vmax flag
		// is ready; getMyView may still hide it later.
		if (!Advertisement.IsReady("video") && !mVservManager.vmaxReady) {
			button.SetActive(false);
		}
		StartCoroutine(getLimit());
	}

	/// <summary>
	/// Fetches the global limit and only then chains into getMyView, so the mode is decided after
	/// both replies.
	/// </summary>
	IEnumerator getLimit()
	{
		Debug.Log("try get limit");
		string myUrl = mGameManager.server + "get_vid_limit.php";
		WWW myWWW = new WWW(myUrl);
		yield return myWWW;

		string responseString = myWWW.text.ToString();
		try {
			// An empty or non-numeric reply throws and falls back to 0.
			limitView = int.Parse(responseString);
		} catch {
			limitView = 0;
		}

		StartCoroutine(getMyView());
	}

	IEnumerator getMyView(){
		Debug.Log("try get view");
		if (limitView > 0) {
			string myUrl = mGameManager.server + "get_user_vid.php";
			WWWForm form = new WWWForm();
			form.AddField("email", emailManager.mEmail);
			WWW myWWW = new WWW(myUrl, form);
			yield return myWWW;

			string responseString = myWWW.text.ToString();
		
			Debug.Log ("responseString " + responseString);

			try {
				myView = int.Parse (responseString);
			} catch {
				myView = 0;
			}

			// Example: with a limit of 5, a count of 3 gives nyawa mode, while a count of 5 gives
			// tiket mode.
			if (myView < limitView) {
				//show button nyawa
				mode = "nyawa";
				fieldNyawa.SetActive(true);
				fieldTiket.SetActive(false);
				popup.transform.FindChild("PopUp").GetComponent<UnityEngine.UI.Image>().sprite = freeNyawa;
			} else {
				// show button tiket
				mode = "tiket";
				fieldNyawa.SetActive(false);
				fieldTiket.SetActive(true);
				popup.transform.FindChild("PopUp").GetComponent<UnityEngine.UI.Image>().sprite = freeTiket;
			}
		}
		// Runs even when limitView is 0, hiding the button once the game-wide video count exceeds
		// its limit.
		if (mGameManager.instance.videoCount > mGameManager.instance.videoLimit) {
			button.SetActive(false);
		}
	}

	public void OpenPopUp(){
		// Stops the limit and view coroutines; if they had not finished, mode may still be empty
		// and the text is left as it was.
		StopAllCoroutines();
		Back.instance.popup = true;
		Back.instance.popupname = "videohome";
		chatManager.instance.chatActive = false;
		
		if(!soundBtn.mute) AudioManager.instance.SFX_Btn ();

		// Snapshot of the obscured lives value; nyawa mode shows it, and each reward adds one to
		// it.
		nyawaCount = (int) nyawa;
		
		dataManager.instance.DeactiveEffect();
		popup.SetActive(true);
		
		if (mode == "nyawa") {
			vidText.text = "" + nyawaCount;
		} else if (mode == "tiket") {
			vidText.text = "" + myView;
		}
	}
	
	/// <summary>
	/// Reopens the popup with sparks and the field animation. If no Unity video is ready it closes
	/// instead; when reached through UpdateData, count is already above zero, so closing reloads
	/// the home scene.
	/// </summary>
	public void OpenPopUpAgain(){
		StopAllCoroutines();
		if (!Advertisement.IsReady("video")) {
			ClosePopUp();
			return;
		}
		
		if(!soundBtn.mute) AudioManager.instance.SFX (AudioManager.instance.sfx_free);
		
		sparks.GetComponent<ParticleSystem>().Play();
		windowController.instance.Mask.SetActive(false);
		dataManager.instance.DeactiveEffect();
		popup.SetActive(true);
		
		if (mode == "nyawa") {
			vidText.text = "" + nyawaCount;
			fieldNyawa.GetComponent<Animation>().Play ();
		} else if (mode == "tiket") {
			vidText.text = "" + myView;
			fieldTiket.GetComponent<Animation>().Play ();
		}
	}

	public void PlayVideo() {
		windowController.instance.Mask.SetActive(true);
		popup.SetActive(false);
		if(!soundBtn.mute) AudioManager.instance.SFX_Btn ();
		splitt = emailManager.instance.splitt;
		// Invoke calls the method on this component named by the first provider entry, so entries
		// must match method names such as unityAds or vungle.
		Invoke(splitt[0],0);
	}

	public void unityAds() {
		int posisi = cekPosisi("unityAds");
		if (Advertisement.IsReady ("video")) {
			GameObject.Find("mUnityObj").GetComponent<mUnityAdsManager>().unityVideo();
			adsName = "unity";
		} else {
			Invoke (nextAds (posisi), 0);
		}
	}

	public void pokkt() {
		int posisi = cekPosisi("pokkt");
		if (Advertisement.IsReady ("video")) {
			GameObject.Find("mUnityObj").GetComponent<mUnityAdsManager>().unityVideo();
			adsName = "unity";
		} else {
			Invoke (nextAds (posisi), 0);
		}
	}

	public void vungle() {
		int posisi = cekPosisi("vungle");
		if (mVservManager.vmaxReady) {
			mVservManager.instance.playMVungleAD();
			// The shared ready flag is cleared right after playing, so a second request falls
			// through to the next provider while the flag stays false.
			mVservManager.vmaxReady = false;
			adsName = "vungle";
		} else {
			Invoke (nextAds (posisi), 0);
		}
	}

	public void adColony() {
		int posisi = cekPosisi("adColony");
		if (Advertisement.IsReady ("video")) {
			GameObject.Find("mUnityObj").GetComponent<mUnityAdsManager>().unityVideo();
			adsName = "unity";
		} else {
			Invoke (nextAds (posisi), 0);
		}
	}

	public void NOADS () {
		Debug.Log ("no ads");
	}

	/// <summary>
	/// Returns the last index among the first four where the name matches, or 0 if none match.
	/// Example: with the order {vungle, unityAds, pokkt, adColony}, unityAds gives 1.
	/// </summary>
	public int cekPosisi(string str) {
		int p=0;
		for (int i=0; i<4; i++) {
			if (str == splitt[i]) {
				p=i;
			}
		}
		return p;
	}

	/// <summary>
	/// Maps a position to the following provider name. With the order above, a failing unityAds at
	/// position 1 yields pokkt; position 3 or more yields NOADS, which ends the chain.
	/// </summary>
	public string nextAds(int flag) {
		if (flag >= 3)
			return "NOADS";
		else
			return splitt[flag + 1];
	}

	/// <summary>
	/// Counts the view locally and in mGameManager, shows the loading UI and starts the server
	/// update for the current mode. adsClickManager hides the loading UI later; with an empty mode
	/// it is hidden here at once.
	/// </summary>
	public void UpdateData () {
		count++;
		mGameManager.instance.videoCount++;
		AndroidNativeUtility.ShowPreloader("Please Wait", "Updating data to server");
		dataManager.instance.loadingWindow.SetActive(true);
		mAppsFlyerManager.instance.AfWatchVideo();
		if (mode == "nyawa") {
			StartCoroutine (TambahNyawaHome ());
		} else if (mode == "tiket") {
			StartCoroutine (TambahTiketHome ());
		} else {
			AndroidNativeUtility.HidePreloader();
			dataManager.instance.loadingWindow.SetActive(false);
		}
	}

	IEnumerator TambahNyawaHome()
	{
		print("TAMBAH NYAWA");
		string myUrl = mGameManager.server + "update_nyawa.php";
		// The secure field is the MD5 of the email followed by "1", the same amount sent as temp.
		ObscuredString secure = (ObscuredString) mHashManager.Md5Sum((string)emailManager.mEmail + "1");
		WWWForm myForm = new WWWForm();
		myForm.AddField("email", emailManager.mEmail);
		myForm.AddField("secure", secure);
		myForm.AddField("temp", 1);
		myForm.AddField ("view", 1);

		WWW myWWW = new WWW(myUrl, myForm);
		yield return myWWW;

		print("sukses nambah nyawa: "+myWWW.text);

		// The reply is only logged, and the counters advance whatever it says. The mode is then
		// rechecked: with a limit of 5, a count going from 4 to 5 switches to tiket.
		myView++;
		nyawaCount++;
		if (myView < limitView) {
			//show button nyawa
			mode = "nyawa";
			popup.transform.FindChild("PopUp").GetComponent<UnityEngine.UI.Image>().sprite = freeNyawa;
		} else {
			// show button tiket
			mode = "tiket";
			popup.transform.FindChild("PopUp").GetComponent<UnityEngine.UI.Image>().sprite = freeTiket;
		}
		addClick ();
	}

	IEnumerator TambahTiketHome()
	{
		print("TAMBAH TIKET");
		string myUrl = mGameManager.server + "update_tiket_nonton.php";
		// Same pattern as the lives request, with "10" hashed and sent as the tiket amount; the
		// mode stays tiket.
		ObscuredString secure = (ObscuredString) mHashManager.Md5Sum((string)emailManager.mEmail + "10");
		WWWForm myForm = new WWWForm();
		myForm.AddField("email", emailManager.mEmail);
		myForm.AddField("tiket", 10);
		myForm.AddField ("view", 1);
		myForm.AddField("secure", secure);
		
		WWW myWWW = new WWW(myUrl, myForm);
		yield return myWWW;

		myView++;
		// nyawaCount also advances here, although tiket mode displays myView.
		nyawaCount++;
		mode = "tiket";
		popup.transform.FindChild("PopUp").GetComponent<UnityEngine.UI.Image>().sprite = freeTiket;
		addClick ();
	}

	private void addClick () {
		StartCoroutine(adsClickManager());
	}

	/// <summary>
	/// Reports the watched video. Field and header names are MD5 hashes of fixed labels. The body
	/// carries the user code, the provider label and a secret hashed from the stored credentials.
	/// The token header is the MD5 of that secret, the time string and the provider label.
	/// </summary>
	IEnumerator adsClickManager()
	{
		ObscuredString myUrl = "http://agent.example/click.php?";
		ObscuredString mxcode = (ObscuredString) mHashManager.Md5Sum("x-code");
		ObscuredString mxads = (ObscuredString) mHashManager.Md5Sum("x-ads");
		ObscuredString mxsecret = (ObscuredString) mHashManager.Md5Sum("x-secret");
		ObscuredString msecret = (ObscuredString) mHashManager.Md5Sum((string) emailManager.mPass + (string) emailManager.mEmail + (string) emailManager.mCode + (string) emailManager.mUserID);

		// Whole seconds since the Unix epoch in UTC, truncated to int.
		int unixTimestamp = (int)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;
		string timeStr = unixTimestamp.ToString();

		ObscuredString mxtime = (ObscuredString) mHashManager.Md5Sum("x-time");
		ObscuredString mxtoken = (ObscuredString) mHashManager.Md5Sum("x-token");

		string mtoken = mHashManager.Md5Sum ((string) msecret + timeStr + adsName);

		Debug.Log (unixTimestamp);

		WWWForm myWWWForm = new WWWForm();
		myWWWForm.AddField((string) mxcode, (string) emailManager.mCode);
		myWWWForm.AddField((string) mxads, adsName);
		myWWWForm.AddField((string) mxsecret, msecret);

		Dictionary<string, string> mHeader = new Dictionary<string, string>();
		mHeader.Add ((string) mxtime, timeStr);
		mHeader.Add ((string) mxtoken, mtoken);
		
		WWW myWWW = new WWW(myUrl, myWWWForm.data, mHeader);
		yield return myWWW;

		// Hides the loading UI opened by UpdateData whatever the reply was, then reopens the
		// popup.
		AndroidNativeUtility.HidePreloader ();
		dataManager.instance.loadingWindow.SetActive(false);

		OpenPopUpAgain();
	}

	public void agenLinkClick () {
		if(!soundBtn.mute) AudioManager.instance.SFX_Btn ();

		// This hash covers user id, code, email and password in that order, unlike the order used
		// for the click secret.
		ObscuredString tok = (ObscuredString) mHashManager.Md5Sum((string) emailManager.mUserID + (string) emailManager.mCode + (string) emailManager.mEmail + (string) emailManager.mPass);
		ObscuredString url = (ObscuredString) ("https://agent.example/?aid=direct&code=" + (string)emailManager.mCode + "&secret=" + (string) tok);

		Application.OpenURL (url);
	}
	
	public void ClosePopUp(){
		if(!soundBtn.mute) AudioManager.instance.SFX_Btn ();
		
		Back.instance.popup = false;
		chatManager.instance.chatActive = true;
		
		// After any reward from this instance the home scene is reloaded; otherwise only the mask
		// and popup are hidden and effects restored.
		if (count > 0) {
			popup.SetActive(false);
			SceneManager.LoadScene("homescene");
		} else {
			windowController.instance.Mask.SetActive(false);
			popup.SetActive(false);
		
			dataManager.instance.ActiveEffect();
		}
	}
}
