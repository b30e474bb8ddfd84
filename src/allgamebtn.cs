/*
 * Records the chosen level number on mGameManager, after the click sound unless muted, then loads
 * the transisi scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class allgamebtn : MonoBehaviour {

	public void clicked(int lvlnum){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		mGameManager.lvlnum = lvlnum;
		SceneManager.LoadScene ("transisi");
	}
}
