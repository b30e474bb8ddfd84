/*
 * Loads beliscene when its button calls beliClicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class beliBtn : MonoBehaviour {

	public void beliClicked () {
		SceneManager.LoadScene ("beliscene");
	}
}
