/*
 * Sends a code typed by the user, upper-cased by setVoucher, to a PHP endpoint along with the user
 * id, and shows the server's reply. A reply of exactly "success" reloads user data, greys out and
 * disables the submit button, sets misiTepokManager.kode, and updates one of two popups depending
 * on this object's name. Any other reply is shown as the error text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SubmitKodeSakti : MonoBehaviour {
    public InputField mField;
    public GameObject salah;
    public GameObject submit;
    /// <summary>
    /// Starts empty and is filled only by setVoucher, so submitting before editing the field sends
    /// an empty code.
    /// </summary>
    string kode = string.Empty;
	// Use this for initialization
	void Start () {
	
	}
	
	public void Submit(){
        if(!soundBtn.mute) AudioManager.instance.SFX_Btn();
        // The coroutine is started by name, so it can also be stopped by that name.
        StartCoroutine("SubmitCode");
    }

    IEnumerator SubmitCode()
    {
        AndroidNativeUtility.ShowPreloader("Please Wait", "Submit kode sakti...");
        WWWForm form = new WWWForm();
        form.AddField("id", (string)emailManager.mUserID);
        form.AddField("code", kode);
        WWW www = new WWW((string)mGameManager.server + "submit_code_teman.php", form);
        yield return www;
        AndroidNativeUtility.HidePreloader();
        print("result: " + www.text);
        // The comparison is exact: surrounding whitespace or any other text counts as failure and
        // is shown to the user.
        if (www.text == "success")
        {
            DataManager.instance.get_user_data();

            submit.GetComponent<Image>().color = Color.grey;
            submit.GetComponent<Button>().enabled = false;

            misiTepokManager.instance.kode = true;
            salah.GetComponent<Text>().text = "Selamat! Loe dapet bonus 20.000 tiket tepok.";
            
            // The GameObject's name picks which screen hosts this input, and therefore which popup
            // and controls are updated.
            if(name == "inputMisiTepok")
            {
                misiTepokManager.instance.popUp.SetActive(true);
                misiTepokManager.instance.bonusText.text = "20000";

                misiTepokManager.instance.inputKode.SetActive(false);
                misiTepokan.instance.boxInputKode.GetComponent<Image>().color = Color.grey;
                misiTepokan.instance.btnInputKode.GetComponent<Image>().color = Color.grey;
                misiTepokan.instance.btnInputKode.GetComponent<Button>().enabled = false;
            } else if (name == "inputPopUp")
            {
                selamatDaftarTepokan.instance.popUp.SetActive(true);
                selamatDaftarTepokan.instance.bonusText.text = "20000";
                selamatDaftarTepokan.instance.boxInputKode.GetComponent<Image>().color = Color.grey;
                selamatDaftarTepokan.instance.btnInputKode.GetComponent<Image>().color = Color.grey;
                selamatDaftarTepokan.instance.btnInputKode.GetComponent<Button>().enabled = false;
            }
        }
        else
        {
            salah.GetComponent<Text>().text = string.Empty + www.text;
        }
    }

    public void setVoucher()
    {
        // The field is upper-cased first so the stored code matches what the user sees.
        mField.text = mField.text.ToUpper();
        kode = mField.text;
    }
}
