/*
 * Button handlers for the game-over screen. Each one plays the click sound unless muted and then
 * loads a scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class gameoverbtn : MonoBehaviour {	
	public void clickMainMenu(){
		if(!soundBtn.mute){ 
			AudioManager.instance.SFX_Btn();
		}
		SceneManager.LoadScene("homescene");

	}

	public void clickPlayAgain(){	
		if(!soundBtn.mute){ AudioManager.instance.SFX_Btn();}
		// The replay scene name is "game" plus mGameManager.lvlnum; for example, lvlnum 3 loads
		// "game3".
		SceneManager.LoadScene ("game"+mGameManager.lvlnum);		
	}

	public void clickLeaderBoard(){
		if(!soundBtn.mute){ AudioManager.instance.SFX_Btn();}
		SceneManager.LoadScene ("leaderboardscene");
	}

	public void tantangTeman(){
		if(!soundBtn.mute){ AudioManager.instance.SFX_Btn();}
		SceneManager.LoadScene("tantangscene");
	}

	public void beliBtn(){
		if(!soundBtn.mute){ AudioManager.instance.SFX_Btn();}
		// The buyKacamata flag is set on mGameManager before the scene change.
		mGameManager.instance.buyKacamata=true;
		SceneManager.LoadScene ("beliscene");
	}
		
}
