/*
 * Shares the user's code through the Twitter tweet page. At start the button is disabled, greyed
 * out and its animation stopped when the Twitter app package is absent. A tap plays the click
 * sound when sound is on, then records the code mission and opens the tweet intent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class twitterSharecodeBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (!checkPackageAppIsPresent("com.twitter.android"))
        {
            gameObject.GetComponent<Button>().enabled = false;
            gameObject.GetComponent<Image>().color = Color.grey;
            gameObject.GetComponent<Animation>().Stop();
        }
	}
	
	public void OnMouseDown () {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
		shareTwitter();			
	}

    public void shareTwitter()
    {
        // The mission is counted before the page opens, whether or not the user actually posts.
        mGameManager.instance.UpdateMission("code");

        string twitterAddress = "http://twitter.com/intent/tweet";
        string textTweets = "en";
        // this is the message you would like to tweet
        string tweetMessage = "Masukin KODE SAKTI gua nih " + emailManager.mCode + " dan lo bakal dapetin bonus 50 TIKET buat dapetin iPhone6 dan hadiah lainnya di www.ralratra.example";
        // Message and language are URL-escaped, so spaces and symbols in the code message reach
        // the page intact.
        Application.OpenURL(twitterAddress + "?text=" + WWW.EscapeURL(tweetMessage) + "&lang=" + WWW.EscapeURL(textTweets));
    }
    /// <summary>
    /// Scans every installed package name through Android's package manager and returns true on the
    /// first exact match. It returns false when none matches or the list is empty.
    /// </summary>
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
