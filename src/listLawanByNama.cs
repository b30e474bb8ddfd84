/*
 * Backs one row of a by-name opponent list. It shows the name and keeps the row's current photo
 * texture, and Tantang uses the row's user id, push id, limit and status to open the challenge
 * confirm dialog or an alert.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class listLawanByNama : MonoBehaviour {
	public bool player;
	public Text nama;
	public RawImage foto;
	public string urlfoto;
	public string username;
	public string userId;
	public string onesignalId;
	public string limit, status;
	public Texture tex;

	// Use this for initialization
	void Start () {
        nama.text = username;
		// Starts from the texture the RawImage already holds, so Tantang has an avatar even
		// without a download.
		tex = foto.texture;
    }

	IEnumerator GetPicture ()
	{
		WWW www = new WWW (urlfoto);
		yield return www;
		if (www.error == null) {
			// When the download yields no texture, the previous texture is kept.
			if (www.texture != null) {
				tex = www.texture;
				foto.texture = tex;
			}
		} else {
			print (string.Empty + www.error);
		}
	}

	public void Tantang ()
	{
		if (soundBtn.mute == false)
		{
			AudioManager.instance.SFX_Btn ();
		}

		// Same checks as the friend row, except that any status other than "1" shows the
		// unfinished-challenge alert; there is no unverified case.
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
					confirmTantang.instance.avatar = tex;
					confirmTantang.instance.gameNum = pvpManager.instance.gameNum;
					int id = 0;
					int.TryParse(userId, out id);
					confirmTantang.instance.idLawan = id;
					// A non-null RawImage texture replaces the tex value assigned just above.
					if (foto.texture != null)
					{
						confirmTantang.instance.avatar = foto.texture;
					}
					confirmTantang.instance.StartConfirm();
					pvpManager.instance.lawanByNama.SetActive(false);
				}
				else
				{
					print("limit habis");
					Back.instance.popup = true;
					Back.instance.popupname = "alert";
					pvpManager.instance.alert.SetActive(true);
					pvpManager.instance.alertText.text = "Jatah Loe Hari Ini \n Udah Abis Untuk Tantang " + username + "!";
				}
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
