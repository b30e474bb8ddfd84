/*
 * Change-email button. It plays the click sound, enlarges itself and makes loginManager show the
 * email-change field.
 */
using UnityEngine;

public class gantiEmailBtn : MonoBehaviour {

	void OnMouseDown () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		transform.localScale = new Vector3 (1.1f, 1.1f, 1f);

		GameObject.Find ("loginManager").GetComponent <loginManager>().changeEmail();
	}
}
