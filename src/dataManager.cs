using UnityEngine;

public class dataManager : MonoBehaviour {

	public static dataManager instance;

	public GameObject canvasRear;
	public GameObject canvasFront;
	public GameObject loadingWindow;
	public GameObject soundOff;
	public GameObject canvasTutorial;
	public GameObject[] effects = new GameObject[0];

	void Awake () {
		instance = this;
	}

	public void ActiveEffect () {
		foreach (GameObject effect in effects) {
			effect.SetActive (true);
		}
	}

	public void DeactiveEffect () {
		foreach (GameObject effect in effects) {
			effect.SetActive (false);
		}
	}
}
