/*
 * Day or trial button: a click, taken only while canChoose is set, asks the dailyGiftManager two
 * levels up to claim the gift.
 */
using UnityEngine;

public class dailyGiftBtn : MonoBehaviour {
	
	private Animator anim;

	// Use this for initialization
	void Start () {
	
	}

	void OnMouseDown() {
		if(!dailyGiftManager.canChoose)
		{return;}
		
		if(!soundBtn.mute && AudioManager.instance){
			AudioManager.instance.SFX_Btn();
		}
		// Both flags stay cleared until the claim reply sets canClose again.
		dailyGiftManager.canChoose = false;
		dailyGiftManager.canClose = false;
		
		transform.parent.parent.GetComponent<dailyGiftManager>().dayButtonClick();
        
	}
}
