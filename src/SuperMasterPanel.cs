/*
 * Opens and closes the winners and help panels. Opening the winners panel also shows its tepokan
 * sub-panel through PemenangManager, and each close clears the BackHomeBtn popup and panel flags.
 */
using UnityEngine;

public class SuperMasterPanel : MonoBehaviour {
    public GameObject pemenangPanel;
    public GameObject helpPanel;
    public static SuperMasterPanel instance;

    void Awake()
    {
        instance = this;
    }

    public void openPemenangPanel()
    {
        pemenangPanel.SetActive(true);
        // Relies on PemenangManager.instance having been set in its Awake.
        PemenangManager.instance.openTepokanPanel();
    }

    public void closePemenangPanel()
    {
        BackHomeBtn.isPopupOpen = false;
        BackHomeBtn.isPanelOpen = false;
        pemenangPanel.SetActive(false);
    }

    public void openPanelHelp()
    {
        helpPanel.SetActive(true);
    }

    public void closePanelHelp()
    {
        BackHomeBtn.isPopupOpen = false;
        BackHomeBtn.isPanelOpen = false;
        helpPanel.SetActive(false);
    }
}
