/*
 * Once offscreen, hands its parent transform to the root object's spawner3 through reQue, logging
 * when none exists.
 */
using UnityEngine;

public class destroypar : MonoBehaviour {
	spawner3 myParScript;
	// Use this for initialization
	void Start () {
		myParScript = transform.root.GetComponent<spawner3> ();
	}
	
	void OnBecameInvisible () {
		if (myParScript) {
			myParScript.reQue (transform.parent);
		} else {
			Debug.Log ("Parent not found");
		}
	}
}
