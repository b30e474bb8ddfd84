/*
 * Drives the screen for challenging another player with the score just earned, which Start reads
 * from mGameManager along with the game number. An opponent comes from a name search through
 * searchLawan, a random pick through confirmTantang, a Facebook friend, or the fixed id 400360.
 * Each path sets typeFriend, which UpdatePVP later uses to pick the PlayerPrefs counters it
 * raises. UpdatePVP posts the challenge to update_pvp.php and, if the reply carries a push id for
 * the opponent, asks push_android.php to notify them before showing the sent popup. The Facebook
 * path fetches friends, then invitable friends, and stacks both as rows in one scrolling content
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class pvpManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so other scripts reach this screen through the static field without holding a
	/// reference.
	/// </summary>
	public static pvpManager instance;
	public GameObject content;
	public GameObject list;
	public GameObject cari;
	public GameObject temanFb;
	public GameObject input;
	public GameObject lawanByNama;
	public GameObject confirm;
	public GameObject popup;
	public GameObject confirmMrRensaren;
	public GameObject alert;
	public GameObject loadingWindow;
	public Text alertText;

	/// <summary>
	/// Copied from mGameManager.finalScore in Start and sent as the sender's score.
	/// </summary>
	private ObscuredInt score;
	public InputField inputNamaTeman;
	public int gameNum;
	public bool onInput;
	/// <summary>
	/// Row whose invite awaits AppRequestCallback; the callback clears it.
	/// </summary>
	private listFriendFb itemOnGo;

	private List<object> friends = new List<object>();

	private List<object> invitableFriends = new List<object>();

	/// <summary>
	/// The id, name and picture lists for each source are appended in the same loop and read back
	/// by the same index i when a row is built.
	/// </summary>
	private List<string> friendsName = new List<string>();
	private List<string> friendsId = new List<string>();
	private List<string> friendsPicture = new List<string>();

	private List<string> invitableFriendsName = new List<string>();
	private List<string> invitableFriendsId = new List<string>();
	private List<string> invitableFriendsPicture = new List<string>();

	/// <summary>
	/// Every row instantiated for either friend list; GetFriends destroys them all before fetching
	/// again.
	/// </summary>
	public List<GameObject> friendBox = new List<GameObject>();
	public string typeFriend = string.Empty;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		cari.SetActive(true);
		temanFb.SetActive(false);
		confirm.SetActive(false);
		input.SetActive(false);
		lawanByNama.SetActive(false);
		popup.SetActive(false);
		confirmMrRensaren.SetActive(false);
		if(!Facebook.Unity.FB.IsLoggedIn){
			// Without a Facebook login the friends button is only greyed; GetFriends itself shows
			// the login alert.
			cari.transform.FindChild ("box").transform.FindChild ("btn2").GetComponent<Image>().color = Color.gray;
		}
		score = mGameManager.finalScore;
		gameNum = mGameManager.gameNumber;
	}

	public void InputName()
	{
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		Back.instance.popup = true;
		Back.instance.popupname = "inputname";
		cari.SetActive(false);
		input.SetActive(true);
	}

	public void CariTeman()
	{
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		string username = inputNamaTeman.text;
		// An empty name sends no search, yet typeFriend is still set. onInput lets CloseAlert
		// reopen the name input after an alert raised during the search.
		if(username != string.Empty){
			onInput = true;
			searchLawan.instance.CariByName (username);
		}
		typeFriend = "nama/kode";
	}
	public void CariAcak()
	{
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		cari.SetActive(false);
		confirm.SetActive(true);
		confirmTantang.instance.CariByAcak ();
		typeFriend = "acak";
	}

	public void Lawan(int lawanId)
	{
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		confirm.SetActive(false);
		// Started by method name with lawanId as the single coroutine argument.
		StartCoroutine("UpdatePVP", lawanId);
	}

	public void TantangMrRensaren()
	{
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		Back.instance.popup = true;
		Back.instance.popupname = "tantangmrceban";
		// The TantangMrRensaren key acts as a one-shot lock: a missing key is seeded as 0, 0
		// allows a new challenge against this opponent, and LawanMrRensaren sets it to 1 once its
		// notification posts.
		if(!PlayerPrefs.HasKey("TantangMrRensaren")){
			PlayerPrefs.SetInt("TantangMrRensaren", 0);
		}
		if(PlayerPrefs.GetInt("TantangMrRensaren") == 0){
			cari.SetActive(false);
			confirmMrRensaren.SetActive(true);
		}else{
			Back.instance.popup = true;
			Back.instance.popupname = "alert";
			alert.SetActive(true);
			alertText.text = "Tantangan Antara Loe & Mr Rensaren Belom Selesai!";
		}
		
	}

	public void LawanMrRensaren()
	{
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		// The notification goes to the local player's own push id and is held until a time of day
		// in the device's timezone: 15 minutes from now, so at 21:50 delivery_time_of_day is
		// "22:05".
		var notification = new Dictionary<string, object>();
		notification["headings"] = new Dictionary<string, string>() {{"en", "Ralratra Tantang Teman"}};
		notification["contents"] = new Dictionary<string, string>() {{"en", "Mr.Rensaren telah melawan Loe. Lihat hasilnya, Loe menang atau kalah!?"}};
		string id = (string)emailManager.oneSignalId;
		notification["include_player_ids"] = new List<string>() { id };
		notification["delayed_option"] = "timezone";
		string datetime = DateTime.Now.AddMinutes(15).ToString("HH:mm");
		notification["delivery_time_of_day"] = datetime.ToString();
		notification["android_group"] = "duel";
		notification["android_group_message"] = new Dictionary<string, string>() {{"en", "$[notif_count] orang menantang Loe"}};
		confirmMrRensaren.SetActive(false);
		typeFriend = "mrceban";
		// The lock is set and the challenge against id 400360 is sent only after a successful
		// post; on failure the screen just returns to the search panel.
		OneSignal.PostNotification(notification, (responseSuccess) =>
       	{
			PlayerPrefs.SetInt("TantangMrRensaren", 1);
			PlayerPrefs.Save();
       		StartCoroutine(UpdatePVP(400360));
       	},
       	(responseFailure) => 
       	{
       		cari.SetActive(true);
       	});
	}

	private IEnumerator UpdatePVP(int lawanId)
	{
		// Every challenge raises the total tantang_teman count. Only the "fb" and "acak" sources
		// also raise their own key, so name searches and id 400360 count only toward the total.
		int count = 0;
		if(PlayerPrefs.HasKey("tantang_teman"))
		{
			count = PlayerPrefs.GetInt("tantang_teman");
		}
		count = count + 1;
		PlayerPrefs.SetInt("tantang_teman", count);
		PlayerPrefs.Save();
		if(typeFriend == "fb"){
			int countfb = 0;
			if(PlayerPrefs.HasKey("tantang_teman_fb"))
			{
				countfb = PlayerPrefs.GetInt("tantang_teman_fb");
			}
			countfb = countfb + 1;
			PlayerPrefs.SetInt("tantang_teman_fb", countfb);
			PlayerPrefs.Save();
		}else if(typeFriend == "acak"){
			int countacak = 0;
			if(PlayerPrefs.HasKey("tantang_teman_acak"))
			{
				countacak = PlayerPrefs.GetInt("tantang_teman_acak");
			}
			countacak = countacak + 1;
			PlayerPrefs.SetInt("tantang_teman_acak", countacak);
			PlayerPrefs.Save();
		}
		
		string status 		= "Waiting";
		int lawan_score 	= 0;
		int sender_id = 0;
		// A non-numeric user id leaves sender_id at 0.
		int.TryParse(emailManager.mUserID, out sender_id);
		// The secure field is an MD5 of email, user id and opponent id joined in that order, sent
		// alongside those same fields.
		ObscuredString secure	= mHashManager.Md5Sum(emailManager.mEmail + emailManager.mUserID + lawanId);

		ObscuredString myUrl 	= mGameManager.server + "update_pvp.php";
		WWWForm form = new WWWForm ();
		form.AddField ("email"			, emailManager.mEmail);
		form.AddField ("status"			, status);
		form.AddField ("sender"			, sender_id);
		form.AddField ("recipient"		, lawanId);
		form.AddField ("sender_score"	, score);
		form.AddField ("recipient_score", lawan_score);
		form.AddField ("gamenum"		, gameNum);
		form.AddField ("secure"			, secure);
		loadingWindow.SetActive(true);
		WWW myWWW 				= new WWW (myUrl, form);
		yield return myWWW;
		loadingWindow.SetActive(false);
		print("result update pvp: " + myWWW.text);
		if (myWWW.error == null)
		{
			// Update Mission
			mGameManager.instance.UpdateMission("duel");

			// The reply is split on commas and its second field is read as the opponent's push id,
			// where "0" means none, so the reply needs at least one comma.
			string[] lines = myWWW.text.Split (","[0]);
			string myName 	= emailManager.mUserName;
			string lawanOneSignalId = lines[1];
            if (lawanOneSignalId != "0")
            {
                string urlPush		= mGameManager.server + "push_android.php";
                WWWForm formPush 	= new WWWForm ();
                formPush.AddField("username"		, emailManager.mUserName);
				formPush.AddField("onesignalID"		, lawanOneSignalId);

				// The push request's result is not inspected; the popup shows either way.
				WWW wwwPush 		= new WWW (urlPush, formPush);
				yield return wwwPush;
				popup.SetActive(true);
            }else{
				print("notif not send");
				popup.SetActive(true);
			}
			popup.SetActive(true);
			// Background music stops and the duel sound plays only when sound is not muted.
			if(!soundBtn.mute){
				AudioManager.instance.BGMStop();
				AudioManager.instance.SFX(AudioManager.instance.sfx_duel);
			}
		}else{
			// A transport error shows the connection alert through Back's alert popup instead of
			// the sent popup.
			Back.instance.popup = true;
			Back.instance.popupname = "alert";
			alert.SetActive(true);
			alertText.text = "Gagal Terhubung \n Ke Server!";
		}
	}

	public void GetFriends()
	{
		Back.instance.popup = true;
		Back.instance.popupname = "getfriends";
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		typeFriend = "fb";
		if(Facebook.Unity.FB.IsLoggedIn)
		{
			cari.SetActive(false);
			temanFb.SetActive(true);
			// Textures are released before each row is destroyed and every cached list is emptied,
			// so each open rebuilds the panel from a fresh Graph query, starting at one row's
			// height.
			for(int i = 0; i < friendBox.Count; i++){
				 friendBox[i].GetComponent<listFriendFb>().foto.texture = null;
				Destroy(friendBox[i]);
			}
			friends.Clear();
			invitableFriends.Clear();
			friendBox.Clear();
			friendsId.Clear();
			friendsName.Clear();
			friendsPicture.Clear();
			invitableFriendsId.Clear();
			invitableFriendsName.Clear();
			invitableFriendsPicture.Clear();
			content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 120);
			if(friends.Count == 0 || invitableFriends.Count == 0)
			{
				// Asks for up to 100 friends with 128x128 pictures; its callback chains into the
				// invitable friends query.
				Facebook.Unity.FB.API("/me/friends?fields=name,id,picture.width(128).height(128)&limit=100", Facebook.Unity.HttpMethod.GET, GetFriendsCallback, new Dictionary<string, string>());
			}
		}else{
			Back.instance.popup = true;
			Back.instance.popupname = "alert";
			instance.alert.SetActive(true);
			instance.alertText.text = "Loe harus login pake Facebook dulu!";
		}

	}

	void GetFriendsCallback(Facebook.Unity.IGraphResult result)
	{
		Debug.Log("GetFriendsCallback");
		if (result.Error != null)
		{
			Debug.LogError("Error: " + result.Error);
			return;
		}

		Debug.Log("Friends: " + result.RawResult);

		object obj;

		if (result.ResultDictionary.TryGetValue("data", out obj))
		{
			// This local list becomes the friends field inside CacheFriends.
			List<object> friends = (List<object>)obj;
			CacheFriends(friends, true);
		}
	}

	void CacheFriends(List<object> newFriends, bool player)
	{
		friends = newFriends;
		if(friends.Count > 0){
			for(int i=0;i<friends.Count;i++)
			{
				Dictionary<string, object> table = friends[i] as Dictionary<string, object>;
				var fId = table["id"] as string;
				var fName = table["name"] as string;
				friendsId.Add(fId);
				friendsName.Add(fName);
				Debug.Log("Friends " + (i+1) + " Id : " + friendsId[i]);
				Debug.Log("Friends " + (i+1) + " Name : " + friendsName[i]);
				var picture = table["picture"] as Dictionary<string, object>;
				object data2;
				if(picture.TryGetValue("data", out data2))
				{
					Dictionary<string, object> tempData = data2 as Dictionary<string, object>;
					string fPict = tempData["url"] as string;
					friendsPicture.Add(fPict);
					Debug.Log("Friends " + (i+1) + " Pic Url: " + tempData["url"] as string);
				}

				// Rows are 120 units tall and stacked downward: row i sits at y = -120*i and the
				// content grows to 120*(i+1), so with three friends the last row sits at -240 and
				// the height is 360.
				GameObject boxCrt = Instantiate(list, transform.position, Quaternion.identity) as GameObject;
				boxCrt.transform.SetParent(content.transform);
				boxCrt.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
				boxCrt.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -i*120);
				content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 120 + (i*120));
				boxCrt.GetComponent<listFriendFb>().username = friendsName[i];
				boxCrt.GetComponent<listFriendFb>().id = friendsId[i];
				boxCrt.GetComponent<listFriendFb>().urlfoto = friendsPicture[i];
				// true marks rows built from friends; CacheInvitableFriends passes false.
				boxCrt.GetComponent<listFriendFb>().player = player;
				friendBox.Add(boxCrt);
			}
		}

		// Called after the friend rows are built, so the invitable rows, which use the friend
		// count as an offset, land below them.
		GetInvitableFriends();
	}

	public void GetInvitableFriends()
	{
		string queryInvitable = "/me/invitable_friends?fields=name,id,picture.width(128).height(128)&limit=100";
		Facebook.Unity.FB.API(queryInvitable, Facebook.Unity.HttpMethod.GET, GetInvitableFriendsCallback);
	}
	void GetInvitableFriendsCallback(Facebook.Unity.IGraphResult result)
	{
		Debug.Log("GetInvitableFriendsCallback");
		if (result.Error != null)
		{
			Debug.LogError(result.Error);
			return;
		}

		Debug.Log("Invitable Friends: " + result.RawResult);

		object obj;

		if (result.ResultDictionary.TryGetValue("data", out obj))
		{
			List<object> invitableFriends = (List<object>)obj;
			CacheInvitableFriends(invitableFriends, false);
		}
	}

	void CacheInvitableFriends(List<object> newFriends, bool player)
	{
		invitableFriends = newFriends;
		if(invitableFriends.Count > 0){
			for(int i=0;i<invitableFriends.Count;i++)
			{
				Dictionary<string, object> table = invitableFriends[i] as Dictionary<string, object>;
				var fId = table["id"] as string;
				var fName = table["name"] as string;
				invitableFriendsId.Add(fId);
				invitableFriendsName.Add(fName);
				Debug.Log("Invitable Friends " + (i+1) + " Id : " + invitableFriendsId[i]);
				Debug.Log("Invitable Friends " + (i+1) + " Name : " + invitableFriendsName[i]);
				var picture = table["picture"] as Dictionary<string, object>;
				object data2;
				if(picture.TryGetValue("data", out data2))
				{
					Dictionary<string, object> tempData = data2 as Dictionary<string, object>;
					string fPict = tempData["url"] as string;
					invitableFriendsPicture.Add(fPict);
					Debug.Log("Invitable Friends " + (i+1) + " Pic Url: " + tempData["url"] as string);
				}

				GameObject boxCrt = Instantiate(list, transform.position, Quaternion.identity) as GameObject;
				boxCrt.transform.SetParent(content.transform);
				boxCrt.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
				// Invitable rows continue below the friend rows: with 2 friends, invitable row 0
				// sits at y -240 and the content becomes 120 + 0 + 240 = 360 tall.
				boxCrt.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -((i*120))-(120*friends.Count));
				content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 120 + (i*120) + (120*friends.Count));
				boxCrt.GetComponent<listFriendFb>().username = invitableFriendsName[i];
				boxCrt.GetComponent<listFriendFb>().id = invitableFriendsId[i];
				boxCrt.GetComponent<listFriendFb>().urlfoto = invitableFriendsPicture[i];
				boxCrt.GetComponent<listFriendFb>().player = player;
				friendBox.Add(boxCrt);
			}
		}
	}

	public void GameRequest(string id, listFriendFb item)
	{
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		// Kept so the callback can show this row's invite control again if the request is
		// cancelled.
		itemOnGo = item;
		List<string> IdList = new List<string>(new string[]{id});
		Facebook.Unity.FB.AppRequest(
			message: "Mau main game dapet gaji? Ayo main ralratra.com!!!",
			to: IdList,
			filters: null,
			excludeIds: null,
			maxRecipients: null,
			data: "",
			title: "RALRATRA.COM",
			callback: AppRequestCallback
		);
	}

	void AppRequestCallback(Facebook.Unity.IAppRequestResult result)
	{
		Debug.Log("AppRequestCallback");
		if (result.Error != null)
		{
			Debug.LogError(result.Error);
			return;
		}
		Debug.Log("Invite Result: " + result.RawResult);
		object obj;
		object objTemp;
		// A "cancelled" key is checked before "to", and a "to" list means the request went out;
		// either way the remembered row is released afterwards.
		if (result.ResultDictionary.TryGetValue("cancelled", out obj))
		{
			Debug.Log("Request cancelled");
			AN_PoupsProxy.showMessage("Result", "Invitation Failed", AndroidDialogTheme.ThemeDeviceDefaultDark);
			itemOnGo.invite.SetActive(true);
		}else if(result.ResultDictionary.TryGetValue("to", out objTemp))
		{
			Debug.Log("Request sent " + objTemp.ToString());
			AN_PoupsProxy.showMessage("Result", "Invitation Success", AndroidDialogTheme.ThemeDeviceDefaultDark);
		}
		itemOnGo = null;
	}

	public void Invite()
	{
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		// Opens a general app request with no chosen recipients and no callback.
		Facebook.Unity.FB.AppRequest(
		    message: "Mau main game dapet gaji? Ayo main ralratra.com!!!",
		    title: "RALRATRA.COM"
		);
		
	}

	void AppInviteCallback(Facebook.Unity.IAppInviteResult result)
	{
		print("result invite: " + result.RawResult);
	}

	public void BackTo(string to)
	{
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		if(to == "cari"){
			typeFriend = string.Empty;
			// Going back to the search panel stops any running coroutine, including UpdatePVP, and
			// hides every sub-panel.
			StopAllCoroutines();
			System.GC.Collect();
			cari.SetActive(true);
			temanFb.SetActive(false);
			lawanByNama.SetActive(false);
			input.SetActive(false);
			confirm.SetActive(false);
			confirmMrRensaren.SetActive(false);
		}else if(to == "home"){
			SceneManager.LoadScene("homescene");
		}
		
	}
	public void CloseAlert()
	{
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		instance.alert.SetActive(false);
		instance.alertText.text = string.Empty;
		// After an alert from a name search, closing it reopens the name input.
		if(onInput){
			onInput = false;
			InputName();
		}
	}
}
