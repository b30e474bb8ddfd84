/*
 * Shares a square screenshot to the Instagram app. If that app is not installed at start, the
 * button is disabled, greyed out and its animation stopped. A tap shows a frame with a banner,
 * captures part of the screen at the end of the frame and hides the frame again. It then writes
 * the image as a PNG and hands the texture to a share intent after recording the code mission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class igShareCodeBtn : MonoBehaviour {

  	/// <summary>
  	/// Stays set for the whole coroutine, so taps during a capture do not start a second one.
  	/// </summary>
  	private bool isProcessing;
	private string destination;
	public GameObject frame;
	public GameObject bannerAtas;
    public Texture tempBanner;
	// Use this for initialization
	void Start () {
        if (!checkPackageAppIsPresent("com.instagram.android"))
        {
            gameObject.GetComponent<Button>().enabled = false;
            gameObject.GetComponent<Image>().color = Color.grey;
            gameObject.GetComponent<Animation>().Stop();
        }
	}
	
	public void OnMouseDown () {
        if(isProcessing == false)
        {
            if (soundBtn.mute == false)
            {
                AudioManager.instance.SFX_Btn();
            }
			StartCoroutine(GotakeSS());	
        }
	}

    public IEnumerator GotakeSS(){
        isProcessing = true;
        // This is the bottom offset of the capture area. At 1920 pixels high it is 400.
        float mulaiH = Screen.height/4.8f;
        frame.SetActive(true);
        string dest = System.IO.Path.Combine(Application.persistentDataPath, "myTopBannerKode.png");
        // Loads a banner saved earlier in persistent storage. tempBanner is used when no banner
        // file can be read.
        WWW theWWW = new WWW("file:///" + dest);
        yield return theWWW;
        if(theWWW.error == null)
			bannerAtas.GetComponent<RawImage>().texture = theWWW.texture;
		else
			bannerAtas.GetComponent<RawImage>().texture = tempBanner;

        // Pixels are read only after rendering has finished, so the frame and banner shown above
        // appear in the image.
        yield return new WaitForEndOfFrame();
        // The capture is a square one screen-width wide. At 1080 by 1920 it reads rows 400 to
        // 1480, counted from the bottom.
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.width, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0, mulaiH, Screen.width, Screen.width), 0, 0);
        screenTexture.Apply();

        frame.SetActive(false);

        byte[] dataToSave = screenTexture.EncodeToPNG();

        // The file name comes from the current time down to the second, so two captures in the
        // same second share one name.
        destination = System.IO.Path.Combine(Application.persistentDataPath,System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

        System.IO.File.WriteAllBytes(destination, dataToSave);

        yield return new WaitForSeconds(0.3f);

        callShareApp(screenTexture);
        isProcessing = false;
    }

    /// <summary>
    /// Counts the code mission, then opens the share sheet aimed at the Instagram package with the
    /// captured texture.
    /// </summary>
    public void callShareApp(Texture2D screenTexture){
        mGameManager.instance.UpdateMission("code");
        AndroidSocialGate.StartShareIntent("Share","Ayo gabung, mainkan RALRATRA.EXAMPLE dan dapatkan hadiah menarik!!!",screenTexture,"com.instagram.android");
    }
    bool checkPackageAppIsPresent(string package)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int numberOfPackages = appList.Call<int>("size");
        for (int i = 0; i < numberOfPackages; i++)
        {
            AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
            string packageNew = appInfo.Get<string>("packageName");
            if (packageNew.CompareTo(package) == 0)
            {
                return true;
            }
        }
        return false;
    }
}
