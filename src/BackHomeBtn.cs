using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Escape in the tepokan screens goes back to the home scene, unless a popup or a panel is open:
/// those close themselves on the same key (backClosePanel, backCloseSuperPanel).
/// </summary>
public class BackHomeBtn : MonoBehaviour {

	public static bool isPopupOpen;
	public static bool isPanelOpen;

	bool wasOpen;

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) && !isPopupOpen && !isPanelOpen && !wasOpen) {
			if (!soundBtn.mute) {
				AudioManager.instance.SFX_Btn ();
			}
			SceneManager.LoadScene ("homescene");
		}
	}

	void LateUpdate () {
		wasOpen = isPopupOpen || isPanelOpen;
	}
}
