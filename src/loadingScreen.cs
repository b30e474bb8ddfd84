/*
 * Acts as a loading timeout. Each time the object is enabled the timer restarts with a 60-second
 * limit, or 120 in homescene. Once Update has accumulated that much time, it hides the loading
 * text, the background and the native preloader and shows the popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class loadingScreen : MonoBehaviour {
	public GameObject loadingText;
	public GameObject bg;
	public GameObject popup;
	
	private float timeLoad;
	private float waitTime;

	// Use this for initialization
	void Start () {

	}
	
	void OnEnable () {
		if (loadingText != null) loadingText.SetActive(true);
		popup.SetActive(false);
		timeLoad = 0f;
		waitTime = 60f;
		if (SceneManager.GetActiveScene().name == "homescene"){
			waitTime = 120f;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (this.gameObject.activeSelf)
		{
			// Time accumulates only while the object is active, and OnEnable zeroes it again on
			// each re-enable.
			timeLoad += Time.deltaTime;
			if (timeLoad >= waitTime)
			{
				if (loadingText != null) loadingText.SetActive(false);
				if (bg != null) bg.SetActive(false);
				AndroidNativeUtility.HidePreloader ();
				popup.SetActive(true);
			}
		}
	}
}
