/*
 * Handles the Escape key for the app as a two-level popup stack. With no popup open, Escape opens
 * a quit window in the home and login scenes, or else loads another scene. With popup set, Escape
 * closes the window named by popupname. If popup2 is also set, it closes the inner window named by
 * popupname2 instead. The flags and names are public and reachable through the static instance, so
 * code that opens a window must set popup and the matching name for Escape to close it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Back : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if more than one Back exists, the last one to wake is the one other scripts
    /// reach.
    /// </summary>
    public static Back instance;
    /// <summary>
    /// True while a first-level window is open; while it is false, every Escape is treated as a
    /// request to open the quit window or leave the scene.
    /// </summary>
    public bool popup;
    /// <summary>
    /// Second-level flag, checked only when popup is true; it takes precedence so an inner window
    /// closes before the one beneath it.
    /// </summary>
    public bool popup2;
    /// <summary>
    /// Selects which close call Escape makes; it is not cleared on close, so an old name stays
    /// until something overwrites it.
    /// </summary>
    public string popupname = string.Empty;
    public string popupname2 = string.Empty;
 
	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
            if (!popup)
            {
                // Scene names are compared as strings; a renamed scene falls through to the final
                // branch, which loads homescene.
                if (SceneManager.GetActiveScene().name == "homescene")
                {
                    if (!soundBtn.mute)
                    {
                        AudioManager.instance.SFX_Btn();
                    }
                    dataManager.instance.DeactiveEffect();

                    popup = true;
                    popupname = "quit";

                    windowController.instance.Quit.SetActive(true);
                }
                else
                    if (SceneManager.GetActiveScene().name == "loginscene")
                    {
                        if (!soundBtn.mute)
                        {
                            AudioManager.instance.SFX_Btn();
                        }

                        popup = true;
                        popupname = "quit2";

                        loginManager.instance.quit.SetActive(true);
                    }
                    else if (SceneManager.GetActiveScene().name == "registerscene")
                    {
                        if (!soundBtn.mute)
                        {
                            AudioManager.instance.SFX_Btn();
                        }

                        // Register backs out to login without a confirmation popup, so popup stays
                        // false.
                        SceneManager.LoadScene("loginscene");
                    }
                    else
                    {
                        // Any other scene returns straight to homescene.
                        if (!soundBtn.mute)
                        {
                            AudioManager.instance.SFX_Btn();
                        }
                        SceneManager.LoadScene("homescene");
                    }
            }
            else if (!popup2)
            {
                // Cleared first so each branch ends with popup false, except 'bannerhome', which
                // sets it back; an unrecognised name clears popup without closing anything.
                popup = false;

                if (popupname == "quit")
                {
                    windowController.instance.CloseQuit();
                }
                else if (popupname == "quit2")
                {
                    loginManager.instance.quit.SetActive(false);
                }
                else if (popupname == "bannerhome")
                {
                    // Set again after the clear above, so Escape keeps treating a popup as open
                    // after the banner closes.
                    popup = true;
                    bannerNotif.instance.CloseBanner();
                }
                else if (popupname == "promosakti")
                {
                    windowController.instance.ClosePromo();
                }
                else if (popupname == "hasilpacar")
                {
                    statusManager.instance.CloseBoxPacar();
                }
                else if (popupname == "videohome")
                {
                    freeLive.instance.ClosePopUp();
                }
                else if (popupname == "setting")
                {
                    windowController.instance.deactiveSettingWindow();
                }
                else if (popupname == "chat")
                {
                    windowController.instance.CloseChat();
                }
                else if (popupname == "status")
                {
                    windowController.instance.deactiveStatusWindow();
                }
                else if (popupname == "pilihgame")
                {
                    windowController.instance.deactivePilihGameWindow();
                }
                else if (popupname == "package")
                {
                    purchaseManager.instance.closePackage();
                }
                else if (popupname == "payment")
                {
                    purchaseManager.instance.closePayment();
                }
                else if (popupname == "paketsaktishop")
                {
                    purchaseManager.instance.ClosePaket();
                }
                else if (popupname == "popupslide")
                {
                    PopUpSlide.instance.ClosePopUpSlide();
                }
                else if (popupname == "inputname")
                {
                    // The four pvp names all share this action, returning the pvp flow to the
                    // 'cari' view.
                    pvpManager.instance.BackTo("cari");
                }
                else if (popupname == "getfriends")
                {
                    pvpManager.instance.BackTo("cari");
                }
                else if (popupname == "confirmtantang")
                {
                    pvpManager.instance.BackTo("cari");
                }
                else if (popupname == "tantangmrceban")
                {
                    pvpManager.instance.BackTo("cari");
                }
                else if (popupname == "alert")
                {
                    pvpManager.instance.CloseAlert();
                }
                else if (popupname == "resultpvp")
                {
                    resultDuel.instance.CloseResult();
                }
                else if (popupname == "respontantang")
                {
                    responTantang.instance.Cancel();
                }
                else if (popupname == "alerthistory")
                {
                    historyManager.instance.CloseAlert();
                }
                else if (popupname == "selesaiduel")
                {
                    gameoverWindow.instance.CloseSelesaiDuel();
                }
                else if (popupname == "videogameover")
                {
                    videoGameOver.instance.Close();
                }
                else if (popupname == "hikegameover")
                {
                    GameOverAdsManager.instance.closeAdsPanel();
                }
                else if (popupname == "paketsenjata")
                {
                    tepokanPurchaseManager.instance.CloseSenjata();
                }
            }
            else
            {
                // Only popup2 is cleared, so the outer popup stays open and the next Escape closes
                // it by popupname.
                popup2 = false;

                if (popupname2 == "daftar")
                {
                    tukerTiketManager.instance.ClosePopUpDaftar();
                }
                else if (popupname2 == "misi")
                {
                    tukerTiketManager.instance.ClosePopUpMisi();
                }
            }
		}
	}
}
