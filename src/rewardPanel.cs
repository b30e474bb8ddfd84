/*
 * Shows a reward panel for four seconds. Then it clears watchVideo on the gameoverWindow, reruns
 * its coin, ticket and score animations, adds one to nyawaFlag and hides me.
 */
using UnityEngine;
using System.Collections;

public class rewardPanel : MonoBehaviour {
	public GameObject goWindow;
	public GameObject me;

	IEnumerator Start () {
		yield return new WaitForSeconds(4);
		goWindow.GetComponent<gameoverWindow>().watchVideo=false;
		goWindow.GetComponent<gameoverWindow>().goReanimateCoin();
		goWindow.GetComponent<gameoverWindow>().goReanimateTiketTepok();
		goWindow.GetComponent<gameoverWindow>().goReanimateScore();
		goWindow.GetComponent<gameoverWindow>().nyawaFlag++;
		me.SetActive(false);
	}
	
}
