/*
 * Moves an enemy horizontally toward the other side, reversing its vertical bob every half second.
 * A weapon-tagged trigger kills it: the bob stops, the collider turns off and it falls at 5 units
 * per second.
 */
using UnityEngine;
using System.Collections;

public class enemyMovement : MonoBehaviour {

	Rigidbody2D myRig;
	Animator anim;
	bool die;

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.tag == "weapon")
		{
			anim.SetBool("death", true);
			die = true;
			StopCoroutine ("animateMe");
			GetComponent<Collider2D>().enabled = false;
			myRig.velocity = new Vector2 (0, -5);
		}
	}

	// Use this for initialization
	void Start () {
		die = false;
		myRig = GetComponent<Rigidbody2D> ();

		// The integer Range excludes its upper bound, so speed is 2, 3 or 4.
		int ran = Random.Range (2, 5);
		anim = GetComponent<Animator> ();

		// Enemies starting left of x=0 are mirrored and move right; the rest move left.
		if(transform.position.x < 0)
		{
			transform.localScale = new Vector3 (-1, 1, 1);
			myRig.velocity = new Vector2 (ran, 0);
		}else
		{
			myRig.velocity = new Vector2 (-ran, 0);
		}

		StartCoroutine ("animateMe");
	}

	IEnumerator animateMe()
	{
		while(!die)
		{
			yield return new WaitForSeconds (0.5f);
			if(myRig.velocity.y < 0)
			{
				myRig.velocity = new Vector2 (myRig.velocity.x, 0.5f);
			}else
			{
				myRig.velocity = new Vector2 (myRig.velocity.x, -0.5f);
			}
		}
	}

	public void destroyMe()
	{
		Destroy (gameObject);
	}
}
