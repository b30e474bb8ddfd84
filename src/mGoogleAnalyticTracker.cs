/*
 * If an analytics object is assigned, starts a session, logs the splash screen and sends the
 * queued hits at startup.
 */
using UnityEngine;

public class mGoogleAnalyticTracker : MonoBehaviour {

	public GoogleAnalyticsV4 googleAnalytic;
	
	// Use this for initialization
	void Start () {

		if(googleAnalytic){
			googleAnalytic.StartSession();
			googleAnalytic.LogScreen("splash screen");
			googleAnalytic.DispatchHits();
		}
		
	}
}
