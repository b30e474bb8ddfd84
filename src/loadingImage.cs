/*
 * Each time the object is enabled it shows a random sprite from mGameManager.loadingSpr; the upper
 * bound of Random.Range is exclusive, so every index is valid.
 */
using UnityEngine;

public class loadingImage : MonoBehaviour {

	void OnEnable () {
		int val = Random.Range(0, mGameManager.instance.loadingSpr.Length);
		gameObject.GetComponent<SpriteRenderer>().sprite = mGameManager.instance.loadingSpr[val];
	}
}
