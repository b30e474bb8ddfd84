/*
 * Keeps the canvas inactive from Start until a touch begins or Space is pressed, then shows it and
 * hides this object.
 */
using UnityEngine;

public class geserScript : MonoBehaviour {
	public GameObject canvas;
	public GameObject eventWindow;

	void Start (){
		canvas.SetActive(false);
	}

	void Update () {
		if (Input.touchCount > 0){
			if (Input.GetTouch(0).phase == TouchPhase.Began){
				canvas.SetActive(true);
				this.gameObject.SetActive(false);
			}
		}
		if (Input.GetKeyDown (KeyCode.Space)){
			canvas.SetActive(true);
			this.gameObject.SetActive(false);
		}
	}
}
