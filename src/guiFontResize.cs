/*
 * Sets the GUIText font size from the shorter screen side: a twentieth in two named scenes and a
 * twelfth elsewhere, so 720 pixels gives 36 or 60.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class guiFontResize : MonoBehaviour {

	void Start () {
		string scenename = SceneManager.GetActiveScene().name;
		if (scenename == "eventscene" || scenename == "homescene") {
			this.GetComponent<GUIText>().fontSize = Mathf.Min(Screen.height, Screen.width) / 20;
		}
		else{
			this.GetComponent<GUIText>().fontSize = Mathf.Min(Screen.height, Screen.width) / 12;

		}
	
	}
}
