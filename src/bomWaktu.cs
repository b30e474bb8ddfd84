/*
 * Pushes a body entering this trigger away with an explosion force of 100 over radius 5, using its
 * Rigidbody2D. It can also launch itself along its up axis after five seconds.
 */
using UnityEngine;
using System.Collections;

public class bomWaktu : MonoBehaviour {

	public float thrust;
	Rigidbody2D rb;

	float explosionStrength = 100;

	void Start () {
		rb = GetComponent<Rigidbody2D> ();
	}

	void OnTriggerEnter2D(Collider2D _other){

		print ("COLLISION MASUK");

		// transform.position becomes a Vector2 here, so its z is dropped.
		_other.GetComponent<Rigidbody2D> ().AddExplosionForce (explosionStrength, transform.position, 5f);

	}

	IEnumerator ledak(){

		yield return new WaitForSeconds (5);

		print ("MELEDAK");
		rb.AddForce (transform.up * thrust);

	}


}
