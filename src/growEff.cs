/*
 * Handles taps on several buttons, chosen by the object's name. Each tap plays the click sound
 * when sound is on and briefly sets a scale. After 0.1 seconds the starting scale is restored and
 * the named action runs. The social buttons open the app link or a web page. The rating button
 * grants a one-time mission, schedules a push notification through OneSignal and opens the store
 * page. Other names change scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class growEff : MonoBehaviour
{
  	private Vector3 myLocalScale;
    private windowController mWindowControllerScript = null;
    // Use this for initialization
    void Start()
    {
        // The scale captured here is the one restored after every tap.
        myLocalScale = transform.localScale;
    }
    void OnMouseDown()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }

        // The rating button grows to 1.1 on X and Y. Every other button is set to scale 1, which
        // only shows if its starting scale differs.
        if (gameObject.name == "ratenowbtn")
        {
            transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        StartCoroutine(goNormal());
    } 
    IEnumerator goNormal()
    {
	    yield return new WaitForSeconds (0.1f);
	    transform.localScale = myLocalScale;

        if (gameObject.name == "facebookbtn")
        {
            // The app link is used only when that app's package is installed on the device.
            // Otherwise the web page opens.
            if (checkPackageAppIsPresent("com.facebook.katana"))
            {
                Application.OpenURL("fb://page/YOUR_FACEBOOK_PAGE_ID");
            }
            else
            {
                Application.OpenURL("https://www.facebook.com/ralratracom");
            }
        }
        else if (gameObject.name == "instagrambtn")
        {
            if (checkPackageAppIsPresent("com.instagram.android"))
            {
                Application.OpenURL("instagram://user?username=ralratra");
            }
            else
            {
                Application.OpenURL("https://instagram.com/ralratra");
            }
        }
        else if (gameObject.name == "ratenowbtn")
        {
            // The key is built from the email, so the mission and the notification happen once per
            // account on this device. Later taps only open the store page.
            if (!PlayerPrefs.HasKey(emailManager.mEmail+"_mission_rating"))
            {
                PlayerPrefs.SetInt("userRate", 1);
                mGameManager.instance.UpdateMission("rating");
                // The short date is stored as the value, but only the key's presence is checked
                // above.
                PlayerPrefs.SetString(emailManager.mEmail + "_mission_rating", System.DateTime.Now.ToString("d"));
                Dictionary<string, object> notification = new Dictionary<string, object>();
                notification["headings"] = new Dictionary<string, string>() {
                    {"en", "Bonus Misi Rate & Comment"}
                };
                notification["contents"] = new Dictionary<string, string>() {
                    {"en", "Selamat! Loe dapet bonus 20 nyawa dari Mr.Rensaren. Cepet buka Ralratra dan liat hasilnya!"}
                };
                string oneSignalReference = emailManager.oneSignalId;
                notification["include_player_ids"] = new List<string> { oneSignalReference };
                // The notification is delivered at a time of day in the user's own time zone,
                // given by delivery_time_of_day below.
                notification["delayed_option"] = "timezone";

                // The delay is in minutes from local time. With 30 and a press at 14:50, the
                // format below yields "15:20".
                int delayBonusFreeCoin = mGameManager.instance.delayBonusNotif;
                string timeSend = System.DateTime.Now.AddMinutes(delayBonusFreeCoin).ToString("HH:mm");
                notification["delivery_time_of_day"] = timeSend;

                // Send notification
                OneSignal.PostNotification(notification, delegate(Dictionary<string, object> responseSuccess)
                {
                }, delegate(Dictionary<string, object> responseFailure)
                {
                });
                // This is saved under the user ID rather than the email, as a binary-encoded
                // timestamp turned into a string.
                PlayerPrefs.SetString(emailManager.mUserID + "_bonus_rating", System.DateTime.Now.ToBinary().ToString());

                Application.OpenURL("https://play.google.com/store/apps/details?id=air.ralratra.com");
            }else
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=air.ralratra.com");
            }
        }
        else if (gameObject.name == "masukkodebtn")
        {
            masukkodeBtn();
        }
        else if (gameObject.name == "kirimkodebtn")
        {
            kirimkodeBtn();
        }
        else if (gameObject.name == "iklanbtn")
        {
            SceneManager.LoadScene("iklanscene");
        }
    }
    void masukkodeBtn()
    {
        SceneManager.LoadScene("codescene");
    }
    void kirimkodeBtn()
    {
        if (!mWindowControllerScript)
            mWindowControllerScript = GameObject.Find("windowController").GetComponent<windowController>();
    }
    /// <summary>
    /// Walks the full list of installed packages through Android's package manager and compares
    /// each name exactly, where CompareTo returning 0 means equal. It needs the Android player to
    /// run.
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
