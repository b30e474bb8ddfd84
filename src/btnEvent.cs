/*
 * Handles the main menu's button presses: each handler plays the button sound unless soundBtn.mute
 * is set, then opens a window through the assigned windowController, loads a scene, or opens a
 * page in the browser or store. Game launches store the chosen level in mGameManager.lvlnum before
 * loading the transition scene, and level 9 also needs another Android package to be installed,
 * which is found by querying the package manager through the Java bridge. Showing achievements can
 * be deferred: while Play Games is not connected, the request is flagged and Update finishes it
 * once the connection reports connected. Logout clears saved login flags and shared user state
 * before it returns to the login scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using Facebook.Unity;
using System;

public class btnEvent : MonoBehaviour
{

    /// <summary>
    /// Set to the last instance that ran Awake, so other code can call the menu handlers without a
    /// scene reference.
    /// </summary>
    public static btnEvent instance;

    public windowController mWindowControllerScript;
    /// <summary>
    /// Tracks whether the game-selection window is open, so pilihGame can toggle it. It starts
    /// false, so the first press opens the window.
    /// </summary>
    bool boxPilihGame;
    /// <summary>
    /// Set when achievements were requested while disconnected, and cleared by Update once it shows
    /// the UI.
    /// </summary>
    bool achievement;
    /// <summary>
    /// Popup shown when level 9's required package is missing. ClosePopUp and InstallQuadeRel hide
    /// it.
    /// </summary>
    public GameObject popupTrax;
    private void Awake()
    {
        instance = this;
    }
    void Update()
    {
        // Polled every frame. The flag is cleared before the UI is shown, so the UI opens once
        // rather than on every later frame while the connection stays up.
        if (achievement == true && GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            achievement = false;
            playServiceManager.instance.showAchievementsUI();
        }
    }
    public void openSettingWindow()
    {

        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
        mWindowControllerScript.activeSettingWindow();

    }
    public void openStatusWindow()
    {

        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
        mWindowControllerScript.activeStatusWindow();

    }
    public void openAchievement()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
        // When already connected, the UI opens at once. Otherwise a connect is started, and the
        // flag lets Update complete the request later.
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            playServiceManager.instance.showAchievementsUI();
        }
        else
        {
            achievement = true;
            playServiceManager.instance.Connect();
        }
    }
    public void OpenHarta()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
        SceneManager.LoadScene("hartascene");
    }
    public void openAgen()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
        // Users not registered as an agent go to the registration scene. Registered users get a
        // browser page whose query carries their code and an Md5Sum of user ID, code, email and
        // password, joined in that order.
        if (mGameManager.agenStatus == mGameManager.AgenRegister.NONE)
        {
            SceneManager.LoadScene("agenscene");
        }
        else
        {
            string secret = mHashManager.Md5Sum(emailManager.mUserID + emailManager.mCode + emailManager.mEmail + emailManager.mPass);
            string mPath = "https://game.example/agen/?aid=direct&code=" + emailManager.mCode + "&secret=" + secret;
            Application.OpenURL(mPath);
        }

    }
    public void pilihGame()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
        // Each press flips the window between active and inactive and keeps the flag in step with
        // it.
        if (!boxPilihGame)
        {
            boxPilihGame = true;
            mWindowControllerScript.activePilihGameWindow();
        }
        else
        {
            boxPilihGame = false;
            mWindowControllerScript.deactivePilihGameWindow();
        }
    }
    public void openGame(int lvlnum)
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }

        // Levels above mGameManager.gameCount only log a message. For example, with gameCount 8, a
        // request for level 9 reaches the else branch and no scene loads.
        if (lvlnum <= mGameManager.gameCount)
        {
            if (lvlnum == 9)
            {
                // Level 9 depends on a separate app. If that app is absent, the install popup is
                // shown and the scene does not change.
                if (checkPackageAppIsPresent("net.mra.trax") != true)
                { popupTrax.SetActive(true); }
                else
                {
                    // The PlayerPrefs key makes the flag-1 request go out only on the first
                    // level-9 launch after the package is found, for as long as the key stays
                    // saved.
                    if (!PlayerPrefs.HasKey("install_trax"))
                    {
                        StartCoroutine("InstallTrax", 1);
                        PlayerPrefs.SetInt("install_trax", 1);
                    }
                    mGameManager.lvlnum = lvlnum;
                    SceneManager.LoadScene("transisi");
                }
            }
            else
            {
                mGameManager.lvlnum = lvlnum;
                SceneManager.LoadScene("transisi");
            }
        }
        else
        {
            print("coming soon");
        }
    }
    public void ClosePopUp()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
        popupTrax.SetActive(false);
    }
    public void InstallQuadeRel()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
        popupTrax.SetActive(false);
        // Sends flag 0, as opposed to the flag 1 sent from openGame, and then opens the store
        // listing.
        StartCoroutine("InstallTrax", 0);
        Application.OpenURL("https://play.google.com/store/apps/details?id=net.mra.trax");

    }
    IEnumerator InstallTrax(int flag)
    {
        // Yields until the request finishes, and the response is not used.
        var www = new WWW("https://game.example/install_trax.php?user_id=" + emailManager.mUserID + "&flag=" + flag);
        yield return www;
    }
    public void openDuel()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
        SceneManager.LoadScene("historyscene");
    }
    public void masukKodeBtn()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }

        SceneManager.LoadScene("codescene");
    }
    public void likeBtn(string sosmed)
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
        if (sosmed == "facebook")
        {
            // Uses the native app's URI scheme when its package is installed, and otherwise opens
            // the web page. A sosmed value that matches no branch does nothing.
            if (checkPackageAppIsPresent("com.facebook.katana") == true)
            {
                Application.OpenURL("fb://page/100000000000000");
            }
            else
            {
                Application.OpenURL("https://www.facebook.com/gamestudiopage");
            }
        }
        else if (sosmed == "instagram")
        {
            if (checkPackageAppIsPresent("com.instagram.android") == true)
            {
                Application.OpenURL("instagram://user?username=gamestudio");
            }
            else
            {
                Application.OpenURL("https://instagram.com/gamestudio");
            }
        }
        else if (sosmed == "rate")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        }
    }
    public void logOut()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
        // Shared session fields are cleared and the token manager is destroyed before the Facebook
        // logout and the scene load.
        mGameManager.instance.timeUpdatePacar = 0;
        Debug.Log("Logout clicked");
        PlayerPrefs.SetInt("remember", 0);
        PlayerPrefs.SetInt("userRate", 0);
        emailManager.mEmail = "";
        emailManager.instance.mFbID = "";
        mGameManager.instance.missionComplete = false;
        emailManager.mCode = "";
        tokenManager.instance.destroyMe();
        // FB.LogOut is called only when a Facebook session is active.
        if (FB.IsLoggedIn == true)
            FB.LogOut();
        SceneManager.LoadScene("loginscene");

    }
    public void Chat()
    {

        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }

        Application.OpenURL("http://line.me/ti/p/%40gamestudio");
    }
    public void Email()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }

        Application.OpenURL("https://www.game.example/contact?code=" + emailManager.mCode);
    }
    public void Aktifin()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }

        SceneManager.LoadScene("mailscene");
    }
    /// <summary>
    /// Walks the installed-package list through the Java bridge and compares each packageName with
    /// the argument. It returns true at the first match, and false when nothing matches or the list
    /// is empty.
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
