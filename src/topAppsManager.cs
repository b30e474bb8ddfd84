/*
 * Fetches one featured install offer for the current user, stores its fields and icon texture, and
 * reports install and other actions back to the server. getTopApps fills the fields that
 * startInstall_apps and startReport later read through the static instance, so it must finish
 * first. The payout sent is the offer's CPI scaled by a fixed rate and share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

public class topAppsManager : MonoBehaviour {
	public static topAppsManager instance;

	public Texture topApps_texture;
	public string topApps_bonus;
	public string topApps_name;
	public string topApps_code;
	public string topApps_logo;
	public string topApps_ads;
	public string topApps_package;
	public string topApps_cpi;
	public float topApps_cpi_num;
	public string topApps_url;

	/// <summary>
	/// The parsed CPI is multiplied by both: a CPI of "0.5" becomes 0.5 × 10000 × 3 = 15000.
	/// </summary>
	int kurs = 10000;
	int share = 3;

	void Awake() {
		instance = this;
		topApps_cpi_num = 0;
	}

	public void getTopApps(){
		StartCoroutine (get_top_apps ());
	}

	/// <summary>
	/// Only the first array element is used; an empty array leaves every field as it was.
	/// </summary>
	IEnumerator get_top_apps(){
		yield return new WaitForSeconds (2f);
		string url = mGameManager.server + "get_top_install_apps.php?user_id=" + emailManager.mUserID;
		WWW myWWW = new WWW(url);
		yield return myWWW;
		string result = myWWW.text.ToString();
		print("result top apps from url : " + url);
		JSONArray jArray = JSONArray.Parse(result);
		if(jArray.Length > 0){
			JSONObject jObject = JSONObject.Parse(jArray[0].ToString());
			topApps_ads = jObject.GetString("ads");
			topApps_cpi = jObject.GetString("cpi");
			topApps_package = jObject.GetString("apps_package");
			topApps_cpi_num = float.Parse(topApps_cpi, System.Globalization.CultureInfo.InvariantCulture);
			topApps_cpi_num = topApps_cpi_num * kurs * share;
			topApps_name = jObject.GetString("apps_name");
			topApps_code = jObject.GetString("code");
			topApps_logo = jObject.GetString("icon");
			// Removes backslashes, such as the ones in "\/" escaped slashes, before the strings
			// are used as URLs.
			topApps_logo = topApps_logo.Replace("\\","");
			topApps_url = jObject.GetString("apps_url");
			topApps_url = topApps_url.Replace("\\","");
			StartCoroutine (load_icon (topApps_logo));
		}
	}

	IEnumerator load_icon(string url){
		WWW myWWW = new WWW (url);
		yield return myWWW;
		topApps_texture = myWWW.texture;
	}

	public void startInstall_apps(string clickid){
		StartCoroutine (install_apps (clickid));
	}

	/// <summary>
	/// Sends installed=0, then installed=1 only if the first request had no error, then reports
	/// "install". The CPI is truncated to an int in both URLs.
	/// </summary>
	IEnumerator install_apps(string clickid){
		string myUrl = mGameManager.server + "update_install_apps.php?clickid=" + clickid + "&id=" + emailManager.mUserID + "&ads=" + topAppsManager.instance.topApps_ads + "&installed=0&cpi=" + ((int)topAppsManager.instance.topApps_cpi_num) + "&code=" + topAppsManager.instance.topApps_code;
		WWW myWWW = new WWW (myUrl);

		yield return myWWW;
		if(myWWW.error == null){
			myUrl = mGameManager.server + "update_install_apps.php?clickid=" + clickid + "&id=" + emailManager.mUserID + "&ads=" + topAppsManager.instance.topApps_ads + "&installed=1&cpi=" + ((int)topAppsManager.instance.topApps_cpi_num) + "&code=" + topAppsManager.instance.topApps_code;
			WWW myWWW2 = new WWW (myUrl);

			yield return myWWW2;
			StartCoroutine (report ("install"));
		}
	}

	public void startReport(string str){
		StartCoroutine (report (str));
	}

	IEnumerator report(string action){
		int reward = (int)(0 * topAppsManager.instance.topApps_cpi_num);
		string myUrl = mGameManager.server + "update_apps_partner2_new.php?id=" + emailManager.mUserID + "&apps=" + topAppsManager.instance.topApps_name + "&action=" + action + "&reward=" + reward;
		WWW myWWW = new WWW (myUrl);

		yield return myWWW;
	}

	/// <summary>
	/// Queries the Android package manager through JNI and compares each installed package name
	/// exactly, returning on the first match. It works only on an Android device.
	/// </summary>
	static bool isPackageInstalled(string packagename)
        {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject installedPackages = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
            int PackageCount = installedPackages.Call<int>("size");
            for (int i = 0; i < PackageCount; i++)
            {
                AndroidJavaObject appInfo = installedPackages.Call<AndroidJavaObject>("get", i);
                string currentPackageName = appInfo.Get<string>("packageName");
                if (currentPackageName.CompareTo(packagename) == 0)
                {
                    return true;
                }
            }
            return false;
        }
}
