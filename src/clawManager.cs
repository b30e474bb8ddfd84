/*
 * Runs a prize claw machine screen. It fetches the prize list, builds two UI lists and the item
 * boxes from it, then fetches the player's ball count for each prize, and only then lets
 * startMachine run. During a play, random_claw asks the server for the prize while Update moves
 * the claw. Update, countdown and selesai pass control between them through shared flags:
 * claw_started, in_postition, can_play, animDone and dropItem. Each won prize calls reloadItem,
 * which locks play again until the list and the counts are fetched anew.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Boomlagoon.JSON;
using UnityEngine.SceneManagement;
using System.Text;
using System.Security.Cryptography;

public class clawManager : MonoBehaviour
{
	/// <summary>
	/// Holds whichever instance ran Awake last; hadiahItem and itemBox use it to reach itemBoxs,
	/// hadiahTutorial and the panels.
	/// </summary>
	public static clawManager instance;

	float speed = 50f ;

	public bool claw_started;
	bool in_postition;

	public GameObject claw;
	public GameObject clawItem;
	public Button klik_btn;

	public GameObject effect_poff;
	public GameObject hadiahTutorial;
	public GameObject block;

	public int user_coin;

	float startX = -98f;
	Vector3 readyPos = new Vector3(-35f,390f,0);
	Vector3 startPos = new Vector3(-95f,390f,0);
	bool can_play;

	float Xspeed = 7f;
	/// <summary>
	/// Clamp range for the claw's x while the player steers; readyPos.x (-35) lies left of minX, so
	/// the first steering frame snaps the claw to -31.
	/// </summary>
	float minX = -31f;
	float maxX = 95;

	public Sprite[] bolaSpr;

	public string[] itemImage_url;
	public string[] item_count;
	public string[] item_id;
	public string[] item_name;

	public Texture item_texture;

	public GameObject itemSingle;
	public GameObject ListParent;
	public GameObject itemSingleDetail;
	public GameObject ListParentDetail;
	public GameObject panelItemDetail;
	public GameObject panelTransaction;
	public GameObject panelItemKlikDetail;
	public GameObject panelBeliCoin;
	public GameObject suksesPanel;
	public Text suksesPanelText;
	public GameObject panelSelamat;

	public Text selamat_item_text;

	public Text itemKlikDetail_text;
	public Text itemKlikDetail_name_text;
	public RawImage itemKlikDetail_raw_image; 

	GameObject[] item_array;
	GameObject[] item_array_detail;
	public GameObject[] itemBoxs;
	public GameObject bolaDepan;
	public GameObject bolaTengah;
	public GameObject bolaBelakang;
	public GameObject[] bolas;
	float minBallX = -48f;
	float maxBallX = 122f;
	float minBallY = -107f;
	float maxBallY = -42f;
	public List<GameObject> bolabola = new List<GameObject>();

	bool animDone=false;
	bool dropItem = false;
	/// <summary>
	/// Only get_claw_user sets this true, and reloadItem clears it, so startMachine ignores presses
	/// while the list and counts are being refetched.
	/// </summary>
	bool can_start = false;

	void Awake(){
		instance = this;
	}
	void Start () {

		GetClawItem ();
		spawnBola ();
		block.SetActive (false);

	}
	public void startMachine(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}

		if (!can_start) {
			return;
		}

		if (!claw_started) {
			DataManager.instance.get_user_data ();

			if (user_coin < 10) {
				klik_btn.GetComponent<Image> ().color = Color.gray;
				panelBeliCoin.SetActive (true);
			} else {
				// Both coroutines start together: random_claw asks the server for the prize while
				// countdown times the steering window and the grab animation.
				claw_started = true;
				block.SetActive (true);

				klik_btn.GetComponent<Image> ().color = Color.gray;
				AudioManager.instance.SFX (AudioManager.instance.sfx_free);

				StartCoroutine (random_claw ());
				StartCoroutine (countdown ());
			}


		}
	}

	/// <summary>
	/// Posts the user id with an MD5 of the id plus a fixed salt string. The response text is the
	/// prize name, and it is put on the win popup that selesai opens later.
	/// </summary>
	IEnumerator random_claw(){
		string url = RootManager.instance.mUrl2 + "random_claw.php";

		WWWForm mForm = new WWWForm();

		string secure = Md5Sum(emailManager.mUserID + "YOUR_SECURE_SALT");

		mForm.AddField("user_id", emailManager.mUserID);
		mForm.AddField("secure", secure);

		// Create a download object
		WWW myWWW = new WWW(url, mForm);

		// Wait until the download is done
		yield return myWWW;

		if (myWWW.error == null) 
		{
			// Show the results text
			string result = myWWW.text.ToString();

			selamat_item_text.text = result;

			panelSelamat.GetComponent<popupSelamat>().setItemName(result);

			reloadItem();
			DataManager.instance.get_user_data ();
		} 
	}

	/// <summary>
	/// Runs one play frame by frame: move to readyPos, let the player steer until countdown clears
	/// can_play, wait for animDone, return to startPos, then slide the prize out.
	/// </summary>
	void Update () {
		if (claw_started) {
			if (!in_postition) {
				// At 50 units per second, the 60-unit trip from startPos (-95) to readyPos (-35)
				// takes about 1.2 seconds.
				float step = speed * Time.deltaTime;
				claw.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.MoveTowards (claw.GetComponent<RectTransform> ().anchoredPosition3D, readyPos, step);
				if (Vector3.Distance (claw.GetComponent<RectTransform> ().anchoredPosition3D, readyPos) < 0.1f) {
					in_postition = true;
					can_play = true;
					print ("ARRIVE AT READY POSITION");
				}
			} else if (can_play ) {
				// Tilt sets the speed: a magnitude of 0.4 or more gives 8, a smaller non-zero one
				// gives 5, and exactly 0 gives 7 with no movement; x = -0.6 gives velocity -4.8
				// and x = 0.2 gives 1.0.
				float move = Input.acceleration.x;
				if (move <= -0.4f || move >= 0.4f) {
					Xspeed = 8;
				}else if ((move >= -0.4f && move < 0f) || (move <= 0.4f && move > 0f)) {
					Xspeed = 5;
				}else{
					Xspeed = 7;
				}
				// A and D replace the tilt value with -1 or 1 at speed 7, giving a velocity of -7
				// or 7.
				if(Input.GetKey(KeyCode.A)) {
					Xspeed = 7;
					move = -1f;
				}else if(Input.GetKey(KeyCode.D)){
					Xspeed = 7;
					move = 1f;
				}
				claw.GetComponent<Rigidbody2D> ().velocity = new Vector2 (move * Xspeed, 0);
				// Physics moves the claw through its velocity, and the position is pulled back
				// into [minX, maxX] afterwards rather than the body being stopped.
				if (claw.GetComponent<RectTransform> ().anchoredPosition3D.x <= minX) {
					claw.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (minX, claw.GetComponent<RectTransform> ().anchoredPosition3D.y, 0f);
				}
				if (claw.GetComponent<RectTransform> ().anchoredPosition3D.x >= maxX) {
					claw.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (maxX, claw.GetComponent<RectTransform> ().anchoredPosition3D.y, 0f);
				}
			} else {
				// Reached once countdown clears can_play: the claw is held still during the grab
				// animation until animDone turns true.
				claw.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
				if (animDone) {
					clawItem.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-70f, 0);
					float step = speed * Time.deltaTime;
					claw.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.MoveTowards (claw.GetComponent<RectTransform> ().anchoredPosition3D, startPos, step);
					if (Vector3.Distance (claw.GetComponent<RectTransform> ().anchoredPosition3D, startPos) < 0.1f) {
						print ("ARRIVE AT START POSITION");
						// Clearing animDone makes this arrival branch fire once; dropItem then
						// starts the slide below, and selesai ends the round a second later.
						animDone = false;
						dropItem = true;
						StartCoroutine (selesai ());
					}
				}

				if (dropItem) {
					// The ball moves left at 400 units per second; starting from -70 it passes
					// -250 after 180 units, about 0.45 s, and is hidden before selesai resets it
					// at 1 s.
					clawItem.GetComponent<RectTransform> ().anchoredPosition -= new Vector2 (Time.deltaTime * 400f, 0f);
					if (clawItem.GetComponent<RectTransform> ().anchoredPosition.x < -250f) {
						clawItem.SetActive (false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Ends the round: it resets the ball and every play flag so startMachine accepts the next
	/// press, hides block, and shows the win popup with its sound and effect.
	/// </summary>
	IEnumerator selesai(){
		yield return new WaitForSeconds(1f);

		block.SetActive (false);
		dropItem = false;
		clawItem.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-70f, 0);
		clawItem.SetActive (false);
		panelSelamat.SetActive (true);
		AudioManager.instance.SFX (AudioManager.instance.sfx_win);

		GameObject obj = Instantiate (effect_poff, new Vector3 (0f, 1.5f, 0f), Quaternion.identity) as GameObject;

		claw_started = false;
		in_postition = false;
		can_play = false;
		klik_btn.GetComponent<Image> ().color = Color.white;
	}

	/// <summary>
	/// One play runs as 5 s of steering, then the grab animation, a random ball sprite after 1.5 s,
	/// and after another 1.5 s animDone hands control back to Update for the return.
	/// </summary>
	IEnumerator countdown(){
		animDone = false;
		yield return new WaitForSeconds(5.0f);
		can_play = false;
		claw.GetComponent<Animation> ().Play ();
		yield return new WaitForSeconds(1.5f);
		clawItem.GetComponent<Image> ().sprite = bolaSpr [UnityEngine.Random.Range (0, bolaSpr.Length)];
		clawItem.SetActive (true);
		yield return new WaitForSeconds(1.5f);
		animDone = true;
	}

	public void GetClawItem(){
		StartCoroutine(get_claw_items());
	}

	/// <summary>
	/// Fills four parallel arrays with the same index per prize. On an error or an empty array no
	/// list is rebuilt and get_claw_user is not started from here.
	/// </summary>
	IEnumerator get_claw_items(){

		string url = RootManager.instance.mUrl2 + "get_claw_item.php";

		// Create a download object
		WWW myWWW = new WWW(url);

		// Wait until the download is done
		yield return myWWW;

		if (myWWW.error == null) 
		{
			string result = myWWW.text.ToString();
			JSONArray jArray = JSONArray.Parse(result);
			if (jArray.Length > 0) {
				int arrayLength = jArray.Length;
				itemImage_url = new string[arrayLength];
				item_id = new string[arrayLength];
				item_count = new string[arrayLength];
				item_name = new string[arrayLength];
				for (int i = 0; i < arrayLength; i++) {
					JSONObject jObject = JSONObject.Parse (jArray [i].ToString ());
					item_id [i] = jObject.GetString ("item_id");
					item_count [i] = jObject.GetString ("item_counter");
					itemImage_url [i] = jObject.GetString ("image_url");
					itemImage_url [i] = itemImage_url [i].Replace ("\\", "");
					item_name [i] = jObject.GetString ("item_name");
				}
				refreshList (jArray.Length);
			}
		}
		print ("HASIL RETURN GET ITEM : " + myWWW.text.ToString ());
	}

	/// <summary>
	/// Applies each prize's count to the list row, detail row and item box found through item_id,
	/// and skips ids that are not in item_id. A non-numeric counter makes int.Parse throw, which
	/// ends the coroutine before can_start is set.
	/// </summary>
	IEnumerator get_claw_user(){
		string url = RootManager.instance.mUrl2 + "get_claw_user.php";

		WWWForm mForm = new WWWForm();

		string secure = Md5Sum(emailManager.mUserID + "YOUR_SECURE_SALT");

		mForm.AddField("user_id", emailManager.mUserID);
		mForm.AddField("secure", secure);

		// Create a download object
		WWW myWWW = new WWW(url, mForm);

		// Wait until the download is done
		yield return myWWW;

		if (myWWW.error == null) 
		{
			string result = myWWW.text.ToString();
			JSONArray jArray = JSONArray.Parse(result);
			int arrayLength = jArray.Length;
			if (jArray.Length > 0) {
				for (int i = 0; i < arrayLength; i++) {
					JSONObject jObject = JSONObject.Parse (jArray[i].ToString());
					string item_id_user = jObject.GetString ("item_id");
					string item_counter_user = jObject.GetString ("counter");
					string item_claimed = jObject.GetString ("claimed");

					// This index also selects the entries in item_array, item_array_detail and
					// itemBoxs, because addList built all of them in the same order.
					int keyIndex = Array.IndexOf (item_id, item_id_user);
					if (keyIndex < 0) {
						continue;
					}

					item_array [keyIndex].GetComponent<hadiahItem>().set_user_counter (int.Parse(item_counter_user));
					item_array_detail [keyIndex].GetComponent<hadiahItem>().set_user_counter (int.Parse(item_counter_user));
					if (keyIndex < itemBoxs.Length) {
						itemBoxs[keyIndex].GetComponent<itemBox>().set_selisih(int.Parse(item_counter_user));
					}

					item_array_detail [keyIndex].GetComponent<hadiahItem>().set_item_id (item_id_user);

					// "0" offers the claim button, which setClaimed enables only once the count
					// has reached the target.
					if (item_claimed == "0") {
						item_array_detail [keyIndex].GetComponent<hadiahItem>().setClaimed ();
					}
				}
			}
		}
		// Set even when the request failed, so play unlocks once the attempt finishes.
		can_start = true;
		print ("HASIL RETURN GET ITEM USER : " + myWWW.text.ToString ());
	}

	public void refreshList(int num){
		int count = ListParent.transform.childCount;
		removeList (count);
		addList (num);
	}

	public void removeList(int count){
		// Walks backwards over the count taken from ListParent. Destroy takes effect after the
		// frame, so child indices stay valid during the loop, and addList gives both parents the
		// same row count.
		for (int i = count - 1; i >= 0; i--) {
			if (ListParent.transform.childCount > 0) {
				if (ListParent.transform.GetChild (i)) {
					Destroy (ListParent.transform.GetChild (i).gameObject);
				}
			}
			if (ListParentDetail.transform.childCount > 0) {
				if (ListParentDetail.transform.GetChild (i)) {
					Destroy (ListParentDetail.transform.GetChild (i).gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Creates a list row and a detail row for each prize and fills itemBoxs up to their length. It
	/// starts get_claw_user last, so the counts land on the fresh rows.
	/// </summary>
	public void addList(int num){
		item_array = new GameObject[num];
		item_array_detail = new GameObject[num];
		for (int i = 0; i < num; i++) {
			GameObject obj = Instantiate (itemSingle, Vector3.zero, Quaternion.identity) as GameObject;
			obj.transform.SetParent (ListParent.transform, false);
			// Only the main row gets an index, so only its image load also fills the matching item
			// box and tutorial child; the detail row loads its image from image_url when it is
			// enabled.
			obj.GetComponent<hadiahItem>().index = i;
			obj.GetComponent<hadiahItem>().spawn_buletan(int.Parse(item_count[i]));
			obj.GetComponent<hadiahItem>().load_image(itemImage_url[i]);
			obj.GetComponent<hadiahItem>().set_item_name(item_name[i]);
			obj.GetComponent<hadiahItem> ().image_url = itemImage_url [i];
			item_array [i] = obj;

			GameObject obj2 = Instantiate (itemSingleDetail, Vector3.zero, Quaternion.identity) as GameObject;
			obj2.transform.SetParent (ListParentDetail.transform, false);
			obj2.GetComponent<hadiahItem>().spawn_buletan(int.Parse(item_count[i]));
			obj2.GetComponent<hadiahItem>().set_item_name(item_name[i]);
			obj2.GetComponent<hadiahItem> ().image_url = itemImage_url [i];
			item_array_detail [i] = obj2;

			if (i < itemBoxs.Length) {
				itemBoxs [i].GetComponent<itemBox> ().item_id = item_id [i];
				itemBoxs [i].GetComponent<itemBox> ().itemName = item_name [i];
				itemBoxs [i].GetComponent<itemBox> ().maxCount = int.Parse (item_count [i]);
			}
		}
		StartCoroutine (get_claw_user ());
	}

	public void openDetailPanel(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		panelItemDetail.SetActive (true);
	}

	public void closeDetailPanel(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		panelItemDetail.SetActive (false);
	}

	/// <summary>
	/// The z value uses the int overload of Random.Range, so depth runs from 0 to 14.
	/// </summary>
	public void spawnBola(){
		for(int i=0; i<140; i++){
			int acak = UnityEngine.Random.Range (0, bolas.Length);

			GameObject obj = Instantiate (bolas [acak], Vector3.zero, Quaternion.identity) as GameObject;
			obj.transform.SetParent (bolaBelakang.transform, false);
			obj.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (UnityEngine.Random.Range (minBallX, maxBallX), UnityEngine.Random.Range (minBallY, maxBallY), UnityEngine.Random.Range (0, 15));
			bolabola.Add (obj);
		}
	}

	void MoveBola(){
		foreach (GameObject obj in bolabola) {
			obj.GetComponent<Rigidbody2D> ().AddForce (transform.up*UnityEngine.Random.Range(0,10));
		}
	}

	public void closePanelSelamat(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		panelSelamat.SetActive (false);

		// While the stored tutorial step is below the tutorial length, the tutorial resumes with
		// its panel fully transparent.
		if (PlayerPrefs.GetInt ("tutorial_flow") < TutorialController1.instance.tutorial.Length) {
			TutorialController1.instance.panel.color = new Color(0f, 0f, 0f, 0f);
			TutorialController1.instance.OpenTutorial ();
		}
	}

	public void reloadItem(){
		can_start = false;
		GetClawItem ();
	}

	public void openPanelTransaction(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		panelTransaction.SetActive (true);
	}

	public void closePanelTransaction(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		panelTransaction.SetActive (false);
	}

	public void openPanelItemKlik(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		panelItemKlikDetail.SetActive (true);
		StartCoroutine (closeKlikDetailPanel ());
	}

	IEnumerator closeKlikDetailPanel(){
		yield return new WaitForSeconds(3.0f);
		closePanelItemKlik ();
	}

	public void closePanelItemKlik(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		panelItemKlikDetail.SetActive (false);
	}

	public void closeSuksesPanel(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		suksesPanel.SetActive (false);
	}

	public void closePanelBeliCoin(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		panelBeliCoin.SetActive (false);
	}

	public void beliCoin(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		mGameManager.instance.buyKoin = true;
		SceneManager.LoadScene ("beliscene");
	}

	/// <summary>
	/// Gives the lowercase hex MD5 of the UTF-8 bytes. Each of the 16 hash bytes becomes two
	/// digits, so 0x0A gives "0a" and the result is always 32 characters, which leaves the final
	/// PadLeft with nothing to change.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hashed bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}
}
