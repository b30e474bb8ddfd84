using UnityEngine;

public class game1hiasan : MonoBehaviour {
	public Sprite[] mySprite;
	// Use this for initialization
	void Start () {
		// Runs in Start, after game1.Awake has set stage, and needs mySprite to hold at least
		// stage+1 sprites.
		GetComponent<SpriteRenderer> ().sprite = mySprite [game1.stage];
	}
}
