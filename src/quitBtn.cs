using UnityEngine;
using UnityEngine.SceneManagement;

public class quitBtn : MonoBehaviour {

    /// <summary>
    /// Tap(1) quits the application and Tap(0) closes the quit window. Any other value only plays
    /// the click sound.
    /// </summary>
    public void Tap(int num){
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }

        if (num == 1) {
			Application.Quit ();
		}
		else if (num == 0) {
			windowController.instance.CloseQuit ();
		}
	}
}
