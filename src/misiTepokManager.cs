/*
 * Fetches the user's mission state once at start and holds values that the mission and fortune
 * panels read. The reply is split on '#'. Field 0 "1" shows the mission button and asks
 * misiTepokan to refresh its counts. Field 1 "1" sets kode, which misiTepokan uses to disable the
 * code-input button. Fields 2 and 3 are the invite title and text. The remaining methods are
 * button handlers for sharing the invite and toggling the code box and bonus popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class misiTepokManager : MonoBehaviour {

    public static misiTepokManager instance;
    public GameObject misi;
    public GameObject inputKode;

    public string titleInvite = string.Empty;
    public string textInvite = string.Empty;

    public GameObject popUp;
    public Text bonusText;

    public int siblingIndex;

    public bool kode;

    void Start () {
        // Assigned in Start rather than Awake, so scripts reading it earlier see an unset value.
        instance = this;
        siblingIndex = transform.GetSiblingIndex();
        StartCoroutine(checkMisi());
	}

    IEnumerator checkMisi()
    {
        string mUrl = RootManager.instance.mUrl + "check_misi.php?email=" + RootManager.instance.userEmail;
        WWW myWWW = new WWW(mUrl);

        yield return myWWW;

        if(myWWW.error == null)
        {
            // Example: "1#0#Title#Text" shows the mission, leaves kode unchanged, and stores Title
            // and Text. kode is only ever set to true here.
            string[] data = myWWW.text.Split('#');

            if(data[0] == "1")
            {
                misi.SetActive(true);

                if (misiTepokan.instance != null)
                {
                    misiTepokan.instance.GetCount();
                }
                
            } else
            {
                misi.SetActive(false);
            }

            if(data[1] == "1")
            {
                kode = true;
            }

            titleInvite = data[2];
            textInvite = data[3];
        }
    }

    public void Invite()
    {
        if (!soundBtn.mute)
        {
            AudioManager.instance.SFX_Btn();
        }

        // The shared invite text ends with the user's code from emailManager.
        shareNative.instance.openShareNative(titleInvite, textInvite + " " + (string)emailManager.mCode);
    }

    public void InputKode()
    {
        if (!soundBtn.mute)
        {
            AudioManager.instance.SFX_Btn();
        }

        inputKode.SetActive(true);
    }

    public void CloseInput()
    {
        if (!soundBtn.mute)
        {
            AudioManager.instance.SFX_Btn();
        }

        inputKode.SetActive(false);
    }

    public void ClosePopUp()
    {
        if (!soundBtn.mute)
        {
            AudioManager.instance.SFX_Btn();
        }

        popUp.SetActive(false);
    }
}
