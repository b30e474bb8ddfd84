/*
 * Runs once as a coroutine Start: it hides the effects and canvases, fetches the player record and
 * copies it into static fields of emailManager and mGameManager, asks topAppsManager to load when
 * it exists, then fetches the home texts and two banner lists, downloading each banner image in
 * turn. Only after both requests does it show the canvases, restore the mute indicator and the
 * effects, and decide on the banner popup; meanwhile loadingProgress names the stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// The home scene's loader: at start it loads the player (get_user_data.php) and sends the player's
/// push id, loads the home texts and banners (get_home_banner.php), shows the progress in
/// loadingProgress, then hides the loading window and shows the canvases.
/// </summary>
public class dataManager : MonoBehaviour {

	public static dataManager instance;

	public GameObject canvasRear;
	public GameObject canvasFront;
	public GameObject loadingWindow;
	public GameObject soundOff;
	public GameObject canvasTutorial;
	public GameObject bannerPopup;
	public GameObject[] effects = new GameObject[0];
	public string loadingProgress;

	void Awake () {
		instance = this;
	}

	IEnumerator Start () {
		DeactiveEffect ();
		// Everything hidden here is shown again at the end of Start, even when either request
		// fails.
		loadingWindow.SetActive (true);
		canvasRear.SetActive (false);
		canvasFront.SetActive (false);

		loadingProgress = "Loading data (1/2)";
		WWWForm form = new WWWForm ();
		form.AddField ("email", emailManager.mEmail);
		form.AddField ("secure", mHashManager.Md5Sum (emailManager.mEmail + "YOUR_SECURE_KEY"));
		WWW myWWW = new WWW (mGameManager.server + "get_user_data.php", form);
		yield return myWWW;
		// If the reply is not JSON, the player fields keep their previous values and
		// UpdateOneSignal is not called.
		JSONObject user = JSONObject.Parse (myWWW.text);
		if (user != null) {
			emailManager.mUserID = user.GetString ("user_id");
			emailManager.mUserName = user.GetString ("user_fullname");
			emailManager.mCode = user.GetString ("user_code");
			// The password comes from local PlayerPrefs, not from the reply.
			emailManager.mPass = PlayerPrefs.GetString ("userPass", string.Empty);
			emailManager.mRate = Number (user, "user_rate");
			emailManager.mLvl = Number (user, "user_level");
			emailManager.mCurrentExp = Number (user, "user_exp");
			mGameManager.agenStatus = Number (user, "user_agen");
			mGameManager.hartaSakti = Number (user, "harta_sakti") > 0;
			// Remaining times are parsed with the invariant culture, so "1.5" reads as 1.5
			// whatever the device locale; a missing value gives 0.
			mGameManager.sisaWaktuSakti = Hours (user, "sisa_waktu_sakti");
			mGameManager.sisaTopiSakti = Hours (user, "sisa_topi_sakti");
			mGameManager.sisaKacamataSakti = Hours (user, "sisa_kacamata_sakti");
			mGameManager.sisaBajuSakti = Hours (user, "sisa_baju_sakti");
			mGameManager.sisaPacarSakti = Hours (user, "sisa_pacar_sakti");
			mGameManager.sisaTepokSakti = Hours (user, "sisa_tepok_sakti");
			mGameManager.qtyTepokSakti = Hours (user, "qty_tepok_sakti");
			mGameManager.sisaTepokKilat = Hours (user, "sisa_tepok_kilat");
			mGameManager.qtyTepokKilat = Hours (user, "qty_tepok_kilat");
			// Each power-up flag is on while its remaining value is positive; the two tepok flags
			// are also on when a quantity is left, e.g. sisa 0 with qty 2 gives true.
			mGameManager.waktuSakti = mGameManager.sisaWaktuSakti > 0;
			mGameManager.topiSakti = mGameManager.sisaTopiSakti > 0;
			mGameManager.kacamataSakti = mGameManager.sisaKacamataSakti > 0;
			mGameManager.bajuSakti = mGameManager.sisaBajuSakti > 0;
			mGameManager.pacarSakti = mGameManager.sisaPacarSakti > 0;
			mGameManager.tepokSakti = mGameManager.sisaTepokSakti > 0 || mGameManager.qtyTepokSakti > 0;
			mGameManager.tepokKilat = mGameManager.sisaTepokKilat > 0 || mGameManager.qtyTepokKilat > 0;
			emailManager.instance.UpdateOneSignal ();
		}

		if (topAppsManager.instance) {
			topAppsManager.instance.getTopApps ();
		}

		loadingProgress = "Loading data (2/2)";
		myWWW = new WWW (mGameManager.server + "get_home_banner.php");
		yield return myWWW;
		JSONObject home = JSONObject.Parse (myWWW.text);
		if (home != null) {
			mGameManager.EventText = home.GetString ("event_text");
			mGameManager.ShopText = home.GetString ("shop_text");
			List<Texture> banners = new List<Texture> ();
			// The banner lists load one after the other and each waits for all of its images, so
			// bannerHome is complete before bannerSlide starts.
			yield return StartCoroutine (Images (home.GetString ("banner_home"), banners));
			mGameManager.instance.bannerHome = banners.ToArray ();
			banners = new List<Texture> ();
			yield return StartCoroutine (Images (home.GetString ("banner_slide"), banners));
			mGameManager.instance.bannerSlide = banners.ToArray ();
		}

		loadingProgress = string.Empty;
		loadingWindow.SetActive (false);
		canvasRear.SetActive (true);
		canvasFront.SetActive (true);
		soundOff.SetActive (soundBtn.mute);
		ActiveEffect ();
		// The popup opens only while homeVisit is still 0, a home banner exists, and the stored
		// banner_show day differs from today's two-digit day; only the day of month is compared,
		// so a stored "05" also matches the 5th of another month.
		if (mGameManager.instance.homeVisit == 0 && mGameManager.instance.bannerHome.Length > 0 && PlayerPrefs.GetString ("banner_show") != System.DateTime.Now.ToString ("dd")) {
			bannerPopup.SetActive (true);
		}
		// homeVisit is counted even when the popup is skipped, so later visits with the same
		// mGameManager never show it.
		mGameManager.instance.homeVisit++;
	}

	/// <summary>
	/// Returns 0 for a missing or non-numeric value.
	/// </summary>
	int Number (JSONObject jObject, string key) {
		int value = 0;
		int.TryParse (jObject.GetString (key), out value);
		return value;
	}

	float Hours (JSONObject jObject, string key) {
		float value = 0;
		float.TryParse (jObject.GetString (key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
		return value;
	}

	/// <summary>
	/// Removes the backslashes from each entry's image_url before downloading it; a null array adds
	/// nothing, and each texture is added in array order without an error check.
	/// </summary>
	IEnumerator Images (string list, List<Texture> into) {
		JSONArray jArray = JSONArray.Parse (list);
		for (int i = 0; jArray != null && i < jArray.Length; i++) {
			WWW image = new WWW (JSONObject.Parse (jArray [i].ToString ()).GetString ("image_url").Replace ("\\", string.Empty));
			yield return image;
			into.Add (image.texture);
		}
	}

	public void ActiveEffect () {
		foreach (GameObject effect in effects) {
			effect.SetActive (true);
		}
	}

	public void DeactiveEffect () {
		foreach (GameObject effect in effects) {
			effect.SetActive (false);
		}
	}
}
