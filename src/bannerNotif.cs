/*
 * Shows the home banner popup. Start registers it with Back, stops the status and data effects and
 * stacks one RawImage per texture in mGameManager.bannerHome. CloseBanner clears the popup flag
 * and, if the toggle is on, saves today's day of month under banner_show. It then either opens the
 * tutorial or resumes effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class bannerNotif : MonoBehaviour {

	public static bannerNotif instance;
	public Toggle toggle;
	public GameObject bannerHomePrefabs;
	public GameObject content;

	void Awake() {
		instance = this;
	}

	void Start () {
		Back.instance.popup = true;
		Back.instance.popupname = "bannerhome";

		toggle.isOn = false;
		statusManager.instance.StopEffect ();
		dataManager.instance.DeactiveEffect ();

		for (int i = 0; i < mGameManager.instance.bannerHome.Length; i++) {
			GameObject banner;
			banner = Instantiate (bannerHomePrefabs, transform.position, Quaternion.identity) as GameObject;
			banner.transform.SetParent (content.transform);
			banner.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			// Banners are 150 units apart and the content grows to 150 times the count; for
			// example, three banners sit at 0, -150 and -300 in 450 units of height.
			banner.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (0, -i * 150, 0);
			content.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, i * 150 + 150);
			banner.GetComponent<RawImage> ().texture = mGameManager.instance.bannerHome [i];
			banner.name = "banner " + i;
		}
	}

	public void OnToggle () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
	}

	public void CloseBanner () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}

		Back.instance.popup = false;

		if (toggle.isOn) {
			PlayerPrefs.SetString ("banner_show", System.DateTime.Now.ToString ("dd"));
		}

		// GetInt returns 0 for a missing key, so a fresh install goes into the tutorial.
		if (PlayerPrefs.GetInt ("tutorial_flow") == 0) {
			dataManager.instance.canvasTutorial.SetActive (true);
			TutorialController1.instance.panel.color = new Color (0, 0, 0, 0);
			TutorialController1.instance.OpenTutorial ();
		} else {
			// Effects resume unless pacarSakti is set and its box is still showing.
			if (!mGameManager.pacarSakti) {
				dataManager.instance.ActiveEffect ();
			} else {
				if (!statusManager.instance.boxPacarSakti.activeSelf) {
					dataManager.instance.ActiveEffect ();
				}
			}
		}

		gameObject.SetActive (false);
	}
}
