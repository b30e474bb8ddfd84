/*
 * Opens and closes the home screen's popup windows, keeping Back's popup flag and dataManager's
 * effects in step with them. Open shows a window, marks a popup as shown under a name and turns
 * effects off; Close hides it, clears the flag and turns effects back on.
 */
using UnityEngine;

public class windowController : MonoBehaviour {

	public static windowController instance;

	public GameObject Quit;
	public GameObject Mask;
	public GameObject promo;
	public GameObject chat;
	public GameObject settingWindow;
	public GameObject statusWindow;
	public GameObject pilihGameWindow;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// The name passed here, such as "setting" or "pilihgame", stays in Back.instance.popupname
	/// after Close, which resets only the flag.
	/// </summary>
	void Open (GameObject window, string name) {
		window.SetActive (true);
		Back.instance.popup = true;
		Back.instance.popupname = name;
		dataManager.instance.DeactiveEffect ();
	}

	void Close (GameObject window) {
		window.SetActive (false);
		Back.instance.popup = false;
		dataManager.instance.ActiveEffect ();
	}

	public void CloseQuit () {
		Close (Quit);
	}

	public void ClosePromo () {
		Close (promo);
	}

	public void CloseChat () {
		Close (chat);
	}

	public void activeSettingWindow () {
		Open (settingWindow, "setting");
	}

	public void deactiveSettingWindow () {
		Close (settingWindow);
	}

	public void activeStatusWindow () {
		Open (statusWindow, "status");
	}

	public void deactiveStatusWindow () {
		Close (statusWindow);
	}

	public void activePilihGameWindow () {
		Open (pilihGameWindow, "pilihgame");
	}

	public void deactivePilihGameWindow () {
		Close (pilihGameWindow);
	}
}
