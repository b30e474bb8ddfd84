/*
 * Holds the global mute flag that every other button checks. On start it loads the flag from saved
 * preferences. Toggling it starts or stops the audio and saves 0 for on or 1 for off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class soundBtn : MonoBehaviour {
	public static soundBtn instance;
	public static bool mute;
	// Use this for initialization
	void Awake(){
		instance = this;
	}

	void Start () {
		int OnOrOff = PlayerPrefs.GetInt ("mute", 0);
		if (OnOrOff == 0) {
			AudioManager.instance.Play();
			mute = false;
		} else {
			mute = true;
		}
	}
	public void updateSound(){
		// The click plays before the toggle, so it is heard only when switching sound off.
		if (mute == false)
		{
			AudioManager.instance.SFX_Btn ();
		}
		
		if (mute == true) {// to ON
			mute = false;
			AudioManager.instance.Play();
			PlayerPrefs.SetInt ("mute", 0);
		} else {// to OFF;
			mute = true;
			AudioManager.instance.Stop ();
			PlayerPrefs.SetInt ("mute", 1);
		}
		CheckUISound ();
	}
	public void CheckUISound(){
		// Only the home scene has the sound-off indicator, and it shows while muted.
		if (SceneManager.GetActiveScene ().name == "homescene") {
			dataManager.instance.soundOff.SetActive(mute);
		} 

	}
}
