/*
 * Scrolls a block holding the event message upward every frame. Once it passes its own height plus
 * 5 units, it jumps back below the parent's bottom edge and scrolls up again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class eventTextAutoType1 : MonoBehaviour {
	
	public Text eventText;
	public float speed;
	private RectTransform myRect;
	private string mString = string.Empty;
	// Use this for initialization
	void Start () {
		if(speed <= 0)
			speed = 0.1f;

		mString = mGameManager.EventText;
		mString = mString+"\n~ ~ ~";
		eventText.text = mString;
		myRect = GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (myRect.anchoredPosition.y < myRect.sizeDelta.y+5f) {
			// Speed here is in units per second, because it is scaled by the frame time.
			myRect.anchoredPosition += new Vector2 (0, Time.deltaTime * speed);

		} else {
			myRect.anchoredPosition = new Vector2 (0, -transform.parent.GetComponent<RectTransform> ().sizeDelta.y);
		}
	}


}
