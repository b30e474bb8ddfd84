/*
 * Drives the daily tap-mission panel. GetCount loads the tap count, claim state and target from
 * the server. openPanel fills the progress text and enables the claim button only when the target
 * is met and not yet claimed. Ambil posts the claim and, on success, shows the bonus popup.
 * Opening this panel closes the fortune panel and swaps sibling order so this one draws on top,
 * mirroring fortuneManager.openFortune. The code-input controls are greyed when mGameManager
 * reports the user has not joined or misiTepokManager.kode is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using Boomlagoon.JSON;

public class misiTepokan : MonoBehaviour {

    public static misiTepokan instance;

    private void Awake()
    {
        instance = this;
    }

    public bool isOpen;
    private bool alreadyOpen;

    public GameObject ambilBtn;

    public int countMission = 300;
    public Text countText;
    public Text infoText;
    public int countTepok;
    public bool claim;

    public GameObject backGroundPanel;

    public GameObject boxInputKode;
    public GameObject btnInputKode;

    public void openPanel()
    {
        if(isOpen == false)
        {

            if (fortuneManager.instance != null && fortuneManager.instance.isOpen == true)
            {
                fortuneManager.instance.closeFortune();
            }

            // Both indices are re-read after the swap, because each SetSiblingIndex shifts the
            // siblings between the two positions.
            if (fortuneManager.instance != null && fortuneManager.instance.siblingIndex > misiTepokManager.instance.siblingIndex)
            {
                misiTepokManager.instance.transform.SetSiblingIndex(fortuneManager.instance.siblingIndex);
                fortuneManager.instance.transform.SetSiblingIndex(misiTepokManager.instance.siblingIndex);

                fortuneManager.instance.siblingIndex = fortuneManager.instance.transform.GetSiblingIndex();
                misiTepokManager.instance.siblingIndex = misiTepokManager.instance.transform.GetSiblingIndex();
            }

            // Example: 120 taps toward a target of 300 shows "120/300".
            countText.text = string.Empty + countTepok + "/" + countMission;
            infoText.text = "KALAU DALAM 1 HARI BISA MENCAPAI\n" + countMission + " TEPOKAN LOE AKAN MENDAPATKAN:";

            // The claim button is active only when the target is reached and the reward is
            // unclaimed; every other case greys and disables it.
            if (countTepok >= countMission)
            {
                if (claim == false)
                {
                    ambilBtn.GetComponent<Image>().color = Color.white;
                    ambilBtn.GetComponent<Button>().enabled = true;
                } else
                {
                    ambilBtn.GetComponent<Image>().color = Color.grey;
                    ambilBtn.GetComponent<Button>().enabled = false;
                }
            } else
            {
                ambilBtn.GetComponent<Image>().color = Color.grey;
                ambilBtn.GetComponent<Button>().enabled = false;
            }

            alreadyOpen = true;
            BackHomeBtn.isPopupOpen = true;
            isOpen = true;
            GetComponent<Animation>().Play("tepokanMisiOpen");

            backGroundPanel.SetActive(true);

            if(mGameManager.instance.userJoin == false)
            {
                boxInputKode.GetComponent<Image>().color = Color.grey;
                btnInputKode.GetComponent<Image>().color = Color.grey;

                btnInputKode.GetComponent<Button>().enabled = false;
            }
            else if(misiTepokManager.instance.kode == true)
            {
                boxInputKode.GetComponent<Image>().color = Color.grey;
                btnInputKode.GetComponent<Image>().color = Color.grey;

                btnInputKode.GetComponent<Button>().enabled = false;
            }

            
        }
    }

    public void closePanel()
    {
        if(isOpen == true) {
            BackHomeBtn.isPopupOpen = false;
            isOpen = false;
            GetComponent<Animation>().Play("tepokanMisiClose");

            backGroundPanel.SetActive(false);
        }
    }

    public void buttonClick()
    {
        if (!soundBtn.mute)
        {
            AudioManager.instance.SFX_Btn();
        }

        if (isOpen == true)
        {
            closePanel();
        } else
        {
            openPanel();
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void GetCount()
    {
        StartCoroutine("Get");
    }

    /// <summary>
    /// Reply fields split on '#' are the tap count, "1" when already claimed, and the target.
    /// Example: "120#0#300" gives countTepok 120, claim false and countMission 300.
    /// </summary>
    IEnumerator Get()
    {
        string myUrl = RootManager.instance.mUrl + "check_tepokan_mission.php?email=" + RootManager.instance.userEmail;
        WWW myWWW = new WWW(myUrl);

        yield return myWWW;

        if(myWWW.error == null)
        {
            string[] result = myWWW.text.Split('#');
            countTepok = int.Parse(result[0]);
            countMission = int.Parse(result[2]);
            if(result[1] == "1")
            {
                claim = true;
            } else
            {
                claim = false;
            }
        }

        // Runs even if the request failed. When arriving from an invite, it hides the native
        // preloader and opens the panel once, then clears the flag so later refreshes do not
        // reopen it.
        if (mGameManager.instance.fromInvite)
        {
            AndroidNativeUtility.HidePreloader();
            mGameManager.instance.fromInvite = false;
            openPanel();
        }
    }

    public void Ambil()
    {
        if (!soundBtn.mute)
        {
            AudioManager.instance.SFX_Btn();
        }

        // StartCoroutine runs Claim only up to its first yield, so the preloader shown next is
        // already up before Claim hides it.
        StartCoroutine("Claim");
        AndroidNativeUtility.ShowPreloader("Ambil Bonus", "Tunggu sebentar ya...");
    }

    IEnumerator Claim()
    {
        string myUrl = RootManager.instance.mUrl + "update_tepokan_mission.php?email=" + RootManager.instance.userEmail;
        WWW myWWW = new WWW(myUrl);

        yield return myWWW;

        AndroidNativeUtility.HidePreloader();

        // Only the exact reply "success" counts. Any other reply or an error just hides the
        // preloader and leaves the button as it was. The popup always shows a fixed 5000.
        if (myWWW.text == "success")
        {
            claim = true;
            ambilBtn.GetComponent<Image>().color = Color.grey;
            ambilBtn.GetComponent<Button>().enabled = false;
            DataManager.instance.get_user_data();
            misiTepokManager.instance.popUp.SetActive(true);
            misiTepokManager.instance.bonusText.text = 5000.ToString();
            closePanel();
        }
    }
}
