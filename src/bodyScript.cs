/*
 * Forwards enemy collisions on this child body to the parent's player3: with topiSakti the run
 * ends at once, otherwise gameOver is set and the shop opens.
 */
using UnityEngine;

public class bodyScript : MonoBehaviour {
	player3 parentScript;
	// Use this for initialization
	void Start () {
		parentScript = transform.parent.GetComponent<player3> ();
	}
	
	void OnCollisionEnter2D (Collision2D coll) {
		
		if (coll.gameObject.CompareTag ("enemy")) {

			if (mGameManager.topiSakti) {
				parentScript.GameOver ();
			} else {
				parentScript.gameOver = true;
				parentScript.shop.SetActive (true);
			}
			return;
		}
	}

	void OnCollisionExit2D (Collision2D coll) {
	}
}
