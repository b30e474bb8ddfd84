/*
 * Fetches a random opponent from the server, then shows a confirmation popup with that opponent's
 * name, avatar and game logo, and passes the opponent id to pvpManager when the player accepts.
 * SearchByAcak fills idLawan, nama, avatar and gameNum and then calls StartConfirm, which reads
 * them, so those fields must be set before the popup is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class confirmTantang : MonoBehaviour {

	public static confirmTantang instance;

    public Text namaText;
    public Text kodeText;
    public Image game;
    public Sprite[] logo = new Sprite[6];
    public string nama;
    public RawImage picture;
    public Texture defaultTex;
    public Texture avatar;
    public int idLawan;
    public int gameNum;
    private string avatarURL;

	private void Awake () {
		instance = this;
	}
   
    public void StartConfirm()
    {
        Back.instance.popup = true;
        Back.instance.popupname = "confirmtantang";
        picture.texture = defaultTex;
        namaText.text = nama;
        // gameNum is 1-based, so game 1 uses logo[0]; with six logos, the valid values are 1 to 6.
        game.sprite = logo[gameNum-1];
        // The default texture is set first so that a null avatar leaves it showing.
        if (avatar != null)
        {
            picture.texture = avatar;
        }
    }
    public void CariByAcak()
    {
        namaText.text = string.Empty;
        StartCoroutine(SearchByAcak());
    }

    IEnumerator SearchByAcak()
    {
        AndroidNativeUtility.ShowPreloader("Please Wait", "Loading data from server");

        Debug.Log("search by acak");
        ObscuredString myUrl = mGameManager.server + "search_by_random.php";
        WWWForm form = new WWWForm();
        form.AddField("sender", emailManager.mUserID);
        WWW myWWW = new WWW(myUrl, form);
        yield return myWWW;
        string[] data = myWWW.text.Split(',');
        // The reply is read as comma-separated fields: the id, the name, a third field this code
        // skips, then the avatar URL. Fewer than four fields means no opponent, so the search
        // object comes back and this one hides.
        if (data.Length < 4)
        {
            AndroidNativeUtility.HidePreloader();
            pvpManager.instance.cari.SetActive(true);
            gameObject.SetActive(false);
            yield break;
        }
        int x = 0;
        // A non-numeric id leaves x at 0.
        int.TryParse(data[0], out x);
        idLawan = x;
        nama = data[1];
        avatarURL = data[3];
        gameNum = pvpManager.instance.gameNum;
        WWW www = new WWW(avatarURL);
        yield return www;
        if (www.error == null)
        {
            avatar = www.texture;
        }
        else
        {
            print("" + www.error);
        }

        AndroidNativeUtility.HidePreloader();

        StartConfirm();
    }

    public void Lawan()
    {
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
        pvpManager.instance.Lawan(idLawan);
    }
}
