/*
 * Removes its own GameObject entirely when destroyMe is called.
 */
using UnityEngine;

public class destroyLedak : MonoBehaviour {

	public void destroyMe()
	{
		Destroy(gameObject);
	}
}
