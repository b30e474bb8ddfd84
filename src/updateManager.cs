/*
 * Checks the server's version string before login. An empty reply quits, "maintenance" or a
 * different version loads another scene, and a match moves on to the storage permission check.
 * Permission is requested after a dialog and checked again once the request completes, until it is
 * granted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using AndroidNative;
using CodeStage.AntiCheat.ObscuredTypes;

public class updateManager : MonoBehaviour {
	string hasilVersion;
	string myLocalCurrentVersion = "5.0.4";

	void Start(){
		// Publishes the local version so other code reading mGameManager.gameVersion sees it.
		mGameManager.gameVersion = myLocalCurrentVersion;
		StartCoroutine ("CheckVersion");
	}

	IEnumerator CheckVersion(){
		string myUrl = mGameManager.server + "get_game_version3.php";

		WWW myWWW = new WWW (myUrl);
		yield return myWWW;
		if (myWWW.error == null) {
			hasilVersion = myWWW.text.ToString ();
			Debug.Log ("version: " + hasilVersion);
			if (hasilVersion == null) {
				Application.Quit ();
			} else if (hasilVersion == string.Empty) {
				Application.Quit ();
			} else if (hasilVersion == "maintenance") {
				SceneManager.LoadScene ("maintenancescene");
			} else if (hasilVersion != myLocalCurrentVersion) {
				SceneManager.LoadScene ("updatescene");
			} else if (hasilVersion == myLocalCurrentVersion) {
				CheckPermissions ();
			}
		} else {
			Debug.Log ("error get data from server");
		}
	}

	void CheckPermissions(){
		bool allow = PermissionsManager.IsPermissionGranted(AN_ManifestPermission.WRITE_EXTERNAL_STORAGE);
		if(allow == true){
			Debug.Log("WRITE_EXTERNAL_STORAGE Granted");
			// goDownload runs before the scene change to the login scene.
			mGameManager.instance.goDownload();

			SceneManager.LoadScene ("loginscene");
		}else{
			Debug.Log("WRITE_EXTERNAL_STORAGE Denied");
			AndroidMessage msg = AndroidMessage.Create("Android Permissions", "Please allow the permissions for saving your game data.");
			msg.ActionComplete += OnMessageClose;
		}
	}

	private void OnMessageClose (AndroidDialogResult result) {
		Debug.Log("OnMessageClose: " + result.ToString());
		PermissionsManager.ActionPermissionsRequestCompleted += HandleActionPermissionsRequestCompleted;
		SA_Singleton<PermissionsManager>.Instance.RequestPermissions(AN_ManifestPermission.WRITE_EXTERNAL_STORAGE);
	}

	private void HandleActionPermissionsRequestCompleted (AN_GrantPermissionsResult res) {
		Debug.Log("HandleActionPermissionsRequestCompleted");
		// Unsubscribes before checking again, so each request adds only one handler; a refusal
		// shows the dialog again.
		PermissionsManager.ActionPermissionsRequestCompleted -= HandleActionPermissionsRequestCompleted;
		CheckPermissions();
	}
}
