/*
 * Success-window button. It plays the click sound unless muted and loads eventscene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class suksesBtn : MonoBehaviour {

	void OnMouseDown () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}

		SceneManager.LoadScene("eventscene");
	}
}
