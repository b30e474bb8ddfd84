/*
 * Reads a phone number and password from two input fields and stops with a message if either is
 * blank. Otherwise it posts both, with the signed-in email, to update_user_fb.php. It loads
 * loginscene on the reply "success" and shows a failure text otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class fbVerifSceneManager : MonoBehaviour {

    public InputField passField;
    public InputField nomorField;
    string pass;
    string nomorhp;
    public Text notifText;

    public void okButtonClick()
    {
        validasi();
    }

    IEnumerator updateDataUser()
    {
        string myUrl = mGameManager.server + "update_user_fb.php";

        WWWForm form = new WWWForm();
        form.AddField("email", emailManager.mEmail);
        form.AddField("nomor", nomorhp);
        form.AddField("pass", pass);

        WWW myWWW = new WWW(myUrl, form);
        yield return myWWW;
        // Any reply other than exactly "success" leaves the user on this scene with the failure
        // message.
        if (myWWW.text.ToString() == "success")
        {
            SceneManager.LoadScene("loginscene");
        }
        else
        {
            notifText.text = "gagal mengubah data";
        }

    }

    void validasi()
    {
        nomorhp = nomorField.text;
        pass = passField.text;

        // The password is checked first, so when both fields are empty only the password message
        // shows.
        if(pass == string.Empty)
        {
            notifText.text = "password harus diisi";
            return;
        }else if(pass == null)
        {
            notifText.text = "password harus diisi";
            return;
        }

        if (nomorhp == string.Empty)
        {
            notifText.text = "nomorhp harus diisi";
            return;
        }
        else if (nomorhp == null)
        {
            notifText.text = "nomorhp harus diisi";
            return;
        }


        StartCoroutine(updateDataUser());
    }
}
