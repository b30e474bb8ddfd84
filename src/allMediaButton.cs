/*
 * Captures a square screenshot of the game-over screen, shares it to a social app, and credits the
 * player with tickets once the share completes. Start enables only the buttons whose paired
 * package in allPackageName is installed. A button calls setMediaName, which stores the button,
 * window and media name and then runs GotakeSS. GotakeSS saves the capture, then either opens the
 * post popup (Facebook while logged in) or launches an Android share intent and sets resume.
 * Credit arrives through Callback, OnInstaPost or OnApplicationPause. Each of these greys out
 * mediaBtn, blocks its clicks, refreshes the window's ticket text and runs updateMediaTiket.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using UnityEngine.UI;
using Facebook.Unity;

public class allMediaButton : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently woken instance so other scripts can reach it.
	/// </summary>
	public static allMediaButton instance;

	bool isProcessing;
	string destination;
    
    public GameObject bannerAtas;
    public GameObject[] allBtn;
    public string[] allPackageName;
    public Sprite tempBanner;

    string mediaName;

    /// <summary>
    /// Set just before a share intent sends the player out of the app. OnApplicationPause consumes
    /// it on return, so each intent is credited once.
    /// </summary>
    bool resume;

    string lastResponse = string.Empty;
    public string ApiQuery = string.Empty ;
    /// <summary>
    /// Incremented on each credited share.
    /// </summary>
    int mediaCount;
    
    public GameObject postPopup;
    Texture2D postTexture;
    public RawImage postImage;
    public InputField postText;
    Texture2D lastResponseTexture;

    public GameObject mediaBtn;
    public GameObject window;

    void Awake()
	{
        instance = this;
	}

    // Use this for initialization
    void Start ()
    {
        mediaCount = 0;
        // allBtn and allPackageName are paired by index, so allPackageName needs at least as many
        // entries as allBtn. Buttons for missing apps keep whatever colour and collider state the
        // scene gave them.
        for(int i = 0; i < allBtn.Length; i++)
        {
            if(checkPackageAppIsPresent(allPackageName[i]))
            {
                allBtn[i].GetComponent<SpriteRenderer>().color= Color.white;
                allBtn[i].GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }

    public IEnumerator GotakeSS()
    {
        isProcessing = true;

        // ReadPixels counts y from the bottom, so starting at this offset captures a Screen.width
        // square at the top of the screen. For 1080x1920, mulaiH is 840 and the capture spans y
        // 840 to 1920.
        int mulaiH = Screen.height - Screen.width;

        bannerAtas.SetActive(true);
        
        // The banner sprite is loaded only once: from myTopBanner.png in persistentDataPath, or
        // from tempBanner if that file cannot be read.
        if(bannerAtas.GetComponent<SpriteRenderer>().sprite == null)
        {
            string dest = Path.Combine(Application.persistentDataPath, "myTopBanner.png");
            WWW theWWW = new WWW("file:///" + dest);

            yield return theWWW;

            if (theWWW.error == null)
            {
                Sprite mySpr = Sprite.Create(theWWW.texture, new Rect(0,0,theWWW.texture.width, theWWW.texture.height), new Vector2(0.5f, 0.5f));
                bannerAtas.GetComponent<SpriteRenderer>().sprite = mySpr;
            }
            else
            {
                bannerAtas.GetComponent<SpriteRenderer>().sprite = tempBanner;
            }
        }

        // ReadPixels must run after rendering has finished, so the banner activated above is drawn
        // into the captured frame.
        yield return new WaitForEndOfFrame();

        Texture2D screenTexture = new Texture2D(Screen.width, Screen.width, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0, mulaiH, Screen.width, Screen.width), 0, 0);
        screenTexture.Apply();

        // The banner is visible only for the frame that is captured.
        bannerAtas.SetActive(false);

        byte[] dataToSave = screenTexture.EncodeToPNG();
        // The file name is the local time formatted down to the second.
        destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, dataToSave);

        print("POST TO: " + mediaName);
        if(mediaName == "shareFacebook")
        {
            mGameManager.instance.UpdateMission("score");

            // Logged-in users get the in-app popup and a Graph API post. Otherwise the image goes
            // out through a share intent, and credit waits for the app to resume.
            if (FB.IsLoggedIn)
            {
                OpenPopUpPost(screenTexture);
            }
            else
            {
                resume = true;
                AndroidSocialGate.StartShareIntent("Share" , "Ayo gabung, mainkan GAMEPORTAL.EXAMPLE dan dapatkan hadiah menarik!!!", screenTexture, "facebook.katana");
            }
        }
        else if(mediaName == "shareTwitter")
        {
            mGameManager.instance.UpdateMission("score");
            resume = true;
            AndroidSocialGate.StartShareIntent("Share" , "Ayo gabung, mainkan GAMEPORTAL.EXAMPLE dan dapatkan hadiah menarik!!!", screenTexture, "twi");
        }
        else if(mediaName == "shareInstagram")
        {
            mGameManager.instance.UpdateMission("score");
            resume = true;
            AndroidSocialGate.StartShareIntent("Share" , "Ayo gabung, mainkan GAMEPORTAL.EXAMPLE dan dapatkan hadiah menarik!!!", screenTexture, "com.instagram.android");
        }
        else
        {
            // Any media name not matched above falls through to this last share target.
            mGameManager.instance.UpdateMission("score");
            resume = true;
            AndroidSocialGate.StartShareIntent("Share" , "Ayo gabung, mainkan GAMEPORTAL.EXAMPLE dan dapatkan hadiah menarik!!!", screenTexture, "com.path");
        }
    }

    IEnumerator updateMediaTiket()
    {
        string myUrl =  "" + mGameManager.server + "update_tiket_tepok.php";
        string secure = mHashManager.Md5Sum(emailManager.mEmail + 5);
        WWWForm form = new WWWForm();

        form.AddField("email", emailManager.mEmail);
        form.AddField("tiket", 5);
        form.AddField("secure", secure);
        
        WWW myWWW = new WWW(myUrl, form);
        yield return myWWW;
    }

        // popup screenshoot
    void OpenPopUpPost(Texture2D tex)
    {
        postPopup.SetActive(true);
        postImage.texture = tex;
        // Kept so PostFacebook can upload the capture after the user has written a caption.
        postTexture = tex;
    }

    public void PostFacebook()
    {
        if(!soundBtn.mute)
        {
            AudioManager.instance.SFX_Btn();
        }

        postPopup.SetActive(false);
        StartCoroutine(ShareFB(postText.text, postTexture));
    }

    public void CLosePopUpPost()
    {
        if(!soundBtn.mute)
        {
            AudioManager.instance.SFX_Btn();
        }
        postPopup.SetActive(false);

        // Clearing both references discards the capture; the next share takes a new screenshot.
        postTexture = null;
        postImage.texture = null;
    }
    
    // share facebook native
    IEnumerator ShareFB(string caption, Texture2D texture)
    {
        AndroidNativeUtility.ShowPreloader("Please Wait", "Posting to Facebook...");
        
        // Clickable buttons are disabled while the upload runs. Callback re-enables the ones whose
        // canClick is still true.
        for(int i = 0; i < allBtn.Length; i++)
        {
            if(allBtn[i].GetComponent<BoxCollider2D>().enabled == true && allBtn[i].GetComponent<mediaClick>().canClick == true)
            {
                allBtn[i].GetComponent<BoxCollider2D>().enabled = false;
            }
        }

        yield return new WaitForEndOfFrame ();

        var screenshot = texture.EncodeToPNG();

        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, "Ralratra_Share.png");
        wwwForm.AddField("caption", caption);

        // The response arrives in Callback, and the preloader stays up until it does.
        FB.API("me/photos", HttpMethod.POST, Callback, wwwForm);
    }

    void Callback(IGraphResult result)
    {
        lastResponseTexture = null;

        AndroidNativeUtility.HidePreloader();
        for (int i = 0; i < allBtn.Length; i++)
        {
            if (allBtn[i].GetComponent<BoxCollider2D>().enabled == false && allBtn[i].GetComponent<mediaClick>().canClick == true)
            {
                allBtn[i].GetComponent<BoxCollider2D>().enabled = true;
            }
        }

     
        // An error credits no tickets. ApiQuery only decides whether the result's texture is kept;
        // both success branches credit the share in the same way.
        if (result.Error != null)
        {
            AN_PoupsProxy.showMessage("Posting FB Gagal", string.Empty, AndroidDialogTheme.ThemeDeviceDefaultDark);

            lastResponse = "Error Response: " + result.Error;
            print("error: " + result.Error);
        }
        else if(!ApiQuery.Contains("/picture"))
        {
            StartCoroutine(updateMediaTiket());
            mediaBtn.GetComponent<SpriteRenderer>().color = Color.grey;
            mediaBtn.GetComponent<mediaClick>().canClick = false;
            window.GetComponent<gameoverWindow>().setTiketTepokText();
            mediaCount ++;

            lastResponse = "Success Response: " + result.RawResult;
            print("success: " + result.RawResult);
        }
        else
        {
            StartCoroutine(updateMediaTiket());
            mediaBtn.GetComponent<SpriteRenderer>().color = Color.grey;
            mediaBtn.GetComponent<mediaClick>().canClick = false;
            window.GetComponent<gameoverWindow>().setTiketTepokText();
            mediaCount ++;

            lastResponseTexture = result.Texture;
            lastResponse = "Success Response: ";
            print("else: " + result.Texture);
        }
    }

    void OnInstaPost(InstagramPostResult result)
    {
        // The first dialog shows the raw result whatever it is; tickets are credited only for OK.
        AN_PoupsProxy.showMessage("Posting Instagram", ("" + result), AndroidDialogTheme.ThemeDeviceDefaultDark);
        if(result == InstagramPostResult.OK)
        {
            StartCoroutine(updateMediaTiket());
            mediaBtn.GetComponent<SpriteRenderer>().color = Color.grey;
            mediaBtn.GetComponent<mediaClick>().canClick = false;
            window.GetComponent<gameoverWindow>().setTiketTepokText();
            mediaCount ++;

            Debug.Log("Posting Instagram complete");
        }
        else
        {
            AN_PoupsProxy.showMessage("Posting Instagram Gagal", string.Empty, AndroidDialogTheme.ThemeDeviceDefaultDark);
            Debug.Log("Oops! Posting Instagram failed. Something went wrong.");
        }
    }

	// game manager method : start capture ss and upload it
    public void setMediaName(string mName, GameObject mediabtn, GameObject wndw)
    {
        window = wndw;
        mediaBtn = mediabtn;
        mediaName = mName;
        // Every share starts here, so mediaBtn and window always belong to the latest button
        // pressed.
        StartCoroutine(GotakeSS());
    }

    void OnApplicationPause(bool pauseState)
	{
        //tambahinTiket

		if(pauseState == false && resume == true)
		{
			// Runs only when the app returns from pause after a share intent. Clearing resume
			// first stops later pauses from crediting again.
			resume = false;
            StartCoroutine(updateMediaTiket());
            mediaBtn.GetComponent<SpriteRenderer>().color = Color.grey;
            mediaBtn.GetComponent<mediaClick>().canClick = false;
            window.GetComponent<gameoverWindow>().setTiketTepokText();
            mediaCount ++;
		}
	}


   /// <summary>
   /// Walks every installed package through the Android PackageManager via JNI and returns true on
   /// an exact name match. It relies on the current UnityPlayer activity, so it only works on
   /// Android.
   /// </summary>
   bool checkPackageAppIsPresent(string package)
    {
     AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	 AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
	 AndroidJavaObject PackageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
	 AndroidJavaObject appList = PackageManager.Call<AndroidJavaObject>("getInstalledPackages",0);
	 int num = appList.Call<int>("size");

        for(int i=0;i<num;i++)
        {
            AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get",i);
            string packageNew = appInfo.Get<string>("packageName");

            if(packageNew.CompareTo(package)==0)
            {
              return true;
            }    
        }

        return false;
    }
}
