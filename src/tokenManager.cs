/*
 * Keeps a single persistent session guard that polls the server every ten seconds with a
 * per-launch token built from the stored account details. If the server answers with something
 * other than the token or "success", it shows a dialog and stops polling. Closing that dialog
 * quits the app. Anti-cheat detection started at the same time also quits on detection.
 */
using AndroidNative;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using UnityEngine;

public class tokenManager : MonoBehaviour
{
    public static tokenManager instance;

    int flag;
    ObscuredBool checkToken = true;
    string token = string.Empty, secure = string.Empty;

    /// <summary>
    /// Only the first copy becomes the instance; later copies destroy their own object.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            print("token is new");
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        int unixTimestamp = (int)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;
        string tm = unixTimestamp.ToString();
        byte[] rnd = new byte[4];
        using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            rng.GetBytes(rnd);
        }
        // The remainder of 249 lies in 0..248, so r is always in 1..249.
        int r = 1 + (int)(System.BitConverter.ToUInt32(rnd, 0) % 249);
        // Built once in Start from email, password, launch time and r, so each launch sends a new
        // token.
        token = mHashManager.Md5Sum(emailManager.mEmail + emailManager.mPass + tm + r);
        secure = mHashManager.Md5Sum(emailManager.mEmail + token + "SECURE_SALT_PLACEHOLDER");
        print("new token created");
        ObscuredCheatingDetector.StartDetection(OnCheaterDetected);
        StartCoroutine(checkUserToken());
    }

    public void destroyMe()
    {
        instance = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// flag starts at 0 and becomes 1 after the first "success" reply. A network error skips the
    /// checks, and the loop retries after the wait.
    /// </summary>
    IEnumerator checkUserToken()
    {
        while (checkToken)
        {
            WWWForm mForm = new WWWForm();
            mForm.AddField("secure", secure);
            mForm.AddField("email", emailManager.mEmail);
            mForm.AddField("flag", flag);
            mForm.AddField("token", token);
            string url = mGameManager.server + "get_user_token.php";

            WWW myWWW = new WWW(url, mForm);
            yield return myWWW;
            print("result token received");

            if (myWWW.error == null)
            {
                // A reply equal to the token leaves flag unchanged and polling continues.
                if (myWWW.text.ToString() != token)
                {
                    if (myWWW.text != "success")
                    {
                        print("TOKEN NOT MATCH");
                        AndroidMessage msg = AndroidMessage.Create("Terdeteksi Login Dari HP Lain", "Loe gak bisa login dengan akun yang sama di handphone yang berbeda dan di waktu yang bersamaan.");
                        msg.ActionComplete += OnMessageClose;
                        checkToken = false;
                    }
                    else if (myWWW.text == "success")
                    {
                        flag = 1;
                    }
                }
            }
            yield return new WaitForSeconds(10f);
        }
        yield return 0;
    }

    private void OnMessageClose(AndroidDialogResult result)
    {
        Application.Quit();
    }

    void OnCheaterDetected()
    {
        Application.Quit();
    }
}
