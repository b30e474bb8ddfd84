/*
 * Send-verification button. After a 0.1 second press effect it asks loginManager to send a
 * verification email to the address kept from the last unverified login.
 */
using UnityEngine;
using System.Collections;

public class kirimVerifBtn : MonoBehaviour {

	void OnMouseDown () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}

		transform.localScale = new Vector3 (1.1f, 1.1f, 1f);
		StartCoroutine(goNormal());
	}

	IEnumerator goNormal () {
		yield return new WaitForSeconds(0.1f);
		transform.localScale = new Vector3 (1f, 1f, 1f);
		GameObject.Find ("loginManager").GetComponent <loginManager>().sendVerif();
	}
}
