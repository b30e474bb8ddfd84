/*
 * Plays the shared button click, skipped while soundBtn.mute is set.
 */
using UnityEngine;

public class ButtonAudioSound : MonoBehaviour {

	public static ButtonAudioSound instance;

	void Awake () {
		instance = this;
	}

	public void playSound () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
	}
}
