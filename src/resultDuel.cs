/*
 * GetPicture marks the popup as open, shows both avatars with defaultTex as the fallback, then
 * loads the opponent's picture by URL. id indexes historyManager's arrays for the selected duel.
 * CloseResult hides the panel at once when the duel was already read, or first posts the read
 * state and hides the panel once the request returns.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// The duel result panel of the history scene: the two players' pictures, Revenge and Rematch play
/// the duel's game again against the other player, and on closing the duel is marked as seen.
/// </summary>
public class resultDuel : MonoBehaviour {

	public static resultDuel instance;

	public string idPvp;
	public int id;
	public string lawanUrl;
	public string read;
	public string limit;
	public string status;
	public string result;

	public RawImage picture;
	public RawImage myPicture;
	public Texture defaultTex;

	void Awake () {
		instance = this;
	}

	public void GetPicture () {
		Back.instance.popup = true;
		Back.instance.popupname = "resultpvp";
		myPicture.texture = emailManager.instance.avatar ? emailManager.instance.avatar : defaultTex;
		picture.texture = defaultTex;
		// No download is tried for an empty, null or "default" URL.
		if (lawanUrl != "default" && lawanUrl != string.Empty && lawanUrl != null) {
			StartCoroutine ("GetLawanAvatar");
		}
	}

	IEnumerator GetLawanAvatar () {
		WWW www = new WWW (lawanUrl);
		yield return www;
		if (www.error == null) {
			picture.texture = www.texture;
		}
	}

	public void CloseResult () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		Back.instance.popup = false;
		// The TantangMrRensaren flag is reset only when the recipient id matches this fixed id and
		// the result is not Waiting.
		if (historyManager.instance.recipientId [id] == "400360" && result != "Waiting") {
			PlayerPrefs.SetInt ("TantangMrRensaren", 0);
		}
		if (read == "0") {
			StartCoroutine ("UpdateNotif");
		} else {
			gameObject.SetActive (false);
		}
	}

	public void Revange () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		historyManager history = historyManager.instance;
		emailManager.isRevange = true;
		// The opponent is whichever side of the duel is not the current user.
		emailManager.lawanId = history.senderId [id] == emailManager.mUserID ? history.recipientId [id] : history.senderId [id];
		// gameNum picks the scene, e.g. "5" loads game5; a non-numeric value leaves lvlnum at 0.
		int.TryParse (history.gameNum [id], out mGameManager.lvlnum);
		SceneManager.LoadScene ("game" + mGameManager.lvlnum);
	}

	IEnumerator UpdateNotif () {
		WWWForm form = new WWWForm ();
		form.AddField ("pvp_id", idPvp);
		form.AddField ("user_id", emailManager.mUserID);
		form.AddField ("result", result);
		WWW myWWW = new WWW (mGameManager.server + "update_pvp_notif.php", form);
		yield return myWWW;
		// The local read flags are set once the request returns, whether or not it succeeded.
		read = "1";
		historyManager.instance.read [id] = "1";
		gameObject.SetActive (false);
	}
}
