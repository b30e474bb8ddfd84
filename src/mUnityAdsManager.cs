/*
 * Plays the video placement only when it is ready; a fully watched video adds one to the
 * nonton_video count, updates the video mission, and then refreshes whichever of four scenes is
 * active. A skipped or failed view changes nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class mUnityAdsManager : MonoBehaviour {

	public static mUnityAdsManager instance;

	void Awake () {
		instance = this;
	}

	public void unityVideo () {
		if (Advertisement.IsReady ("video")) {
			Advertisement.Show ("video", new ShowOptions { resultCallback = HandleShowResult });
		}
	}

	void HandleShowResult (ShowResult result) {
		if (result != ShowResult.Finished) {
			return;
		}
		PlayerPrefs.SetInt ("nonton_video", PlayerPrefs.GetInt ("nonton_video", 0) + 1);
		mGameManager.instance.UpdateMission ("video");
		// Other scenes get only the count and the mission update.
		if (SceneManager.GetActiveScene ().name == "homescene") {
			freeLive.instance.UpdateData ();
		} else if (SceneManager.GetActiveScene ().name == "gameover") {
			videoGameOver.instance.Done ();
		} else if (SceneManager.GetActiveScene ().name == "tepokanscene") {
			TepokanManager.instance.CheckUserTepokan (mGameManager.instance.selectedItemTepokan);
		} else if (SceneManager.GetActiveScene ().name == "missionscene") {
			VideoBox.instance.GetData (1);
		}
	}
}
