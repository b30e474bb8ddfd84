/*
 * Failure-window button. It clears the remember and userRate prefs, the shared email, Facebook id
 * and code, and the mission flag, then reloads the login scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class gagalbtn : MonoBehaviour {

	void OnMouseDown () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}

		PlayerPrefs.SetInt ("remember", 0);
		PlayerPrefs.SetInt ("userRate", 0);
		emailManager.mEmail = string.Empty;
		emailManager.instance.mFbID = string.Empty;
		mGameManager.instance.missionComplete = false;
		emailManager.mCode = string.Empty;

		SceneManager.LoadScene("loginscene");
	}
}
