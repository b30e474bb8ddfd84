/*
 * Rotates three banner objects, switching every three seconds from banner1 to banner2 to banner3
 * and back, by adding up frame time in Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class bannerHome : MonoBehaviour {

	public static bannerHome instance;

	public GameObject banner1;
	public GameObject banner2;
	public GameObject banner3;

	private float time;
	private int index = 1;

	void Awake() {
		instance = this;
	}
		
	void Update () {
		time += Time.deltaTime;
		// time is reset to 0 rather than reduced by 3, so any overshoot past three seconds is
		// dropped.
		if (time >= 3) {
			if (index == 1) {
				index = 2;
				time = 0;
				banner1.SetActive (false);
				banner2.SetActive (true);
			} else if (index == 2) {
				index = 3;
				time = 0;
				banner2.SetActive (false);
				banner3.SetActive (true);
			} else if (index == 3) {
				index = 1;
				time = 0;
				banner3.SetActive (false);
				banner1.SetActive (true);
			}
		}
	}
}
