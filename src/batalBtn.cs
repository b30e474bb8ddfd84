/*
 * Cancel button. From homescene it goes to loginscene, from game1 to game6 it goes back to
 * homescene, and from any other scene it reloads the current scene by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class batalBtn : MonoBehaviour {

	void OnMouseDown () {
		transform.localScale = new Vector3 (1.1f, 1.1f, 1f);

		if(SceneManager.GetActiveScene().name == "homescene"){
			SceneManager.LoadScene("loginscene");
		} else {
			string scene = SceneManager.GetActiveScene().name;
			if(scene == "game1" || scene == "game2" || scene == "game3" || scene == "game4" || scene == "game5" || scene == "game6"){
				SceneManager.LoadScene("homescene");
			} else {
				SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex);	
			}
		}
	}
}
