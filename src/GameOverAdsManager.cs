using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The game-over house ad: opening it shows the ad's description and icon and reports the
/// impression, a tap opens the ad in the in-app browser, and closing it shows the run's results.
/// </summary>
public class GameOverAdsManager : MonoBehaviour {

	public static GameOverAdsManager instance;
	public GameObject adsPanel;
	public Text DescriptionText;
	public RawImage image;

	void Awake () {
		instance = this;
	}

	public void openPanel () {
		DescriptionText.text = HikeManager.instance.adsDescription [0];
		StartCoroutine (loadImage (HikeManager.instance.adsIconUrl [0]));
		adsPanel.SetActive (true);
		HikeManager.instance.adsImpression ();
	}

	IEnumerator loadImage (string url) {
		WWW myWWW = new WWW (url);
		yield return myWWW;
		image.texture = myWWW.texture;
	}

	public void clickAds () {
		HikeManager.instance.clickAds ();
		closeAdsPanel ();
	}

	public void closeAdsPanel () {
		Back.instance.popup = false;
		adsPanel.SetActive (false);
		gameoverWindow.instance.goReanimateScore ();
		gameoverWindow.instance.goReanimateCoin ();
		gameoverWindow.instance.goReanimateTiketTepok ();
	}
}
