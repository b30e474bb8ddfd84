/*
 * Keeps one bottom banner ad across scene loads, created and requested with the configured
 * bannerId as soon as the object wakes.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class mAdMobManager : MonoBehaviour {

	public static mAdMobManager instance;
	public string bannerId;
	public BannerView banner;

	void Awake () {
		instance = this;
		DontDestroyOnLoad (this);
		banner = new BannerView (bannerId, AdSize.Banner, AdPosition.Bottom);
		banner.LoadAd (new AdRequest.Builder ().Build ());
	}
}
