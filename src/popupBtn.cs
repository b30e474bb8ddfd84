/*
 * On tap, plays the click sound when sound is on, then reloads the current scene. From the game
 * over scene it goes to the home scene instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class popupBtn : MonoBehaviour {

	void OnMouseDown(){
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
		string curScene = SceneManager.GetActiveScene().name;
		if(curScene != "gameover")
			SceneManager.LoadScene (curScene);
		else
			SceneManager.LoadScene ("homescene");
	}
}
