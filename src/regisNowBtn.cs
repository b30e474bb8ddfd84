/*
 * Register button. It plays the click sound unless muted, enlarges itself and opens registerscene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class regisNowBtn : MonoBehaviour {

	void OnMouseDown () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		transform.localScale = new Vector3 (1.1f, 1.1f, 1f);

		SceneManager.LoadScene ("registerscene");
	}
}
