/*
 * Sends a purchase-notification update for emailManager.mCode to the game server and shows a done
 * panel once the request returns. The button handler plays a click sound and starts a coroutine.
 * The coroutine bumps a saved counter, hides the canvas behind a loading window and posts the
 * form.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class mailManager : MonoBehaviour {
	public GameObject loadingWindow;
	public GameObject canvas;

	public GameObject donePanel;
	public GameObject okBtn;

	public void updateUserNotifMail(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}

		StartCoroutine (goStartUpdateNotifMail ());
	}

	IEnumerator goStartUpdateNotifMail(){
		// The counter starts at 0 when the key is absent and grows by one on each press before the
		// request is sent.
		int count = 0;
		if (PlayerPrefs.HasKey ("waktu_sakti")) {
			count = PlayerPrefs.GetInt ("waktu_sakti");
		}
		count = count + 1;
		PlayerPrefs.SetInt ("waktu_sakti", count);
		PlayerPrefs.Save ();
					
		loadingWindow.SetActive (true);
		canvas.SetActive (false);

		string key = "YOUR_SECURE_KEY";
		// The secure field is the MD5 of the code with the key string appended, and it is posted
		// alongside the code.
		string secure = mHashManager.Md5Sum(emailManager.mCode + key); 
		string myUrl = mGameManager.server + "update_data_purchase.php";
		WWWForm form = new WWWForm ();
		form.AddField ("code", emailManager.mCode);
		form.AddField ("secure", secure);
		WWW myWWW = new WWW (myUrl, form);

		// The response is only logged, so the done panel appears whatever the server replied.
		yield return myWWW;

		Debug.Log ("update notif result : " + myWWW.text.ToString ());

		loadingWindow.SetActive (false);
		canvas.SetActive (true);

		okBtn.SetActive (false);
		donePanel.SetActive (true);
	}

	public void closeBtn(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}

		SceneManager.LoadScene ("homescene");
	}
}
