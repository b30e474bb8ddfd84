/*
 * Share button that posts a link with the user's code to Facebook and advances the "code" mission.
 * On Start it checks for the Facebook Android package, and if the package is missing it disables
 * the Button, greys the Image and stops its Animation so the button cannot be used.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using System;
public class fbSharecodebtn : MonoBehaviour
{

    void Start()
    {
        if (checkPackageAppIsPresent("com.facebook.katana") != true)
        {
            gameObject.GetComponent<Button>().enabled = false;
            gameObject.GetComponent<Image>().color = Color.grey;
            GetComponent<Animation>().Stop();
        }
    }
    public void OnMouseDown()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
        shareFacebook();
    }

    void shareFacebook()
    {
        FB.ShareLink(
        new Uri("http://www.game.example/"),
        "MASUKIN KODE SAKTI " + emailManager.mCode + string.Empty,
        "Loe bisa dapetin bonus 50 tiket buat ditukar hadiahnya.",
        new Uri("http://www.game.example/webserv/img/Share_Tiket.jpg"),
        FeedCallback);
        // The mission update runs right after ShareLink is called rather than in FeedCallback, so
        // it runs whatever the share's outcome.
        mGameManager.instance.UpdateMission("code");
    }
    /// <summary>
    /// Receives the share result and ignores it.
    /// </summary>
    private void FeedCallback(IShareResult result)
    {
    }
    /// <summary>
    /// Scans installed packages through the Java bridge. It returns true on the first exact
    /// packageName match, and false otherwise.
    /// </summary>
    bool checkPackageAppIsPresent(string package)
    {
        var up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        var packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int size = appList.Call<int>("size");
        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
            String packageNew = appInfo.Get<string>("packageName");
            if (packageNew.CompareTo(package) == 0)
            {
                return true;
            }
        }

        return false;
    }
}
