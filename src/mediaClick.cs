/*
 * When canClick is true, forwards a click to the parent's allMediaButton with this object's name,
 * the object itself and goWindow.
 */
using UnityEngine;

public class mediaClick : MonoBehaviour {
	public GameObject goWindow;
	public bool canClick=true;

	void OnMouseDown(){
		if(!canClick)return;
		if(!soundBtn.mute){ AudioManager.instance.SFX_Btn();}
		this.transform.parent.gameObject.GetComponent<allMediaButton>().setMediaName(this.gameObject.name.ToString(),this.gameObject,goWindow);

	}
}
