/*
 * Drives one row of a mission list. Set hides every entry in box and resets the shared partner and
 * install buttons. It then reads this row's progress from mGameManager by missionCount and shows
 * only the box element that matches the mission key. A finished mission is clamped to its target,
 * ticked, counted in missionManager.instance.tempComplete and reported through CheckBonus; an
 * unfinished one usually gets its completeMission flag set to 0 in PlayerPrefs. Partner rows also
 * start coroutines that download icon textures, and the public button handlers forward to
 * missionManager or load scenes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class missionBox : MonoBehaviour
{
	/// <summary>
	/// Each mission key has a fixed slot, from 0 for "video" to 21 for "followIG", as Set uses
	/// them. Set reads slots 1 and 9 on every call, so the array needs at least ten entries, and
	/// every entry needs a child named "Check".
	/// </summary>
	public GameObject[] box = new GameObject[0];

	/// <summary>
	/// Set compares this key against exact literals. An unknown key leaves every box hidden and
	/// changes no progress.
	/// </summary>
	public string mission = string.Empty;

	/// <summary>
	/// This slot number, 1 to 3, picks which mGameManager counter Set reads and the suffix of the
	/// "completeMission" PlayerPrefs key. Any other value leaves count as it was.
	/// </summary>
	public int missionCount;

	/// <summary>
	/// Progress value shown in the row. Set clamps it to the mission's target once reached, so a
	/// "video" count of 7 becomes 5 and displays "(5/5)".
	/// </summary>
	public int count;

	/// <summary>
	/// Needs mission and missionCount to be set before it runs. Each call that finds the mission
	/// complete adds one more to tempComplete, calls CekTemp and starts another CheckBonus request.
	/// </summary>
	public void Set()
	{
		// Hiding every box and its tick first means only the box chosen below is visible
		// afterwards.
		for (int i = 0; i < box.Length; i++)
		{
			box[i].SetActive(value: false);
			box[i].transform.FindChild("Check").gameObject.SetActive(value: false);
		}
		// The install button and its prompt are reset on every call, whatever the mission. The
		// install branch below may then overwrite the Info text.
		box[1].transform.FindChild("Btn").GetComponent<Button>().enabled = true;
		box[1].transform.FindChild("Btn").GetComponent<Image>().color = Color.white;
		box[1].transform.FindChild("Info").GetComponent<Text>().text = "Klik Tombol Ini Untuk Install ->";
		// Both branches enable the same partner button. Only the Misi label changes, depending on
		// whether partnerPackage shows up among the installed Android packages.
		if (!checkPackageAppIsPresent(mGameManager.instance.partnerPackage))
		{
			box[9].transform.FindChild("Btn/Image").GetComponent<Button>().enabled = true;
			box[9].transform.FindChild("Misi").GetComponent<Text>().text = "Install & Open";
			box[9].transform.FindChild("Info").GetComponent<Text>().text = "Klik Icon Apps Ini Untuk Mulai ->";
		}
		else
		{
			box[9].transform.FindChild("Btn/Image").GetComponent<Button>().enabled = true;
			box[9].transform.FindChild("Misi").GetComponent<Text>().text = "Open Aplikasinya";
			box[9].transform.FindChild("Info").GetComponent<Text>().text = "Klik Icon Apps Ini Untuk Mulai ->";
		}
		// The web partner button is enabled only when this flag is set. Otherwise it keeps
		// whatever state it already had.
		if (mGameManager.instance.misiPartnerWeb)
		{
			box[19].transform.FindChild("Btn/Image").GetComponent<Button>().enabled = true;
		}
		// These checks select the shared progress counter for this slot. For example, missionCount
		// 2 copies missionCount2.
		if (missionCount == 1)
		{
			count = mGameManager.instance.missionCount1;
		}
		if (missionCount == 2)
		{
			count = mGameManager.instance.missionCount2;
		}
		if (missionCount == 3)
		{
			count = mGameManager.instance.missionCount3;
		}
		// The play button stays visible when either Unity Ads has its "video" placement ready or
		// Vungle reports an ad. It is hidden only when neither has one.
		if (mission == "video")
		{
			box[0].SetActive(value: true);
			if (!Advertisement.IsReady("video") && !Vungle.isAdvertAvailable())
			{
				box[0].transform.FindChild("Btn").gameObject.SetActive(value: false);
			}
			else
			{
				box[0].transform.FindChild("Btn").gameObject.SetActive(value: true);
			}
			// The target for video is 5. A count of 3 takes the else branch, shows "(3/5)" and
			// stores 0 under "completeMission" plus the slot number.
			if (count >= 5)
			{
				count = 5;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[0].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			else
			{
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
			box[0].transform.FindChild("Count").GetComponent<Text>().text = "(" + count + "/5)";
		}
		if (mission == "install")
		{
			// Registers this row with missionManager so that later install handling can refer back
			// to it.
			missionManager.instance.selectedMissionBox = this;
			box[1].SetActive(value: true);
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[1].transform.FindChild("Check").gameObject.SetActive(value: true);
				box[1].transform.FindChild("Info").GetComponent<Text>().text = "Misi Selesai. Mau Bonus Tiket & Nyawa? ->";
				StartCoroutine("CheckBonus");
			}
			else
			{
				// While the installed apps are being checked (checkInstalledApps equal to 1), the
				// Info text is replaced with a checking message.
				if (mGameManager.instance.checkInstalledApps == 1)
				{
					box[1].transform.FindChild("Info").GetComponent<Text>().text = "Mengecek Sudah Instal / Belum";
				}
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
		}
		if (mission == "duel")
		{
			box[2].SetActive(value: true);
			if (count >= 5)
			{
				count = 5;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[2].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			else
			{
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
			box[2].transform.FindChild("Count").GetComponent<Text>().text = "(" + count + "/5)";
		}
		// An unfinished "code" mission has no else branch, so the stored completeMission flag is
		// left as it is.
		if (mission == "code")
		{
			box[3].SetActive(value: true);
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[3].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
		}
		if (mission == "score")
		{
			box[4].SetActive(value: true);
			// The score target is 3 and the game target is 10; each is displayed against the same
			// number as "(count/target)".
			if (count >= 3)
			{
				count = 3;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[4].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			else
			{
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
			box[4].transform.FindChild("Count").GetComponent<Text>().text = "(" + count + "/3)";
		}
		if (mission == "game")
		{
			box[5].SetActive(value: true);
			if (count >= 10)
			{
				count = 10;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[5].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			else
			{
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
			box[5].transform.FindChild("Count").GetComponent<Text>().text = "(" + count + "/10)";
		}
		if (mission == "topi")
		{
			box[6].SetActive(value: true);
			// For this and the other purchase-style missions, the Misi label is filled from the
			// matching text field of missionManager.
			box[6].transform.FindChild("Misi").GetComponent<Text>().text = missionManager.instance.teksBeliTopi;
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[6].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			else
			{
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
		}
		if (mission == "kacamata")
		{
			box[7].SetActive(value: true);
			box[7].transform.FindChild("Misi").GetComponent<Text>().text = missionManager.instance.teksBeliKacamata;
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[7].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			else
			{
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
		}
		if (mission == "waktu")
		{
			box[8].SetActive(value: true);
			box[8].transform.FindChild("Misi").GetComponent<Text>().text = missionManager.instance.teksBeliWaktu;
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[8].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			else
			{
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
		}
		if (mission == "partner")
		{
			box[9].SetActive(value: true);
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[9].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			else
			{
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
			// LoadIcon writes the downloaded icon into boxes 9 and 11 to 14. This happens even
			// though only box 9 is shown for this mission.
			StartCoroutine("LoadIcon");
		}
		if (mission == "rating")
		{
			// When mGameManager records that the user has rated, count is forced to 1 and reported
			// through UpdateMission before the check below. The mission therefore completes on
			// this same call.
			if (mGameManager.instance.userRating)
			{
				count = 1;
				mGameManager.instance.UpdateMission("rating");
			}
			box[10].SetActive(value: true);
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[10].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			else
			{
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
		}
		// The partnerRegister, partnerRate, partnerLike and partnerFollow missions also have no
		// else branch, so an unfinished one does not reset its stored flag.
		if (mission == "partnerRegister")
		{
			box[11].SetActive(value: true);
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[11].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			StartCoroutine("LoadIcon");
		}
		if (mission == "partnerRate")
		{
			box[12].SetActive(value: true);
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[12].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			StartCoroutine("LoadIcon");
		}
		if (mission == "partnerLike")
		{
			box[13].SetActive(value: true);
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[13].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			StartCoroutine("LoadIcon");
		}
		if (mission == "partnerFollow")
		{
			box[14].SetActive(value: true);
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[14].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			StartCoroutine("LoadIcon");
		}
		if (mission == "pacar")
		{
			box[15].SetActive(value: true);
			box[15].transform.FindChild("Misi").GetComponent<Text>().text = missionManager.instance.teksBeliPacar;
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[15].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			else
			{
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
		}
		if (mission == "promo")
		{
			box[16].SetActive(value: true);
			box[16].transform.FindChild("Misi").GetComponent<Text>().text = missionManager.instance.teksBeliPromo;
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[16].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			else
			{
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
		}
		if (mission == "item")
		{
			box[17].SetActive(value: true);
			box[17].transform.FindChild("Misi").GetComponent<Text>().text = missionManager.instance.teksBeliItem;
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[17].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			else
			{
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
		}
		if (mission == "senjata")
		{
			box[18].SetActive(value: true);
			box[18].transform.FindChild("Misi").GetComponent<Text>().text = missionManager.instance.teksBeliSenjata;
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[18].transform.FindChild("Check").gameObject.SetActive(value: true);
				// Completing "senjata" also hides the row's Btn child.
				box[18].transform.FindChild("Btn").gameObject.SetActive(value: false);
				StartCoroutine("CheckBonus");
			}
			else
			{
				PlayerPrefs.SetInt("completeMission" + missionCount, 0);
			}
		}
		if (mission == "partnerWeb")
		{
			box[19].SetActive(value: true);
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[19].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			// The id passed here picks both the icon file and the target row: 1 goes to box 19, 2
			// to box 20 and 3 to box 21.
			StartCoroutine("LoadIconPartner", 1);
		}
		if (mission == "likeFB")
		{
			box[20].SetActive(value: true);
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[20].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			StartCoroutine("LoadIconPartner", 2);
		}
		if (mission == "followIG")
		{
			box[21].SetActive(value: true);
			if (count >= 1)
			{
				count = 1;
				missionManager.instance.tempComplete++;
				missionManager.instance.CekTemp();
				box[21].transform.FindChild("Check").gameObject.SetActive(value: true);
				StartCoroutine("CheckBonus");
			}
			StartCoroutine("LoadIconPartner", 3);
		}
	}

	/// <summary>
	/// Waits until the download finishes, then gives the same texture to both the Btn and Btn/Image
	/// of boxes 9, 11, 12, 13 and 14. The array therefore needs at least fifteen entries.
	/// </summary>
	private IEnumerator LoadIcon()
	{
		WWW myWWW = new WWW("https://game-assets.example/images/partner/icon.png");
		yield return myWWW;
		box[9].transform.FindChild("Btn").GetComponent<RawImage>().texture = myWWW.texture;
		box[9].transform.FindChild("Btn/Image").GetComponent<RawImage>().texture = myWWW.texture;
		box[11].transform.FindChild("Btn").GetComponent<RawImage>().texture = myWWW.texture;
		box[11].transform.FindChild("Btn/Image").GetComponent<RawImage>().texture = myWWW.texture;
		box[12].transform.FindChild("Btn").GetComponent<RawImage>().texture = myWWW.texture;
		box[12].transform.FindChild("Btn/Image").GetComponent<RawImage>().texture = myWWW.texture;
		box[13].transform.FindChild("Btn").GetComponent<RawImage>().texture = myWWW.texture;
		box[13].transform.FindChild("Btn/Image").GetComponent<RawImage>().texture = myWWW.texture;
		box[14].transform.FindChild("Btn").GetComponent<RawImage>().texture = myWWW.texture;
		box[14].transform.FindChild("Btn/Image").GetComponent<RawImage>().texture = myWWW.texture;
	}

	/// <summary>
	/// The file name is built from id, so id 2 requests "icon2.png". Any id other than 1 to 3 still
	/// downloads but assigns nothing.
	/// </summary>
	private IEnumerator LoadIconPartner(int id)
	{
		WWW myWWW = new WWW("https://game-assets.example/images/partner/icon" + id + ".png");
		yield return myWWW;
		if (id == 1)
		{
			box[19].transform.FindChild("Btn").GetComponent<RawImage>().texture = myWWW.texture;
			box[19].transform.FindChild("Btn/Image").GetComponent<RawImage>().texture = myWWW.texture;
		}
		if (id == 2)
		{
			box[20].transform.FindChild("Btn").GetComponent<RawImage>().texture = myWWW.texture;
			box[20].transform.FindChild("Btn/Image").GetComponent<RawImage>().texture = myWWW.texture;
		}
		if (id == 3)
		{
			box[21].transform.FindChild("Btn").GetComponent<RawImage>().texture = myWWW.texture;
			box[21].transform.FindChild("Btn/Image").GetComponent<RawImage>().texture = myWWW.texture;
		}
	}

	/// <summary>
	/// Posts the user ID, the slot number and a hash token to the server. Once the request
	/// finishes, it sets "completeMission" plus the slot number to 1 without reading the response.
	/// </summary>
	private IEnumerator CheckBonus()
	{
		string myUrl = mGameManager.server + "set_user_mission.php";
		// The token is the MD5 of the user ID followed by a fixed salt string. It is sent
		// alongside the plain user ID in the form.
		string secure = mHashManager.Md5Sum(emailManager.mUserID + "YOUR_MISSION_SALT");
		WWWForm myForm = new WWWForm();
		myForm.AddField("userid", emailManager.mUserID);
		myForm.AddField("mission", missionCount);
		myForm.AddField("secure", secure);
		WWW myWWW = new WWW(myUrl, myForm);
		yield return myWWW;
		PlayerPrefs.SetInt("completeMission" + missionCount, 1);
	}

	public void Install()
	{
		missionManager.instance.OpenOfferWall();
	}

	/// <summary>
	/// Passes this row so that missionManager knows which mission box started the partner install.
	/// </summary>
	public void InstallPartner()
	{
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
		missionManager.instance.OpenInstallPartner(this);
	}

	public void Nonton()
	{
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
		// Leaving for homescene with fromMission set needs an ad from either network and
		// videoCount below videoLimit. Otherwise only the click sound plays.
		if ((Advertisement.IsReady("video") || Vungle.isAdvertAvailable()) && mGameManager.instance.videoCount < mGameManager.instance.videoLimit)
		{
			mGameManager.instance.fromMission = true;
			SceneManager.LoadScene("homescene");
		}
	}

	public void Rate()
	{
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
		SceneManager.LoadScene("ratescene");
	}

	public void PartnerWeb()
	{
		missionManager.instance.WebPartner();
	}

	/// <summary>
	/// Uses Unity's Android Java bridge to get the current activity's PackageManager and its
	/// installed package list. It compares each packageName with CompareTo and returns true at the
	/// first equal name, or false when none match.
	/// </summary>
	private bool checkPackageAppIsPresent(string package)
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
			if (text.CompareTo(package) == 0)
			{
				return true;
			}
		}
		return false;
	}
}
