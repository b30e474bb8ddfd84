/*
 * Picks on start which promotion to show. It first hides every panel and marks the Back handler as
 * showing the "promosakti" popup. A random roll of 0 to 3 then chooses the paket or diskon box, a
 * free tepok offer, or the top-apps partner panel. Whenever the chosen branch has nothing
 * available, it calls windowController.instance.ClosePromo instead. isPackageInstalled looks up
 * the top-apps partner among the device's installed Android packages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class promoSakti : MonoBehaviour
{
	public static promoSakti instance;

	public GameObject box;

	public GameObject boxDiskon;

	public GameObject boxPaketSakti;

	public GameObject boxTepokSaktiGratis;

	public GameObject boxTepokKilatGratis;

	public GameObject topAppsPanel;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		box.SetActive(value: false);
		boxDiskon.SetActive(value: false);
		boxPaketSakti.SetActive(value: false);
		boxTepokSaktiGratis.SetActive(value: false);
		boxTepokKilatGratis.SetActive(value: false);
		topAppsPanel.SetActive(value: false);
		Back.instance.popup = true;
		Back.instance.popupname = "promosakti";
		dataManager.instance.DeactiveEffect();
		// The integer overload excludes its upper bound, so num is 0, 1, 2 or 3.
		int num = Random.Range(0, 4);
		if (num == 0)
		{
			box.SetActive(value: true);
			boxTepokSaktiGratis.SetActive(value: false);
			boxTepokKilatGratis.SetActive(value: false);
			topAppsPanel.SetActive(value: false);
			// Roll 0 prefers the paket box over the diskon box, and roll 1 uses the reverse order.
			// Either roll closes the promo when neither flag is set.
			if (mGameManager.instance.paket)
			{
				boxPaketSakti.SetActive(value: true);
			}
			else if (mGameManager.instance.diskon)
			{
				boxDiskon.SetActive(value: true);
			}
			else
			{
				windowController.instance.ClosePromo();
			}
		}
		else if (num == 1)
		{
			box.SetActive(value: true);
			boxTepokSaktiGratis.SetActive(value: false);
			boxTepokKilatGratis.SetActive(value: false);
			topAppsPanel.SetActive(value: false);
			if (mGameManager.instance.diskon)
			{
				boxDiskon.SetActive(value: true);
			}
			else if (mGameManager.instance.paket)
			{
				box.SetActive(value: true);
				boxPaketSakti.SetActive(value: true);
			}
			else
			{
				windowController.instance.ClosePromo();
			}
		}
		else if (num == 2)
		{
			box.SetActive(value: false);
			boxTepokSaktiGratis.SetActive(value: false);
			boxTepokKilatGratis.SetActive(value: false);
			topAppsPanel.SetActive(value: false);
			// Without the tepokan event, roll 2 falls back to the paket box, or closes when no
			// paket is available.
			if (mGameManager.instance.eventTepokan)
			{
				// If neither free offer has been taken, one is picked at random: 1 shows the sakti
				// box and 0 shows the kilat box. If one was taken, the other is shown. If both
				// were taken, the paket box is used as a fallback.
				if (!mGameManager.instance.tepokSaktiGratis && !mGameManager.instance.tepokKilatGratis)
				{
					int num2 = Random.Range(0, 2);
					if (num2 == 1)
					{
						boxTepokSaktiGratis.SetActive(value: true);
					}
					else
					{
						boxTepokKilatGratis.SetActive(value: true);
					}
				}
				else if (mGameManager.instance.tepokSaktiGratis && !mGameManager.instance.tepokKilatGratis)
				{
					boxTepokKilatGratis.SetActive(value: true);
				}
				else if (!mGameManager.instance.tepokSaktiGratis && mGameManager.instance.tepokKilatGratis)
				{
					boxTepokSaktiGratis.SetActive(value: true);
				}
				else
				{
					box.SetActive(value: true);
					if (mGameManager.instance.paket)
					{
						boxPaketSakti.SetActive(value: true);
					}
					else
					{
						windowController.instance.ClosePromo();
					}
				}
			}
			else
			{
				box.SetActive(value: true);
				if (mGameManager.instance.paket)
				{
					boxPaketSakti.SetActive(value: true);
				}
				else
				{
					windowController.instance.ClosePromo();
				}
			}
		}
		else if (num == 3)
		{
			// Roll 3 needs a topAppsManager instance and a positive topApps_cpi_num; otherwise the
			// promo closes.
			if ((bool)topAppsManager.instance)
			{
				if (topAppsManager.instance.topApps_cpi_num > 0f)
				{
					if (isPackageInstalled(topAppsManager.instance.topApps_package))
					{
						// An installed partner app is offered at most once per day. The stored
						// value for the app name is compared with today's date in short "d"
						// format, and a match closes the promo. An app that is not installed
						// always gets the panel.
						if (PlayerPrefs.GetString("bonus_open_partner_" + topAppsManager.instance.topApps_name) != System.DateTime.Now.ToString("d"))
						{
							box.SetActive(value: false);
							boxTepokSaktiGratis.SetActive(value: false);
							boxTepokKilatGratis.SetActive(value: false);
							topAppsPanel.SetActive(value: true);
							topAppsScript.instance.setPopup("mau");
						}
						else
						{
							windowController.instance.ClosePromo();
						}
					}
					else
					{
						box.SetActive(value: false);
						boxTepokSaktiGratis.SetActive(value: false);
						boxTepokKilatGratis.SetActive(value: false);
						topAppsPanel.SetActive(value: true);
						topAppsScript.instance.setPopup("mau");
					}
				}
				else
				{
					windowController.instance.ClosePromo();
				}
			}
			else
			{
				windowController.instance.ClosePromo();
			}
		}
		else
		{
			windowController.instance.ClosePromo();
		}
	}

	/// <summary>
	/// Gets the current activity's PackageManager through the Android bridge and returns true at
	/// the first installed packageName equal to the argument.
	/// </summary>
	private static bool isPackageInstalled(string packagename)
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject javaObject = androidJavaObject.Call<AndroidJavaObject>("getPackageManager", new object[0]);
		AndroidJavaObject androidJavaObject2 = javaObject.Call<AndroidJavaObject>("getInstalledPackages", new object[1] { 0 });
		int num = androidJavaObject2.Call<int>("size", new object[0]);
		for (int i = 0; i < num; i++)
		{
			AndroidJavaObject androidJavaObject3 = androidJavaObject2.Call<AndroidJavaObject>("get", new object[1] { i });
			string text = androidJavaObject3.Get<string>("packageName");
			if (text.CompareTo(packagename) == 0)
			{
				return true;
			}
		}
		return false;
	}
}
