/*
 * When this child touches an enemy, it stops the parent Rigidbody2D, cancelling the rest of its
 * jump.
 */
using UnityEngine;

public class player4topWeapon : MonoBehaviour {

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
		}
	}
}
