/*
 * Switches a winners screen among three panels, showing one and hiding the other two, and asks the
 * matching list manager to fetch its data each time a panel opens. Closing hides all three panels
 * and also clears the static BackHomeBtn flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class PemenangManager : MonoBehaviour {
	public static PemenangManager instance;
	public GameObject langsung;
	public GameObject tepokan;
	public GameObject undian;

	// Use this for initialization
	void Start () {
	
	}

    void Awake(){
        instance = this;
    }

    public void closeAllPanel()
    {
        // Both flags are cleared so BackHomeBtn no longer sees a popup or panel as open.
        BackHomeBtn.isPopupOpen = false;
        BackHomeBtn.isPanelOpen = false;
        langsung.SetActive(false);
        tepokan.SetActive(false);
        undian.SetActive(false);
    }

    public void openLangsungPanel()
    {
        langsung.SetActive(true);
        tepokan.SetActive(false);
        undian.SetActive(false);
        PemenangLangsungListManager.instance.getPemenangLangsung();
    }

    public void openTepokanPanel()
    {
        langsung.SetActive(false);
        tepokan.SetActive(true);
        undian.SetActive(false);
        pemenangTepokanManager.instance.getPemenangTepokan();
    }

    public void openUndianPanel()
    {
        langsung.SetActive(false);
        tepokan.SetActive(false);
        undian.SetActive(true);
        PemenangUndianListManager.instance.getPemenangUndian();
    }
}
