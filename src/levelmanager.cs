/*
 * Keeps the first levelmanager alive across scene loads and destroys later duplicates.
 */
using UnityEngine;

public class levelmanager : MonoBehaviour {
	public static levelmanager instance;

	// Use this for initialization
	void Awake () {
		if (!instance) {
			instance = this;
			DontDestroyOnLoad (this);
		} else {
			Destroy (gameObject);
		}
	}
}
