/*
 * Drives the free-ticket video box. GetDataVideo posts the user id with a salted MD5 check value
 * and reads back an info text and a count. The watch button is shown only while that count is at
 * most 20, and Nonton then plays a Unity Ads video when one is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class VideoBox : MonoBehaviour {

	public static VideoBox instance;
	public GameObject button;
	public Text info;
	public Text disable;

	void Awake() {
		instance = this;
	}

	void Start () {
		button.SetActive (false);
		disable.text = "";
		info.text = "";
		GetData (0);
	}

	public void GetData (int param) {
		StartCoroutine (GetDataVideo (param));
	}

	IEnumerator GetDataVideo (int param) {
		// Only param 1 shows the preloader; the silent call from Start uses 0.
		if (param == 1) {
			AndroidNativeUtility.ShowPreloader ("Please Wait", "Update misi tiket gratis...");
		}

		string secure = mHashManager.Md5Sum (emailManager.mUserID + "YOUR_SECRET_SALT");
		string url = mGameManager.server + "misi_video.php";
		WWWForm form = new WWWForm ();
		form.AddField ("param", param);
		form.AddField ("user_id", emailManager.mUserID);
		form.AddField ("secure", secure);
		WWW www = new WWW (url, form);
		yield return www;

		// The reply is info#count: "x#20" shows the button, while "x#21" hides it and fills the
		// disable text. A reply without # leaves the UI as it was.
		if (www.text.Contains ("#")) {
			string[] result = www.text.Split (new char[] {'#'});
			info.text = "" + result [0];

			int x = int.Parse (result [1]);
			if (x <= 20) {
				disable.text = "";
				button.SetActive (true);
			} else {
				button.SetActive (false);
				disable.text = "Nonton\nLagi Besok";
			}
		}

		// The preloader is hidden whether or not the reply contained #.
		if (param == 1) {
			AndroidNativeUtility.HidePreloader ();
		}
	}

	public void Nonton () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}

		if (Advertisement.IsReady ("video")) {
			GameObject.Find ("mUnityObj").GetComponent<mUnityAdsManager> ().unityVideo ();
		}
	}
}
