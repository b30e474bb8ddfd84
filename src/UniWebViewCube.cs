/*
 * On hitting an object named Target, reports seconds since Start to the demo, flagging only the
 * first hit.
 */
using UnityEngine;

public class UniWebViewCube : MonoBehaviour {
	public UniWebDemo webViewDemo;

	private float startTime = 0.0f;
	private bool firstHit = true;

	void Start () {
		startTime = Time.time;
	}

	void OnCollisionEnter(Collision col) {
		if (col.gameObject.name == "Target") {
			webViewDemo.ShowAlertInWebview(Time.time - startTime, firstHit);
			firstHit = false;
		}
	}

}
