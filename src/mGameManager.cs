/*
 * Keeps one persistent manager object that holds game-wide static flags and timers plus
 * per-instance mission, partner, promo and shop state, and talks to a web API whose base address
 * is set in Awake. Awake sets the static instance, keeps the object alive across scene loads, and
 * normalizes the tutorial and level keys in PlayerPrefs. Most public methods start a coroutine
 * that sends a form or query string and waits for the reply. Some coroutines then set flags, hide
 * a native preloader or load another scene. Update runs two timers that restart periodic
 * coroutines, one of which retries pending orders kept in PlayerPrefs under keys prefixed with the
 * user id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public class mGameManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so anything reading it before the first Awake sees null; the coroutines
	/// below also write per-instance flags through it.
	/// </summary>
	public static mGameManager instance;
	public static string gameVersion;
	public static bool firstBoot; 
	public static bool canStartGame;
	public static string EventText;
	public static string ShopText;
	public static int gameCount;
	public static int gameNumber;
	public static int lvlnum;
	public static int iklanNum;

	public Sprite[] loadingSpr; 

	public static ObscuredBool canPlusNyawa;
	public static ObscuredBool waktuSakti;
	public static ObscuredBool topiSakti;
	public static ObscuredBool replayBonus;
	public static ObscuredBool kacamataSakti;
	public static ObscuredBool bajuSakti;
	public static ObscuredBool pacarSakti;
	public static ObscuredBool tepokSakti;
	public static ObscuredBool tepokKilat;
	public static ObscuredBool hartaSakti;

	public static ObscuredFloat sisaWaktuSakti;
	public static ObscuredFloat sisaTopiSakti;
	public static ObscuredFloat sisaKacamataSakti;
	public static ObscuredFloat sisaBajuSakti;
	public static ObscuredFloat sisaPacarSakti;
	public static ObscuredFloat sisaTepokSakti;
	public static ObscuredFloat qtyTepokSakti;
	public static ObscuredFloat sisaTepokKilat;
	public static ObscuredFloat qtyTepokKilat;

	public ObscuredInt pacarTiket = 0;
	public static ObscuredInt agenStatus;

	public class AgenRegister {
		public const int NONE = 0;
	}
	public static ObscuredInt finalScore;
	public static ObscuredInt timerCount;
	public static ObscuredInt ktp;

	//MISSION
	public int tempTimerCount;
	public int tempTimeSec;
	public string mission1;
	public string mission2;
	public string mission3;
	public int missionCount1;
	public int missionCount2;
	public int missionCount3;

	public bool eventTepokan;
	public bool missionComplete;
	public bool missionAvailable;

	//JOINT PARTNER
	public bool userJoin;
	public int checkInstalledPartner;
	public int flowMission;
	public string partnerName;
	public string partnerPackage;
	public string partnerImage;
	public string partnerUrl;
	public string partnerOpen;
	public string partnerRegister;
	public string partnerFacebook;
	public string partnerInstagram;
	public Texture partnerPopUpTexture;
	public bool partnerMission;
	public bool partnerFlowMission;

	public int homeVisit;
	public int videoCount;
	public int videoLimit = 100;
	public int dataDownload = 5;

	public int tempScore;
	public int tempCoin;
		
	public bool userRating;

	public int delayBonusNotif;

	//PACAR
	public int checkInstalledApps;

	public int hikePos;

	//BETTER DEAL
	public bool fromPaket;
	public bool fromPaketSakti;
	public bool fromDiskon1;
	public bool fromDiskon2;
	public bool fromDiskon3;
	public bool fromDiskon4;
	public bool fromBanner;
	public bool fromMission;
	public bool fromFlowPartner;
	
	public bool fromTepok;
	public bool fromTuker;
	public bool fromPemenang;
	public bool fromInvite;
	public bool fromTopApps;

	public bool buyNyawa;
	public bool buyKoin;
	public bool buyKacamata;

	public bool diskon;
	public bool googleOnly;
	public bool paket;

	/// <summary>
	/// Grows by timeUpdatePacar per second in Update and restarts UpdatePacar each time it passes
	/// 60, so a rate of 1 posts about once a minute and a rate of 0 never posts.
	/// </summary>
	float timePacar;
	public float timeUpdatePacar;
	/// <summary>
	/// Works like timePacar, but Update zeroes timeUpdateOrder whenever the timer fires, so
	/// CheckOrder repeats only if it sets the rate back to 1 itself.
	/// </summary>
	float timeOrder ;
	public float timeUpdateOrder;

	public string dailybonus;

	//GAME
	public bool misiBeliApaAja;
	public bool misiPartnerWeb;
	public bool tepokSaktiGratis;
	public bool tepokKilatGratis;
	public int selectedItemTepokan;

	public bool pilihGame;
	public int promoSpecialPrice;
	public Texture promoSpecialBtn;
	public Texture promoSpecialBox;
	public Texture promoSpecialBuy;

	public Texture promoLimitBtn;
	public string beli = string.Empty;
	public string partnerWeb = string.Empty;
	public string promoSpecialName = string.Empty;
	public bool promoLimit;
	public int promoLimitNum;
	public int promoLimitCount;
	public Texture[] promoLimitBox = new Texture[3];
	public Texture[] promoLimitBuy = new Texture[3];

	public int selectedPromoSaktiPrice;
	public Texture[] bannerHome = new Texture[0];
	public Texture[] bannerSlide = new Texture[0];
	public List<Texture> promoSaktiBox = new List<Texture>();
	public List<Texture> promoSaktiBuy = new List<Texture>();
	public List<string> promoSaktiName = new List<string>();
	public List<int> promoSaktiPrice = new List<int>();
	public string selectedPromoSaktiName = string.Empty;
	public string[] nameApps = new string[0];
	public string[] urlIcon = new string[0];
	public string[] ads = new string[0];
	public string[] packageApps = new string[0];
	public string[] cpi = new string[0];
	public string[] code = new string[0];
	public string[] active = new string[0];
	public string[] clickSlide = new string[5];
	public string clickid = string.Empty;

	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad (this);
		// Static and set only here, so every URL built below depends on this Awake having run
		// first.
		server = "https://www.gameserver.example/webserv/api/";
		gameCount = 9;
		checkInstalledApps = 0;
		firstBoot = true;

		topiSakti = false;
		replayBonus = false;
		missionComplete = false;
		missionAvailable = false;
		userJoin = false;

		diskon = false;
		googleOnly = false;
		paket = false;
		pilihGame = false;

		// When the "tutorial" key exists, tutorial_flow is forced to 40; the check below then
		// sends any positive stored value to 40 as well (stored 12 becomes 40), while a missing
		// key starts at 0.
		if (PlayerPrefs.HasKey("tutorial")) {
			PlayerPrefs.SetInt ("tutorial_flow", 40);
		}
		if (!PlayerPrefs.HasKey ("tutorial_flow")) {
			PlayerPrefs.SetInt ("tutorial_flow", 0);
		} else {
			if (PlayerPrefs.GetInt ("tutorial_flow") > 0) {
				PlayerPrefs.SetInt ("tutorial_flow", 40);
			}
		}
		// Any positive tutorial_shop value becomes 3 on every launch, and a missing key starts at
		// 0.
		if (!PlayerPrefs.HasKey ("tutorial_shop")) {
			PlayerPrefs.SetInt ("tutorial_shop", 0);
		} else {
			if (PlayerPrefs.GetInt ("tutorial_shop") > 0) {
				PlayerPrefs.SetInt ("tutorial_shop", 3);
			}
		}
		if (!PlayerPrefs.HasKey ("user_level")) {
			PlayerPrefs.SetInt ("user_level", 1);
		}
	}

	/// <summary>
	/// Only the first slot whose name matches is counted, so if two slots hold the same string only
	/// the earlier one is incremented; "done" is checked on its own and sends code "0", so a slot
	/// literally named "done" triggers both requests.
	/// </summary>
	public void UpdateMission(string mission){
		if (mission == mission1) {
			missionCount1 = missionCount1+1;
			StartCoroutine (GoUpdateMission ("1"));
		} else if (mission == mission2) {
			missionCount2 = missionCount2+1;
			StartCoroutine (GoUpdateMission ("2"));
		} else if (mission == mission3) {
			missionCount3 = missionCount3+1;
			StartCoroutine (GoUpdateMission ("3"));
		}
		if (mission == "done") {
			StartCoroutine (GoUpdateMission ("0"));
		}
	}
	/// <summary>
	/// The secure field is the MD5 of the user id followed by the mission code, e.g. id 42 with
	/// mission "2" hashes "422".
	/// </summary>
	IEnumerator GoUpdateMission(string mission){

		string myUrl = server + "update_mission.php";

		//SECURE
		string secure = mHashManager.Md5Sum (emailManager.mUserID.ToString() + mission);
		WWWForm myForm = new WWWForm ();
		myForm.AddField ("id", emailManager.mUserID.ToString());
		myForm.AddField ("secure", secure);
		myForm.AddField ("mission", mission);

		WWW myWWW = new WWW (myUrl, myForm);
		yield return myWWW;

		// The reply is only printed; the steps below run whatever the server answered.
		print ("sukses update mission " + myWWW.text);
		// Code "0" moves to tepokanscene from homescene or missionscene with fromTepok set; from
		// homescene the canvases are re-enabled and the loading window is hidden first.
		if (mission == "0") {
			if (SceneManager.GetActiveScene().name == "homescene") {
				dataManager.instance.canvasRear.SetActive (true);
				dataManager.instance.canvasFront.SetActive (true);
				dataManager.instance.loadingWindow.SetActive (false);
				fromTepok = true;
				SceneManager.LoadScene ("tepokanscene");
			} else if (SceneManager.GetActiveScene().name == "missionscene"){
				AndroidNativeUtility.HidePreloader ();
				fromTepok = true;
				SceneManager.LoadScene ("tepokanscene");
			}
		}
		// The flag is cleared before UpdateFlow is called, so each partner flow step triggers one
		// update.
		if (fromFlowPartner == true) {
			fromFlowPartner = false;
			missionManager.instance.UpdateFlow();
		}
	}

	public void UpdateInstallPartner(int status) {
		StartCoroutine (UpdatePartner (status));
	}
	/// <summary>
	/// Posts the email, a device field, the install status and the current partnerName, and ignores
	/// the reply.
	/// </summary>
	IEnumerator UpdatePartner(int status) {
		string deviceId = "12345";

		string myUrl = server + "update_partner.php";
		WWWForm myForm = new WWWForm ();
		myForm.AddField ("email", emailManager.mEmail);
		myForm.AddField ("device", deviceId);
		myForm.AddField ("status", status);
		myForm.AddField ("partner", partnerName);

		WWW myWWW = new WWW (myUrl, myForm);
		yield return myWWW;
	}

	void Update(){
		timePacar += timeUpdatePacar * Time.deltaTime;

		if (timePacar > 60) {
			timePacar = 0;
			// The coroutine is stopped by name before it is restarted, so a slow request is cut
			// off rather than left running beside a second copy; this works because it was also
			// started by name.
			StopCoroutine ("UpdatePacar");
			StartCoroutine ("UpdatePacar");
		}

		timeOrder += timeUpdateOrder * Time.deltaTime;

		if (timeOrder > 60) {
			timeUpdateOrder = 0;
			timeOrder = 0;
			StopCoroutine ("CheckOrder");
			StartCoroutine ("CheckOrder");
		}
	}

	IEnumerator UpdatePacar(){
		string myUrl = server + "update_pacar.php";

		WWWForm myForm = new WWWForm ();
		myForm.AddField ("email", emailManager.mEmail);
		WWW myWWW = new WWW (myUrl, myForm);
		yield return myWWW;
	}
	//INAPP CA
	IEnumerator CheckOrder(){
		int temp = 0;

		int orderCount = PlayerPrefs.GetInt (emailManager.mUserID + "_orderCount", 0);
		if (orderCount > 0) {
			for (int i = 0; i < orderCount; i++) {
				if (PlayerPrefs.GetString (emailManager.mUserID + "_order_id_" + i) != "Null") {
					string myUrl = server + "check_order.php";

					WWWForm myForm = new WWWForm ();
					myForm.AddField ("userid", emailManager.mUserID);
					myForm.AddField ("orderid", PlayerPrefs.GetString (emailManager.mUserID + "_order_id_" + i));
					myForm.AddField ("nominal", PlayerPrefs.GetString (emailManager.mUserID + "_order_nominal_" + i));
					myForm.AddField ("order", PlayerPrefs.GetString (emailManager.mUserID + "_order_name_" + i));
					WWW myWWW = new WWW (myUrl, myForm);
					yield return myWWW;
					if (myWWW.error == null) {
						if (myWWW.text == "success") {
							PlayerPrefs.SetString (emailManager.mUserID + "_order_id_" + i, "Null");
						}
					} 
				} else {
					temp = temp + 1;
				}
			}
			if (temp < orderCount) {
				timeUpdateOrder = 1;
			}
		} 
	}

	public void goDownload(){
		StartCoroutine (startDownload());
	}

	/// <summary>
	/// Runs at most once per local day by comparing the stored date with today's short date in the
	/// current culture's format; the date is saved only after the PNG is written, so an interrupted
	/// download is retried on the next call.
	/// </summary>
	IEnumerator startDownload(){
		string date = PlayerPrefs.GetString ("loadbannertamplate", string.Empty);
		if (date != System.DateTime.Now.ToString ("d")) {
			print ("LOAD BANNER TEMPLATE");
			string myUrl = "http://gameserver.example/uploads/bannertemplate.png";

			WWW myWWW = new WWW (myUrl);
			yield return myWWW;

			byte[] dataToSave = myWWW.texture.EncodeToPNG ();
			string destination = Path.Combine (Application.persistentDataPath, "myTopBanner.png");
			File.WriteAllBytes (destination, dataToSave);
			Debug.Log (Application.persistentDataPath);

			PlayerPrefs.SetString ("loadbannertamplate", DateTime.Now.ToString ("d"));
		}
	}

	/// <summary>
	/// Obscured, static base address; each request appends a php name to it.
	/// </summary>
	public static ObscuredString server;

	public void UpdateTepokSakti() {
		StartCoroutine ("UpdateTepokSaktiGratis");
	}

	/// <summary>
	/// Shows the preloader, posts the email, then sets tepokSaktiGratis whatever the reply, and
	/// returns to homescene; it is started by name, so StopCoroutine with that name can cancel it.
	/// </summary>
	IEnumerator UpdateTepokSaktiGratis() {
		AndroidNativeUtility.ShowPreloader ("Update Tepok Sakti", "Tunggu sebentar ya...");
		string myUrl = server + "update_tepok_sakti_gratis.php";

		WWWForm myForm = new WWWForm ();
		myForm.AddField ("email", emailManager.mEmail);
		WWW myWWW = new WWW (myUrl, myForm);
		yield return myWWW;

		instance.tepokSaktiGratis = true;
		AndroidNativeUtility.HidePreloader ();
		SceneManager.LoadScene("homescene");
	}

	public void UpdateTepokKilat() {
		StartCoroutine ("UpdateTepokKilatGratis");
	}

	/// <summary>
	/// Same sequence as UpdateTepokSaktiGratis, but for the kilat endpoint and tepokKilatGratis.
	/// </summary>
	IEnumerator UpdateTepokKilatGratis() {
		AndroidNativeUtility.ShowPreloader ("Update Tepok Kilat", "Tunggu sebentar ya...");
		string myUrl = server + "update_tepok_kilat_gratis.php";

		WWWForm myForm = new WWWForm ();
		myForm.AddField ("email", emailManager.mEmail);
		WWW myWWW = new WWW (myUrl, myForm);
		yield return myWWW;

		instance.tepokKilatGratis = true;
		AndroidNativeUtility.HidePreloader ();
		SceneManager.LoadScene("homescene");
	}

	//PARTNER
	public void UpdatePartner1(string partner, string action) {
		StartCoroutine (AppsPartner1(partner, action));
	}
	IEnumerator AppsPartner1(string partner, string action) {
		// Spaces become underscores because the name goes straight into the query string; "A B" is
		// sent as partner=A_B.
		string partner2 = partner.Replace (" ","_");
		string myUrl = server + "update_apps_partner1.php?id="+emailManager.mUserID+"&partner="+partner2+"&action="+action;
		WWW myWWW = new WWW (myUrl);

		yield return myWWW;
	}

	//APPS
	public void UpdatePartner2(int id, string action, int reward) {
		StartCoroutine (AppsPartner2(id, action, reward));
	}
	/// <summary>
	/// id indexes both nameApps and packageApps, so it must be in range for both arrays. For "open"
	/// the preloader covers the request, and the app with that package is launched only after the
	/// reply arrives.
	/// </summary>
	IEnumerator AppsPartner2(int id, string action, int reward) {
		if (action == "open") {
			AndroidNativeUtility.ShowPreloader ("Please Wait", "Connecting to server...");
		}
		string apps2 = instance.nameApps [id].Replace (" ", "_");
		string myUrl = server+"update_apps_partner2_new.php?id="+emailManager.mUserID+"&apps="+apps2+"&action="+action+"&reward="+reward;

		WWW myWWW = new WWW (myUrl);

		yield return myWWW;
		if (action == "open") {
			AndroidNativeUtility.HidePreloader ();
			SA_Singleton<AndroidNativeUtility>.Instance.StartApplication (instance.packageApps [id]);
		}
	}

	/// <summary>
	/// Grants only for one specific gameVersion, and only while the kompensasi_ key for that
	/// version is absent; calling this twice before the reply arrives sends two requests.
	/// </summary>
	public void Kompensasi(){
		int kompensasi = 0;
		if (gameVersion == "4.2.5") {
			kompensasi = 1;
			if (!PlayerPrefs.HasKey("kompensasi_"+gameVersion)) {
				StartCoroutine (GetKompensasi (kompensasi));
			}
		}
	}
	/// <summary>
	/// The secure field hashes the email with a constant suffix, and the done key is stored after
	/// any reply, success or not.
	/// </summary>
	IEnumerator GetKompensasi(int kompensasi) {
			
		//SECURE
		string secure = mHashManager.Md5Sum (emailManager.mEmail + "YOUR_SECRET_SALT");

		//URL
		string myUrl = server + "kompensasi.php";

		WWWForm myForm = new WWWForm ();
		myForm.AddField ("email", emailManager.mEmail);
		myForm.AddField ("kompensasi", kompensasi);
		myForm.AddField ("secure", secure);

		WWW myWWW = new WWW (myUrl, myForm);
		yield return myWWW;

		PlayerPrefs.SetString("kompensasi_"+gameVersion, "done");
	}
}
