/*
 * Handles a tap on the agent button. With agenStatus 0 it opens agenscene; otherwise it opens the
 * agent web page in the browser, passing the user's code and an MD5 of the user id, code, email
 * and password as a check value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class agenBtn : MonoBehaviour {

	public Sprite[] allSpr;
	ObscuredInt agenStatus;
	public AudioClip clickSfx;

	IEnumerator Start () {
		yield return 0;
	}

	/// <summary>
	/// OnMouseDown only fires when this object has a collider.
	/// </summary>
	void OnMouseDown () {
		if (!soundBtn.mute && clickSfx) {
			AudioSource.PlayClipAtPoint (clickSfx, Vector2.zero);
		}
		if (mGameManager.agenStatus == 0) {
			SceneManager.LoadScene ("agenscene");
		} else {
			ObscuredString secure = mHashManager.Md5Sum (emailManager.mUserID + emailManager.mCode + emailManager.mEmail + emailManager.mPass);
			ObscuredString url = "https://www.gamehost.example/agent/?aid=direct"
			                                + "&code=" + emailManager.mCode
			                                + "&secret=" + (string)secure;
			Application.OpenURL (url);
		}
	}

}
