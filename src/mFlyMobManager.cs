/*
 * Shows FlyMob ads on request and rechecks the selected tepokan item when one closes; the handler
 * is removed again when the object is destroyed.
 */
using UnityEngine;

public class mFlyMobManager : MonoBehaviour {

	public static mFlyMobManager instance;

	public bool adsReady {
		get { return FlyMob.isAdReady (); }
	}

	void Awake () {
		instance = this;
		FlyMob.onAdClosed += OnAdClosed;
	}

	void OnDestroy () {
		FlyMob.onAdClosed -= OnAdClosed;
	}

	public void showAds () {
		FlyMob.showAd ();
	}

	void OnAdClosed () {
		TepokanManager.instance.CheckUserTepokan (mGameManager.instance.selectedItemTepokan);
	}
}
