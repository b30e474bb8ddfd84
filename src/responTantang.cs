/*
 * Shows the popup where the player answers a received challenge, filled from fields set before
 * StartRespon. Accepting or cancelling an unread challenge first reports it to
 * update_pvp_notif.php. Accepting then stores the duel id and game number on emailManager and
 * mGameManager and loads a game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class responTantang : MonoBehaviour 
{
	public static responTantang instance;
	public AudioClip clickSFX;
	public Text namaText;
	public Image game;

	public string nama;
	public string idPvp;
	public string read;
	public string lawanUrl;
	public RawImage picture;
	public Texture defaultTex;
	public Sprite defaultGame;
	public int gameNum;

	void Awake()
	{
		instance = this;
	}

	public void StartRespon()
	{
		Back.instance.popup = true;
		Back.instance.popupname = "respontantang";
		picture.texture = defaultTex;
		namaText.text = nama;
		game.sprite = historyManager.instance.logo[gameNum-1];
		// The avatar keeps defaultTex unless a real URL is given; a download that yields no
		// texture also keeps it.
		if(lawanUrl != "default" && lawanUrl != string.Empty && lawanUrl != null){
			StartCoroutine("GetLawanAvatar");
		}
	}

	IEnumerator GetLawanAvatar()
	{
		WWW www = new WWW(lawanUrl);
		yield return www;
		if(www.texture != null){
			picture.texture = www.texture;
		}
	}

	public void Lawan()
	{
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		// Unread challenges go through UpdateNotif, which loads the transisi scene; read ones load
		// "game" plus gameNum directly, e.g. "game3".
		if(read == "0")
		{
			StartCoroutine("UpdateNotif", 1);
		}else
		{
			emailManager.isDuel = true;
			emailManager.pvpId = idPvp;
			mGameManager.lvlnum = gameNum;
			SceneManager.LoadScene("game" + gameNum);
		}
	}

	public void Cancel()
	{
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		namaText.text = string.Empty;
		game.sprite = defaultGame;
		if(read == "0")
		{
			StartCoroutine("UpdateNotif", 0);
		}else
		{
			gameObject.SetActive(false);
		}
	}

	IEnumerator UpdateNotif(int to)
	{
		string myUrl	  	= mGameManager.server + "update_pvp_notif.php";
		WWWForm form 		= new WWWForm ();
		form.AddField ("pvp_id"		, idPvp);
		form.AddField ("user_id"	, emailManager.mUserID);
		form.AddField ("result"		, "Respon");
		WWW myWWW 			= new WWW(myUrl, form);
		yield return myWWW;
		if (myWWW.error == null)
		{
			// On a server error nothing happens, so the popup stays open. A to of 0 closes the
			// popup; any other value starts the duel.
			if(to == 0)
			{
				gameObject.SetActive(false);
			}else{
				emailManager.isDuel = true;
				emailManager.pvpId = idPvp;
				mGameManager.lvlnum = gameNum;
				SceneManager.LoadScene("transisi");
			}
		}
	}
}
