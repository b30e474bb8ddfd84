/*
 * Keeps one persistent instance that holds the signed-in player's account, level and match state
 * in static anti-cheat fields, and registers with OneSignal at startup. The push player id arrives
 * asynchronously into oneSignalId, and UpdateOneSignal later sends it together with mUserID to the
 * game server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public class emailManager : MonoBehaviour
{
    public static emailManager instance;
    public static ObscuredString mEmail;
    public ObscuredString mFbID;
    public string mFbAvatar;

    public static ObscuredString mCode;
    public static ObscuredString mPass;
    public static ObscuredString mUserID;
    public static ObscuredString mUserName;
    public static ObscuredString oneSignalId;
    public static ObscuredInt mRate;
    public static ObscuredInt mLvl;
    public int lvlcap;
    public static ObscuredInt mCurrentExp;
    public List<int> baseExp = new List<int>();

    public static bool isAgen;
    public static bool isDuel;

    public static bool isRevange;

    public string[] splitt = { "pokkt", "vungle", "adColony", "unityAds" };

    public static string pvpId;
    public static string lawanId;

    public Texture2D avatar;

    void Awake()
    {
        if (instance == null) {
            instance = this;
            isAgen = false;
            isDuel = false;
            oneSignalId = string.Empty;
            mFbAvatar = string.Empty;
            OneSignal.StartInit ("YOUR_ONESIGNAL_APP_ID").EndInit ();
            // The callback can fire after Awake returns, so oneSignalId stays empty until then and
            // an earlier UpdateOneSignal call would send an empty value.
            OneSignal.IdsAvailable ((playerID, pushToken) => oneSignalId = playerID);

            DontDestroyOnLoad (this);
        } else
            Destroy (this);
    }

    public void UpdateOneSignal()
    {
        // The coroutine is started by its name, so renaming Post breaks this call.
        StartCoroutine ("Post");
    }

    IEnumerator Post()
    {
        // For example, mUserID 42 and oneSignalId abc build
        // update_onesignal.php?id=42&onesignal=abc after the server prefix.
        string myUrl = mGameManager.server + "update_onesignal.php?id=" + mUserID + "&onesignal=" + oneSignalId;

        WWW myWWW = new WWW (myUrl);

        // Only waits for the request to finish; the response is never read.
        yield return myWWW;
    }
}
