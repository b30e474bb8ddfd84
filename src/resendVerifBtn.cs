/*
 * Resend button. It plays its own clip at the origin when one is set and sound is on, enlarges
 * itself, and makes loginManager send the change-of-email verification.
 */
using UnityEngine;

public class resendVerifBtn : MonoBehaviour {

	public AudioClip clickSFX;

	void OnMouseDown () {
		if (!soundBtn.mute && clickSFX != null) {
			AudioSource.PlayClipAtPoint (clickSFX, Vector2.zero);
		}
		transform.localScale = new Vector3 (1.1f, 1.1f, 1f);

		GameObject.Find ("loginManager").GetComponent <loginManager>().resendVerif();
	}
}
