/*
 * Plays a three-second dance when the object is clicked and ignores further clicks until it
 * returns to idle.
 */
using UnityEngine;
using System.Collections;

public class MrRensaren : MonoBehaviour {

	public bool canClick = true;

	void Start () {
	}
	
	void OnMouseDown () {
		
		if(canClick){
			if(!soundBtn.mute)
			{
				AudioManager.instance.SFX_Btn();
				AudioManager.instance.SFX(AudioManager.instance.sfx_gamestart);
			}
			// canClick is cleared before the coroutine starts, so taps during the dance trigger
			// nothing; WaitDance sets it back after 3 seconds.
			canClick = false;
			transform.GetComponent<Animation>().Play("Dance");
			StartCoroutine("WaitDance");
			
		}
	}
	
	IEnumerator WaitDance(){
		yield return new WaitForSeconds(3.0f);
		transform.GetComponent<Animation>().Play("Idle1");
		canClick = true;
	}
}
