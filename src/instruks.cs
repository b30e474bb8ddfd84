/*
 * Shows the sprite at index mGameManager.lvlnum, which must be in range.
 */
using UnityEngine;

public class instruks : MonoBehaviour {

	public Sprite[] allSpriite;

	void Start () {
		gameObject.GetComponent<SpriteRenderer>().sprite = allSpriite[mGameManager.lvlnum];
	}
}
