/*
 * Moves this background up 62 units each time it goes offscreen.
 */
using UnityEngine;

public class bg2 : MonoBehaviour {

	void OnBecameInvisible () {
		transform.position += new Vector3 (0, (62), 0);
	}
}
