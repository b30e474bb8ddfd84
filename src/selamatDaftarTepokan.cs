/*
 * Controls the registration success popup. When misiTepokManager reports kode as true, the code
 * input box and button are greyed and the button is disabled. The same check runs in Start,
 * OnEnable and CloseInput, so the greyed state appears on first show, on every re-show and right
 * after the input closes. Invite shares the mission invite title and text with the user's code
 * appended.
 */
using UnityEngine;
using UnityEngine.UI;

public class selamatDaftarTepokan : MonoBehaviour {

	public static selamatDaftarTepokan instance;

	public GameObject inputKode;
	public GameObject popUp;
	public GameObject boxInputKode;

	public GameObject btnInputKode;

	public Text bonusText;
	
	void Start () {
		// instance is set only once Start has run, so other scripts cannot reach the popup through
		// it before its first frame.
		instance = this;

		if (misiTepokManager.instance.kode)
		{
			boxInputKode.GetComponent<Image>().color = Color.grey;
			btnInputKode.GetComponent<Image>().color = Color.grey;
			// Disabling the Button component stops clicks; the grey colour is only visual.
			btnInputKode.GetComponent<Button>().enabled = false;
		}
	}

	void  OnEnable()
	{
		if (misiTepokManager.instance.kode)
		{
			boxInputKode.GetComponent<Image>().color = Color.grey;
			btnInputKode.GetComponent<Image>().color = Color.grey;
			btnInputKode.GetComponent<Button>().enabled = false;
		}
	}
	
	public void OpenInput()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}
		inputKode.SetActive(true);
	}

	public void CloseInput()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}

		if (misiTepokManager.instance.kode)
		{
			boxInputKode.GetComponent<Image>().color = Color.grey;
			btnInputKode.GetComponent<Image>().color = Color.grey;
			btnInputKode.GetComponent<Button>().enabled = false;
		}
		
		inputKode.SetActive(false);
	}

	public void Invite()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}
		// The shared text is the invite text, a space, then emailManager.mCode.
		shareNative.instance.openShareNative(misiTepokManager.instance.titleInvite , misiTepokManager.instance.textInvite + " " + emailManager.mCode);
	}

	public void ClosePopUp()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}
		popUp.SetActive(false);
	}
}
