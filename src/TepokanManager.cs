/*
 * Drives the tepokan screen. On start it downloads the item list into parallel lists and builds
 * one selector icon per item. It then fetches each item image one at a time and checks the
 * selected item's join status with the server. Every list shares one index, itemId, while
 * tepokanId[itemId] is the id sent to the server. A press posts one tap and handles the server's
 * reply text; a success is counted toward quiz, ad and save thresholds before the button is
 * re-enabled. A separate status request restyles the button and sets isKilat, which skips the
 * three-second wait between taps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Security.Cryptography;
using Boomlagoon.JSON;

public class TepokanManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the latest instance, so other scripts reach this manager without a
	/// reference.
	/// </summary>
	public static TepokanManager instance;
    public Button tepokanBtn;
    public Text tepokanItemText;
    public Text tepokanItemTextTutorial;
    public Text tepokanBtnText;
    public Text kuotaText1;
    public Text kuotaText2;
    public Sprite[] buttonSpr;
    public Sprite[] pilihTepokanSpr;
    public GameObject iconPrefab;
    public GameObject contentIcon;
    public GameObject tepokanNotifPanel;
    public GameObject antiMacroPanel;
    public GameObject quizPanel;
    public GameObject daftarTepokanPanel;
    public GameObject infoTepokanPanel;
    public GameObject lanjutTepokanPanel;
    public GameObject selamatTepokanPanel;
    public GameObject tepokSaktiPanel;
    public GameObject tepokKilatPanel;
    public GameObject profesionalPanel;
    public GameObject profesionalPanel2;
    public GameObject pemulaPanel;
    public GameObject pemulaPanel2;
    public GameObject tepokanPopup;
    public GameObject nonTanganSaktiPanel;
    public GameObject leaderboardPanel;
    public GameObject pemenangPanel;
    public Text tepokSaktiText;
    public Text tepokKilatText;
    public Text tepokanNotifText;
    public AudioClip tepokBtnSfx;
    /// <summary>
    /// Set to true when the server reports the user has not joined the selected item, and false
    /// when it reports 1 or 2.
    /// </summary>
    bool belumDaftar;
    /// <summary>
    /// Successful taps since the last ad popup; openMacroPanel resets it to 0.
    /// </summary>
    int macroFlag;
    private int openWebFlag;
    public RawImage imagePemenang;
    /// <summary>
    /// Position of the selected item in the parallel lists, not the server id; it starts at 0, so
    /// the first call to CheckUserTepokan un-highlights icon 0.
    /// </summary>
    public int itemId;
    bool firstTepokan;
    /// <summary>
    /// True when the status reply reports the kilat effect active (param 2 or 3); then the 3-2-1
    /// countdown between taps is skipped.
    /// </summary>
    private bool isKilat;

    /// <summary>
    /// Parallel lists: entry i of each describes the same item, in the order the server returned
    /// them. imageTepokan, btnPilihTepokan and texturePemenang follow the same order.
    /// </summary>
    public List<int> tepokanId = new List<int>();
    public List<string> tepokanName = new List<string>();
    public List<string> tepokanNotif = new List<string>();
    public List<string> tepokanPrice = new List<string>();
    public List<string> tepokanImage = new List<string>();
    public List<string> tepokanIcon = new List<string>();
    public List<string> tepokanQuota1 = new List<string>();
    public List<string> tepokanQuota2 = new List<string>();
    public List<string> tepokanTanganSakti = new List<string>();
    public List<string> tepokanFlag = new List<string>();
    public List<string> tepokanWinner = new List<string>();
    public List<int> purchase = new List<int>();
    /// <summary>
    /// Winner images cached per item index; it is resized to the item count in GetAllTepokan, and a
    /// null entry means not downloaded yet.
    /// </summary>
    public Texture[] texturePemenang = new Texture[0];

    public List<Texture> imageTepokan = new List<Texture>();
    public List<GameObject> btnPilihTepokan = new List<GameObject>();
    /// <summary>
    /// Guards against a second tap while a request is in flight; it is cleared on press and set
    /// back when insertTepokan finishes.
    /// </summary>
    bool bisaTepok = true;

    /// <summary>
    /// Lifetime successful taps toward the quiz threshold, restored from PlayerPrefs "tepok_count"
    /// in Awake.
    /// </summary>
    int globalFlag;
    /// <summary>
    /// globalFlag is written to PlayerPrefs only every saveMaxCount successes. For example, with
    /// 10, a value of 17 is stored as 10 until the 20th success.
    /// </summary>
    int saveCount;
    int maxCount = 40;
    int saveMaxCount = 10;

    /// <summary>
    /// Successful taps since the last video ad; a value above 20 triggers an ad attempt.
    /// </summary>
    int videoFlag;

    void Awake () {
        instance = this;
        macroFlag = 0;
        belumDaftar = false;

        // Restores the persisted count so the quiz threshold spans sessions; up to saveMaxCount-1
        // unsaved taps from the last session are lost.
        globalFlag = PlayerPrefs.GetInt("tepok_count", 0);
        saveCount = 0;
        saveMaxCount = 10;
    }

	// Use this for initialization
	void Start () {
        // Falls back to a child object named "text" when no label was assigned in the Inspector.
        if(!tepokanBtnText){
            tepokanBtnText = tepokanBtn.transform.FindChild("text").GetComponent<Text>();
        }
        firstTepokan = true;

        // Runs at the same time as the item list load; each finishes independently.
        get_tepok_sakti_status();
        StartCoroutine("GetAllTepokan");
	}

    IEnumerator GetAllTepokan () {

        AndroidNativeUtility.ShowPreloader("Please Wait",
                                           "Connecting to server...");

        string url = RootManager.instance.mUrl2 + "get_all_item_tepokan.php";
        WWW www = new WWW(url);
        yield return www;

        // An empty or unparsable reply disables and greys the button. The lists then stay empty
        // and GetAllImage hides the preloader.
        JSONArray jsonArray = JSONArray.Parse(www.text);
        if (jsonArray == null || jsonArray.Length == 0) {
            tepokanBtn.enabled = false;
            tepokanBtn.image.color = Color.grey;
        }

        if (jsonArray != null) {
            for(int i = 0; i < jsonArray.Length; i++) {
                var jsonObject = JSONObject.Parse(jsonArray[i].ToString());

                // item_id and purchase go through int.Parse, so a non-numeric value throws and
                // stops this coroutine before the icons are built.
                tepokanId.Add(int.Parse(jsonObject.GetString("item_id")));
                tepokanName.Add(jsonObject.GetString("item_name"));
                tepokanNotif.Add(jsonObject.GetString("item_notif"));
                tepokanPrice.Add(jsonObject.GetString("item_price"));
                tepokanQuota1.Add(jsonObject.GetString("item_joined"));
                tepokanQuota2.Add(jsonObject.GetString("item_kuota"));
                tepokanTanganSakti.Add(jsonObject.GetString("tangan_sakti"));
                tepokanFlag.Add(jsonObject.GetString("flag"));
                purchase.Add(int.Parse(jsonObject.GetString("purchase")));

                string tmpImage = jsonObject.GetString("item_image");
                // Removes every backslash so escaped URLs such as "a\/b" become "a/b" before they
                // are downloaded.
                tmpImage = tmpImage.Replace("\\", string.Empty);
                tepokanImage.Add(tmpImage);

                string tmpIcon = jsonObject.GetString("item_icon");
                tmpIcon = tmpIcon.Replace("\\", string.Empty);
                tepokanIcon.Add(tmpIcon);

                string tmpWinner = jsonObject.GetString("item_winner_url");
                tmpWinner = tmpWinner.Replace("\\", string.Empty);
                tepokanWinner.Add(tmpWinner);
            }
        }

        if (tepokanIcon.Count > 0) {
            for (int i = 0; i < tepokanIcon.Count; i++) {
                GameObject icon = Instantiate(iconPrefab,transform.position, Quaternion.identity) as GameObject;
                icon.transform.SetParent(contentIcon.transform);
                icon.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
                // Each icon is named and tagged with its list index, and that index is what later
                // becomes itemId.
                icon.name = "" + i;

                icon.GetComponent<IconPilihTepokan>().id = i;
                btnPilihTepokan.Add(icon);
            }
        }

        // Sized after the loop so each winner URL has a cache slot at the same index.
        texturePemenang = new Texture[tepokanWinner.Count];

        StartCoroutine("GetAllImage");
    }

    IEnumerator GetAllImage() {

        // Downloads run one after another and are appended in order, so imageTepokan[i] matches
        // tepokanName[i].
        for (int i = 0; i < tepokanImage.Count; i++) {
            var mUrl = tepokanImage[i];
            WWW myWWW = new WWW(mUrl);
            yield return myWWW;
            imageTepokan.Add(myWWW.texture);
        }

        // With no items the preloader is hidden here. Otherwise the item remembered in
        // mGameManager is opened, and CheckTepokan hides the preloader.
        if (tepokanId.Count == 0)
            AndroidNativeUtility.HidePreloader();
        else
            CheckUserTepokan(mGameManager.instance.selectedItemTepokan);
    }

    //cek apakah user sudah ikut tepokan
    public void CheckUserTepokan(int id) {

        // The first check runs under the preloader already shown by GetAllTepokan, so a second one
        // is shown only for later selections.
        if (!firstTepokan) {
            AndroidNativeUtility.ShowPreloader("Please Wait",
                                           "Sedang mengambil hadiah...");
        }

        // The old icon gets sprite 1 and the new one sprite 0. This must happen before itemId is
        // replaced, or the previous highlight would stay.
        btnPilihTepokan[itemId].GetComponent<Image>().sprite = pilihTepokanSpr[1];
        itemId = id;
        mGameManager.instance.selectedItemTepokan = id;
        btnPilihTepokan[itemId].GetComponent<Image>().sprite = pilihTepokanSpr[0];

        tepokanItemText.text = string.Empty;
        TepokanInfoManager.instance.ResetInfo();

        // The join check and the purchase status request run at the same time.
        StartCoroutine(CheckTepokan());
        tepokanPurchaseManager.instance.GetItemStatus();
    }

    IEnumerator CheckTepokan() {
        string url = RootManager.instance.mUrl2 + "get_user_join_tepokan.php";
        WWWForm form = new WWWForm();
        form.AddField("user_id", emailManager.mUserID);
        form.AddField("item_id", tepokanId[itemId]);

        WWW www = new WWW(url, form);
        yield return www;

        int join;
        // A reply that is not an integer hides the preloader and stops here, leaving the item
        // label empty and the button unchanged.
        if (!int.TryParse(www.text, out join)) {
            AndroidNativeUtility.HidePreloader();
            yield break;
        }

        if (firstTepokan) {
            firstTepokan = false;

            // Shows the popup at most once per day-of-month value: a saved "05" hides it on the
            // 5th of any month. It is also hidden until the tutorial has been completed.
            if (PlayerPrefs.GetString("popup_tepokan", "0") != DateTime.Now.ToString("dd") &&
                PlayerPrefs.GetInt("tutorial_flow") >= TutorialController1.instance.tutorial.Length) {
                tepokanPopup.SetActive(true);
            }
        }

        // 0 means not joined yet: the button reads DAFTAR and, after the tutorial, a panel for
        // tangan_sakti "0" or "1" is shown. Both 1 and 2 are treated as joined. Other values
        // change only the item label.
        if (join == 0) {
            belumDaftar = true;
            tepokanBtnText.text = "DAFTAR";

            if (PlayerPrefs.GetInt("tutorial_flow") >= TutorialController1.instance.tutorial.Length) {
                if (tepokanTanganSakti[itemId] == "0") {
                    pemulaPanel.SetActive(true);
                    pemulaPanel.transform.FindChild("Box/itemImage").GetComponent<RawImage>().texture = imageTepokan[itemId];
                    pemulaPanel.transform.FindChild("Box/pita/itemText").GetComponent<Text>().text = tepokanName[itemId];
                } else if (tepokanTanganSakti[itemId] == "1") {
                    profesionalPanel.SetActive(true);
                    profesionalPanel.transform.FindChild("Box/itemImage").GetComponent<RawImage>().texture = imageTepokan[itemId];
                    profesionalPanel.transform.FindChild("Box/pita/itemText").GetComponent<Text>().text = tepokanName[itemId];
                }
            }

        } else if (join == 1) {
            belumDaftar = false;
            tepokanBtnText.text = "TEPOK";
        } else if (join == 2) {
            belumDaftar = false;
            tepokanBtnText.text = "TEPOK";
        }

        tepokanItemText.text = tepokanName[itemId];
        tepokanItemTextTutorial.text = tepokanName[itemId];

        // Flag "0" keeps the tap mode. Any other flag resets the button to its plain style and
        // turns it into a link to the winner panel, which tepokanBtn_clicked follows.
        if (tepokanFlag[itemId] == "0") {
            get_tepok_sakti_status();
            getKuota();
        } else {
            tepokanBtnText.color = new Color(220f / 255f, 62f / 255f, 21f / 255f, 1f);
            tepokanBtn.GetComponent<Image>().sprite = buttonSpr[0];
            tepokanBtnText.transform.localPosition = new Vector3(-5, -5, 0);

            tepokSaktiText.text = "0";
            tepokKilatText.text = "0";
            tepokKilatPanel.SetActive(false);
            tepokSaktiPanel.SetActive(false);

            tepokanBtnText.text = "LIAT\nPEMENANG";
        }

        AndroidNativeUtility.HidePreloader();

        //cek jika user balik dari panel pemenang
        if (mGameManager.instance.fromPemenang) {
            mGameManager.instance.fromPemenang = false;
            SuperMasterPanel.instance.openPemenangPanel();
        }
    }

    //jika tombol tepokan ditekan
    public void tepokanBtn_clicked() {
        // Ignores presses until the previous insertTepokan has finished.
        if (!bisaTepok) {
            return;
        }

        AudioSource.PlayClipAtPoint(tepokBtnSfx, Vector3.zero);

        // In tap mode the button is greyed and disabled before the request, and insertTepokan
        // re-enables it on every path.
        if (tepokanFlag[itemId] == "0") {
            getKuota();
            bisaTepok = false;
            tepokanBtn.enabled = false;
            tepokanBtn.image.color = Color.grey;
            tepokanBtn.GetComponent<Animation>().Play("tepokanAnim");
            StartCoroutine(insertTepokan());
        } else {
            OpenPemenang();
        }
    }

    //menambah tepokan
    IEnumerator insertTepokan() {
        string myUrl = RootManager.instance.mUrl2 + "insert_tepokan.php";
        // The request carries an MD5 hex of the email joined with a fixed suffix; the server
        // replies "HASH SALAH" when this does not match.
        string secure = Md5Sum(RootManager.instance.userEmail + "YOUR_SECURE_SALT");
        
        WWWForm mForm = new WWWForm();
        mForm.AddField("item_id", tepokanId[itemId]);
        mForm.AddField("email", RootManager.instance.userEmail);
        mForm.AddField("password", RootManager.instance.userPassword);
        mForm.AddField("secure", secure);

        WWW myWWW = new WWW(myUrl, mForm);
        yield return myWWW;
        string result = myWWW.text.ToString();
        print("result: " + result);
        // Replies are matched as exact strings, including the line break. Any reply not listed,
        // and not "success", falls through to re-enabling the button.
        if (myWWW.error == null) {

            if (result == "TIKET TEPOKAN LOE GAK CUKUP!\nKUMPULIN TIKET TEPOKAN DARI MAIN GAME!!!") {
                closeAllNotifPanel();
                tepokanNotifText.text = result;
                tepokanNotifPanel.SetActive(true);
            } else if (result == "PASSWORD LOE SALAH") {
                closeAllNotifPanel();
                tepokanNotifText.text = result;
                tepokanNotifPanel.SetActive(true);
            } else if (result == "HASH SALAH" || result == "EMAIL KOSONG") {
                closeAllNotifPanel();
                tepokanNotifText.text = "GAGAL OTORISASI USER";
                tepokanNotifPanel.SetActive(true);
            } else if (result == "BELUM DAFTAR") {
                
                // Items with purchase 0 are joined through FreeDaftar, which reloads the scene;
                // others open the registration panel.
                if (purchase[itemId] == 0) {
                    StartCoroutine(FreeDaftar());
                } else {
                    closeAllNotifPanel();
                    daftarTepokanPanel.SetActive(true);
                }

            } else if (result == "TEPOKAN BELUM DIMULAI") {
                closeAllNotifPanel();
                selamatTepokanPanel.SetActive(true);
            } else if (result == "MISI BELUM SELESAI") {
                closeAllNotifPanel();
                lanjutTepokanPanel.SetActive(true);
            } else if (result == "success") {

                if (misiTepokan.instance != null) {
                    misiTepokan.instance.GetCount();
                }

                globalFlag++;
                saveCount++;

                videoFlag++;

                // globalFlag is stored every saveMaxCount successes, so persistence costs one
                // write per 10 taps by default.
                if (saveCount >= saveMaxCount) {
                    saveCount = 0;
                    PlayerPrefs.SetInt("tepok_count", globalFlag);
                }

                // From 40 successes on, each success has a 1 in 3 chance (Random.Range(0,3)
                // returns 0, 1 or 2) of opening the quiz and zeroing the count. On a miss the
                // count stays at 40 or more, so the next success rolls again, and the ad branch
                // below is skipped until the quiz has been shown.
                if (globalFlag >= maxCount) {

                    int rand = 0;

                    rand = UnityEngine.Random.Range(0, 3);

                    if (quizPanel && rand == 0 ) {
                        globalFlag = 0;
                        PlayerPrefs.SetInt("tepok_count", 0);
                        quizPanel.SetActive(true);
                        QuizManager.instance.showQuiz();
                    }

                } else {
                    bool popupIsOpen = false;
                    macroFlag++;
                    openWebFlag++;
                    // Threshold defaults to 10 unless HikeManager supplies a positive macro_count.
                    int max_macro = 10;
                    if (HikeManager.instance.macro_count > 0) {
                        max_macro = HikeManager.instance.macro_count;
                    }
                    if (macroFlag >= max_macro) {
                        // 50% chance (0 or 1). On a 1, macroFlag is not reset, so every later
                        // success rolls again until a popup opens.
                        int rand = UnityEngine.Random.Range(0,2);
                        if (rand == 0) {
                            popupIsOpen = true;
                            videoFlag = 0;
                            openMacroPanel();
                        }
                    }

                    // The video plays on the 21st success since the last reset, but only when the
                    // popup did not open on the same tap; otherwise the counter is just reset.
                    if (videoFlag > 20 && popupIsOpen == false) {
                        videoFlag = 0;
                        if (Advertisement.IsReady("video")) {
                            mUnityAdsManager.instance.unityVideo();
                        }
                        else if (mVservManager.vmaxReady) {
                            mVservManager.instance.playMVungleAD();
                            mVservManager.vmaxReady = false;
                        }
                    } else if (videoFlag > 20 && popupIsOpen == true) {
                        videoFlag = 0;
                    }

                    if (openWebFlag > 3 && popupIsOpen == false) {
                        openWebFlag = 0;
                    }

                }

                // With kilat active the button is usable again right away; otherwise it stays
                // disabled through a 3-2-1 countdown.
                if (!isKilat) {
                    tepokanBtnText.text = "3";
                    yield return new WaitForSeconds(1f);
                    tepokanBtnText.text = "2";
                    yield return new WaitForSeconds(1f);
                    tepokanBtnText.text = "1";
                    yield return new WaitForSeconds(1f);
                }
                tepokanBtnText.text = "TEPOK";
            }
        } else {
            // Any transport error shows the connection notice.
            tepokanNotifPanel.SetActive(true);
            tepokanNotifText.text = "GAGAL KONEKSI KE SERVER";
        }

        // Reached on every reply, so the button never stays disabled after a finished request.
        bisaTepok = true;
        tepokanBtn.image.color = Color.white;
        tepokanBtn.enabled = true;

        //updating tepok sakti
        get_tepok_sakti_status();
        // updating user data
        DataManager.instance.get_user_data();
        TepokanInfoManager.instance.getUserTepokCount();

        tepokanBtn.GetComponent<Animation>().Play("tepokanDefaultBtn");
    }
    
    /// <summary>
    /// Loads "tepokanscene" again whatever the server replies; fromTepok tells the reloaded scene
    /// where it came from.
    /// </summary>
    IEnumerator FreeDaftar () {
        TransactionManager.instance.openLoading();
        string url = RootManager.instance.mUrl2 + "free_regis.php";

        WWWForm mForm = new WWWForm();
        mForm.AddField("user_id", emailManager.mUserID);
        mForm.AddField("item_id", tepokanId[itemId]);

        WWW myWWW = new WWW(url, mForm);
        yield return myWWW;

        print("RESULT DAFTAR GRATIS : " + myWWW.text);

        TransactionManager.instance.closeLoading();

        mGameManager.instance.fromTepok = true;
        SceneManager.LoadScene ("tepokanscene");
    }

    //membuka panel pemenang
    public void OpenPemenang() {
        pemenangPanel.SetActive(true);
        // Cleared first so the previous item's winner image is not shown while the new one
        // downloads.
        imagePemenang.texture = null;
        if (texturePemenang[itemId] != null) {
            imagePemenang.texture = texturePemenang[itemId];
        } else {
            StartCoroutine("LoadImagePemenang");
        }
    }

    IEnumerator LoadImagePemenang () {
        // Reads itemId once when it starts, and stores the result at that same index so the cache
        // stays aligned.
        var url = tepokanWinner[itemId];
        WWW www = new WWW(url);
        yield return www;
        texturePemenang[itemId] = www.texture;
        imagePemenang.texture = texturePemenang[itemId];
    }

    /// <summary>
    /// Chooses one ad source in priority order and falls back to the anti-macro panel when none is
    /// ready. With macro ads listed, a non-empty first description opens the custom panel;
    /// otherwise it tries Unity video, then mVservManager, then FlyMob. With none listed it tries
    /// Unity video, then FlyMob, then mVservManager.
    /// </summary>
    public void openMacroPanel () {
        macroFlag = 0;
        //check if macro ads exist
        if (HikeManager.instance.adsClickUrl3.Length > 0) {
            if (HikeManager.instance.adsDescription3[0] != string.Empty) {
                TepokanAdsManager.instance.openPanel();
            }
            //if no, play video ads
            else if (Advertisement.IsReady("video")) {
                mUnityAdsManager.instance.unityVideo();
            }
            else if (mVservManager.vmaxReady) {
                // vmaxReady is cleared after playing so this source is skipped while the flag
                // stays false.
                mVservManager.instance.playMVungleAD();
                mVservManager.vmaxReady = false;
            }
            
            else if (mFlyMobManager.instance.adsReady) {
                mFlyMobManager.instance.showAds();
            }
            else {
                antiMacroPanel.SetActive(true);
            }
        }
        //if no, still play video ads
        else if (Advertisement.IsReady("video")) {
            mUnityAdsManager.instance.unityVideo();
        } else if (mFlyMobManager.instance.adsReady) {
            mFlyMobManager.instance.showAds();
        }
        else if (mVservManager.vmaxReady) {
            mVservManager.instance.playMVungleAD();
            mVservManager.vmaxReady = false;
        } else {
            antiMacroPanel.SetActive(true);
        }
    }

    public void closeMacroPanel () {
        BackHomeBtn.isPopupOpen = false;
    }

    public void closeTepokanNotifPanel () {
        BackHomeBtn.isPopupOpen = false;
        BackHomeBtn.isPanelOpen = false;
        tepokanNotifPanel.SetActive (false);
    }

    public void LoadMissionScene () {
        SceneManager.LoadScene ("missionscene");
    }

    public void LoadBeliScene () {
        closeAllNotifPanel();
        tepokanPurchaseManager.instance.BoxSenjata();
    }

    public void startCountDown () {
        StartCoroutine (tepokanCountdown());
    }

    /// <summary>
    /// Public entry for the post-tap wait: it re-enables the button after three seconds, or at once
    /// when isKilat is set.
    /// </summary>
    IEnumerator tepokanCountdown () {
        if (!isKilat) {
            tepokanBtnText.text = "3";
            yield return new WaitForSeconds (1f);
            tepokanBtnText.text = "2";
            yield return new WaitForSeconds (1f);
            tepokanBtnText.text = "1";
            yield return new WaitForSeconds (1f);
            tepokanBtnText.text = "TEPOK";

            bisaTepok = true;
            tepokanBtn.image.color = Color.white;
            tepokanBtn.enabled = true;
        } else {
            tepokanBtnText.text = "TEPOK";

            bisaTepok = true;
            tepokanBtn.image.color = Color.white;
            tepokanBtn.enabled = true;
        }
    }

    /// <summary>
    /// Hides every notice and info panel and clears the BackHomeBtn popup and panel flags, so only
    /// the panel shown next is visible.
    /// </summary>
    public void closeAllNotifPanel() {
        BackHomeBtn.isPopupOpen = false;
        BackHomeBtn.isPanelOpen = false;
        tepokanNotifPanel.SetActive(false);
        infoTepokanPanel.SetActive (false);
        selamatTepokanPanel.SetActive(false);
        lanjutTepokanPanel.SetActive(false);
        daftarTepokanPanel.SetActive(false);
        profesionalPanel.SetActive(false);
        pemulaPanel.SetActive(false);
        profesionalPanel2.SetActive(false);
        pemulaPanel2.SetActive(false);
        nonTanganSaktiPanel.SetActive(false);
        pemenangPanel.SetActive(false);
    }

    //load kuota tepokan
    public void getKuota () {
        // Shows joined over quota for the selected item, e.g. "12/50".
        kuotaText1.text = tepokanQuota1[itemId] + "/" + tepokanQuota2[itemId];
        kuotaText2.text = tepokanQuota1[itemId] + "/" + tepokanQuota2[itemId];
    }

    // tepok sakti methods
    //mengambil informasi efek tepokan user
    void get_tepok_sakti_status() {
        StartCoroutine(get_tepok_sakti());
    }

    IEnumerator get_tepok_sakti () {
        string url = RootManager.instance.mUrl + "api2/check_tepok_special_status.php?email=" + RootManager.instance.userEmail;
        WWW myWWW = new WWW(url);

        yield return myWWW;
        print("hasil return tepok sakti: " + myWWW.text.ToString());
        if (myWWW.error == null) {

            string str = myWWW.text.ToString();
            // The reply must hold at least four '#'-separated fields: sakti quantity, kilat
            // quantity, sakti date flag and kilat date flag.
            string[] result = str.Split('#');
            int param = 0;

            string qty_sakti = result[0];
            string qty_kilat = result[1];

            string date_sakti = result[2];
            string date_kilat = result[3];

            isKilat = false;

            //cek status datanya
            if ((qty_sakti != "0" || date_sakti == "1") && qty_kilat == "0" && date_kilat == "0") {
                param = 1;
                isKilat = false;
            } else if ((qty_kilat != "0" || date_kilat == "1") && qty_sakti == "0" && date_sakti == "0") {
                param = 2;
                isKilat = true;
            } else if ((qty_sakti != "0" || date_sakti == "1") && (qty_kilat != "0" || date_kilat == "1")) {
                param = 3;
                isKilat = true;
            }

            string sakti = string.Empty;
            string kilat = string.Empty;
            // An active date flag shows "FREE" in place of the quantity, and an inactive effect
            // leaves an empty string.
            if (date_sakti == "1") {
                sakti = "FREE";
            } else if (qty_sakti != "0") {
                sakti = qty_sakti;
            }

            if (date_kilat == "1") {
                kilat = "FREE";
            } else if (qty_kilat != "0") {
                kilat = qty_kilat;
            }

            setTepokanButtonSpecial (param, sakti, kilat);

        }
    }
    
    //set sprite tombol dan panel ketika item tepokan dibuka
	public void setTepokanButtonSpecial (int param, string sakti, string kilat) {

        if (param == 1) {
                tepokanBtn.GetComponent<Image>().sprite = buttonSpr[1];
                // Each channel is divided by 255 to map 0–255 values onto Unity's 0–1 Color range.
                tepokanBtnText.color = new Color(35f/255f, 56f/255f, 9f/255f, 1f);
                tepokanBtnText.transform.localPosition = new Vector3(0, 2, 0);
                tepokSaktiText.text = sakti;
                tepokSaktiPanel.SetActive(true);
                tepokKilatPanel.SetActive(false);
        } else if (param == 2) {

                tepokanBtn.GetComponent<Image>().sprite = buttonSpr[2];
                tepokanBtnText.color = new Color(35f/255f, 56f/255f, 9f/255f, 1f);
                tepokanBtnText.transform.localPosition = new Vector3(0, -0.2f, 0);
                tepokKilatText.text = kilat;
                tepokanBtnText.GetComponent<Outline>().effectColor = Color.white;
                tepokKilatPanel.SetActive(true);
                tepokSaktiPanel.SetActive(false);

        } else if (param == 3) {
                tepokanBtn.GetComponent<Image>().sprite = buttonSpr[3];
                tepokanBtnText.color = new Color(35f/255f, 56f/255f, 9f/255f, 1f);
                tepokanBtnText.transform.localPosition = new Vector3(0, 2, 0);
                tepokanBtnText.GetComponent<Outline>().effectColor = Color.white;
                tepokSaktiText.text = sakti;
                tepokKilatText.text = kilat;
                tepokKilatPanel.SetActive(true);
                tepokSaktiPanel.SetActive(true);

        } else {
            tepokanBtnText.color = new Color(220f/255f, 62f/255f, 21f/255f, 1f);
            tepokanBtn.GetComponent<Image>().sprite = buttonSpr[0];
            tepokanBtnText.transform.localPosition = new Vector3(-5, -5, 0);

            tepokSaktiText.text = "0";
            tepokKilatText.text = "0";
            tepokKilatPanel.SetActive(false);
            tepokSaktiPanel.SetActive(false);

        }
	}

    public string Md5Sum(string strToEncrypt) {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++) {
            // Each byte becomes two lowercase hex digits; a byte 10 gives "a", padded to "0a".
            // Sixteen MD5 bytes give 32 characters, so the final PadLeft does not change the
            // length.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

    //masuk halaman detail hadiah
    public void ClickHadiahTepokan () {
        if (!soundBtn.mute) {
            AudioManager.instance.SFX_Btn ();
        }
        // Any tangan_sakti value other than "0" opens the professional panel here, while
        // CheckTepokan requires exactly "1".
        if (tepokanTanganSakti[itemId] == "0") {
                pemulaPanel2.SetActive(true);
                pemulaPanel2.transform.FindChild("Box/itemImage").GetComponent<RawImage>().texture = imageTepokan[itemId];
                pemulaPanel2.transform.FindChild("Box/pita/itemText").GetComponent<Text>().text = tepokanName[itemId];
            } else {
                profesionalPanel2.SetActive(true);
                profesionalPanel2.transform.FindChild("Box/itemImage").GetComponent<RawImage>().texture = imageTepokan[itemId];
                profesionalPanel2.transform.FindChild("Box/pita/itemText").GetComponent<Text>().text = tepokanName[itemId];
        }
    }

    public void openLeaderboardPanel () {
        leaderboardPanel.SetActive(true);
    }

    public void closeLeaderboardPanel () {
        leaderboardPanel.SetActive(false);
    }
}
