/*
 * Passes enemy trigger contacts on this child to the parent's player4 through PraGameOver.
 */
using UnityEngine;

public class player4Body : MonoBehaviour {

	player4 myP4Script;

	// Use this for initialization
	void Start () {
		myP4Script = transform.parent.GetComponent<player4>();
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.tag == "enemy")
		{
			myP4Script.PraGameOver();
		}
	}
}
