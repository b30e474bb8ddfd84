/*
 * Types the home event message or the shop message into a UI text one character per interval,
 * starting again each time the component is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class eventTextAutoType : MonoBehaviour {
	
	public Text eventText;
	public float speed;

	// Use this for initialization
	void Start () {
		// A zero or negative interval falls back to 0.1 seconds. Waits after this runs use the
		// fallback.
		if(speed <= 0)
			speed = 0.1f;
	}
	
	void OnEnable () {
		Debug.Log ("iam enable again");
		StartCoroutine (type());
	}

	IEnumerator type(){
        string mString = string.Empty;
        if (SceneManager.GetActiveScene().name == "homescene")
            mString = mGameManager.EventText;
        else
            mString = mGameManager.ShopText;

        if (mString == null || mString == string.Empty)
            yield return null;
        Debug.Log (mGameManager.EventText);
		mString = mString+"__________";


		int x = 0;
		char[] c = mString.ToCharArray ();
		eventText.text = string.Empty;
		while(x < c.Length){
			eventText.text+= c[x];
			x++;
			// Resetting at the last index starts again from the first character without clearing
			// the text. A 12-character padded string appends indexes 0 to 10, then 0 again, so the
			// shown text keeps growing.
			if(x == (c.Length)-1)
				x = 0;
			yield return new WaitForSeconds (speed);
		}
	}
}
