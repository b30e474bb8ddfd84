/*
 * Button handlers that play the button sound unless it is muted, then load either the login scene
 * or the registration scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class regisResultbtn : MonoBehaviour {
	
    public void backtoLogin()
    {
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
        SceneManager.LoadScene("loginscene");
    }
    public void backtoRegis()
    {
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
        SceneManager.LoadScene("registerscene");
    }
}
