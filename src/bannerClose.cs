/*
 * Clicking this object's collider hides its parent and shows the given canvas.
 */
using UnityEngine;

public class bannerClose : MonoBehaviour {

	public GameObject canvas;
	
	void OnMouseDown() {
		transform.parent.gameObject.SetActive(false);
		canvas.SetActive(true);
	}
}
