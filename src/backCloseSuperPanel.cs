/*
 * Closes a larger panel on Escape, but only while no popup is flagged open, so an open popup is
 * closed first.
 */
using UnityEngine;

public class backCloseSuperPanel : MonoBehaviour {

	public GameObject[] mustClosePanel;

	void OnEnable(){
	
		BackHomeBtn.isPanelOpen = true;

	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			
			if (!BackHomeBtn.isPopupOpen) {

				BackHomeBtn.isPanelOpen = false;

				for (int i = 0; i < mustClosePanel.Length; i++) {
					mustClosePanel [i].SetActive (false);
				}

			}

		}
	}

}
