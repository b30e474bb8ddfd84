/*
 * Runs the mission screen: it loads server texts and balance values, fills three mission boxes
 * from mGameManager, then reconciles which offer apps are already installed before it starts
 * polling. An app install starts in Install and PostBack, which store the pending offer in
 * PlayerPrefs and set checkInstalledApps to 1. Update then polls the Android package list about
 * once a second until that package appears. When it does, InstallNotif awards the bonus and
 * UpdatePostBack reports it. Partner actions either arm a similar poll through
 * checkInstalledPartner or set partnerMission and flags that OnApplicationPause reports when the
 * player leaves for the opened URL. State is shared through the static instance,
 * mGameManager.instance and PlayerPrefs, and most flows end by calling SetMission to refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

public class missionManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it always points at the most recently loaded copy of this screen.
	/// </summary>
	public static missionManager instance;
	/// <summary>
	/// SetMission indexes exactly entries 0 to 2 and numbers them 1 to 3.
	/// </summary>
	public GameObject[] missionBox = new GameObject[3];
	public GameObject offerWall;
	public GameObject installBox;
	public GameObject partnerPopUp;
	public Sprite install;
	public Sprite open;
	/// <summary>
	/// Reset to 0 by SetMission; UpdateComplete treats 3 or more as the whole set done.
	/// </summary>
	public int tempComplete;
	/// <summary>
	/// Counts one-second polls that found nothing; at 10 the matching check flag is cleared and
	/// polling stops.
	/// </summary>
	public int checkCount1;
	public int checkCount2;
	/// <summary>
	/// Starts at 3, above the 1-second threshold, so the first app poll runs on the first eligible
	/// frame; the partner timer starts at 0 and waits a full second.
	/// </summary>
	float timeCheck = 3.0f;
	float timeCheck2 = 0.0f;
	/// <summary>
	/// Multiplies deltaTime: 0 freezes a timer while a detection is handled, 1 lets it run.
	/// </summary>
	float counted = 1f;
	float counted2 = 1f;

	public Text infoInstall;
	public Text pulsa;
	public int selectedOffer;
	public int selectedPulsa;
	public OfferBox selectedOfferBox;
	/// <summary>
	/// Filled from the server, or 13000 and 30 on failure; InstallNotif multiplies the offer's cpi
	/// by share percent and kurs.
	/// </summary>
	public int kurs = 0;
	public int share = 0;
	public float curPulsa = 0;
	public missionBox selectedMissionBox;
	public Sprite[] btnTab = new Sprite[4];
	public Image btnMisiGame;
	public Image btnMisiInstall;
	/// <summary>
	/// Package names already credited; Update skips crediting a pending package found here.
	/// </summary>
	public List<string> listInstalled = new List<string>();
	/// <summary>
	/// Comma-joined packages found on the device but missing from the server list, sent in one
	/// request.
	/// </summary>
	string alreadyInstalled = string.Empty;
	/// <summary>
	/// Gates both pollers in Update; false from SetMission until GetListInstalled finishes, so
	/// polling never runs against a stale list.
	/// </summary>
	bool checkingInstalled = false;
	string nomorHP;

	public string teksBeliTopi;
	public string teksBeliKacamata;
	public string teksBeliWaktu;
	public string teksBeliPacar;
	public string teksBeliPromo;
	public string teksBeliItem;
	public string teksBeliSenjata;

	public GameObject btnTepok;
	public bool partnerWeb = false;
	public bool partnerFB = false;
	public bool partnerIG = false;
	/// <summary>
	/// 0 = none, 1 = open, 2 = register, 3 = rate, 4 = like, 5 = follow; read by OnApplicationPause
	/// and sent by UpdateFlowPartner.
	/// </summary>
	int partnerMission = 0;

	void Awake () {
		instance = this;
		StopAllCoroutines ();
	}

	void Start(){
		// Stays visible through the whole load chain; GetListInstalled hides it.
		AndroidNativeUtility.ShowPreloader("Please Wait", "Loading data from server");

		// Default tab: the game-missions tab shows sprite 0 and is not clickable, and the install
		// tab shows sprite 3 and is clickable; OpenOfferWall and CloseOfferWall swap these.
		btnMisiGame.sprite = btnTab [0];
		btnMisiGame.gameObject.GetComponent<Button> ().enabled = false;
		btnMisiInstall.sprite = btnTab [3];
		btnMisiInstall.gameObject.GetComponent<Button> ().enabled = true;

		installBox.SetActive (false);

		btnTepok.SetActive (false);

		if (mGameManager.instance.partnerMission) {
			partnerPopUp.transform.FindChild ("Box").gameObject.GetComponent<RawImage> ().texture = mGameManager.instance.partnerPopUpTexture;
		}

		if (mGameManager.instance.missionComplete) {
			btnTepok.SetActive (true);
		}

		// Started by name so SetMission can stop it by the same name.
		StartCoroutine ("GetInfoInstall");
	}

	/// <summary>
	/// Three sequential requests, each with a fallback on error, so the chain always reaches
	/// SetMission.
	/// </summary>
	IEnumerator GetInfoInstall () {
		string url = string.Empty;
		url = mGameManager.server + "get_install_info.php";
		WWW www = new WWW (url);

		yield return www;

		if (www.error == null) {
			infoInstall.text = www.text;
		}

		url = mGameManager.server + "get_user_pulsa.php?userid=" + emailManager.mUserID;
		www = new WWW (url);

		yield return www;

		if (www.error == null) {
			// Expected body is "curPulsa,kurs,share", for example "5000,13000,30"; a field that
			// fails to parse becomes 0.
			string[] lines = www.text.Split (","[0]);

			float.TryParse (lines [0], out curPulsa);
			int.TryParse (lines [1], out kurs);
			int.TryParse (lines [2], out share);
		} else {
			// On error only the label is reset, and kurs and share get defaults so a later bonus
			// is never multiplied by 0.
			pulsa.text = "Rp 0";
			kurs = 13000;
			share = 30;
		}

		url = mGameManager.server + "get_teks_misi_beli.php";
		www = new WWW (url);

		yield return www;

		if (www.error == null) {
			// Seven '#'-separated texts in the fixed order topi, kacamata, waktu, pacar, promo,
			// item, senjata.
			string[] lines = www.text.Split ("#"[0]);

			teksBeliTopi = lines [0];
			teksBeliKacamata = lines [1];
			teksBeliWaktu = lines [2];
			teksBeliPacar = lines [3];
			teksBeliPromo = lines [4];
			teksBeliItem = lines [5];
			teksBeliSenjata = lines [6];
		} else {
			teksBeliTopi = "Beli Topi Sakti";
			teksBeliKacamata = "Beli Kacamata Sakti";
			teksBeliWaktu = "Beli Waktu Sakti";
			teksBeliPacar = "Beli Pacar Sakti";
			teksBeliPromo = "Beli Promo Sakti";
			teksBeliItem = "Beli 1 Sakti Apa Aja";
			teksBeliSenjata = "Siapin Senjata Loe Sebelum Tepokan";
		}

		SetMission ();
	}

	/// <summary>
	/// Called after any progress (post-back, partner detection, pause reports, flow update). It
	/// pushes the three current missions into their boxes and then reloads the installed list,
	/// which re-enables polling.
	/// </summary>
	public void SetMission(){
		checkingInstalled = false;
		tempComplete = 0;
		missionBox [0].GetComponent<missionBox> ().mission = mGameManager.instance.mission1;
		missionBox [1].GetComponent<missionBox> ().mission = mGameManager.instance.mission2;
		missionBox [2].GetComponent<missionBox> ().mission = mGameManager.instance.mission3;
		missionBox [0].GetComponent<missionBox> ().missionCount = 1;
		missionBox [1].GetComponent<missionBox> ().missionCount = 2;
		missionBox [2].GetComponent<missionBox> ().missionCount = 3;
		missionBox [0].GetComponent<missionBox> ().Set ();
		missionBox [1].GetComponent<missionBox> ().Set ();
		missionBox [2].GetComponent<missionBox> ().Set ();

		// Stops an initial load still in flight so it can't call SetMission a second time later.
		StopCoroutine ("GetInfoInstall");
		StartCoroutine ("GetListInstalled");
	}

	IEnumerator GetListInstalled(){
		WWW www = new WWW (mGameManager.server + "get_installed.php?userid=" + emailManager.mUserID);

		yield return www;

		// An empty reply keeps the previous list. The loop skips the last element because replies
		// end with a comma: "a,b," splits to a, b and "", and only a and b are added.
		if (www.text != string.Empty) {
			instance.listInstalled.Clear ();
			string[] inst = www.text.Split (","[0]);
			for (int i = 0; i < inst.Length - 1; i++) {
				instance.listInstalled.Add (inst [i]);
			}
		}

		alreadyInstalled = string.Empty;
		// Any offer package missing from the list but present on the device is added locally and
		// queued for reporting. Example: packageApps {a, b}, list {a}, b installed gives
		// alreadyInstalled "b".
		foreach (string package in mGameManager.instance.packageApps) {
			bool check = false;
			for (int i = 0; i < instance.listInstalled.Count; i++) {
				if (package == instance.listInstalled [i]) {
					check = true;
				}
			}

			if (check == false && checkPackageAppIsPresent (package)) {
				instance.listInstalled.Add (package);
				alreadyInstalled += package + ",";
			}
		}

		if (alreadyInstalled != string.Empty) {
			// Drops the trailing comma, so "b,c," becomes "b,c".
			alreadyInstalled = alreadyInstalled.Substring (0, alreadyInstalled.Length - 1);

			WWW www2 = new WWW (mGameManager.server + "check_installed.php?userid=" + emailManager.mUserID + "&package=" + alreadyInstalled);
			yield return www2;
		}

		AndroidNativeUtility.HidePreloader();

		// One-shot flags set by other screens; each is cleared and opens the offer wall directly,
		// the same as OpenOfferWall without the click sound.
		if (mGameManager.instance.fromBanner) {
			mGameManager.instance.fromBanner = false;

			btnMisiGame.sprite = btnTab [1];
			btnMisiGame.gameObject.GetComponent<Button> ().enabled = true;
			btnMisiInstall.sprite = btnTab [2];
			btnMisiInstall.gameObject.GetComponent<Button> ().enabled = false;

			offerWall.SetActive (true);
			offerWall.GetComponent<OfferWall> ().SetOfferWall ();
		} else if (mGameManager.instance.fromTopApps) {
			mGameManager.instance.fromTopApps = false;

			btnMisiGame.sprite = btnTab [1];
			btnMisiGame.gameObject.GetComponent<Button> ().enabled = true;
			btnMisiInstall.sprite = btnTab [2];
			btnMisiInstall.gameObject.GetComponent<Button> ().enabled = false;

			offerWall.SetActive (true);
			offerWall.GetComponent<OfferWall> ().SetOfferWall ();
		}

		// Polling starts only now, after the list reflects both server and device.
		checkingInstalled = true;
	}

	/// <summary>
	/// Two independent pollers share checkingInstalled: one for offer apps (checkInstalledApps ==
	/// 1), one for the partner app (checkInstalledPartner == 1).
	/// </summary>
	void Update(){
		if (checkingInstalled == true && mGameManager.instance.checkInstalledApps == 1) {
			timeCheck += counted * Time.deltaTime;

			if (timeCheck >= 1f) {
				timeCheck = 0f;

				bool mission = false;
				// Pre-check that passes if any active offer's package is installed, not
				// necessarily the pending one; the specific check follows.
				for (int i = 0; i < mGameManager.instance.packageApps.Length; i++) {
					if (mGameManager.instance.active [i] == "1" && checkPackageAppIsPresent (mGameManager.instance.packageApps [i])) {
						mission = true;
					}
				}

				if (mission) {
					mission = false;

					// Freezes the timer while the detection is handled.
					counted = 0f;

					// The pending package was saved in PlayerPrefs by PostBack, so detection
					// survives a scene reload.
					if (checkPackageAppIsPresent (PlayerPrefs.GetString ("missionPackageApps"))) {
						bool updateMission = true;

						foreach (string packageApps in listInstalled) {
							if (PlayerPrefs.GetString ("missionPackageApps") == packageApps) {
								updateMission = false;
							}
						} 

						if (updateMission) {
							// Restores selectedOffer from the pending package, since it may have
							// changed after a reload; if the package is not in packageApps (-1),
							// the current selection is kept.
							int pendingOffer = Array.IndexOf (mGameManager.instance.packageApps, PlayerPrefs.GetString ("missionPackageApps"));
							if (pendingOffer >= 0) selectedOffer = pendingOffer;
							mGameManager.instance.UpdateMission ("install");
							// Offers of type "other" or "appsflyer" are also reported to the
							// partner tracker.
							if (mGameManager.instance.ads [selectedOffer] == "other" || mGameManager.instance.ads [selectedOffer] == "appsflyer") {
								mGameManager.instance.UpdatePartner2 (selectedOffer, "install", 0);
							}
							InstallNotif (PlayerPrefs.GetString ("missionPackageApps"));
						}

						// Cleared in memory and in PlayerPrefs so polling doesn't resume after a
						// restart; UpdatePostBack then reports the install and clears the pending
						// keys.
						mGameManager.instance.checkInstalledApps = 0;
						PlayerPrefs.SetInt ("checkInstalledApps", 0);
						counted = 1f;

						StartCoroutine ("UpdatePostBack");
					} else {
						counted = 1f;

						checkCount1++;
					}
				} else {
					counted = 1f;

					checkCount1++;
				}
			}

			// After ten misses the check is abandoned; Install only runs while the flag is 0, so
			// the player can start again.
			if (checkCount1 >= 10) {
				checkCount1 = 0;
				counted = 1f;
				mGameManager.instance.checkInstalledApps = 0;
				PlayerPrefs.SetInt ("checkInstalledApps", 0);
			}
		}

		if (checkingInstalled == true && mGameManager.instance.checkInstalledPartner == 1) {
			timeCheck2 += counted2 * Time.deltaTime;

			if (timeCheck2 >= 1f) {
				timeCheck2 = 0f;

				// The timer stays frozen on success; the flag becomes 2, so this block is no
				// longer entered.
				counted2 = 0f;

				if (checkPackageAppIsPresent (mGameManager.instance.partnerPackage)) {
					// Writes into the box chosen earlier in OpenInstallPartner.
					selectedMissionBox.box [9].transform.FindChild ("Info").GetComponent<Text> ().text = "Klik Icon Apps Ini Untuk Mulai ->";

					mGameManager.instance.checkInstalledPartner = 2;
					PlayerPrefs.SetInt ("checkInstalledPartner", 2);

					mGameManager.instance.UpdateMission ("partner");
					mGameManager.instance.UpdateInstallPartner (1);

					// Stored in the current culture's short date format.
					PlayerPrefs.SetString ("datePartnerMission", System.DateTime.Now.ToString ("d"));

					SetMission ();
				} else {
					counted2 = 1f;
					checkCount2++;
				}
			}

			if (checkCount2 >= 10) {
				checkCount2 = 0;
				counted2 = 1f;

				mGameManager.instance.checkInstalledPartner = 0;
				PlayerPrefs.SetInt ("checkInstalledPartner", 0);
			}
		}
	}
		
    /// <summary>
    /// Reports the pending install with installed=1 using the click data PostBack saved, then
    /// clears all four pending keys and refreshes.
    /// </summary>
    IEnumerator UpdatePostBack(){
		AndroidNativeUtility.ShowPreloader("Please Wait", "Connecting to server");

		string myUrl = mGameManager.server + "update_install_apps.php?clickid=" + PlayerPrefs.GetString ("missionClickIdApps") + "&id=" + emailManager.mUserID + "&ads=" + PlayerPrefs.GetString ("missionAdsApps") + "&installed=1&code=" + PlayerPrefs.GetString ("missionCodeApps");
		WWW myWWW = new WWW(myUrl);

		yield return myWWW;

		PlayerPrefs.SetString ("missionPackageApps", string.Empty);
		PlayerPrefs.SetString ("missionAdsApps", string.Empty);
		PlayerPrefs.SetString ("missionClickIdApps", string.Empty);
		PlayerPrefs.SetString ("missionCodeApps", string.Empty);

		print("postback:" + myWWW.text);

		AndroidNativeUtility.HidePreloader();

		SetMission ();
	}

	/// <summary>
	/// Uses selectedOffer, so Update sets it before calling. cpi is parsed with the invariant
	/// culture: "0.5" with share 30 and kurs 13000 gives 0.5 * 0.3 * 13000 = 1950 tickets.
	/// </summary>
	public void InstallNotif(string installedApps){
		float cpi = 0;
		float.TryParse (mGameManager.instance.cpi [selectedOffer], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out cpi);
		float percentage = (share / 100.0f);
		cpi = cpi * percentage * kurs;

		var options = new Dictionary<string, object>();
		options["headings"] = new Dictionary<string, string>{{"en", "Bonus Misi Install"}};
		options["contents"] = new Dictionary<string, string>{{"en", "Selamat! Loe dapet bonus " + (int)cpi + " tiket & 5 nyawa dari Mr Rensaren. Jangan lupa buka lagi apps-nya!"}};
		string playerID = emailManager.oneSignalId;
		options["include_player_ids"] = new List<string>{playerID};

		//Scheduled delivery time
		options["delayed_option"] = "timezone";
		// The notification is delivered at this 24-hour local time of day, delayBonusNotif minutes
		// after now; both OneSignal callbacks ignore the result.
		string deliverTime = DateTime.Now.AddMinutes (mGameManager.instance.delayBonusNotif).ToString ("HH:mm");
		options["delivery_time_of_day"] = deliverTime;

		OneSignal.PostNotification(options,
			(Dictionary<string, object> responseSuccess) => {},
			(Dictionary<string, object> responseFailure) => {});

		// Keeps a per-user indexed log: the first award writes the _0 time and ticket keys and
		// sets the count to 1, the next writes _1, and so on.
		int installedCount = PlayerPrefs.GetInt (emailManager.mUserID + "_installed_apps", 0);
		PlayerPrefs.SetString(emailManager.mUserID + "_bonus_install_apps_" + installedCount, DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetInt (emailManager.mUserID + "_tiket_install_apps_" + installedCount, (int)cpi);

		installedCount += 1;

		PlayerPrefs.SetInt (emailManager.mUserID + "_installed_apps", installedCount);
	}

	/// <summary>
	/// Logs the counter, then runs the completion check.
	/// </summary>
	public void CekTemp(){
		print ("tempComplete: " + tempComplete);
		UpdateComplete ();
	}

	/// <summary>
	/// Sets missionComplete only once; the Tepok button appears only if the event is running.
	/// </summary>
	void UpdateComplete(){
		if (tempComplete >= 3) {
			if (!mGameManager.instance.missionComplete) {
				mGameManager.instance.missionComplete = true;
				if (mGameManager.instance.eventTepokan) {
					btnTepok.SetActive (true);
				}
			}
		}
	}

	public void Beli(string beli){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		// The chosen item is handed to the next scene through mGameManager.
		mGameManager.instance.beli = beli;

		SceneManager.LoadScene ("beliscene");
	}

	/// <summary>
	/// A joined player, or one who has not completed the missions, goes to the tepokan scene. A
	/// player who has completed the missions but not joined instead has the completion reported
	/// with "done". Without the event, the player always goes to the scene.
	/// </summary>
	public void Tepok(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		if (mGameManager.instance.eventTepokan) {
			if (mGameManager.instance.userJoin) {
				mGameManager.instance.fromTepok = true;

				SceneManager.LoadScene ("tepokanscene");
			} else if (mGameManager.instance.missionComplete) {
				AndroidNativeUtility.ShowPreloader("Please Wait", "Connecting to server");
				mGameManager.instance.UpdateMission ("done");
			} else {
				mGameManager.instance.fromTepok = true;

				SceneManager.LoadScene ("tepokanscene");
			}
		} else {
			mGameManager.instance.fromTepok = true;

			SceneManager.LoadScene ("tepokanscene");
		}
	}

	public void OpenOfferWall(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		btnMisiGame.sprite = btnTab [1];
		btnMisiGame.gameObject.GetComponent<Button> ().enabled = true;
		btnMisiInstall.sprite = btnTab [2];
		btnMisiInstall.gameObject.GetComponent<Button> ().enabled = false;

		offerWall.SetActive (true);
		offerWall.GetComponent<OfferWall> ().SetOfferWall ();
	}

	/// <summary>
	/// Stores the offer used by Install and PostBack.
	/// </summary>
	public void OpenInstallBox(int offer, OfferBox box){
		selectedOffer = offer;
		selectedOfferBox = box;

		installBox.SetActive (true);
	}

	public void OpenInstallPartner(missionBox misiBox){
		selectedMissionBox = misiBox;
		partnerPopUp.SetActive (true);

		if (checkPackageAppIsPresent (mGameManager.instance.partnerPackage) == false) {
			// Shows the install sprite if the partner app is missing, otherwise the open sprite.
			partnerPopUp.transform.FindChild ("Btn").gameObject.GetComponent<Image> ().sprite = install;
		} else {
			partnerPopUp.transform.FindChild ("Btn").gameObject.GetComponent<Image> ().sprite = open;
		}
	}

	public void CloseOfferWall(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		btnMisiGame.sprite = btnTab [0];
		btnMisiGame.gameObject.GetComponent<Button> ().enabled = false;
		btnMisiInstall.sprite = btnTab [3];
		btnMisiInstall.gameObject.GetComponent<Button> ().enabled = true;

		offerWall.SetActive (false);
	}

	public void CloseInstallBox(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		installBox.SetActive (false);
	}

	public void CloseInstallPartner(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		partnerPopUp.SetActive (false);
	}

	public void Install(){
		// Ignored while an install check is already pending.
		if (mGameManager.instance.checkInstalledApps == 0) {
			if (!soundBtn.mute)
			{
				AudioManager.instance.SFX_Btn();
			}

			// Timestamp uses day, unpadded month, year, 12-hour hour, minutes and seconds,
			// followed by the user id.
			string clickid = DateTime.Now.ToString ("ddMyyyhhmmss") + string.Empty + emailManager.mUserID;

			print ("clickid: " + clickid);

			mGameManager.instance.clickid = clickid;

			if (selectedMissionBox != null) {
				selectedMissionBox.box [1].transform.FindChild ("Info").GetComponent<Text> ().text = "Mengecek Sudah Instal / Belum";
			}

			installBox.SetActive (false);
			// Hides that offer's button so it can't start a second click.
			selectedOfferBox.button.SetActive (false);

			if (mGameManager.instance.ads [selectedOffer] == "other" || mGameManager.instance.ads [selectedOffer] == "appsflyer") {
				mGameManager.instance.UpdatePartner2 (selectedOffer, "click", 0);
			}

			StartCoroutine (PostBack (clickid));
		}
	}
	/// <summary>
	/// Reports the click with installed=0. Whatever the reply, it then saves the pending offer and
	/// arms polling before opening the install URL, so detection is ready when the player returns.
	/// </summary>
	IEnumerator PostBack(string clickid){
		AndroidNativeUtility.ShowPreloader("Please Wait", "Connecting to server");

		string myUrl = mGameManager.server + "update_install_apps.php?clickid=" + clickid + "&id=" + emailManager.mUserID + "&ads=" + mGameManager.instance.ads[selectedOffer] + "&installed=0&cpi=" + mGameManager.instance.cpi[selectedOffer] + "&code=" + mGameManager.instance.code[selectedOffer];
		WWW myWWW = new WWW(myUrl);

		yield return myWWW;

		print("postback:" + myWWW.text);

		PlayerPrefs.SetString ("missionPackageApps", mGameManager.instance.packageApps[selectedOffer]);
		PlayerPrefs.SetString ("missionAdsApps", mGameManager.instance.ads[selectedOffer]);
		PlayerPrefs.SetString ("missionClickIdApps", clickid);
		PlayerPrefs.SetString ("missionCodeApps", mGameManager.instance.code[selectedOffer]);

		mGameManager.instance.checkInstalledApps = 1;
		PlayerPrefs.SetInt ("checkInstalledApps", 1);

		AndroidNativeUtility.HidePreloader();

		Application.OpenURL (mGameManager.server + "install_apps.php?ads=" + mGameManager.instance.ads[selectedOffer] + "&package=" + mGameManager.instance.packageApps[selectedOffer] + "&clickid=" + clickid + "&id=" + emailManager.mUserID);
	}

	public void InstallPartner(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		// If the partner app is missing, the click is reported, the install page opens and the
		// partner poll is armed. If it is installed, the app opens with partnerMission 1, and
		// OnApplicationPause credits it.
		if (checkPackageAppIsPresent (mGameManager.instance.partnerPackage) == false) {
			string clickid = DateTime.Now.ToString ("ddMyyyhhmmss") + string.Empty + emailManager.mUserID;

			print ("clickid: " + clickid);

			mGameManager.instance.clickid = clickid;

			partnerPopUp.SetActive (false);

			mGameManager.instance.UpdatePartner1 (mGameManager.instance.partnerName, "click");

			Application.OpenURL (mGameManager.server + "install_apps.php?ads=partner&package=" + mGameManager.instance.partnerPackage + "&id=" + emailManager.mUserID);

			mGameManager.instance.checkInstalledPartner = 1;
			PlayerPrefs.SetInt ("checkInstalledPartner", 1);
		} else {
			partnerPopUp.SetActive (false);
			partnerMission = 1;

			mGameManager.instance.UpdatePartner1 (mGameManager.instance.partnerName, "open");

			Application.OpenURL (mGameManager.instance.partnerOpen);
		}
	}

	public void RegisterPartner(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		// Credited in OnApplicationPause when the opened URL sends the app to the background; the
		// same pattern holds for rate, like and follow.
		partnerMission = 2;
		print ("url: " + mGameManager.instance.partnerRegister);
		Application.OpenURL (mGameManager.instance.partnerRegister);
	}

	public void RatePartner(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		partnerMission = 3;
		Application.OpenURL (mGameManager.instance.partnerUrl);
	}

	public void LikePartner(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		partnerMission = 4;
		Application.OpenURL (mGameManager.instance.partnerFacebook);
	}

	public void FollowPartner(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		partnerMission = 5;
		Application.OpenURL (mGameManager.instance.partnerInstagram);
	}

	public void WebPartner(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		// One-shot flag that the next pause consumes.
		partnerWeb = true;
		Application.OpenURL (mGameManager.instance.partnerWeb);
	}

	public void FBPartner(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		partnerFB = true;
		Application.OpenURL (mGameManager.instance.partnerFacebook);
	}

	public void IGPartner(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		partnerIG = true;
		Application.OpenURL (mGameManager.instance.partnerInstagram);
	}

	/// <summary>
	/// Runs as the player leaves for an opened URL. partnerMission is reported but not reset here;
	/// UpdateFlowPartner resets it. Each action records its own date key plus the shared
	/// datePartnerMission.
	/// </summary>
	void OnApplicationPause(bool pause){
		if (partnerMission == 1 && pause) {
			mGameManager.instance.fromFlowPartner = true;
			mGameManager.instance.UpdateMission ("partner");

			PlayerPrefs.SetString ("datePartnerMission", System.DateTime.Now.ToString ("d"));
		} else if (partnerMission == 2 && pause) {
			mGameManager.instance.fromFlowPartner = true;
			mGameManager.instance.UpdateMission ("partnerRegister");

			PlayerPrefs.SetString ("dateRegisterPartnerMission", System.DateTime.Now.ToString ("d"));
			PlayerPrefs.SetString ("datePartnerMission", System.DateTime.Now.ToString ("d"));
		} else if (partnerMission == 3 && pause) {
			mGameManager.instance.fromFlowPartner = true;
			mGameManager.instance.UpdateMission ("partnerRate");

			PlayerPrefs.SetString ("dateRatePartnerMission", System.DateTime.Now.ToString ("d"));
			PlayerPrefs.SetString ("datePartnerMission", System.DateTime.Now.ToString ("d"));
		} else if (partnerMission == 4 && pause) {
			mGameManager.instance.fromFlowPartner = true;
			mGameManager.instance.UpdateMission ("partnerLike");

			PlayerPrefs.SetString ("dateLikePartnerMission", System.DateTime.Now.ToString ("d"));
			PlayerPrefs.SetString ("datePartnerMission", System.DateTime.Now.ToString ("d"));
		} else if (partnerMission == 5 && pause) {
			mGameManager.instance.fromFlowPartner = true;
			mGameManager.instance.UpdateMission ("partnerFollow");

			PlayerPrefs.SetString ("dateFollowPartnerMission", System.DateTime.Now.ToString ("d"));
			PlayerPrefs.SetString ("datePartnerMission", System.DateTime.Now.ToString ("d"));
		}

		if (partnerWeb && pause) {
			// Cleared before reporting, so a later pause does not credit it again.
			partnerWeb = false;
			mGameManager.instance.UpdateMission ("partnerWeb");
			SetMission ();
		}

		if (partnerFB && pause) {
			partnerFB = false;
			mGameManager.instance.UpdateMission ("likeFB");
			SetMission ();
		}

		if (partnerIG && pause) {
			partnerIG = false;
			mGameManager.instance.UpdateMission ("followIG");
			SetMission ();
		}
	}

	/// <summary>
	/// Public entry that sends the current partnerMission to the server.
	/// </summary>
	public void UpdateFlow(){
		StartCoroutine ("UpdateFlowPartner");
	}

	IEnumerator UpdateFlowPartner(){
		WWW www = new WWW (mGameManager.server + "update_partner_flow.php?userid=" + emailManager.mUserID + "&flow=" + partnerMission);

		yield return www;

		// Reset after the request; the 3-second wait comes before the refresh.
		partnerMission = 0;

		yield return new WaitForSeconds (3.0f);

		SetMission ();
	}

	public void Game(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		// Tells the home scene to open the game selection.
		mGameManager.instance.pilihGame = true;
		SceneManager.LoadScene ("homescene");
	}

	public void Code(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		SceneManager.LoadScene ("codescene");
	}

	public void Home(){
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		SceneManager.LoadScene ("homescene");
	}

	/// <summary>
	/// Android only. Each call fetches the full installed-package list through the activity's
	/// PackageManager and scans it linearly, returning true at the first name that compares equal.
	/// Update can call it several times per poll.
	/// </summary>
	bool checkPackageAppIsPresent(string package) 
	{ 
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 

		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity"); 

		AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager"); 

		AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0); 

		int size = appList.Call<int>("size"); 
		for (int i = 0; i < size; i++) 
		{ 
			AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i); 
			string packageNew = appInfo.Get<string>("packageName"); 
			if (packageNew.CompareTo(package) == 0) 
			{ 
				return true; 
			} 
		} 
		return false; 
	}
}
