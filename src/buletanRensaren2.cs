/*
 * Provides a public method that deactivates this game object when called.
 */
using UnityEngine;

public class buletanRensaren2 : MonoBehaviour {
	public void DisableMe () {
		gameObject.SetActive (false);	
	}
}
