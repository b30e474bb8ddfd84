/*
 * Keeps one persistent countdown, in seconds, that stays in step with the server. start_timer
 * posts the user's email, launches get_timer to read the remaining time back into timer, then
 * waits eight seconds and repeats. Meanwhile minus_timer subtracts one each second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class rechargeNyawa : MonoBehaviour {

    public static rechargeNyawa instance;
    public GameObject timer_obj;
    public int timer = 1200;
    bool first = true;

    private void Awake()
    {
        // Only the first instance survives scene loads and starts both loops; any later copy
        // destroys itself.
        if (!instance) { 
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            StartCoroutine(start_timer());
            StartCoroutine(minus_timer());
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    IEnumerator get_timer(){
        string url = mGameManager.server + "get_recharge_time.php";
        WWWForm mForm = new WWWForm();
        mForm.AddField("user_email", emailManager.mEmail);
        WWW myWWW = new WWW(url, mForm);
        yield return myWWW;
        print("HASIL RETURN GET TIMER : " + myWWW.text.ToString());

        try
        {
            timer = int.Parse(myWWW.text.ToString());
        }
        catch {
            timer = 1200;
        }
    }

    IEnumerator minus_timer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // There is no lower bound, so the value can drop below zero until the next sync sets
            // it.
            timer--;
        }
    }

    IEnumerator start_timer()
    {
        string url = mGameManager.server + "recharge_timer.php";

        while (true)
        {
            WWWForm mForm = new WWWForm();
            mForm.AddField("user_email", emailManager.mEmail);
            WWW myWWW = new WWW(url, mForm);
            yield return myWWW;
            StartCoroutine(get_timer());
            print("HASIL RETURN START TIMER : " + myWWW.text.ToString());

            yield return new WaitForSeconds(8f);
        }
    }
}
