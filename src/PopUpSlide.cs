/*
 * Shows a popup image. Start marks the popup as open in Back and either reuses the banner texture
 * already set or downloads it; closing plays the click sound, restarts dataManager's effects and
 * hides the popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopUpSlide : MonoBehaviour {

	public static PopUpSlide instance;
	public Texture banner;
	public RawImage image;

	void Awake () {
		instance = this;
	}

	void Start () {
		Back.instance.popup = true;
		Back.instance.popupname = "popupslide";

		if (banner == null) {
			StartCoroutine ("GetImage");
		} else {
			image.texture = banner;
		}
	}

	IEnumerator GetImage () {
		string path = "https://www.gamehost.example/images/popupslide/popup_slide.png";
		WWW www = new WWW (path);
		yield return www;
		// Keeping the texture in banner means a later Start on this component skips the download.
		banner = www.texture;
		image.texture = www.texture;
	}

	public void ClosePopUpSlide () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		dataManager.instance.ActiveEffect ();
		gameObject.SetActive (false);
	}
}
