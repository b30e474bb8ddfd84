/*
 * Drives a loading label: in two named scenes it copies that scene's manager progress string every
 * frame, and in other scenes a coroutine adds dots once per second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class loadingtext : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(SceneManager.GetActiveScene().name != "eventscene" && SceneManager.GetActiveScene().name != "homescene"){
			StartCoroutine ("StartLoad");
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		if(SceneManager.GetActiveScene().name == "eventscene"){
			this.GetComponent<GUIText>().text = eventwindowController.instance.loadingProgress;
		}
		if(SceneManager.GetActiveScene().name == "homescene"){
			this.GetComponent<GUIText>().text = dataManager.instance.loadingProgress;
		}
	}

	IEnumerator StartLoad (){
		string theString = "Loading";
		int i = 0;
		while(this.gameObject){
			i++;
			theString = theString+" .";
			yield return new WaitForSeconds(1f);
			// After the fourth dot is added, the text resets instead, so the label shows one, two
			// and three dots and then plain "Loading" in turn.
			if(i > 3){
				i=0;
				theString = "Loading";
			}
			this.GetComponent<GUIText>().text = theString;
		}
	}
}
