/*
 * Deactivates its own GameObject when DisableMe is called; the object is not destroyed.
 */
using UnityEngine;

public class buletan4 : MonoBehaviour {

	public void DisableMe()
	{
		gameObject.SetActive (false);
	}
}
