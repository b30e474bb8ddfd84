/*
 * On a click on this object's collider, plays the click sound unless muted and loads homescene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class backHome : MonoBehaviour {

	windowController myWindowScript;

	void OnMouseDown () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		SceneManager.LoadScene("homescene");
	}

}
