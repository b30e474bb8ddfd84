/*
 * Marks a popup as open in BackHomeBtn while it is enabled; Escape or Close clears that flag and
 * deactivates every listed panel.
 */
using UnityEngine;

public class backClosePanel : MonoBehaviour {

	public GameObject[] mustClosePanel;

	void OnEnable(){

		BackHomeBtn.isPopupOpen = true;

	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			BackHomeBtn.isPopupOpen = false;
			for (int i = 0; i < mustClosePanel.Length; i++) {
				mustClosePanel [i].SetActive (false);
			}
		}
	}

	public void Close(){
		BackHomeBtn.isPopupOpen = false;
		for (int i = 0; i < mustClosePanel.Length; i++) {
			mustClosePanel [i].SetActive (false);
		}
	}

}
