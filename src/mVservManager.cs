/*
 * Keeps one ad manager alive across scenes: the first instance survives scene loads, and any later
 * copy destroys itself. It starts Vungle and tracks whether an ad can play. When an ad finishes it
 * counts the view in PlayerPrefs, updates the video mission and notifies the current scene's
 * screen. Reward callbacks post a life top-up to the server and then report the ad click with
 * hashed fields and a time-based token.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;

public class mVservManager : MonoBehaviour {
	public static bool vmaxReady = false;
	public static mVservManager instance;

	void Awake () {
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	void Start () {
		Vungle.init("YOUR_ANDROID_APP_ID","YOUR_IOS_APP_ID","YOUR_WINDOWS_APP_ID");
		initializeEventHandlers();
	}

	void initializeEventHandlers() {
		Vungle.onAdStartedEvent += () => {
		};

		// nonton_video counts finished ads across sessions, so a first view stores 1. Only
		// homescene, gameover and tepokanscene get a scene callback.
		Vungle.onAdFinishedEvent += ( args ) => {
			int nonton = 0;
			if(PlayerPrefs.HasKey("nonton_video")){
				nonton = PlayerPrefs.GetInt("nonton_video");
			}
			nonton += 1;
			PlayerPrefs.SetInt("nonton_video", nonton);
			PlayerPrefs.Save();

			mGameManager.instance.UpdateMission("video");
			if(SceneManager.GetActiveScene().name == "homescene"){
				freeLive.instance.UpdateData();
			} else if(SceneManager.GetActiveScene().name == "gameover"){
				videoGameOver.instance.Done();
			} else if(SceneManager.GetActiveScene().name == "tepokanscene"){
				TepokanManager.instance.CheckUserTepokan(mGameManager.instance.selectedItemTepokan);
			}
		};

		Vungle.adPlayableEvent += ( adPlayable ) => {
			vmaxReady = adPlayable;
		};

		Vungle.onLogEvent += ( log ) => {
		};
	}

	public void playMVungleAD () {
		Vungle.playAd(false, string.Empty, 6);
	}

	/// <summary>
	/// Both reward callbacks ignore their argument and pass the ad network's name on to the click
	/// report.
	/// </summary>
	public void getVungleVideoWatchedPercent (string watchedPercent) {
		tambahNyawa("vungle");
	}

	public void onAdColonyV4VCReward (string reward) {
		tambahNyawa("adcolony");
	}

	public void adViewDidCacheAd (string message){
		vmaxReady = true;
	}

	public void didFailedToCacheAd (string msg) {
	}

	void mAdCallback () {
	}

	public void onUpdateVirtualCurrency (string virtualCurrency) {
	}

	void tambahNyawa (string adsName) {
		StartCoroutine(goTambahNyawa(adsName));
	}

	IEnumerator goTambahNyawa (string adsName) {
		print("TAMBAH NYAWA");
		string myUrl = (string)mGameManager.server + "update_nyawa.php";
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mEmail+1);

		WWWForm myForm = new WWWForm();
		myForm.AddField("email", (string)emailManager.mEmail);
		myForm.AddField("secure", (string)secure);
		myForm.AddField("temp", 1);
		myForm.AddField("view", 1);

		WWW myWWW = new WWW(myUrl, myForm);
		yield return myWWW;
		print("sukses nambah nyawa: " + myWWW.text);

		// The click is reported whatever the top-up request returned.
		addClick(adsName);
	}

	void addClick (string adsName) {
		StartCoroutine(adsClickManager(adsName));
	}

	/// <summary>
	/// Field and header names are Md5Sum digests of fixed labels rather than plain text. The secret
	/// hashes password, email, code and user id together. The token combines that secret with the
	/// Unix time in seconds and the ad name.
	/// </summary>
	IEnumerator adsClickManager (string adsName) {
		ObscuredString myUrl = (ObscuredString)"https://ralratra.example/agent/click.php?";
		ObscuredString mxcode = (ObscuredString)mHashManager.Md5Sum("x-code");
		ObscuredString mxads = (ObscuredString)mHashManager.Md5Sum("x-ads");
		ObscuredString mxsecret = (ObscuredString)mHashManager.Md5Sum("x-secret");
		ObscuredString msecret = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mPass + (string)emailManager.mEmail + (string)emailManager.mCode + (string)emailManager.mUserID);

		int unixTimestamp = (int)(System.DateTime.UtcNow.Subtract (new System.DateTime(1970, 1, 1))).TotalSeconds;
		string timeStr = unixTimestamp.ToString();

		ObscuredString mxtime = (ObscuredString)mHashManager.Md5Sum("x-time");
		ObscuredString mxtoken = (ObscuredString)mHashManager.Md5Sum("x-token");
		string mtoken = mHashManager.Md5Sum((string)msecret + timeStr + adsName);

		Debug.Log(unixTimestamp);

		WWWForm myWWWForm = new WWWForm();
		myWWWForm.AddField((string)mxcode, (string)emailManager.mCode);
		myWWWForm.AddField((string)mxads, adsName);
		myWWWForm.AddField((string)mxsecret, (string)msecret);

		Dictionary<string, string> mHeader = new Dictionary <string, string>();
		mHeader.Add((string)mxtime, (string)timeStr);
		mHeader.Add((string)mxtoken, (string)mtoken);
		// Passing form data with headers makes this a POST request that carries the custom
		// headers.
		WWW myWWW = new WWW ((string)myUrl, myWWWForm.data, mHeader);

		yield return myWWW;
	}		
}
