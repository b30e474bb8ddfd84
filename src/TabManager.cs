/*
 * Drives three tabs: exactly one content panel is active and its button shows the enabled sprite,
 * while the others show the disabled sprite. The resource border moves, and its ticket child is
 * shown or hidden, per tab. Start picks the first tab from flags on mGameManager and clears the
 * flag it uses. The hadiah tab can also launch a tutorial. The remaining methods open and close
 * the chip popups and start a chips purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabManager : MonoBehaviour {

	public static TabManager instance;

	public Button tepokanBtn;
	public Button hadiahBtn;
	public Button undianBtn;

	public GameObject tabTepokan;
	public GameObject tabHadiah;
	public GameObject tabUndian;
	public GameObject borderResource;
    public GameObject canvasTutorial;

    public GameObject popupChips;
    public GameObject beliChips;

	public Sprite enableSpr;
	public Sprite disableSpr;

    private bool first = false;
	// Use this for initialization
	void Start () {
		// instance is set in Start, so other scripts that read it before this Start runs see it
		// unset.
		instance = this;
        canvasTutorial.SetActive(false);
        // fromTepok wins if both flags are set, and fromTuker is then left set. If neither flag is
        // set, no tab is opened here.
        if (mGameManager.instance.fromTepok)
        {
            mGameManager.instance.fromTepok = false;
            open_tabTepokan();
        }else if (mGameManager.instance.fromTuker)
        {
            mGameManager.instance.fromTuker = false;
            open_tabHadiah();
        }
	}

	public void open_tabTepokan(){
        print("tepokan");
        tabUndian.SetActive(false);
		tabHadiah.SetActive(false);
		tabTepokan.SetActive(true);
		borderResource.transform.FindChild("tiketTepokBorder").gameObject.SetActive(true);
		// The tepokan and hadiah tabs place the border at x=70 with the ticket border shown, while
		// undian hides it and moves to x=-150.
		borderResource.GetComponent<RectTransform>().anchoredPosition = new Vector2(70f, 0f);
		disableAllBtn(tepokanBtn);
	}

	public void open_tabHadiah(){
        print("hadiah langsung!!!");
        tabUndian.SetActive(false);
        tabTepokan.SetActive(false);
		tabHadiah.SetActive(true);
		disableAllBtn(hadiahBtn);
        borderResource.transform.FindChild("tiketTepokBorder").gameObject.SetActive(true);
        borderResource.GetComponent<RectTransform>().anchoredPosition = new Vector2(70f, 0f);
        if (!first)
        {
            first = true;
        }
        // The tutorial shows while the saved "tutorial_flow" step is below the step count. A
        // missing key reads as 0, so a fresh install sees it whenever there is at least one step.
        if (PlayerPrefs.GetInt("tutorial_flow") < TutorialController1.instance.tutorial.Length)
        {
            canvasTutorial.SetActive(true);
            // Alpha 0 makes the tutorial panel's background fully transparent.
            TutorialController1.instance.panel.color = new Color(0f, 0f, 0f, 0f);
            TutorialController1.instance.OpenTutorial();
        }
	}

	public void open_tabUndian(){
        print("undian");
        tabTepokan.SetActive(false);
		tabHadiah.SetActive(false);
		tabUndian.SetActive(true);
		disableAllBtn(undianBtn);
		borderResource.transform.FindChild("tiketTepokBorder").gameObject.SetActive(false);
		borderResource.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150f, 0f);
	}

	/// <summary>
	/// All three buttons are reset first and then the chosen one is enabled, so exactly one shows
	/// as enabled.
	/// </summary>
	public void disableAllBtn(Button btn){
		tepokanBtn.image.sprite = disableSpr;
		undianBtn.image.sprite = disableSpr;
		hadiahBtn.image.sprite = disableSpr;
		enableBtn(btn);
	}

	public void enableBtn(Button btn){
		btn.image.sprite = enableSpr;
	}

    public void OpenPopUpChips()
    {
        if (!soundBtn.mute) AudioManager.instance.SFX_Btn();
        popupChips.SetActive(true);
    }

    public void ClosePopUpChips()
    {
        if (!soundBtn.mute) AudioManager.instance.SFX_Btn();
        popupChips.SetActive(false);
    }

    public void OpenBeliChips()
    {
        if (!soundBtn.mute) AudioManager.instance.SFX_Btn();
        popupChips.SetActive(false);
        beliChips.SetActive(true);
    }

    public void CloseBeliChips()
    {
        if (!soundBtn.mute) AudioManager.instance.SFX_Btn();
        beliChips.SetActive(false);
    }

    public void BeliChips(int num)
    {
        if (!soundBtn.mute) AudioManager.instance.SFX_Btn();
        // The product id is built from num; for example, 5 gives "chips_5".
        iap.instance.Purchase("chips_"+num);
    }
}
