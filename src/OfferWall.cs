/*
 * Builds the offer list. SetOfferWall starts CheckHistory, which first loads the user's pulsa
 * balance, kurs and share into missionManager. It then asks the server which offers the user
 * already converted and filters the catalogue held in mGameManager's parallel arrays. Finally it
 * rebuilds the scroll content with a video box on top, followed by one OfferBox per remaining
 * offer, all under a preloader. The remaining public methods play the click sound, and TukerTiket
 * also switches scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OfferWall : MonoBehaviour {

	public static OfferWall instance;

	public GameObject boxPrefab;
	public GameObject boxVideo;
	public GameObject content;

	public List<int> listOffer = new List<int> ();
	public List<string> listConverted = new List<string> ();

	void Awake() {
		instance = this;
	}

	public void SetOfferWall () {
		StartCoroutine ("CheckHistory");
	}

	IEnumerator CheckHistory () {
		AndroidNativeUtility.ShowPreloader ("Please Wait", "Loading data from server");

		string url = mGameManager.server + "get_user_pulsa.php?userid=" + emailManager.mUserID;
		WWW www1 = new WWW (url);
		yield return www1;
		if (www1.error == null) {
			string[] lines = www1.text.Split (new char[] {','});
			// The reply is read as three comma-separated fields in the order balance, kurs, share;
			// kurs and share feed the payout each offer box computes.
			float.TryParse (lines [0], out missionManager.instance.curPulsa);
			int.TryParse (lines [1], out missionManager.instance.kurs);
			int.TryParse (lines [2], out missionManager.instance.share);
		} else {
			// On a failed request fixed defaults are used so payouts can still be computed;
			// curPulsa keeps whatever value it already had.
			missionManager.instance.pulsa.text = "Rp 0";
			missionManager.instance.kurs = 12500;
			missionManager.instance.share = 30;
		}

		listConverted.Clear ();
		listOffer.Clear ();
		//Cek History offer
		WWW www = new WWW (mGameManager.server + "check_install_history.php?userid=" + emailManager.mUserID);
		yield return www;
		if (www.text != "") {
			string[] hist = www.text.Split (new char[] {'#'});
			string[] histCode = hist [0].Split (new char[] {','});
			// The last comma-separated piece is skipped, so a history starting with "a,b,#" adds
			// only a and b to listConverted.
			for (int y = 0; y < histCode.Length - 1; y++) {
				listConverted.Add (histCode [y]);
			}

			//Tampilkan offer
			for (int i = 0; i < mGameManager.instance.nameApps.Length; i++) {
				bool converted = false;

				// Offers whose ads value is other or appsflyer are never marked converted, so they
				// stay listed while active is 1.
				if (mGameManager.instance.ads [i] != "other" && mGameManager.instance.ads [i] != "appsflyer") {
					for (int j = 0; j < listConverted.Count; j++) {
						if (mGameManager.instance.code [i] == listConverted [j]) {
							converted = true;
						}
					}
				}

				if (converted == false && mGameManager.instance.active[i] == "1") {
					listOffer.Add (i);
				}
			}
		} else {
			// With an empty history reply every offer is listed, without the active check.
			for (int i = 0; i < mGameManager.instance.nameApps.Length; i++) {
				listOffer.Add (i);
			}
		}

		//Instantiate offer
		for (int i = 0; i < content.transform.childCount; i++) {
			// Destroy takes effect at the end of the frame, so childCount does not shrink while
			// this loop runs.
			Destroy (content.transform.GetChild (i).gameObject);
		}

		// Row 0 is the video box and row i shows listOffer[i - 1], each row 65 units lower. For
		// example, three offers give rows at 0, -65, -130 and -195 and a content height of 260.
		for (int i = 0; i <= listOffer.Count; i++) {
			if (i > 0) {
				GameObject offer;
				offer = Instantiate (boxPrefab, transform.localPosition, Quaternion.identity) as GameObject;
				offer.transform.SetParent (content.transform);
				offer.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				offer.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -i * 65);
				content.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, 65 + i * 65);
				offer.GetComponent<OfferBox> ().id = listOffer [i - 1];
			} else {
				GameObject offer;
				offer = Instantiate (boxVideo, transform.localPosition, Quaternion.identity) as GameObject;
				offer.transform.SetParent (content.transform);
				offer.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				offer.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -i * 65);
				content.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, 65 + i * 65);
			}
		}
		AndroidNativeUtility.HidePreloader ();
	}

	public void StatusInstall () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
	}

	public void CloseStatusInstall () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
	}

	public void CloseTukarPulsa () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
	}

	public void TukerTiket () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}

		mGameManager.instance.fromTepok = true;
		SceneManager.LoadScene ("tepokanscene");
	}

	/// <summary>
	/// Asks Android's PackageManager, through the current Unity activity, for the installed
	/// packages and scans them in order. It returns true at the first packageName equal to the
	/// argument and false if none matches.
	/// </summary>
	private bool checkPackageAppIsPresent(string package) {
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
		int num = appList.Call<int>("size");
		for(int i = 0; i < num; i++)
		{
			AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
			string packageNew = appInfo.Get<string>("packageName");
			if(packageNew.CompareTo(package) == 0)
			{
				return true;
			}
		}
		return false;
	}
}
