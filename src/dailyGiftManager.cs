/*
 * Asks the server for the player's gift state by email, reads a reply of the form trial#combo, and
 * opens either a trial panel or a daily panel with one button lit and clickable. A click on that
 * button leads to dayButtonClick, which posts the claim and then loads another scene. The static
 * flags canChoose and canClose are shared with dailyGiftBtn and dailyClose to block repeated taps
 * and closing while a request is pending. check_gift starts the flow, and Awake sets instance.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class dailyGiftManager : MonoBehaviour {

	public static dailyGiftManager instance;

    public GameObject evwindowController;

    public static bool canChoose;

    public static bool canClose;

    public GameObject[] allDayBtn = new GameObject[7];

    public GameObject[] allTrialBtn = new GameObject[5];

    /// <summary>
    /// Position from the server reply, reduced by one and then used as an index into the buttons,
    /// sprites and texts.
    /// </summary>
    private int combo;

    private int besok;

    public GameObject trialPanel;

    public GameObject dailyPanel;

    private int trial;

    public GameObject itemPic;

    public GameObject itemBtn;

    public Sprite[] allItemSpr;

    public Text itemTittle;

    public Text itemDescription;

    private void Awake() {
        instance = this;
    }


    public void check_gift() {
        StartCoroutine(startCheckGift());
    }

    private IEnumerator startCheckGift() {
        canChoose = true;
        canClose = true;

        // Starts cheat detection with onCheaterDetected as its callback, which quits the
        // application.
        CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.StartDetection(onCheaterDetected);

        print("www: " + emailManager.mEmail);
        string myUrl = mGameManager.server + "check_daily_gift.php";
        WWWForm form = new WWWForm();
        form.AddField("user_email", emailManager.mEmail);

        WWW myWWW = new WWW(myUrl, form);

        yield return myWWW;

        print("www: " + myWWW.text);

        try {
            string returnString = myWWW.text.ToString();
            // Example: the reply 0#3 gives trial 0 and combo 3, which later becomes 2.
            string[] result = returnString.Split(new char[] { '#' }[0]);
            trial = int.Parse(result[0]);
            combo = int.Parse(result[1]);
        } catch {
            SceneManager.LoadScene("loginscene");
        }

        print("combo: " + combo);


        combo = combo - 1;

        // trial

        if (trial == 0) {
            trialPanel.SetActive(true);
            // Only 1 to 4 are kept as trial indexes. Anything else falls back to 0, e.g. a reply
            // combo of 6 becomes 5 and then 0, and a reply of 1 becomes 0 directly.
            if (combo <= 0 || combo >= 5) {
                combo = 0;
            }
            allTrialBtn[combo].GetComponent<SpriteRenderer>().color = Color.white;
            allTrialBtn[combo].GetComponent<BoxCollider2D>().enabled = true;

            itemPic.GetComponent<SpriteRenderer>().sprite = allItemSpr[combo];
            itemBtn.GetComponent<BoxCollider2D>().enabled = true;

            // The title and description follow the same index as the sprite, so allItemSpr needs
            // at least five sprites in this order.
            if (combo == 0) {
                itemTittle.text = "KACAMATA SAKTI";
                itemDescription.text = "PAKE INI LOE ABIS MAIN GAME TIKET YG DIDAPAT DIKALI 2";
            } else if (combo == 1) {
                itemTittle.text = "TOPI SAKTI";
                itemDescription.text = "PAKE INI LOE BISA HIDUP 2 KALI";
            } else if (combo == 2) {
                itemTittle.text = "BAJU SAKTI";
                itemDescription.text = "PAKE INI LOE ABIS MAIN GAME TIKET TEPOK YG DIDAPAT DIKALI 10";
            } else if (combo == 3) {
                itemTittle.text = "WAKTU SAKTI";
                itemDescription.text = "MAININ GAME TANPA BATAS NYAWA!";
            } else if (combo == 4) {
                itemTittle.text = "PACAR SAKTI";
                itemDescription.text = "SELAMA LOE OFFLINE, PACAR SAKTI BAKAL BANTU LOE NGUMPULIN TIKET";
            }
        } else if (trial == 1) {
            dailyPanel.SetActive(true);
            // Daily indexes 1 to 6 are kept and all others fall back to 0. Only that one day
            // button is lit and enabled.
            if (combo <= 0 || combo >= 7) {
                combo = 0;
            }
            allDayBtn[combo].GetComponent<SpriteRenderer>().color = Color.white;
            allDayBtn[combo].GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    private void onCheaterDetected() {

        Application.Quit();
    }

    public void spawnGift(Vector3 pos) {

    }

    public void dayButtonClick() {
        StartCoroutine(updateDailyGift());
    }

    IEnumerator updateDailyGift() {


        Debug.Log("try to update gift");
        string myUrl = mGameManager.server + "claim_daily.php";
        WWWForm form = new WWWForm();
        form.AddField("user_email", emailManager.mEmail);
        WWW myWWW = new WWW(myUrl, form);
        yield return myWWW;
        // The reply is only logged and is not checked before canClose is restored and the next
        // scene loads.
        ObscuredString tanggalbesok = myWWW.text.ToString();
        Debug.Log(tanggalbesok);

        canClose = true;

        SceneManager.LoadScene("hartascene");

    }
}
