/*
 * Drives the ticket-exchange screen: Start sets the tap-event button's sprite, color, animation
 * and status text from mGameManager's event and join flags, then loads a banner. Tepokan routes a
 * press to the event scene, to the missions popup, or to a mission update, depending on whether
 * the user joined and finished missions. The popups flag themselves on Back before opening.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class tukerTiketManager : MonoBehaviour{

	public GameObject btnTepok;
    public GameObject popupDaftar;
	public GameObject popupMisi;
	public Text status;
	public Text joined;
	public Texture tex;
	public RawImage banner;

	public Sprite daftar;
	public Sprite tepok;

	public static tukerTiketManager instance;

	void Awake(){
		instance = this;
	}

	/// <summary>
	/// Assigns the texture only when the download produced one, so a failed load keeps the current
	/// banner.
	/// </summary>
	System.Collections.IEnumerator LoadBanner(){
		WWW www = new WWW("https://games.example/images/tepokan/banner.png");
		yield return www;
		if(www.texture != null){
			tex = www.texture;
			banner.texture = tex;
		}
	}

	/// <summary>
	/// With the event off, the button is grayed, its Button component disabled and its animation
	/// stopped. With the event on, the sprite and text depend on whether the user joined.
	/// </summary>
	void Start(){
		btnTepok.GetComponent<Animation>().Stop();
		if(mGameManager.instance.eventTepokan == true){
			btnTepok.GetComponent<Animation>().Play();
			if(mGameManager.instance.userJoin == true){
				btnTepok.GetComponent<Image>().sprite = tepok;
				status.text = "AYO BURU IKUT HADIAH TEPOKAN!\nPASTIKAN TIAP HARI SELESAIN MISI HARIAN YA\nSUPAYA DAPET BONUS TIKET DAN PULSA GRATIS!";
			}else{
				btnTepok.GetComponent<Image>().sprite = daftar;
				status.text = "SEBELUM IKUT HADIAH TEPOKAN\nLOE HARUS DAFTAR DULU & SELESAIN MISI HARIAN";
			}
			btnTepok.GetComponent<Image>().color = Color.white;
			btnTepok.GetComponent<Button>().enabled = true;
		}else{
			status.text = "Hadiah Tepokannya Belom Dimulai\nSabar Ya...";
			btnTepok.GetComponent<Image>().sprite = daftar;
			btnTepok.GetComponent<Image>().color = Color.gray;
			btnTepok.GetComponent<Button>().enabled = false;
			btnTepok.GetComponent<Animation>().Stop();
		}

		// Started by name, so it could also be stopped by name with StopCoroutine.
		StartCoroutine("LoadBanner");
	}

	/// <summary>
	/// Joined with missions done opens the event scene. Not joined with missions done shows loading
	/// and sends "done". Either way, unfinished missions open the missions popup.
	/// </summary>
	public void Tepokan(){
		if(soundBtn.mute == false){
			AudioManager.instance.SFX_Btn();
		}
		if(mGameManager.instance.userJoin == true){
			if (mGameManager.instance.missionComplete == true) {
				mGameManager.instance.fromTepok = true;
				SceneManager.LoadScene("tepokanscene");
			} else {
				PopUpMisi();
			}
		}else{
			if(mGameManager.instance.missionComplete == true){
				dataManager.instance.loadingWindow.SetActive(true);
				mGameManager.instance.UpdateMission("done");
			}else{
				PopUpMisi();
			}
		}
	}

	public void HadiahLangsung(){
		if(soundBtn.mute == false){
			AudioManager.instance.SFX_Btn();
		}
		mGameManager.instance.fromTuker = true;
		SceneManager.LoadScene("tepokanscene");
	}

    /// <summary>
    /// joined shows "0/0" until LoadJoined replaces it with the server's reply.
    /// </summary>
    public void PopUpDaftar(){
			Back.instance.popup2 = true;
			Back.instance.popupname2 = "daftar";
        popupDaftar.SetActive(true);
		joined.text = "0/0";
		StartCoroutine("LoadJoined");
    }

    /// <summary>
    /// Closing the register popup switches the button and text to the joined state, matching what
    /// Start shows for a joined user.
    /// </summary>
    public void ClosePopUpDaftar(){
		if(soundBtn.mute == false){
			AudioManager.instance.SFX_Btn();
		}
        popupDaftar.SetActive(false);
		btnTepok.GetComponent<Image>().sprite = tepok;
		status.text = "AYO BURU IKUT HADIAH TEPOKAN!\nPASTIKAN TIAP HARI SELESAIN MISI HARIAN YA\nSUPAYA DAPET BONUS TIKET DAN PULSA GRATIS!";
    }

	public void PopUpMisi(){
			Back.instance.popup2 = true;
			Back.instance.popupname2 = "misi";
		popupMisi.SetActive(true);
	}

	public void ClosePopUpMisi(){
		if(soundBtn.mute == false){
			AudioManager.instance.SFX_Btn();
		}
		popupMisi.SetActive(false);
	}

	System.Collections.IEnumerator LoadJoined(){
		WWW www = new WWW(mGameManager.server + "get_joined.php");
		yield return www;
		if(www.text != null){
			joined.text = www.text;
		}
	}

	public void ToMisi(){
		popupMisi.SetActive(false);
	}
}
