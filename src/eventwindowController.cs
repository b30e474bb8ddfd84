/*
 * Runs the loading screen that pulls the player's server-side state before entering homescene.
 * Coroutines run one after another, each starting the next only when its own requests finish. The
 * order is rating, bonus delay, level table, promo items, missions, offers, ticket count and slide
 * banner, then an optional partner lookup and popup image. Results go into mGameManager.instance
 * and emailManager.instance for later steps and the home scene. Several steps rewrite mission1 to
 * mission3 in turn, so their order decides which mission name is left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Boomlagoon.JSON;
using UnityEngine.SceneManagement;
using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;

public class eventwindowController : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one reached through this field.
    /// </summary>
    public static eventwindowController instance;

    public GameObject dailyWindow;
    public GameObject loadingWindow;
    public GameObject backGroundWindow;

    public GameObject bannerPar;
    public GameObject eventBanner;

    Texture2D eventBannerImage;

    string userEmail;
    /// <summary>
    /// Indexes into the offer arrays of active offers whose code is absent from listConverted;
    /// filled by goCheckInstall.
    /// </summary>
    public List<int> listOffer = new List<int>();
    /// <summary>
    /// Codes read from the install history reply. Both lists are only appended to in this class.
    /// </summary>
    public List<string> listConverted = new List<string>();

    /// <summary>
    /// state is the target percentage set after each step. Update makes currentState chase it at 5
    /// per second while download2 is true and snaps it back once it passes the target. Steps also
    /// set currentState to the previous target, so the shown value never trails by more than one
    /// step.
    /// </summary>
    int state;
    float currentState;

    bool download;
    bool download2;
    /// <summary>
    /// First figure in the "(data/dataDownload)" label: 1 during the chain, 2 for the final image.
    /// </summary>
    int data;
    WWW www;
    public string loadingProgress;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Kompensasi runs first. dataDownload is then 5 on first boot and 1 otherwise; in this class
    /// it only feeds the label's denominator.
    /// </summary>
    void Start()
    {
        mGameManager.instance.Kompensasi();

        if (mGameManager.firstBoot)
        {
            mGameManager.instance.dataDownload = 5;
        }
        else
        {
            mGameManager.instance.dataDownload = 1;
        }

        dailyWindow.SetActive(false);
        loadingWindow.SetActive(true);

        state = 0;
        currentState = state;

        userEmail = emailManager.mEmail;
        print("user email: " + userEmail);

        // Both outcomes of this test start the same chain through LoadData.
        if (mGameManager.instance.dailybonus == "1" && PlayerPrefs.GetInt("tutorial_flow") != 0)
        {
            Debug.Log("daily gift not today");
            LoadData();
        }
        else
        {
            Debug.Log("daily gift not today");
            LoadData();
        }
    }

    /// <summary>
    /// Rebuilds loadingProgress every frame. Example: data 1, dataDownload 5 and currentState 7.8
    /// give "(1/5) 7%", because the int cast truncates.
    /// </summary>
    void Update()
    {
        if (download == true)
        {
            loadingProgress = "Loading hadiah(" + data + "/" + mGameManager.instance.dataDownload + ") " + (int)(www.progress * 100) + "%";
        }

        if (download2 == true)
        {
            if (currentState <= state)
            {
                currentState += Time.deltaTime * 5;
            }
            else
            {
                currentState = state;
            }
            loadingProgress = "Loading hadiah (" + data + "/" + mGameManager.instance.dataDownload + ") " + (int)currentState + "%";
        }
    }

    /// <summary>
    /// Entry point of the load chain; each call starts a new chain from the rating check.
    /// </summary>
    public void LoadData()
    {
        StartCoroutine("checkRate");
    }

    /// <summary>
    /// Posts the email with rate 0 to check_rate.php. A reply of exactly "1" marks the user as
    /// having rated; anything else clears the flag.
    /// </summary>
    IEnumerator checkRate()
    {
        string myUrl = mGameManager.server + "check_rate.php";
        WWWForm form = new WWWForm();
        form.AddField("email", emailManager.mEmail);
        form.AddField("rate", 0);

        www = new WWW(myUrl, form);
        data = 1;
        download2 = true;

        yield return www;
        state = 5;

        print("rating: " + www.text);
        if (www.text == "1")
        {
            mGameManager.instance.userRating = true;
            // HasKey keeps the first date recorded for this email; goCheckMission compares that
            // date with today.
            if (!PlayerPrefs.HasKey(userEmail + "_mission_rating"))
            {
                PlayerPrefs.SetString(userEmail + "_mission_rating", System.DateTime.Now.ToString("d"));
            }
        }
        else
        {
            mGameManager.instance.userRating = false;
        }

        // TryParse leaves delayBonusNotif at 0 when the reply is not an integer.
        string url1 = mGameManager.server + "get_delay_bonus.php";

        www = new WWW(url1);
        yield return www;
        currentState = 5f;
        state = 10;
        int.TryParse(www.text, out mGameManager.instance.delayBonusNotif);
        getBaseExp();
    }

    void getBaseExp()
    {
        StartCoroutine(goGetBaseExp());
    }

    /// <summary>
    /// Rebuilds baseExp from the level table. A leading 0 is added, so row i lands at index i + 1;
    /// rows with exp 100, 250 and 400 give [0, 100, 250, 400]. lvlcap becomes one more than the
    /// index of the last row whose cap is 1, so a cap on the second row gives 2.
    /// </summary>
    IEnumerator goGetBaseExp()
    {
        www = new WWW(mGameManager.server + "get_level_data.php");
        yield return www;
        currentState = 10f;
        state = 15;
        if (www.error == null)
        {
            JSONArray jsonArray = JSONArray.Parse(www.text);
            // If the reply does not parse as an array, baseExp and lvlcap keep their old values,
            // but the chain still goes on to the promo step.
            if (jsonArray != null)
            {
                emailManager.instance.baseExp.Clear();
                emailManager.instance.baseExp.Add(0);

                for (int i = 0; i < jsonArray.Length; i++)
                {
                    JSONObject jsonObject = JSONObject.Parse(jsonArray[i].ToString());
                    int exp = int.Parse(jsonObject.GetString("exp"));
                    int lvlcap = int.Parse(jsonObject.GetString("cap"));

                    emailManager.instance.baseExp.Add(exp);
                    if (lvlcap == 1)
                    {
                        emailManager.instance.lvlcap = i + 1;
                    }
                }
            }
            print("LEVEL CAP: " + emailManager.instance.lvlcap);

            PromoSakti();
        }
    }

    public void PromoSakti()
    {
        StartCoroutine(GetPromoSakti());
    }

    IEnumerator GetPromoSakti()
    {
        // This local www hides the shared field, so during this step Update's download branch
        // would still read the level-data request.
        WWW www = new WWW(mGameManager.server + "get_toko_promo.php?user_id=" + emailManager.mUserID);
        yield return www;
        currentState = 15f;
        state = 20;
        if (www.error == null)
        {
            mGameManager.instance.promoSaktiBox.Clear();
            mGameManager.instance.promoSaktiBuy.Clear();
            mGameManager.instance.promoSaktiName.Clear();
            mGameManager.instance.promoSaktiPrice.Clear();

            JSONArray jArray = JSONArray.Parse(www.text);

            for (int i = 0; i < jArray.Length; i++)
            {
                JSONObject jObject = JSONObject.Parse(jArray[i].ToString());

                string image_url = jObject.GetString("image_url");
                image_url = image_url.Replace(@"\", string.Empty);
                print("PATHNYA : " + Application.persistentDataPath + "/promo_sakti_box_" + i + ".png");

                if(File.Exists(Application.persistentDataPath + "/promo_sakti_box_" + i + ".png") == false || PlayerPrefs.GetString("promo_sakti_box_" + i, string.Empty) != image_url)
                {
                    print("DOWNLOAD SERVER");

                    WWW tex = new WWW(image_url);
                    yield return tex;

                    if (tex.error == null)
                    {
                        // The URL is saved only after a successful download, so a failed slot is
                        // fetched again next time. The texture is still added, keeping the list
                        // aligned with the row index.
                        PlayerPrefs.SetString("promo_sakti_box_" + i, image_url);

                        byte[] dataToSave = tex.texture.EncodeToPNG();
                        var destination = System.IO.Path.Combine(Application.persistentDataPath, "promo_sakti_box_" + i + ".png");
                        File.WriteAllBytes(destination, dataToSave);

                        print("SAVE PATH: " + destination);
                    }

                    // The four promoSakti lists are cleared above and appended in step for each row,
                    // so index i matches across them.
                    mGameManager.instance.promoSaktiBox.Add(tex.texture);
                }
                else
                {
                    print("DOWNLOAD LOKAL");
                    var path = System.IO.Path.Combine(Application.persistentDataPath, "promo_sakti_box_" + i + ".png");

                    WWW tex = new WWW("file:///" + path);
                    yield return tex;

                    mGameManager.instance.promoSaktiBox.Add(tex.texture);
                }

                string button_image_url = jObject.GetString("button_image_url");
                button_image_url = button_image_url.Replace(@"\", string.Empty);

                if (File.Exists(Application.persistentDataPath + "/promo_sakti_buy_" + i + ".png") == false || PlayerPrefs.GetString("promo_sakti_buy_" + i, string.Empty) != button_image_url)
                {
                    WWW tex = new WWW(button_image_url);
                    yield return tex;

                    if (tex.error == null)
                    {
                        PlayerPrefs.SetString("promo_sakti_buy_" + i, button_image_url);

                        byte[] dataToSave = tex.texture.EncodeToPNG();
                        var destination = System.IO.Path.Combine(Application.persistentDataPath, "promo_sakti_buy_" + i + ".png");
                        File.WriteAllBytes(destination, dataToSave);
                    }

                    mGameManager.instance.promoSaktiBuy.Add(tex.texture);
                }
                else
                {
                    var path = System.IO.Path.Combine(Application.persistentDataPath, "promo_sakti_buy_" + i + ".png");

                    WWW tex = new WWW("file:///" + path);
                    yield return tex;

                    mGameManager.instance.promoSaktiBuy.Add(tex.texture);
                }
                
                // Name and price are added last, so all four lists grow by one per row; a price
                // that is not an integer throws from int.Parse.
                mGameManager.instance.promoSaktiName.Add(jObject.GetString("promo_name"));
                mGameManager.instance.promoSaktiPrice.Add(int.Parse(jObject.GetString("price")));
            }
        }

        // Progress moves on and missions are checked whether the promo request succeeded or not.
        currentState = 20f;
        state = 25;
        checkMission();
    }

    public void checkMission()
    {
        StartCoroutine(goCheckMission());
    }

    IEnumerator goCheckMission()
    {
        www = new WWW(mGameManager.server + "get_status_tepokan_2.php");
        yield return www;
        currentState = 25f;
        state = 30;

        // Only a reply of exactly "0" clears eventTepokan; any other text, including empty, sets
        // it.
        if (www.text == "0")
        {
            mGameManager.instance.eventTepokan = false;
        }
        else
        {
            mGameManager.instance.eventTepokan = true;
        }

        Debug.Log("try to check mission");
        print("user email: " + emailManager.mEmail);
        string myUrl = mGameManager.server + "get_mission9.php?email=" + emailManager.mEmail;

        www = new WWW(myUrl);
        yield return www;
        // The reply splits on '#'. Part 0 is a comma list read by position; parts 1 and 2 are flag
        // pairs for the partner pages. Example: "x,duel,item,rating,2,0,1,Done,1#1,0#0,0" gives
        // missions duel, item and rating with counts 2, 0 and 1, marks the mission complete and
        // joined, and sets only partnerLikeFB.
        string[] result = www.text.Split('#');
        currentState = 30f;
        state = 40;

        bool partnerLikeFB = false;
        bool partnerFollowInstagram = false;

        string[] resultPartnerFB = result[1].Split(',');
        // A flag pair counts only when it is exactly "1" then "0".
        if(resultPartnerFB[0] == "1" && resultPartnerFB[1] == "0")
        {
            partnerLikeFB = true;
        }

        string[] resultPartnerIG = result[2].Split(',');
        if (resultPartnerIG[0] == "1" && resultPartnerIG[1] == "0")
        {
            partnerFollowInstagram = true;
        }

        print("mission: " + result[0]);
        mGameManager.instance.missionAvailable = true;
        string[] lines = result[0].Split(',');
        mGameManager.instance.mission1 = lines[1];
        mGameManager.instance.mission2 = lines[2];
        mGameManager.instance.mission3 = lines[3];
        int count1 = 0, count2 = 0, count3 = 0;
        // TryParse leaves a count at 0 when its field is not an integer.
        int.TryParse(lines[4], out count1);
        int.TryParse(lines[5], out count2);
        int.TryParse(lines[6], out count3);
        mGameManager.instance.missionCount1 = count1;
        mGameManager.instance.missionCount2 = count2;
        mGameManager.instance.missionCount3 = count3;
        if (lines[8] == "1")
        {
            mGameManager.instance.userJoin = true;
        }
        else
        {
            mGameManager.instance.userJoin = false;
        }


        if (lines[7] != "Done")
        {
            mGameManager.instance.missionComplete = false;
        }
        else
        {
            mGameManager.instance.missionComplete = true;
        }

        if (mGameManager.instance.mission1 == "item" || mGameManager.instance.mission2 == "item" || mGameManager.instance.mission3 == "item")
        {
            mGameManager.instance.misiBeliApaAja = true;
        }


        // A rating mission stays only if the saved rating date is today. An older saved date turns
        // the first rating slot into duel. With no saved date the mission is left as it is.
        if (mGameManager.instance.mission1 == "rating" || mGameManager.instance.mission2 == "rating" || mGameManager.instance.mission3 == "rating")
        {
            if (PlayerPrefs.HasKey(userEmail + "_mission_rating"))
            {
                string date = System.DateTime.Now.ToString("d");

                print(PlayerPrefs.GetString(userEmail + "_mission_rating") + " - " + date);
                if (PlayerPrefs.GetString(userEmail + "_mission_rating") != date)
                {
                    if (mGameManager.instance.mission1 == "rating")
                    {
                        mGameManager.instance.mission1 = "duel";
                    }
                    else if (mGameManager.instance.mission2 == "rating")
                    {
                        mGameManager.instance.mission2 = "duel";
                    }
                    else if (mGameManager.instance.mission3 == "rating")
                    {
                        mGameManager.instance.mission3 = "duel";
                    }
                }
            }
        }

        // These overwrite mission1 whatever it held; when both flags are set, followIG wins
        // because it is assigned last. Each link built here carries the user's email.
        if(partnerLikeFB)
        {
            mGameManager.instance.partnerFacebook = "https://www.ralratra.com/redirect/redirect_fb.php?email=" + emailManager.mEmail;
            mGameManager.instance.mission1 = "likeFB";
        }

        if(partnerFollowInstagram)
        {
            mGameManager.instance.partnerInstagram = "https://www.ralratra.com/redirect/redirect_ig.php?email=" + emailManager.mEmail;
            mGameManager.instance.mission1 = "followIG";
        }

        // Any slot named partnerWeb turns on misiPartnerWeb and builds partnerWeb with the user's
        // email.
        if(mGameManager.instance.mission1  == "partnerWeb" || mGameManager.instance.mission2 == "partnerWeb" || mGameManager.instance.mission3 == "partnerWeb")
        {
            mGameManager.instance.misiPartnerWeb = true;
            mGameManager.instance.partnerWeb = "https://www.ralratra.com/redirect/redirect_web.php?email=" + emailManager.mEmail;
        }

        checkInstall();
    }

    private void checkInstall()
    {
        StartCoroutine(goCheckInstall());
    }

    /// <summary>
    /// Loads the offer list into parallel arrays in mGameManager, where the same index means the
    /// same offer. It counts active offers and how many of their packages are installed on the
    /// device. If every active offer is installed, the first install mission becomes code; with 3
    /// active and 2 installed, checkInstalledApps is restored from PlayerPrefs instead. Zero active
    /// offers also counts as all installed.
    /// </summary>
    IEnumerator goCheckInstall()
    {
        print("try to check install");

        int activeApps = 0;
        int temp = 0;
        string myUrl = mGameManager.server + "get_offerwall.php";

        www = new WWW(myUrl);
        yield return www;
        currentState = 40f;
        state = 50;

        JSONArray jsonArray = JSONArray.Parse(www.text);
        if (jsonArray != null)
        {
            mGameManager.instance.packageApps = new string[jsonArray.Length];
            mGameManager.instance.ads = new string[jsonArray.Length];
            mGameManager.instance.nameApps = new string[jsonArray.Length];
            mGameManager.instance.urlIcon = new string[jsonArray.Length];
            mGameManager.instance.cpi = new string[jsonArray.Length];
            mGameManager.instance.code = new string[jsonArray.Length];
            mGameManager.instance.active = new string[jsonArray.Length];
            for (int i = 0; i < jsonArray.Length; i++)
            {
                JSONObject jsonObject = JSONObject.Parse(jsonArray[i].ToString());

                mGameManager.instance.packageApps[i] = jsonObject.GetString("apps_package");
                mGameManager.instance.ads[i] = jsonObject.GetString("ads");
                mGameManager.instance.nameApps[i] = jsonObject.GetString("apps_name");
                mGameManager.instance.cpi[i] = jsonObject.GetString("cpi");
                mGameManager.instance.code[i] = jsonObject.GetString("code");
                mGameManager.instance.active[i] = jsonObject.GetString("active");

                string icon = jsonObject.GetString("icon");
                mGameManager.instance.urlIcon[i] = icon.Replace(@"\", string.Empty);

                if (mGameManager.instance.active[i] == "1")
                {
                    activeApps += 1;
                    // Installed packages are counted only for offers marked active, so temp can
                    // never exceed activeApps.
                    if (checkPackageAppIsPresent(jsonObject.GetString("apps_package")))
                    {
                        temp += 1;
                    }
                }
            }
            if (temp == activeApps)
            {
                if (mGameManager.instance.mission1 == "install")
                {
                    mGameManager.instance.mission1 = "code";
                }
                else if (mGameManager.instance.mission2 == "install")
                {
                    mGameManager.instance.mission2 = "code";
                }
                else if (mGameManager.instance.mission3 == "install")
                {
                    mGameManager.instance.mission3 = "code";
                }
            }
            else
            {
                mGameManager.instance.checkInstalledApps = PlayerPrefs.GetInt("checkInstalledApps", 0);
            }
        }
        // Part 0 of the history reply is a comma list whose last element is skipped, since the
        // loop stops at Length - 1. So "A1,B2," yields A1 and B2.
        www = new WWW(mGameManager.server + "check_install_history2.php?email=" + emailManager.mEmail);
        yield return www;
        currentState = 50f;
        state = 60;
        if (www.text != string.Empty)
        {
            string[] hist = www.text.Split('#');

            string[] histCode = hist[0].Split(',');
            for (int j = 0; j < histCode.Length - 1; j++)
            {
                listConverted.Add(histCode[j]);
            }

            // Walks the offer arrays from the request above. Active offers whose code is not among
            // the converted ones are queued in listOffer by index.
            for (int j = 0; j < mGameManager.instance.nameApps.Length; j++)
            {
                bool converted = false;
                for (int k = 0; k < listConverted.Count; k++)
                {
                    if (mGameManager.instance.code[j] == listConverted[k])
                    {
                        converted = true;
                    }
                }

                if (converted == false)
                {
                    if (mGameManager.instance.active[j] == "1")
                    {
                        listOffer.Add(j);
                    }
                }
            }
        }
        // With no offer left, which on a fresh object includes an empty history reply, the first
        // install mission becomes code.
        if (listOffer.Count == 0)
        {
            if (mGameManager.instance.mission1 == "install")
            {
                mGameManager.instance.mission1 = "code";
            }
            else if (mGameManager.instance.mission2 == "install")
            {
                mGameManager.instance.mission2 = "code";
            }
            else if (mGameManager.instance.mission3 == "install")
            {
                mGameManager.instance.mission3 = "code";
            }
        }

        StartCoroutine(GetPacar());
    }

    /// <summary>
    /// Posts the email to get_pacar2.php and stores the reply as pacarTiket, or 0 when it is not an
    /// integer.
    /// </summary>
    IEnumerator GetPacar()
    {
        string myUrl = mGameManager.server + "get_pacar2.php";

        WWWForm myForm = new WWWForm();
        myForm.AddField("email", emailManager.mEmail);

        www = new WWW(myUrl, myForm);
        yield return www;
        currentState = 60f;
        state = 70;

        int tkt = 0;
        int.TryParse(www.text, out tkt);

        mGameManager.instance.pacarTiket = tkt;

        EventBanner();
    }

    public void EventBanner()
    {
        StartCoroutine("getEventBanner");
    }

    /// <summary>
    /// A non-empty reply splits on '#'. The first five parts fill clickSlide[0] to clickSlide[4],
    /// which must already have five slots, and the sixth is parsed as hikePos.
    /// </summary>
    IEnumerator getEventBanner()
    {
        string myUrl = mGameManager.server + "get_event_slide_banner.php";

        www = new WWW(myUrl);

        yield return www;
        currentState = 70f;
        state = 80;

        if (www.text != string.Empty)
        {
            string[] split = www.text.Split('#');
            for (int i = 0; i < 5; i++)
            {
                mGameManager.instance.clickSlide[i] = split[i];
            }

            mGameManager.instance.hikePos = int.Parse(split[5]);
        }

        // A partner mission in any slot hands control to the partner lookup. Otherwise the bar
        // steps to 90 and 100 over about 1.5 seconds and homescene loads without the popup image.
        if (mGameManager.instance.mission1 == "partner" || mGameManager.instance.mission2 == "partner" || mGameManager.instance.mission3 == "partner")
        {
            mGameManager.instance.partnerMission = true;
            
            checkInstallPartner();
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            currentState = 80f;
            state = 90;

            yield return new WaitForSeconds(0.5f);

            data = 2;
            currentState = 90f;
            state = 100;
            yield return new WaitForSeconds(0.5f);
            SceneManager.LoadScene("homescene");
        }
    }

    private void checkInstallPartner()
    {
        StartCoroutine(goCheckInstallPartner());
    }

    /// <summary>
    /// Reads the partner reply by comma position: [0] name, [2] package, [3] image, [4] "1" for a
    /// flow mission, and [5] to [9] into partnerUrl, partnerOpen, partnerRegister, partnerFacebook
    /// and partnerInstagram. Field [1] is not read. The flow and mission rewrites below run only
    /// when that package is installed.
    /// </summary>
    IEnumerator goCheckInstallPartner()
    {
        print("try to check install");
        int temp = 0;

        string myUrl = mGameManager.server + "get_install_partner.php";

        www = new WWW(myUrl);
        yield return www;
        currentState = 80f;
        state = 90;
        yield return new WaitForSeconds(0.5f);

        print("install partner: " + www.text);
        string[] lines = www.text.Split(',');
        mGameManager.instance.partnerName = lines[0];
        mGameManager.instance.partnerPackage = lines[2];
        mGameManager.instance.partnerImage = lines[3];
        if(lines[4] == "1")
        {
            mGameManager.instance.partnerFlowMission = true;
        }
        else
        {
            mGameManager.instance.partnerFlowMission = false;
        }
        mGameManager.instance.partnerUrl = lines[5];
        mGameManager.instance.partnerOpen = lines[6];
        mGameManager.instance.partnerRegister = lines[7];
        mGameManager.instance.partnerFacebook = lines[8];
        mGameManager.instance.partnerInstagram = lines[9];

        if (checkPackageAppIsPresent(mGameManager.instance.partnerPackage))
        {
            // In flow mode the four flags map to a step: 0,0,0,0 gives 1; 1,0,0,0 gives 2; 1,1,0,0
            // gives 3; 1,1,1,0 gives 4. Any other pattern, such as all four set, leaves
            // flowMission unchanged.
            if (mGameManager.instance.partnerMission == true && mGameManager.instance.partnerFlowMission == true)
            {
                string urlflow = mGameManager.server + "check_partner_flow.php?email=" + userEmail;
                WWW wwwflow = new WWW(urlflow);
                yield return wwwflow;

                print(wwwflow.text);
                string[] linesFlow = wwwflow.text.Split(',');
                if(linesFlow[0] == "0" && linesFlow[1] == "0" && linesFlow[2] == "0" && linesFlow[3] == "0")
                {
                    mGameManager.instance.flowMission = 1;
                }
                else if (linesFlow[0] == "1" && linesFlow[1] == "0" && linesFlow[2] == "0" && linesFlow[3] == "0")
                {
                    mGameManager.instance.flowMission = 2;
                }
                else if (linesFlow[0] == "1" && linesFlow[1] == "1" && linesFlow[2] == "0" && linesFlow[3] == "0")
                {
                    mGameManager.instance.flowMission = 3;
                }
                else if (linesFlow[0] == "1" && linesFlow[1] == "1" && linesFlow[2] == "1" && linesFlow[3] == "0")
                {
                    mGameManager.instance.flowMission = 4;
                }
            }
            else if(mGameManager.instance.partnerMission == true && mGameManager.instance.partnerFlowMission == false)
            {
                string urlflow = mGameManager.server + "check_partner_flow.php?email=" + userEmail;
                WWW wwwflow = new WWW(urlflow);
                yield return wwwflow;

                print(wwwflow.text);
                string[] linesFlow = wwwflow.text.Split(',');
                // Without flow mode, only a leading "0" sets step 1.
                if (linesFlow[0] == "0")
                {
                    mGameManager.instance.flowMission = 1;
                }
            }
            // If datePartnerMission is not today, a partner mission1 becomes the task for its flow
            // step. If it is today, mission1 becomes the first task whose own date key is today,
            // checked in register, rate, like, follow order, and otherwise stays partner.
            if(PlayerPrefs.GetString("datePartnerMission") != System.DateTime.Now.ToString("d"))
            {
                if (mGameManager.instance.mission1 == "partner")
                {
                    if(mGameManager.instance.flowMission == 1)
                    {
                        mGameManager.instance.mission1 = "partnerRegister";
                    }
                    else if(mGameManager.instance.flowMission == 2)
                    {
                        mGameManager.instance.mission1 = "partnerRate";
                    }
                    else if (mGameManager.instance.flowMission == 3)
                    {
                        mGameManager.instance.mission1 = "partnerLike";
                    }
                    else if (mGameManager.instance.flowMission == 4)
                    {
                        mGameManager.instance.mission1 = "partnerFollow";
                    }
                }
            }
            else if(mGameManager.instance.mission1 == "partner")
            {
                if (PlayerPrefs.GetString("dateRegisterPartnerMission") == System.DateTime.Now.ToString("d"))
                {
                    mGameManager.instance.mission1 = "partnerRegister";
                }
                else if(PlayerPrefs.GetString("dateRatePartnerMission") == System.DateTime.Now.ToString("d"))
                {
                    mGameManager.instance.mission1 = "partnerRate";
                }
                else if (PlayerPrefs.GetString("dateLikePartnerMission") == System.DateTime.Now.ToString("d"))
                {
                    mGameManager.instance.mission1 = "partnerLike";
                }
                else if (PlayerPrefs.GetString("dateFollowPartnerMission") == System.DateTime.Now.ToString("d"))
                {
                    mGameManager.instance.mission1 = "partnerFollow";
                }
                else
                {
                    mGameManager.instance.mission1 = "partner";
                }
            }
            // State 2 is sent only when the stored value differs. When the package is absent,
            // state 0 is sent and stored every time.
            if (PlayerPrefs.GetInt("checkInstalledPartner", 0) != 2)
            {
                mGameManager.instance.UpdateInstallPartner(2);
            }
        }
        else
        {
             mGameManager.instance.UpdateInstallPartner(0);
             mGameManager.instance.checkInstalledPartner = 0;
             PlayerPrefs.SetInt("checkInstalledPartner", 0);
        }

        StartCoroutine(LoadPartnerPopUp());
    }

    /// <summary>
    /// Ends the stepped bar and loads the partner popup image. The first run of a day downloads it,
    /// saves it as popupbanner.png and stamps loadPopupPartner with today's date; later runs that
    /// day read the saved file. While a request runs, download is true, so Update shows its real
    /// progress.
    /// </summary>
    IEnumerator LoadPartnerPopUp()
    {
        currentState = 90f;
        state = 100;
        yield return new WaitForSeconds(0.5f);
        download2 = false;

        string date = PlayerPrefs.GetString("loadPopupPartner", string.Empty);
        if (date != System.DateTime.Now.ToString("d"))
        {
            string myUrl = "https://ralratra.com/images/partner/popup.png";
            www = new WWW(myUrl);
            data = 2;
            download = true;
            yield return www;

            download = false;
            loadingProgress = "Loading hadiah (" + data + "/" + mGameManager.instance.dataDownload + ") 100%";

            yield return new WaitForSeconds(0.5f);

            bool error = false;

            // An error or a missing texture sends true to CheckImage, which starts this coroutine
            // again, so the download repeats until it succeeds. The date is stamped only on
            // success.
            if (www.error != null)
            {
                error = true;
            }
            else if (www.texture != null)
            {
                byte[] dataToSave = www.texture.EncodeToPNG();
                var destination = System.IO.Path.Combine(Application.persistentDataPath, "popupbanner.png");
                File.WriteAllBytes(destination, dataToSave);
                mGameManager.instance.partnerPopUpTexture = www.texture;
                PlayerPrefs.SetString("loadPopupPartner", System.DateTime.Now.ToString("d"));
            }
            else
            {
                error = true;
            }
            CheckImage(error);
        }
        else
        {
            string myUrl = System.IO.Path.Combine(Application.persistentDataPath, "popupbanner.png");
            www = new WWW("file:///" + myUrl);
            data = 2;
            download = true;
            yield return www;

            download = false;
            loadingProgress = "Loading hadiah (" + data + "/" + mGameManager.instance.dataDownload + ") 100%";

            yield return new WaitForSeconds(0.5f);

            mGameManager.instance.partnerPopUpTexture = www.texture;
            SceneManager.LoadScene("homescene");
        }
    }

    /// <summary>
    /// The restart uses the string form. The running copy, started from an IEnumerator, is not
    /// stopped by the string call, but it ends anyway because CheckImage is its last step.
    /// </summary>
    void CheckImage(bool error)
    {
        print("erorr" );
        if (error == true)
        {
            StopCoroutine("LoadPartnerPopUp");
            StartCoroutine("LoadPartnerPopUp");
        }
        else
        {
            SceneManager.LoadScene("homescene");
        }
    }

    /// <summary>
    /// Needs an Android player. Asks the current activity's PackageManager for all installed
    /// packages through the JNI bridge and returns true at the first packageName whose CompareTo
    /// with the given name is 0, or false after the whole list.
    /// </summary>
    private bool checkPackageAppIsPresent(string package)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject installedPacks = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int size = installedPacks.Call<int>("size");
        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject guy = installedPacks.Call<AndroidJavaObject>("get", i);
            string packageName = guy.Get<string>("packageName");
            if (packageName.CompareTo(package) == 0)
            {
                return true;
            }
        }
        return false;
    }
}
