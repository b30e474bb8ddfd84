/*
 * Closes the daily gift panel on click, but only while dailyGiftManager allows it, and calls the
 * event banner first.
 */
using UnityEngine;

public class dailyClose : MonoBehaviour {
	
	public GameObject evwindowController;
	
	void OnMouseDown() {
		if(dailyGiftManager.canClose){
			evwindowController.GetComponent<eventwindowController>().EventBanner();
			transform.parent.gameObject.SetActive(false);
		}
	}
}
