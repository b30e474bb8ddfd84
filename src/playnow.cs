/*
 * Opens windowControl on start, and again after a click. The click also plays the button sound and
 * pulses the object to 1.1 scale for 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class playnow : MonoBehaviour {

	public GameObject windowControl;
	
	
	void Start () {
		windowControl.SetActive(true);
	}
	
	void OnMouseDown(){
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		transform.localScale = new Vector3(1.1f,1.1f,1f);
		StartCoroutine(goNormal());
	}
	
	IEnumerator goNormal(){
		yield return new WaitForSeconds(0.1f);
		transform.localScale = new Vector3(1f,1f,1f);
		windowControl.SetActive(true);
	}
}
