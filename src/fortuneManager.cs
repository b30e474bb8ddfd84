/*
 * Runs a timed prize wheel. At start it asks the server for the time since the last spin, then
 * counts down the remaining wait once per second. When the countdown reaches zero, the wheel can
 * be spun. A spin sets a random speed that Update lowers every frame, and fortuneTrigger reports
 * each segment the wheel passes; the wheel stops on the first segment it reaches once the speed is
 * low enough. showPopUp then turns the segment into a prize, posts it to the server, restarts the
 * three-hour wait, schedules a push notification and shows the result. Opening this panel closes
 * the mission panel and swaps sibling order with it so this one draws on top.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Security.Cryptography;
using System;

public class fortuneManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; fortuneTrigger and misiTepokan reach this panel through it.
    /// </summary>
    public static fortuneManager instance;

    public GameObject backGround;
    public GameObject rodaFortune;
    public bool isOpen;
    /// <summary>
    /// Wheel speed in degrees per second. rotateFortune sets it and Update lowers it by 5 each
    /// frame.
    /// </summary>
    private float speed;
    /// <summary>
    /// Segment number parsed from the name of the last collider fortuneTrigger reported; showPopUp
    /// maps it to a prize.
    /// </summary>
    public int hit;
    /// <summary>
    /// Set by fortuneTrigger. While the wheel spins, Update reads it and clears it in the same
    /// frame.
    /// </summary>
    public bool isTriggered;
    public GameObject popupPanel;
    public GameObject fortune;
    public Text popupText;
    /// <summary>
    /// Set when the countdown hits zero or when posting a prize fails, and cleared when the wheel
    /// stops; rotateFortune does nothing while it is false.
    /// </summary>
    private bool canRotate;
    private bool alreadyOpen;
    /// <summary>
    /// Seconds until the next spin; 10800 is three hours. ObscuredInt keeps the value encoded in
    /// memory.
    /// </summary>
    public ObscuredInt timer = 10800;
    public Text timerText;
    /// <summary>
    /// Cached sibling position. A later sibling draws over earlier ones, so comparing this with
    /// misiTepokManager's index decides which panel is on top.
    /// </summary>
    public int siblingIndex;

    /// <summary>
    /// True only while the wheel is spinning; Update returns at once otherwise.
    /// </summary>
    private bool canUpdate;

    /// <summary>
    /// False from the start of a spin until closePopup, so the panel can neither open nor close
    /// mid-spin.
    /// </summary>
    private bool canAnimate = true;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        siblingIndex = transform.GetSiblingIndex();
        // Shown only when the server replies with a number.
        fortune.SetActive(false);
        StartCoroutine(checkDailyFortune());
	}

    IEnumerator checkDailyFortune()
    {
        // The reply is either "none" or an integer that is subtracted from the three-hour wait.
        string mUrl = RootManager.instance.mUrl + "check_daily_fortune2.php?email=" + RootManager.instance.userEmail;
        WWW myWWW = new WWW(mUrl);
        yield return myWWW;

        print("hasil www fortune : " + myWWW.text.ToString());

        if(myWWW.error == null)
        {
            if(myWWW.text.ToString() != "none")
            {
                fortune.SetActive(true);
                // Example: a reply of 3600 leaves 10800 - 3600 = 7200 seconds. A reply above 10800
                // gives a negative value, which is clamped to 0 so the wheel unlocks on the first
                // tick. A reply that is neither "none" nor an integer makes int.Parse throw,
                // ending this coroutine before timerTick starts.
                int selisih = int.Parse(myWWW.text.ToString());
                timer = 10800 - selisih;

                if (timer <= 0)
                    timer = 0;
            }
        }

        // Greyed until timerTick reaches zero and turns it white.
        rodaFortune.GetComponent<Image>().color = Color.grey;

        StartCoroutine(timerTick());
    }

    /// <summary>
    /// Ticks once a second for the panel's lifetime. At exactly zero it unlocks the wheel and still
    /// decrements, so timer becomes -1 and the loop only yields each frame. The unlock therefore
    /// happens once per countdown, until showPopUp sets timer back to 10800.
    /// </summary>
    IEnumerator timerTick()
    {
        while (true)
        {
            if (timer < 0)
            {
                yield return 0;
            } else
            {
                if(timer == 0)
                {
                    canRotate = true;
                    timerText.text = "KLIK SEKARANG!";
                    rodaFortune.GetComponent<Image>().color = Color.white;
                }
                else if(timer > 0)
                {
                    timerText.text = timeParse(timer);
                }

                timer--;

                yield return new WaitForSeconds(1f);
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds. For example, 7265 gives 2, 1 (65 / 60) and
    /// 5, shown as "02 : 01 : 05". Zero or less returns "00:00:00", written without the spaced
    /// separators.
    /// </summary>
    string timeParse(int counter)
    {
        if(counter <= 0)
        {
            return "00:00:00";
        }

        string timerParseHasil = "00:00:00";

        int gethour = counter / 3600;
        int getminutes = (counter % 3600) / 60;
        int getsecond = (counter % 3600) % 60;

        timerParseHasil = string.Empty +
                                    gethour.ToString("00") + " : " +
                                    getminutes.ToString("00") + " : " +
                                    getsecond.ToString("00");

        return timerParseHasil;
    }

    /// <summary>
    /// Only logs the name of whatever enters this object's own trigger; segment handling lives in
    /// fortuneTrigger.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        print(coll.gameObject.name);
    }

    /// <summary>
    /// Toggles the panel; the click sound plays only when soundBtn.mute is false.
    /// </summary>
    public void fortuneClick()
    {
        if (!soundBtn.mute)
        {
            AudioManager.instance.SFX_Btn();
        }

        if (isOpen == true)
        {
            isOpen = false;
            closeFortune();
        } else
        {
            isOpen = true;
            openFortune();
        }
    }

    public void openFortune()
    {
        if (canAnimate == false)
            return;

        // If the mission panel draws later, the two swap places and both indices are re-read,
        // because each SetSiblingIndex shifts the siblings between the positions. Example: this
        // panel at 3 and the mission panel at 5 end at 5 and 3.
        if(misiTepokManager.instance.siblingIndex > siblingIndex)
        {
            transform.SetSiblingIndex(misiTepokManager.instance.siblingIndex);
            misiTepokManager.instance.transform.SetSiblingIndex(siblingIndex);
            misiTepokManager.instance.siblingIndex = misiTepokManager.instance.transform.GetSiblingIndex();
            siblingIndex = transform.GetSiblingIndex();
        }

        // Closes the mission panel so the two are not open together.
        if (misiTepokan.instance != null)
        {
            misiTepokan.instance.closePanel();
        }

        alreadyOpen = true;
        isOpen = true;
        // Shared static flag that misiTepokan also sets and clears.
        BackHomeBtn.isPopupOpen = true;
        backGround.SetActive(true);
        GetComponent<Animation>().Play("tepokanFortuneOpen");
    }

    public void closeFortune()
    {
        if (canAnimate == false)
            return;

        isOpen = false;
        BackHomeBtn.isPopupOpen = false;
        backGround.SetActive(false);
        GetComponent<Animation>().Play("tepokanFortuneClose");
    }

    public void rotateFortune()
    {
        
        // The integer overload of Random.Range excludes its maximum, so the starting speed is 800
        // to 1499.
        if(canRotate == true)
        {
            if (!soundBtn.mute)
            {
                AudioManager.instance.SFX_Btn();
            }

            print("coba start rotate");
            canAnimate = false;
            canUpdate = true;
            speed = UnityEngine.Random.Range(800, 1500);
        }


    }

    /// <summary>
    /// canAnimate must be restored before closeFortune, or that call would return without closing.
    /// </summary>
    public void closePopup()
    {
        if (!soundBtn.mute)
        {
            AudioManager.instance.SFX_Btn();
        }

        BackHomeBtn.isPopupOpen = false;
        popupPanel.SetActive(false);
        backGround.SetActive(false);
        canAnimate = true;
        fortune.SetActive(true);
        closeFortune();
    }

    // Update is called once per frame
    void Update () {

        if (canUpdate == false)
            return;


        // The slowdown is per frame, so stopping time depends on frame rate. From 1000 it takes
        // (1000 - 300) / 5 = 140 frames to reach the stop threshold.
        speed -= 5f;
        if(speed <= 0f)
        {
            speed = 0;
        }

        // Stops only when a segment trigger has fired and speed is 300 or less, so the wheel halts
        // as it enters a segment rather than between segments.
        if (isTriggered == true && speed <= 300f)
        {
            print("stop di : " + hit);
            speed = 0;
            canUpdate = false;
            canRotate = false;
            StartCoroutine(showPopUp());
        }

        // Cleared every spinning frame so each trigger is weighed by a single Update.
        if (isTriggered)
            isTriggered = false;

        if (speed > 0)
        {
            // The negative angle turns the wheel clockwise.
            rodaFortune.transform.Rotate(0, 0, -speed * Time.deltaTime);
        }
        
	}

    IEnumerator showPopUp()
    {
        yield return new WaitForSeconds(1f);

        // Segment 1 pays 10000; segments 3, 5 and 7 pay 5000; segments 2, 4, 6, 8 and any other
        // number pay 1000.
        ObscuredInt result = 1000;

        if(hit == 1)
        {
            result = 10000;
        } else if(hit == 2)
        {
            result = 1000;
        } else if(hit == 3)
        {
            result = 5000;
        } else if (hit == 4)
        {
            result = 1000;
        }
        else if (hit == 5)
        {
            result = 5000;
        }
        else if (hit == 6)
        {
            result = 1000;
        }
        else if (hit == 7)
        {
            result = 5000;
        }
        else if (hit == 8)
        {
            result = 1000;
        }
        else
        {
            result = 1000;
        }

        popupText.text = string.Empty + result;

        string mUrl = RootManager.instance.mUrl + "insert_fortune2.php";

        // The form carries the email, the prize and an MD5 hex hash of the email joined to a fixed
        // string.
        string secure = Md5Sum(RootManager.instance.userEmail + "YOUR_SECRET_SALT");

        WWWForm mForm = new WWWForm();
        mForm.AddField("email", RootManager.instance.userEmail);
        mForm.AddField("num", (int)result);
        mForm.AddField("secure", secure);

        WWW myWWW = new WWW(mUrl, mForm);
        TransactionManager.instance.openLoading();

        yield return myWWW;

        print("hasil wait : " + myWWW.text);

        // On a network error no popup appears, and canRotate is restored so the user can spin
        // again.
        if (myWWW.error != null)
        {
            TransactionManager.instance.closeLoading();
            canRotate = true;
            yield break;
        }

        // Only a successful post restarts the wait. timerTick sees the positive value on its next
        // frame and resumes counting down.
        timer = 10800;
        TransactionManager.instance.closeLoading();
        DataManager.instance.get_user_data();

        Dictionary<string, object> notification = new Dictionary<string, object>();
        notification["contents"] = new Dictionary<string, string>() { { "en", "Ambil bonus tiket tepokan Loe sekarang!" } };
        notification["headings"] = new Dictionary<string, string>() { { "en", "Bonus Tiket Tepokan" } };

        // Targets this device's OneSignal player id. The timezone option delivers at the local
        // time of day three hours from now, matching the wait; for example, a spin at 21:30 gives
        // "00:30".
        string onesignalId = emailManager.oneSignalId;

        notification["include_player_ids"] = new List<string>() { onesignalId };
        notification["delayed_option"] = "timezone";
        string timeSend = DateTime.Now.AddMinutes(180).ToString("HH:mm");
        notification["delivery_time_of_day"] = timeSend;

        // Both callbacks are empty, so the outcome of scheduling is ignored.
        OneSignal.PostNotification(notification, (responseSuccess) => {
        }, (responseFailure) => {
        });

        rodaFortune.GetComponent<Image>().color = Color.grey;

        fortune.SetActive(false);
        popupPanel.SetActive(true);
    }

    /// <summary>
    /// Hashes the UTF-8 bytes and writes each byte as two lowercase hex digits, so byte 10 becomes
    /// "0a"; the 16 hash bytes give 32 characters.
    /// </summary>
    public string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
}
