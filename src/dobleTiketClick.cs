/*
 * Holds references for a double-ticket button, but clicks on it do nothing.
 */
using UnityEngine;

public class dobleTiketClick : MonoBehaviour {

	public GameObject goWindow;

	public GameObject star;
	bool canClick = true;

	void OnMouseDown()
	{
	}
}
