/*
 * Steps a tutorial panel through three sprites, one per continue click; the third click wraps back
 * to the first sprite and closes the help panel through SuperMasterPanel.
 */
using UnityEngine;

public class TutorialScriptTepokan : MonoBehaviour {
		
	public Sprite[] allSpr;
	public GameObject tutorialPanel;
	int temp = 0;

	void Start () {
	
	}

	public void lanjutClick(){
	
		temp++;

		if (temp >= 3) {
			temp = 0;
			SuperMasterPanel.instance.closePanelHelp ();
			tutorialPanel.GetComponent<UnityEngine.UI.Image> ().sprite = allSpr [0];
		}

		tutorialPanel.GetComponent<UnityEngine.UI.Image> ().sprite = allSpr [temp];

	}

}
