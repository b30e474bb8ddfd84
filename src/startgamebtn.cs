/*
 * On click, loads the scene named "game" plus lvlnum and reports one play to mAppsFlyerManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class startgamebtn : MonoBehaviour {


	private string levelname ;

	void OnMouseDown(){
		if(!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
		levelname = "game"+mGameManager.lvlnum;
		transform.localScale = new Vector3 (1,1,1);
		SceneManager.LoadScene (levelname);

		// LoadScene completes its switch at the end of the frame, so this report still runs.
		mAppsFlyerManager.instance.AfPlayGame (1);
	}
}
