/*
 * Login button. After a 0.1 second press effect it restores the scale saved in Start, then calls
 * loginbtnClick on the loginManager it finds by name. That reference is cached for later presses.
 */
using UnityEngine;
using System.Collections;

public class loginbtn : MonoBehaviour {
	Vector3 myLocalScale;
	loginManager mLoginScript;

	void Start () {
		myLocalScale = transform.localScale;
	}

	void OnMouseDown () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}

		transform.localScale = new Vector3 (1.1f, 1.1f, 1f);
		StartCoroutine(goNormal());
	}

	IEnumerator goNormal () {
		yield return new WaitForSeconds(0.1f);
		transform.localScale = myLocalScale;
		if (!mLoginScript) {
			mLoginScript = GameObject.Find ("loginManager").GetComponent<loginManager> ();
		}
		if (mLoginScript) {
			mLoginScript.loginbtnClick ();
		}
	}
}
