/*
 * Remember-me toggle for the login scene. FbManager calls StartCheckToggle when Facebook gives no
 * session.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class togleBtn : MonoBehaviour {
	public static togleBtn instance;
	public Toggle toggle;
	public Text emailField, passField;
	loginManager mLoginScript;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// With remember set to 1, the saved email and password fill the text fields and go to
	/// loginManager.autoLogin. Otherwise the canvas is shown with the loading window hidden. The
	/// toggle is switched on in both branches.
	/// </summary>
	public void StartCheckToggle () {
		if (!mLoginScript) {
			mLoginScript = GameObject.Find ("loginManager").GetComponent<loginManager> ();
		}
		if (PlayerPrefs.GetInt ("remember", 0) == 1) {
			toggle.isOn = true;
			string sUser = PlayerPrefs.GetString ("userMail", string.Empty);
			string sPass = PlayerPrefs.GetString ("userPass", string.Empty);
			emailField.text = sUser;
			passField.text = sPass;
			if (mLoginScript) {
				mLoginScript.autoLogin (sUser, sPass);
			}
		} else {
			mLoginScript.canvas.SetActive (true);
			mLoginScript.loadingWindow.SetActive (false);
			toggle.isOn = true;
		}
	}

	/// <summary>
	/// Writes the toggle state straight to remember, but a later successful login sets it back to 1
	/// either way.
	/// </summary>
	public void toggleClick () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}

		Debug.Log ("toggle clicked");

		if (toggle.isOn) {
			PlayerPrefs.SetInt ("remember", 1);
		} else {
			PlayerPrefs.SetInt ("remember", 0);
		}
	}

	public void lupaPassBtn () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		Application.OpenURL ("http://ralratra.example/forgot");
	}
}
