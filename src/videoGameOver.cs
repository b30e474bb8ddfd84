/*
 * Drives the rewarded-video offer on the game-over screen, where limit chooses between a nyawa
 * reward and a tiket reward. SetSprite picks the popup art, Done shows the matching reward panel
 * and UpdateBonus posts the matching server update. After that update, a signed click report is
 * sent with adsName. PlayVideo cycles mGameManager.iklanNum through 0, 1 and 2 but starts the same
 * Unity video at each step; if no ad is ready, Close restores the game-over window. instance is
 * assigned in Start, not Awake.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class videoGameOver : MonoBehaviour {

	public static videoGameOver instance;

	private string adsName = string.Empty;
	public Sprite nyawa;
	public Sprite tiket;
	public Sprite rewardNyawa;
	public Sprite rewardTiket;
	public GameObject popup;
	/// <summary>
	/// false means a reward of one nyawa and true means ten tickets; SetSprite, Done and
	/// UpdateBonus all branch on it.
	/// </summary>
	public bool limit;

	void Start () {
		instance = this;
	}

	public void SetSprite()
	{
		if(!limit)
		{
			popup.GetComponent<Image>().sprite = nyawa;
		}
		else
		{
			popup.GetComponent<Image>().sprite = tiket;
		}
	}

	public void PlayVideo()
	{
		gameoverWindow.instance.videoPanel1.SetActive(false);
		if(!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		// Each branch advances iklanNum cyclically (0 to 1 to 2 to 0) before checking readiness,
		// so the counter moves even when no ad plays.
		if(mGameManager.iklanNum==0)
		{
			mGameManager.iklanNum=1;

			if(Advertisement.IsReady("video"))
			{
				GameObject.Find("mUnityObj").GetComponent<mUnityAdsManager>().unityVideo();
				// adsName is recorded only when a video starts; adsClickManager sends it and
				// includes it in the token.
				adsName="unity";
			}
			else
			{
				Close();
			}
		}
		else if(mGameManager.iklanNum==1)
		{
			mGameManager.iklanNum=2;
			if(Advertisement.IsReady("video"))
			{
				GameObject.Find("mUnityObj").GetComponent<mUnityAdsManager>().unityVideo();
				adsName="unity";
			}
			else
			{
				Close();
			}
		}
		else
		{
			mGameManager.iklanNum=0;
			if(Advertisement.IsReady("video"))
			{
				GameObject.Find("mUnityObj").GetComponent<mUnityAdsManager>().unityVideo();
				adsName="unity";
			}
			else
			{
				Close();
			}
		}
	}

	public void agenLinkClick(){
		if(!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		// The secret is an MD5 of the user id, code, email and password concatenated in that
		// order, and the URL is held as an ObscuredString until it is opened.
		ObscuredString secure=mHashManager.Md5Sum(emailManager.mUserID+emailManager.mCode+emailManager.mEmail+emailManager.mPass);
		ObscuredString url="https://rewards-portal.example/agent/?aid=direct&code="+emailManager.mCode+"&secret="+secure;
		Application.OpenURL(url);
	}

	/// <summary>
	/// Starts the server update first, then sets the reward panel art according to limit and shows
	/// the panel without waiting for the request.
	/// </summary>
	public void Done()
	{
		UpdateBonus();
		gameoverWindow.instance.block.SetActive(false);
		if(!limit)
		{
			gameoverWindow.instance.rewardPanel.GetComponent<Image>().sprite = rewardNyawa;
		}
		else
		{
			gameoverWindow.instance.rewardPanel.GetComponent<Image>().sprite = rewardTiket;
		}
		gameoverWindow.instance.rewardPanel.SetActive(true);
		if(!soundBtn.mute)
		{
			AudioManager.instance.SFX(AudioManager.instance.sfx_free);
		}
	}

	public void Close()
	{
		if(!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		gameoverWindow.instance.block.SetActive(false);
		gameoverWindow.instance.watchVideo=false;
		gameoverWindow.instance.goReanimateCoin();
		gameoverWindow.instance.goReanimateTiketTepok();
		gameoverWindow.instance.goReanimateScore();
		gameoverWindow.instance.videoPanel1.SetActive(false);
	}

	public void UpdateBonus()
	{
		// videoCount grows by one for every rewarded view, whichever reward is granted.
		mGameManager.instance.videoCount++;

		if(!limit)
		{
			StartCoroutine(goTambahNyawa());
		}
		else
		{
			StartCoroutine(goTambahTiket());
		}
	}

	IEnumerator goTambahNyawa () {
		print("TAMBAH NYAWA");
		string myUrl = mGameManager.server+ "update_nyawa.php";

		// secure is the MD5 of the email plus "1", matching the one nyawa posted; goTambahTiket
		// uses "10" for its ten tickets.
		ObscuredString secure = mHashManager.Md5Sum(emailManager.mEmail+"1");
		
		WWWForm myForm = new WWWForm();
		myForm.AddField("email", emailManager.mEmail);
		myForm.AddField("secure",secure);
		myForm.AddField("temp",1);
		myForm.AddField("view",1);
		
		WWW myWWW = new WWW(myUrl,myForm);
		yield return myWWW;
		
		print("sukses nambah nyawa: "+myWWW.text);
		// The click report is sent once the reply arrives, whatever it contains, because neither
		// error nor text is checked.
		addClick();
	}

	IEnumerator goTambahTiket () {
		print("TAMBAH TIKET");
		string myUrl = mGameManager.server+ "update_tiket_nonton.php";

		ObscuredString secure = mHashManager.Md5Sum(emailManager.mEmail+"10");
		
		WWWForm myForm = new WWWForm();
		myForm.AddField("email", emailManager.mEmail);
		myForm.AddField("tiket",10);
		myForm.AddField("view",1);
		myForm.AddField("secure", secure);

		WWW myWWW = new WWW(myUrl,myForm);
		yield return myWWW;
		addClick();
	}

	void addClick(){
		StartCoroutine(adsClickManager());
	}

	/// <summary>
	/// The form field and header names are themselves MD5 hashes of fixed labels. The token is the
	/// MD5 of msecret, the Unix time in seconds and adsName, and the same time travels in the
	/// x-time header. For example, a time of 12345 with adsName "unity" hashes msecret +
	/// "12345unity".
	/// </summary>
	IEnumerator adsClickManager(){
		
		ObscuredString myUrl="https://rewards-portal.example/agent/click.php?";
		
		ObscuredString mxcode = mHashManager.Md5Sum("x-code");
		ObscuredString mxads=mHashManager.Md5Sum("x-ads");
		ObscuredString mxsecret=mHashManager.Md5Sum("x-secret");
		ObscuredString msecret = mHashManager.Md5Sum(emailManager.mPass+emailManager.mEmail+emailManager.mCode+emailManager.mUserID);
		
		// Seconds since the Unix epoch in UTC, truncated to int.
		int unixTimestamp = (int)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;
		string timeStr = unixTimestamp.ToString();
		
		ObscuredString mxtime=mHashManager.Md5Sum("x-time");
		ObscuredString mxtoken=mHashManager.Md5Sum("x-token");
		
		string mtoken = mHashManager.Md5Sum(msecret+timeStr+adsName);

		Debug.Log(unixTimestamp);
		
		WWWForm myWWWForm = new WWWForm();
		myWWWForm.AddField(mxcode, emailManager.mCode);
		myWWWForm.AddField(mxads,adsName);
		myWWWForm.AddField(mxsecret, msecret);
		
		Dictionary<string, string> mHeader = new Dictionary<string,string>();
		mHeader.Add(mxtime,timeStr);
		mHeader.Add(mxtoken,mtoken);
		
		// Posting the raw form bytes together with a header dictionary sends the time and token as
		// headers alongside the form fields.
		WWW myWWW = new WWW(myUrl,myWWWForm.data,mHeader);
		yield return myWWW;
	}
}
