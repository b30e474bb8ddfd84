/*
 * Initialises Facebook when needed, reports app activation at start and on every resume, and logs
 * purchases in IDR.
 */
using UnityEngine;
using System.Collections.Generic;

public class mFBTrackPurchaseManager : MonoBehaviour {
	public static mFBTrackPurchaseManager instance;

	// Use this for initialization
	void Awake () {
		if (!instance) {
			instance = this;

			if (Facebook.Unity.FB.IsInitialized) {
				Facebook.Unity.FB.ActivateApp ();
			} else {
				// ActivateApp waits until Init has completed, because it needs an initialised SDK.
				Facebook.Unity.FB.Init (() => {
					Facebook.Unity.FB.ActivateApp ();
				});
			}
		} else {
			Destroy (gameObject);
		}

		DontDestroyOnLoad (gameObject);
	}

	void OnApplicationPause (bool pauseStatus) {
		// A false pauseStatus means the app has come back to the foreground.
		if (!pauseStatus) {
			if (Facebook.Unity.FB.IsInitialized) {
				Facebook.Unity.FB.ActivateApp ();
			} else {
				Facebook.Unity.FB.Init (() => {
					Facebook.Unity.FB.ActivateApp ();
				});
			}
		}
	}

	public void mFBPurchase (string amount) {
		int key = 0;

		try {
			key = int.Parse (amount);
		} catch {
			// A non-numeric amount such as "abc" is logged as a purchase of 0 instead of throwing.
			key = 0;
		}

		string str = "IDR";
		Dictionary<string, object> strData = new Dictionary<string, object> ();
		strData ["mygame_packagename"] = "air.gamestudio.example";

		Facebook.Unity.FB.LogPurchase (key, //int
			str,  //string
			strData);
	}
}
