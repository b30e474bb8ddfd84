/*
 * When this child touches an enemy, it clears the parent Rigidbody2D's velocity and launches it
 * upward at 25.
 */
using UnityEngine;

public class player4botWeapon : MonoBehaviour {

	Rigidbody2D parRig;

	// Use this for initialization
	void Start () {
		parRig = transform.parent.GetComponent<Rigidbody2D>();
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.tag == "enemy")
		{
			parRig.velocity = Vector2.zero;
			parRig.velocity = new Vector2(0, 25);
		}
	}
}
