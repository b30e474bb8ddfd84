/*
 * Shifts the parent 30 units right, at z -1, once this leaves view.
 */
using UnityEngine;

public class ombakRepeat : MonoBehaviour {
	void OnBecameInvisible() {
		transform.parent.position = new Vector3 (transform.parent.position.x + 30, transform.parent.position.y, -1);
	}
}
