/*
 * Hides the panel and its blocker, then loads the home scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class videoHomeClose : MonoBehaviour {

	public GameObject mePanel;
	public GameObject penghalang;

	public void closeMe(){
		mePanel.SetActive (false);
		penghalang.SetActive (false);
		SceneManager.LoadScene ("homescene");
	}

}
