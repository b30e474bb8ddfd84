/*
 * Handles code entry. One field sends a code to the server as kode_sakti, along with the player's
 * email and own code. A separate box buys a chosen code through the store after the server
 * approves it. setVoucher and SetKodeCantik both fill the private voucher from their fields, so
 * whichever is called last decides what checkVoucher or BeliKodeCantik sends. While the
 * tutorial_flow preference is below the tutorial count, the tutorial field is read, only one fixed
 * code is accepted, and the tutorial reopens after each reply.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class inputCode : MonoBehaviour {

	public Text notifText;
	/// <summary>
	/// Holds the chosen code statically once the server approves it, so other code can read it.
	/// </summary>
	public static string tmpKode = string.Empty;
    public Text codeText;

    public Text kodeCantikInfo;

    public InputField mField;
	public InputField mFieldTutorial;

    public InputField kodeCantikField;

	public GameObject loadingWindow;

    public GameObject kodeCantikBox;
    public GameObject buyBtn;

	public GameObject canvasTutorial;

	private string voucher = string.Empty;

	/// <summary>
	/// Cleared when a request starts and set again once its reply arrives, so repeated taps send
	/// only one request at a time.
	/// </summary>
	private bool canCheck = true;

	// Use this for initialization
	void Start () {
		canCheck = true;
		codeText.text = emailManager.mCode;
		canvasTutorial.transform.FindChild("Panel/Tutorial34/KodeSakti").GetComponent<Text>().text = emailManager.mCode;
		canvasTutorial.transform.FindChild("Panel/Tutorial37/KodeSakti").GetComponent<Text>().text = emailManager.mCode;

		if (PlayerPrefs.GetInt ("tutorial_flow") < TutorialController1.instance.tutorial.Length) {
			TutorialController1.instance.OpenTutorial ();
		} else {
			canvasTutorial.SetActive (false);
		}
	}

	public void setVoucher() {
		voucher = string.Empty;
		if (PlayerPrefs.GetInt ("tutorial_flow") < TutorialController1.instance.tutorial.Length) {
			if(mFieldTutorial.text != string.Empty){
				string temp = mFieldTutorial.text;

				print("teks: " + mFieldTutorial.text);
				// The non-empty check above keeps this index valid. Only one trailing space is
				// removed, e.g. "ABC " becomes "ABC". voucher keeps the case as typed, and only
				// the field's text is uppercased.
				char satu = temp[temp.Length-1];
				if(satu == ' '){
					temp = temp.Substring(0, temp.Length-1);
				}
				voucher = temp;
				if(voucher != temp.ToUpper()){
					mFieldTutorial.text = mFieldTutorial.text.ToUpper();
				}
			}
		} else {
			if(mField.text != string.Empty){
				string temp = mField.text;

				print("teks: " + mField.text);
				char satu = temp[temp.Length-1];
				if(satu == ' '){
					temp = temp.Substring(0, temp.Length-1);
				}
				voucher = temp;
				if(voucher != temp.ToUpper()){
					mField.text = mField.text.ToUpper();
				}
			}
		}
	}

	public void checkVoucher() {

		print ("check code");
		if(canCheck){

			if(!soundBtn.mute){
				AudioManager.instance.SFX_Btn();
			}

			if(PlayerPrefs.GetInt("tutorial_flow") < TutorialController1.instance.tutorial.Length){
				// During the tutorial, any other code is ignored without a message and canCheck
				// stays set.
				if(voucher == "CUMA10000"){
					canCheck = false;
					TutorialController1.instance.SendKodeSakti();
					StartCoroutine(goCheckVoucher(voucher));
				}
			}else{
				notifText.text = string.Empty;
				canCheck = false;
				StartCoroutine(goCheckVoucher(voucher));
			}
		}
	}

	IEnumerator goCheckVoucher(string kode) {
		Debug.Log("start check code : "+kode);
		loadingWindow.SetActive (true);
		AndroidNativeUtility.ShowPreloader("Please Wait", "Loading data from server");

		string myUrl = mGameManager.server +"insert_kode_sakti.php";
		
		WWWForm form = new WWWForm();
		form.AddField("email", emailManager.mEmail);
		form.AddField("code", emailManager.mCode);
		form.AddField("kode_sakti", kode);

		WWW myWWW = new WWW(myUrl, form);
		
		yield return myWWW;

		AndroidNativeUtility.HidePreloader();
		loadingWindow.SetActive (false);

		mField.text = string.Empty;
		canCheck = true;
		
		// Each known reply maps to its own message. A success also adds one to the kode_sakti
		// preference, starting from 0 when the key is missing.
		if (myWWW.text.ToString() == "success") {
			notifText.text = "selamat, lu berhasil masukin kode sakti";

            int count = 0;
            if (PlayerPrefs.HasKey("kode_sakti")) {
                count = PlayerPrefs.GetInt("kode_sakti");
            }

            count++;
            PlayerPrefs.SetInt("kode_sakti", count);
            PlayerPrefs.Save();

		}else if(myWWW.text.ToString() == "overlimit"){
			notifText.text = "yah.. uda limit nih hari ini";
		}else if(myWWW.text.ToString() == "terpakai10kali"){
            notifText.text = "yah.. kode tadi uda limit untuk hari ini";
        }else if(myWWW.text.ToString() == "invalid"){
			notifText.text = "hmm.. kode sakti ini tidak ada";
		}else {
			notifText.text = "upps.. gagal memasukan kode sakti";
		}

		if(PlayerPrefs.GetInt("tutorial_flow") < TutorialController1.instance.tutorial.Length){
			TutorialController1.instance.OpenTutorial();
		}
	}

	public void Back() {
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		SceneManager.LoadScene("homescene");
	}

    public void OpenKodeCantik() {
        if (!soundBtn.mute) {
            AudioManager.instance.SFX_Btn();
        }

        kodeCantikBox.SetActive(true);
    }

    public void BeliKodeCantik() {
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		// Only codes of 5 to 10 characters, bounds included, are checked. The buy button stays
		// hidden until Check gets a refusal.
		if(voucher.Length>=5 && voucher.Length<=10){
        	buyBtn.SetActive(false);
	        StartCoroutine(Check());
		}
    }

    public void SetKodeCantik() {
        voucher = string.Empty;
        if (kodeCantikField.text != string.Empty) {
            string temp = kodeCantikField.text;

            print("teks: " + kodeCantikField.text);
            char satu = temp[temp.Length - 1];
            if (satu == ' ') {
                temp = temp.Substring(0, temp.Length - 1);
            }
            voucher = temp;
            if (voucher != temp.ToUpper()) {
                kodeCantikField.text = kodeCantikField.text.ToUpper();
            }
        }
    }

    IEnumerator Check() {
        // The code is URL-escaped into the query. A reply of exactly 1 starts the kode_cantik
        // purchase; any other reply is shown as-is and the field is cleared.
        WWW www = new WWW(mGameManager.server + "check_code_cantik.php?code=" + WWW.EscapeURL(voucher));
        yield return www;

        if (www.text == "1") {
            tmpKode = voucher;
            iap.instance.Purchase("kode_cantik");
        } else {
            buyBtn.SetActive(true);
            kodeCantikField.text = string.Empty;
            kodeCantikInfo.text = string.Empty + www.text;
        }
    }

    public void CloseKodeCantik() {
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		kodeCantikBox.SetActive(false);
    }
}
