/*
 * Loads the ads for the persistent instance: the reply's ads array is sorted by its slot field
 * into three lists, and each list becomes parallel string arrays that share one index. A random
 * index is picked for slots 2 and 3, then the icons of those two slots are downloaded one after
 * another. The public impression and click methods read those arrays at the picked index, or at
 * index 0 for game-over, and start a report before a click opens the page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// The in-house ads: slot 2 in the home banner carousel, slot 3 in the tepokan anti-macro panel,
/// and the game-over panel. get_hike_ads.php lists them; impressions and clicks are reported to
/// update_hike_ads.php, and a click opens the ad in the in-app browser.
/// </summary>
public class HikeManager : MonoBehaviour {

	public static HikeManager instance;

	public Texture[] adsIcon2 = new Texture[0];
	public string[] adsName2 = new string[0];
	public string[] adsClickUrl2 = new string[0];
	public int num2;

	public Texture[] adsIcon3 = new Texture[0];
	public string[] adsName3 = new string[0];
	public string[] adsIconUrl3 = new string[0];
	public string[] adsClickUrl3 = new string[0];
	public string[] adsDescription3 = new string[0];
	public int num3;
	public int macro_count;

	public bool gameoverAds;
	public int hikeGameoverCount;
	public bool showHike = true;
	public string[] adsName = new string[0];
	public string[] adsIconUrl = new string[0];
	public string[] adsClickUrl = new string[0];
	public string[] adsDescription = new string[0];

	void Awake () {
		// Only the first instance is kept across scene loads; any later copy destroys its own
		// object.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			Destroy (gameObject);
		}
	}

	void Start () {
		StartCoroutine (LoadAds ());
	}

	IEnumerator LoadAds () {
		WWW myWWW = new WWW (mGameManager.server + "get_hike_ads.php?id=" + emailManager.mUserID);
		yield return myWWW;

		JSONObject jObject = JSONObject.Parse (myWWW.text);
		if (jObject == null) {
			yield break;
		}
		// macro_count falls back to 0 when it is missing or non-numeric.
		int.TryParse (jObject.GetString ("macro_count"), out macro_count);

		// Ads whose slot is not one of these three keys are dropped.
		Dictionary<string, List<JSONObject>> slots = new Dictionary<string, List<JSONObject>> { { "2", new List<JSONObject> () }, { "3", new List<JSONObject> () }, { "gameover", new List<JSONObject> () } };
		JSONArray jArray = JSONArray.Parse (jObject.GetString ("ads"));
		for (int i = 0; jArray != null && i < jArray.Length; i++) {
			JSONObject ads = JSONObject.Parse (jArray [i].ToString ());
			if (slots.ContainsKey (ads.GetString ("slot"))) {
				slots [ads.GetString ("slot")].Add (ads);
			}
		}

		adsName2 = Field (slots ["2"], "name");
		adsClickUrl2 = Field (slots ["2"], "url");
		// Random.Range with int bounds excludes the upper bound, so with three slot-2 ads num2 is
		// 0, 1 or 2.
		num2 = Random.Range (0, adsName2.Length);
		adsName3 = Field (slots ["3"], "name");
		adsIconUrl3 = Field (slots ["3"], "icon");
		adsClickUrl3 = Field (slots ["3"], "url");
		adsDescription3 = Field (slots ["3"], "description");
		num3 = Random.Range (0, adsName3.Length);
		adsName = Field (slots ["gameover"], "name");
		adsIconUrl = Field (slots ["gameover"], "icon");
		adsClickUrl = Field (slots ["gameover"], "url");
		adsDescription = Field (slots ["gameover"], "description");
		// The game-over ad counts as available only when the game-over slot has at least one
		// entry.
		gameoverAds = adsClickUrl.Length > 0;

		// The array is sized before the downloads so icon i matches name i; each yield waits for
		// one download before the next starts.
		adsIcon2 = new Texture[adsName2.Length];
		string[] iconUrl2 = Field (slots ["2"], "icon");
		for (int i = 0; i < adsIcon2.Length; i++) {
			WWW icon = new WWW (iconUrl2 [i]);
			yield return icon;
			adsIcon2 [i] = icon.texture;
		}
		adsIcon3 = new Texture[adsName3.Length];
		for (int i = 0; i < adsIcon3.Length; i++) {
			WWW icon = new WWW (adsIconUrl3 [i]);
			yield return icon;
			adsIcon3 [i] = icon.texture;
		}
	}

	/// <summary>
	/// Returns one string per ad in list order, replacing a null value with an empty string, so
	/// every array built for a slot has the same length and the indexes line up.
	/// </summary>
	string[] Field (List<JSONObject> ads, string key) {
		return ads.ConvertAll (a => a.GetString (key) ?? string.Empty).ToArray ();
	}

	IEnumerator Report (string name, string action) {
		// The ad name is URL-escaped; the reply is never read.
		WWW myWWW = new WWW (mGameManager.server + "update_hike_ads.php?id=" + emailManager.mUserID + "&ads=" + WWW.EscapeURL (name) + "&action=" + action);
		yield return myWWW;
	}

	public void adsImpression2 () {
		StartCoroutine (Report (adsName2 [num2], "impression"));
	}

	public void clickAds2 () {
		StartCoroutine (Report (adsName2 [num2], "click"));
		mWebView.instance.openUrl (adsClickUrl2 [num2]);
	}

	public void adsImpression () {
		StartCoroutine (Report (adsName [0], "impression"));
	}

	public void clickAds () {
		StartCoroutine (Report (adsName [0], "click"));
		mWebView.instance.openUrl (adsClickUrl [0]);
	}

	public void adsImpression3 () {
		StartCoroutine (Report (adsName3 [num3], "impression"));
	}

	public void clickAds3 () {
		StartCoroutine (Report (adsName3 [num3], "click"));
		mWebView.instance.openUrl (adsClickUrl3 [num3]);
	}
}
