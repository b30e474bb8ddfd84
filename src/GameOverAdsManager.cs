using UnityEngine;

/// <summary>
/// The game-over house ad: closing it shows the run's results.
/// </summary>
public class GameOverAdsManager : MonoBehaviour {

	public static GameOverAdsManager instance;
	public GameObject adsPanel;

	void Awake () {
		instance = this;
	}

	public void closeAdsPanel () {
		Back.instance.popup = false;
		adsPanel.SetActive (false);
		gameoverWindow.instance.goReanimateScore ();
		gameoverWindow.instance.goReanimateCoin ();
		gameoverWindow.instance.goReanimateTiketTepok ();
	}
}
