/*
 * Backs one row of a friend list: it shows a name and downloads a photo, and for friends who play
 * it also asks the server for their user id, push id, daily limit and status. Tantang checks those
 * cached values before opening the confirm dialog or an alert, while InviteMe hands the row to
 * pvpManager.GameRequest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class listFriendFb : MonoBehaviour {
    /// <summary>
    /// True shows the ok control and fetches server data; false shows the invite control and invite
    /// text instead.
    /// </summary>
    public bool player;
    public Text nama, ajakin;
	public RawImage foto;
	public Texture fotoTex;
	public string urlfoto;
	public string username;
    public string id;
    public string userId;
    public string onesignalId;
    public string limit, status;
    public GameObject ok,invite;

    // Use this for initialization
    void Start () {
        nama.text = username;
        if (player)
        {
            ok.SetActive(true);
            invite.SetActive(false);
            ajakin.text = string.Empty;
            StartCoroutine("GetId");
        }else
        {
            ok.SetActive(false);
            invite.SetActive(true);
            ajakin.text = "AJAKIN  DIA  MAEN  CUMACEBAN";
        }

        StartCoroutine("GetPicture");
    }

    IEnumerator GetId ()
	{
        ObscuredString myUrl = mGameManager.server + "get_user_id_fb.php";

        WWWForm form = new WWWForm();
        form.AddField("sender_id", emailManager.mUserID);
        form.AddField("fbId", id);
        form.AddField("fbAvatar", urlfoto);

        WWW www = new WWW(myUrl, form);

        yield return www;
        print ("id: " + www.text);
        if (www.error == null &&  www.text != "failed select")
        {
            string[] data = www.text.Split(',');
            // A usable reply needs at least six comma fields; fields 1 and 2 are not used. Any
            // shorter or failed reply falls back to id "0", limit "0" and status "2", which
            // Tantang reports as unverified.
            if (data.Length > 5)
            {
                userId = data[0];
                onesignalId = data[3];
                limit = data[4];
                status = data[5];
			}else
            {
                userId = "0";
                onesignalId = "0";
                limit = "0";
                status = "2";
            }
        }else
        {
            print(string.Empty + www.text);
            userId = "0";
            onesignalId = "0";
            limit = "0";
            status = "2";
        }
	}

	IEnumerator GetPicture ()
	{
		WWW www = new WWW (urlfoto);
		yield return www;
		if (www.error == null) {
			fotoTex = www.texture;
			foto.texture = fotoTex;
		} else {
			print (string.Empty + www.error);
		}
	}

    public void InviteMe()
    {
        if (soundBtn.mute == false)
        {
            AudioManager.instance.SFX_Btn();
        }
        invite.SetActive(false);
        pvpManager.instance.GameRequest(id, this);
    }

    public void Tantang ()
	{
        if (soundBtn.mute == false)
		{
			AudioManager.instance.SFX_Btn ();
		}

        // Challenging is refused when the friend's push id equals this device's. Otherwise status
        // "1" allows a challenge while the limit is at most 10, "2" shows the unverified alert and
        // any other value shows the unfinished-challenge alert. Example: status "1" with limit
        // "11" shows the quota alert.
        if (onesignalId != emailManager.oneSignalId)
		{
        int limitInt = 0;
        int.TryParse(limit, out limitInt);
			if(status == "1")
			{
            if (limitInt <= 10)
            {
                pvpManager.instance.confirm.SetActive(true);
                confirmTantang.instance.nama = username;
                confirmTantang.instance.gameNum = pvpManager.instance.gameNum;
                int id = 0;
                int.TryParse(userId, out id);
                confirmTantang.instance.idLawan = id;
                if (fotoTex != null)
                {
                    confirmTantang.instance.avatar = fotoTex;
                }
                confirmTantang.instance.StartConfirm();
                pvpManager.instance.temanFb.SetActive(false);
            }
            else
            {
                print("limit habis");
                // Each alert path marks a popup named "alert" on Back before showing pvpManager's
                // alert.
                Back.instance.popup = true;
                Back.instance.popupname = "alert";
                pvpManager.instance.alert.SetActive(true);
                pvpManager.instance.alertText.text = "Jatah Loe Hari Ini \n Udah Abis Untuk Tantang " + username + "!";
            }
			}
			else if(status == "2")
			{
				print ("belum verifikasi");
				Back.instance.popup = true;
				Back.instance.popupname = "alert";
                pvpManager.instance.alert.SetActive(true);
                pvpManager.instance.alertText.text = "Pemain Ini Belum Ter-Verifikasi!";
			}
			else
			{
				print ("belom selesai");
				Back.instance.popup = true;
				Back.instance.popupname = "alert";
                pvpManager.instance.alert.SetActive(true);
                pvpManager.instance.alertText.text = "Tantangan Antara Loe & " + username + " Belom Selesai!";
			}
		} else {
			print ("tidak bisa melawan device yang sama");
			Back.instance.popup = true;
			Back.instance.popupname = "alert";
            pvpManager.instance.alert.SetActive(true);
            pvpManager.instance.alertText.text = "Loe Gak Bisa Tantang Pemain Yang HP-Nya Sama!";
		}
		
	}

}
