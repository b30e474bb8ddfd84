using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "top apps" install popup of the home promotions: it shows topAppsManager's app and its
/// reward; its buttons install the app (reported through topAppsManager) or close the popup.
/// </summary>
public class topAppsScript : MonoBehaviour {

	public static topAppsScript instance;

	public RawImage icon;
	public Text nameText;
	public Text rewardText;
	public GameObject mauPanel;

	void Awake () {
		instance = this;
	}

	public void setPopup (string state) {
		icon.texture = topAppsManager.instance.topApps_texture;
		nameText.text = topAppsManager.instance.topApps_name;
		rewardText.text = (int)topAppsManager.instance.topApps_cpi_num + " Tiket";
		mauPanel.SetActive (state == "mau");
		topAppsManager.instance.startReport ("view");
	}

	public void Install () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		string clickid = System.DateTime.Now.ToString ("ddMyyyhhmmss") + emailManager.mUserID;
		mGameManager.instance.clickid = clickid;
		topAppsManager.instance.startInstall_apps (clickid);
		Application.OpenURL (topAppsManager.instance.topApps_url);
		windowController.instance.ClosePromo ();
	}

	public void Close () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		topAppsManager.instance.startReport ("close");
		windowController.instance.ClosePromo ();
	}
}
