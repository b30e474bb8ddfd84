/*
 * Fills one row of a partner-app offer list for index id, reading from mGameManager's parallel
 * arrays. Start computes the ticket reward from the cpi string, share percentage and kurs, then
 * checks through Android whether the package is installed. From that it picks the button text and
 * info for the install, converted, open or already-installed state. Click then either opens the
 * install box or records the once-per-day open bonus. The static instance points at whichever box
 * woke last.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OfferBox : MonoBehaviour {
	public static OfferBox instance;
	public int id;
	public Text nama;
	public Text disable;
	public Text info;
	public GameObject button;
	public RawImage icon;
	public bool installed;
	public bool converted;

	private int bonusOpen;

	void Awake(){
		instance=this;
	}

	void Start () {

		float cpi=0;
		// Parsing uses the invariant culture, so "1.5" reads the same on any device locale; an
		// unparsable value leaves cpi at 0.
		float.TryParse(mGameManager.instance.cpi[id], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out cpi);
		print("cpi: "+cpi);

		float share=missionManager.instance.share/100f;

		print("share: "+share);
		print("kurs: "+missionManager.instance.kurs);
		// Example: cpi 0.4, share 50 and kurs 15000 give 0.4 × 0.5 × 15000 = 3000.
		cpi=cpi * share * missionManager.instance.kurs;

		// The open bonus is 25 tickets per full 100 of the scaled value, truncated: 3000 gives 30
		// × 25 = 750, and anything under 100 gives 0.
		bonusOpen = (((int)(cpi / 100f))*25);

		nama.text = mGameManager.instance.nameApps[id];
		button.transform.Find("Text").GetComponent<Text>().text = string.Empty+(int)cpi;
		info.text = "Dapetin "+(int)cpi+" Tiket Tepok\ndan 5 Nyawa !!!";
		disable.text = string.Empty;
		button.SetActive(false);
			
		if(checkPackageAppIsPresent(mGameManager.instance.packageApps[id])){
			installed = true;
		}else{
			installed = false;
		}
		
		if(!installed)
		{
			converted = false;
			//install
			if( mGameManager.instance.ads[id] == "other" || mGameManager.instance.ads[id] == "appsflyer")
			{
				// Only "other" and "appsflyer" offers are matched against the converted codes; a
				// converted offer switches to plain INSTALL text.
				for(int i=0;i<OfferWall.instance.listConverted.Count;i++)
				{
					if(mGameManager.instance.code[id]==OfferWall.instance.listConverted[i])
					{
						print("converted");
						converted = true;
					}
				}
			}

			disable.text = string.Empty;
			button.SetActive(true);
			if(converted)
			{
				button.transform.Find("Text").GetComponent<Text>().text = "INSTALL";
				info.text = "Dukung Partner Mr Rensaren" ;
			}
		}
		else
		{
			//open
			if(mGameManager.instance.ads[id] == "other" || mGameManager.instance.ads[id] == "appsflyer")
			{
				button.transform.Find("Text").GetComponent<Text>().text = "OPEN";
				//check date
				if(PlayerPrefs.GetString("bonus_open_partner_"+mGameManager.instance.nameApps[id]) != System.DateTime.Now.ToString("d")){
					info.text = "Open! Dapetin "+bonusOpen+" Tiket";
				}
				else
				{
					info.text = "Besok Open Lagi! Dapetin Bonus Tiket";
				}

				button.SetActive(true);
			}else
			{
				// Installed offers from any other ad source show only the label and no button.
				disable.text = "sudah\nterinstall";
				button.SetActive(false);
			}
		}
		
		StartCoroutine(LoadIcon());
	}

	IEnumerator LoadIcon()
	{
		WWW www = new WWW (mGameManager.instance.urlIcon[id]);
		yield return www;

		icon.texture = www.texture;
	}
	
	public void Click()
	{
		if(!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
		if(!installed)
		{
			// The install-check counter is reset both in memory and in PlayerPrefs before the
			// install box opens.
			mGameManager.instance.checkInstalledApps=0;
			PlayerPrefs.SetInt("checkInstalledApps",0);
			
			missionManager.instance.OpenInstallBox(id,this);
			
		}
		else{
			
			// Today's date is stored before UpdatePartner2. UpdatePartner2 is called with the
			// bonus on every open click, whether or not today's bonus was already taken.
			if(PlayerPrefs.GetString("bonus_open_partner_"+mGameManager.instance.nameApps[id]) != System.DateTime.Now.ToString("d")){
				PlayerPrefs.SetString("bonus_open_partner_"+mGameManager.instance.nameApps[id],System.DateTime.Now.ToString("d"));
				info.text = "Besok Open Lagi! Dapetin Bonus Tiket";
			}
			mGameManager.instance.UpdatePartner2(id,"open", bonusOpen);
		}
		
		
	}
	
	
	/// <summary>
	/// Goes through the Android PackageManager over JNI and compares each installed package name
	/// exactly with the given one. It needs an Android player to run.
	/// </summary>
	bool checkPackageAppIsPresent(string package) {
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject installedPackages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
		int n = installedPackages.Call<int>("size");
		for (int i = 0; i < n; i++) {
			AndroidJavaObject caInfo = installedPackages.Call<AndroidJavaObject>("get", i);
			string caName = caInfo.Get<string>("packageName");
			if (caName.CompareTo(package) == 0)
				return true;
		}
		return false;
	}
	
}
