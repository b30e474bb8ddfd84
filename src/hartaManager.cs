/*
 * Drives the treasure menu through one shared instance. Start runs two server requests. The status
 * reply is split into vip_counter, daily_gift and claimed_vip, and then flows through setHartaVip,
 * setDailyGift and checkDailyFortune. checkDailyFortune sets timer, starts timerTick and hides the
 * preloader that getAllStatus showed. The user-data reply fills the three counter texts. Requests
 * that write to the server send an MD5 of the user id or email joined with a fixed suffix. The
 * panel buttons toggle UI and reload scenes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Boomlagoon.JSON;
using UnityEngine.SceneManagement;

public class hartaManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so other scripts can use it from their own Start onward.
	/// </summary>
	public static hartaManager instance;
	public int vip_counter,claimed_vip;
	public Button[] vip_button;

	public GameObject popupSelamat;
	 public GameObject panel_menu,panel_VIP,panel_VIP_PALSU,panel_fortune;
	public Button fortune_btn,daily_btn,vip_btn;
	public GameObject canvas_main,canvas_daily,daily_gift_obj,countdown;
	public bool isVIP;
	public Text nyawa_text,coin_text,tiket_text;

	public string serverUrl = "https://game-server.example/harta/api/";
	public int daily_gift = 1;
	public Text fortune_timer,fortune_timer2;
	/// <summary>
	/// Seconds left until the fortune wheel can be used again. A value of -1 or below parks
	/// timerTick.
	/// </summary>
	public int timer = 10800;

	void Awake () {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		getAllStatus();
		getUserData();
	}

	public void getAllStatus(){
		openLoading ();
		StartCoroutine( get_all_status() );
	}

	IEnumerator get_all_status(){
		string url = serverUrl+"get_harta_status.php";
		WWWForm mForm = new WWWForm();
		string secure = Md5Sum((string)emailManager.mUserID+"USER_ID_SALT_PLACEHOLDER");
		mForm.AddField("user_id",(string)emailManager.mUserID);
		mForm.AddField("secure",secure);

		WWW myWWW = new WWW(url,mForm);
		yield return myWWW;
		if ( myWWW.error == null  ) {
			string returnString = myWWW.text.ToString();
			try{
				// Expects a reply like "a#b#c". A missing or non-numeric field jumps to the catch
				// block, which resets only vip_counter, so fields parsed earlier keep their new
				// values.
				string[] result = returnString.Split("#"[0]);
				vip_counter = int.Parse(result[0]);
				daily_gift = int.Parse(result[1]);
				claimed_vip = int.Parse(result[2]);
			}catch{
				vip_counter = 0;
				
			}
			print(vip_counter+" "+daily_gift);

		}
		// Runs even when the request failed, so the UI is still built from the previous field
		// values.
		setHartaVip();
	}

	public void setHartaVip(){
		for(int i=0;i<vip_button.Length;i++){
			vip_button[i].interactable = false;
		}

		// Needs vip_counter to be no larger than vip_button.Length. Unlocked slots get an opaque
		// white tint.
		for(int i=0;i<vip_counter;i++){
			vip_button[i].GetComponent<Image>().color = new Color (1f,1f,1f,1f);
		}

		if(vip_counter>0){
			isVIP = true;
			if(claimed_vip==0){
				// Only the newest slot can be claimed, and only while claimed_vip is 0.
				vip_button[vip_counter-1].interactable = true;
			}
			
			vip_button[vip_counter-1].GetComponent<Image>().color = new Color (1f,1f,1f,1f);
		}else{
			isVIP = false;
		}
		
		setDailyGift();
	}

	IEnumerator checkDailyFortune(){
     	string mUrl = serverUrl+"check_daily_fortune2.php?email="+WWW.EscapeURL((string)emailManager.mEmail);
		 WWW myWWW = new WWW(mUrl);
		 yield return myWWW;
		 
		 print("hasil www fortune : "+myWWW.text.ToString());

		 if(myWWW.error == null && myWWW.text.ToString() != "none"){
			 // The reply is the number of seconds elapsed. Example: 3600 gives timer 7200, shown
			 // as "02 : 00 : 00". After three hours or more, timer is clamped to 0.
			 int selisih = int.Parse(myWWW.text.ToString());
			 timer = 10800 - selisih;
			 if(timer <= 0){
				 timer = 0;
			 }
		 }else if(myWWW.text.ToString() == "none"){
			 timer = 0;
		 }
		 // The button stays off until timerTick counts down to 0.
		 fortune_btn.interactable = false;
		 StartCoroutine(timerTick());
		 closeLoading();
	}

	public void PlayTimer(){
		StartCoroutine(timerTick());
	}

	/// <summary>
	/// After 0, the value is decremented to -1 and the loop then just yields every frame. Setting
	/// timer to a positive value again, as SpinWheel does, resumes the countdown. Each call to this
	/// coroutine starts another loop that decrements the same field.
	/// </summary>
	IEnumerator timerTick(){
		while(true){
			if(timer<0){
				yield return 0;
			}else{
				if(timer==0){
					fortune_btn.interactable = true;
				}else if(timer>0){
					fortune_timer.text = timeParse(timer);
					fortune_timer2.text = timeParse(timer);
				}
				timer--;
				yield return new WaitForSeconds(1f);
			}
			yield return 0;
		}
	}

	/// <summary>
	/// Example: 3725 gives "01 : 02 : 05". Hours are not wrapped at 24.
	/// </summary>
	string timeParse(int counter){
		if(counter<= 0){
			return "00:00:00";
		}
		string val="00:00:00";
		int hour = counter / 3600;
		int minute = (counter % 3600) / 60;
		int second = (counter % 3600) % 60;
		val = "" + hour.ToString("00")+" : "+minute.ToString("00")+" : "+second.ToString("00");
		return val;
	}


	public void setDailyGift(){
		if(daily_gift == 0){
			daily_btn.interactable = true;
		}else{
			daily_btn.interactable = false;		
		}
		
		StartCoroutine(checkDailyFortune());
	}

	public void claimHartaVip(){
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		openLoading();
		StartCoroutine(claim_harta_vip());
	}

	IEnumerator claim_harta_vip(){
		 string url = serverUrl+"claim_harta.php";
		 WWWForm mForm = new WWWForm();
		 string secure = Md5Sum((string)emailManager.mUserID+"USER_ID_SALT_PLACEHOLDER");
		 mForm.AddField("user_id",(string)emailManager.mUserID);
		 mForm.AddField("secure",secure);

		 WWW myWWW = new WWW(url,mForm);
		 yield return myWWW;
		 if ( myWWW.error == null  ) {
			 string result = myWWW.text.ToString();
			 popupSelamat.SetActive(true);
			 // The raw reply text is used as the item name, and popupSelamat picks its picture
			 // from it.
			 popupSelamat.GetComponent<popupSelamat>().setItemName(result);
		 }

		closeLoading();
	}
	public void openLoading(){
		AndroidNativeUtility.ShowPreloader("Please Wait","Connecting to server....");
	}
	public void closeLoading(){
		AndroidNativeUtility.HidePreloader();	
	}

	public void openHartaVip(){
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		// Non-VIP users are shown panel_VIP_PALSU in place of panel_VIP.
		if(isVIP){
			panel_menu.SetActive(false);
			panel_VIP.SetActive(true);	
		}else{
			panel_menu.SetActive(false);
			panel_VIP_PALSU.SetActive(true);
		}
		
	}

	public void closeHartaVip(){
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		panel_VIP.SetActive(false);
		panel_VIP_PALSU.SetActive(false);
		panel_menu.SetActive(true);
		// The scene reload follows the panel toggles, so the fresh scene determines what is
		// finally shown.
		SceneManager.LoadScene("hartascene");
	}

	public void openDailyGift(){
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		// Does nothing while the gift is marked as taken (daily_gift not 0).
		if(daily_gift==0){
			canvas_main.SetActive(false);
			canvas_daily.SetActive(true);
			daily_gift_obj.SetActive(true);
			if(dailyGiftManager.instance != null){
				dailyGiftManager.instance.check_gift();
			}
		}
		

	}

	public void closeDailyGift(){
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		canvas_main.SetActive(true);
		canvas_daily.SetActive(false);
		SceneManager.LoadScene("hartascene");
	}


	public void getUserData(){
		StartCoroutine(getData());
	}
	
	IEnumerator getData(){
		string email = (string) emailManager.mEmail;
      	string secure = Md5Sum(email + "EMAIL_SALT_PLACEHOLDER");

		WWWForm mForm = new WWWForm();
        mForm.AddField("email", email);
        mForm.AddField("secure", secure);

		string myUrl = serverUrl + "get_user_data.php";

		WWW myWWW = new WWW(myUrl, mForm);
      	yield return myWWW;

		print("hasil nih :  "+myWWW.text.ToString());

		// A reply of "0" leaves the texts unchanged. Otherwise each field must hold an integer
		// string, or int.Parse throws and the coroutine stops.
		if(myWWW.text.ToString() != "0"){
			JSONObject jObject = JSONObject.Parse(myWWW.text.ToString());
			// coin_text shows user_ticket and tiket_text shows user_tepokan_ticket.
			coin_text.text = ""+int.Parse(jObject.GetString("user_ticket"));
			nyawa_text.text = ""+int.Parse(jObject.GetString("user_live"));
			tiket_text.text = ""+int.Parse(jObject.GetString("user_tepokan_ticket"));
		}
	}

	public void openPanelFortune(){
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		countdown.SetActive(false);
		panel_menu.SetActive(false);
		panel_fortune.SetActive(true);
	}

	public void claim(int num){
			if(!soundBtn.mute){
				AudioManager.instance.SFX_Btn();
			}
			StartCoroutine(claim_fortune(num));
	}

	IEnumerator claim_fortune(int num){
		string mUrl = serverUrl + "insert_fortune.php";
		string secure = Md5Sum((string)emailManager.mEmail+"EMAIL_SALT_PLACEHOLDER");
		
		WWWForm mForm = new WWWForm();

	    mForm.AddField("email",(string)emailManager.mEmail);
	    mForm.AddField("num",num);
	    mForm.AddField("secure",secure);

	    WWW myWWW = new WWW(mUrl,mForm);
		yield return myWWW;
		// The reply is only logged, and nothing waits on its result.
		print("hasil wait: "+myWWW.text);
		
	}

	public void beli_harta(){
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		iap.instance.Purchase("harta_sakti");
	}

	public void backHome(){
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		SceneManager.LoadScene("homescene");
	}

	/// <summary>
	/// Encodes the string as UTF-8, hashes it, and writes each byte as two lowercase hex digits.
	/// The 16-byte hash therefore already gives 32 characters.
	/// </summary>
	public string Md5Sum( string strToEncrypt ){
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new 
		System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hash bytes to a string (base 16)
		string hashString = "";
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		return hashString.PadLeft(32, '0');
	}
	
}
