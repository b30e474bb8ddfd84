/*
 * Sends named AppsFlyer events for sign-up, a watched video, a purchase, a shop visit and a game
 * start; only the game event carries a parameter, the game number as text. The object persists
 * across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;

public class mAppsFlyerManager : MonoBehaviour {

	public static mAppsFlyerManager instance;

	void Awake () {
		instance = this;
		DontDestroyOnLoad (this);
	}

	public void AfSignUp () {
		AppsFlyer.trackRichEvent ("af_complete_registration", new Dictionary<string, string> ());
	}

	public void AfWatchVideo () {
		AppsFlyer.trackRichEvent ("watch_video", new Dictionary<string, string> ());
	}

	public void AfPurchaseGoogle () {
		AppsFlyer.trackRichEvent ("af_purchase", new Dictionary<string, string> ());
	}

	public void AfVisitToko () {
		AppsFlyer.trackRichEvent ("visit_shop", new Dictionary<string, string> ());
	}

	public void AfPlayGame (int game) {
		AppsFlyer.trackRichEvent ("play_game", new Dictionary<string, string> { { "game", game.ToString () } });
	}
}
