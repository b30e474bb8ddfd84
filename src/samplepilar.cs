using UnityEngine;

public class samplepilar : MonoBehaviour {
	public Sprite[] pilarSpr;
	// Use this for initialization
	void Start () {
		// Needs pilarSpr to hold a sprite for every stage from 0 to 2.
		GetComponent<SpriteRenderer> ().sprite = pilarSpr [game1.stage];
	}

}
