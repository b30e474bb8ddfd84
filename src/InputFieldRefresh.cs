/*
 * Disables and re-enables the assigned input field every frame, so its disable and enable handlers
 * run each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldRefresh : MonoBehaviour {

	public InputField inputF;

	void Update () {
		inputF.enabled = false;
		inputF.enabled = true;
	}
}
