/*
 * On start, activates the logo object and deactivates this splash object.
 */
using UnityEngine;

public class introSplash : MonoBehaviour {

	public GameObject logoRensaren;
    public AudioClip introSfx;

	// Use this for initialization
	void Start () {
		logoRensaren.SetActive(true);
		gameObject.SetActive(false);
	}
}
