using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first-time tutorial overlay. tutorial and tutorialShop hold the steps in order; PlayerPrefs
/// "tutorial_flow" and "tutorial_shop" count the steps already shown, and each step advances them.
/// </summary>
public class TutorialController1 : MonoBehaviour {

	public static TutorialController1 instance;

	public GameObject[] tutorial = new GameObject[0];
	public GameObject[] tutorialShop = new GameObject[0];
	public Image panel;

	void Awake () {
		instance = this;
	}

	void Show (GameObject[] steps, string key) {
		int step = PlayerPrefs.GetInt (key);
		panel.gameObject.SetActive (true);
		for (int i = 0; i < steps.Length; i++) {
			steps [i].SetActive (i == step);
		}
		PlayerPrefs.SetInt (key, step + 1);
	}

	void Hide (GameObject[] steps, string key) {
		foreach (GameObject step in steps) {
			step.SetActive (false);
		}
		panel.gameObject.SetActive (false);
		PlayerPrefs.SetInt (key, PlayerPrefs.GetInt (key) + 1);
	}

	public void OpenTutorial () {
		Show (tutorial, "tutorial_flow");
	}

	public void ScoreTutorial () {
		Show (tutorial, "tutorial_flow");
	}

	public void SendKodeSakti () {
		Hide (tutorial, "tutorial_flow");
	}

	public void OpenTutorialShop () {
		Show (tutorialShop, "tutorial_shop");
	}

	public void CloseTutorialShop () {
		Hide (tutorialShop, "tutorial_shop");
	}
}
