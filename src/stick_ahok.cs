/*
 * Records whether the stick's trigger has touched any collider, and returns an x position one
 * collider-height past the stick's origin.
 */
using UnityEngine;

public class stick_ahok : MonoBehaviour {

	public Transform checker;
	bool isTouch;

	void OnTriggerEnter2D (Collider2D col){
		Debug.Log("colider");
		isTouch = true;
	}

	public bool getBoolFlag(){
		return isTouch;
	}

	public bool check(){
		return true;
	}

	public float checkX(){
		Collider2D col = gameObject.GetComponent<Collider2D>();
		float height = col.bounds.size.y;
		float posX = transform.position.x + height;
		return posX;
	}
}
