/*
 * Button handler that loads the "beliscene" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class beliBackBtn : MonoBehaviour {

	public void beliBackKlik()
	{
		SceneManager.LoadScene ("beliscene");
	}
		
}
