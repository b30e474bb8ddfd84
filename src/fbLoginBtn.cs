/*
 * Facebook login button. It plays the click sound, holds the button at 1.1 scale for 0.1 seconds,
 * then calls goLogin on the FbManager attached to the object named FBManager.
 */
using UnityEngine;

public class fbLoginBtn : MonoBehaviour {

	void OnMouseDown () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		Debug.Log ("fb login button click");
		mFBLogin ();
	}

	void mFBLogin () {
		transform.localScale = new Vector3 (1.1f, 1.1f, 1f);
		StartCoroutine(goNormal());
	}

	System.Collections.IEnumerator goNormal () {
		yield return new WaitForSeconds(0.1f);
		transform.localScale = new Vector3 (1f, 1f, 1f);

		GameObject.Find ("FBManager").GetComponent <FbManager>().goLogin();
	}
}
