/*
 * Plays a splash sound, waits five seconds, then runs root checks in order. If any check finds a
 * sign of root, the jailbreak scene loads; otherwise the checkVersion object is activated. The
 * checks look for su binaries at fixed paths and, through Android Java calls, for a fixed package
 * name among the installed packages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.SceneManagement;

public class splash : MonoBehaviour {

    public GameObject checkVersion;
    public AudioClip splashSFX;

	AndroidJavaObject mInstance;
    AndroidJavaObject activityContext = null;
    AndroidJavaObject mPlugicClass;

    // Use this for initialization
    void Start () {
        AudioSource.PlayClipAtPoint(splashSFX, Vector2.zero);
        StartCoroutine(loadNextLvl());
	}

    IEnumerator loadNextLvl()
    {
        yield return new WaitForSeconds(5f);
        // The checks stop at the first hit, so the package scan in checkRootMethod3 runs only when
        // both file checks find nothing.
        if (isRooted())
        {
            SceneManager.LoadScene("jailbreakscene");
        }
        else if (checkRootMethod2())
        {
            SceneManager.LoadScene("jailbreakscene");
        }
        else if (checkRootMethod3())
        {
            SceneManager.LoadScene("jailbreakscene");
        }
        else
        {
            checkVersion.SetActive(true);
        }
    }

    private static bool isRooted()
    {
        return findBinary("su");
    }

    /// <summary>
    /// Appends binaryName to each of eight directories and returns true at the first file that
    /// exists. For "su", that tests /sbin/su, then /system/bin/su, and so on.
    /// </summary>
    public static bool findBinary(string binaryName)
    {
        bool found = false;
        if (!found)
        {
            string[] places = { "/sbin/", "/system/bin/", "/system/xbin/", "/data/local/xbin/",
                                     "/data/local/bin/", "/system/sd/xbin/", "/system/bin/failsafe/", "/data/local/" };
            foreach (string where in places)
            {
                if (File.Exists(where + binaryName))
                {
                    found = true;
                    break;
                }
            }
        }
        return found;
    }

    public static bool checkRootMethod3()
    {
        return isPackageInstalled("eu.chainfire.supersu");
    }

    /// <summary>
    /// Walks the installed package list through the current Unity activity's PackageManager and
    /// compares each packageName with the argument, returning true at the first match. These are
    /// Android Java calls, so they need an Android runtime.
    /// </summary>
    static bool isPackageInstalled(string packagename)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int num = appList.Call<int>("size");
        for (int i = 0; i < num; i++)
        {
            AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
            string packageNew = appInfo.Get<string>("packageName");
            if (packageNew.CompareTo(packagename) == 0)
            {
                return true;
            }
        }
        return false;
    }

    //root method 1
    bool checkRootMethod1()
    {
        AndroidJNI.AttachCurrentThread();
        mPlugicClass = new AndroidJavaClass("android.os.Build");
        var str = string.Empty;
        if (mPlugicClass != null)
            str = mPlugicClass.Call<string>("TAGS");
        if (str != string.Empty && str.Contains("test-keys"))
        {
            return true;
        }
        return false;
    }

    //root method 2
    static bool checkRootMethod2()
    {
        bool found = false;
        string[] places =
         {
        "/system/app/Superuser.apk",
        "/sbin/su",
        "/system/bin/su",
        "/system/xbin/su",
        "/data/local/xbin/su",
        "/data/local/bin/su",
        "/system/sd/xbin/su",
        "/system/bin/failsafe/su",
        "/data/local/su",
        "/su/bin/su"
    };
        foreach (string where in places)
        {
            if (File.Exists(where))
            {
                found = true;
                break;
            }
        }

        return found;
    }
}
