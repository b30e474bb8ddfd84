/*
 * Fills an item info panel for the item picked by TepokanManager.instance.itemId. Image, price and
 * a scrolling notice come from TepokanManager lists. The activity feed, leaderboard, countdown and
 * the user's count are fetched from endpoints under RootManager.instance.mUrl2. ResetInfo stops
 * the running coroutines, clears state and texts, then calls loadTepokanData to start everything
 * again. Coroutines are started by string name so that StopCoroutine with the same name can stop
 * them.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using System.Security.Cryptography;

public class TepokanInfoManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the last instance to awaken is the one other code reaches.
	/// </summary>
	public static TepokanInfoManager instance;

	public RawImage tepokanImage, tepokanImageTutorial;
	public Text tepokanText, timeText, tepokanPriceText, tepokanCountText, tepokanActivityText, tepokanLeaderboardDateText;
	public GameObject[] juaraObj;
	public GameObject[] leaderboardObj;
	/// <summary>
	/// Parallel lists refilled by each get_notif reply, where the same index is the same entry;
	/// set_notif_activity_text reads them by index.
	/// </summary>
	public List<string> board_id = new List<string>(), user_name = new List<string>();

	private int id = 0;
	/// <summary>
	/// lastId is the newest uniq_id, sent back on the next poll; lastIdFlag is the id last shown,
	/// so the feed text grows only when it changes.
	/// </summary>
	private int lastId = 0, lastIdFlag = 0;
	private string tepokanInfo = string.Empty;
	/// <summary>
	/// Seconds left, set by get_timer and lowered by timerCounter.
	/// </summary>
	private int timeInSec = 0;

	public void Awake ()	{  instance = this;  }

	void Start () {

	}

	/// <summary>
	/// Coroutines are stopped before each text is cleared, so no running coroutine writes the old
	/// item's data after the clear.
	/// </summary>
	public void ResetInfo () {
		id = 0;
		lastId = 0;
		lastIdFlag = 0;
		timeInSec = 0;
		tepokanInfo = string.Empty;

		StopCoroutine ("get_notif");
		StopCoroutine ("set_notif_activity_text");
		tepokanActivityText.text = string.Empty;

		StopCoroutine ("leaderboardIenum");
		StopCoroutine ("get_leaderboard");
		// Assumes juaraObj holds at least ten entries.
		for (int i = 0; i < 10; i++) {
			juaraObj [i].transform.FindChild ("juara1").GetComponent<Text> ().text = string.Empty;
			juaraObj [i].transform.FindChild ("juara1Tepok").GetComponent<Text> ().text = string.Empty;
		}
		tepokanLeaderboardDateText.text = string.Empty;

		StopCoroutine ("get_item_image");
		tepokanImage.texture = null;

		tepokanPriceText.text = string.Empty;

		StopCoroutine ("moveText");
		tepokanText.text = string.Empty;

		StopCoroutine ("get_timer");
		StopCoroutine ("timerCounter");
		timeText.text = string.Empty;

		StopCoroutine ("get_user_tepok_count");
		tepokanCountText.text = string.Empty;

		loadTepokanData ();
	}

	public void loadTepokanData () {
		getItemImage ();
		getNotif ();

		getLeaderboard ();
		StartCoroutine ("leaderboardIenum");

		getTepokanPrice ();
		getTepokanText ();

		getTimer ();
		getUserTepokCount ();
	}

	/// <summary>
	/// Stopping before starting keeps a single poll alive; get_notif calls this again when it ends,
	/// so polling loops.
	/// </summary>
	public void getNotif () {
		print ("GET NOTIF");
		StopCoroutine ("get_notif");
		StartCoroutine ("get_notif");
	}

	IEnumerator get_notif () {
		string myUrl = RootManager.instance.mUrl2 + "get_tepokan_activity.php";
		WWWForm mForm = new WWWForm ();
		mForm.AddField ("item_id", TepokanManager.instance.tepokanId [TepokanManager.instance.itemId]);
		mForm.AddField ("uniq_id", lastId);

		WWW myWWW = new WWW (myUrl, mForm);

		yield return myWWW;

		string result = myWWW.text.ToString ();
		print ("result notif: "+result);
		result = result.Replace ("\\", string.Empty);

		JSONArray jArray = JSONArray.Parse (result);

		board_id.Clear ();
		user_name.Clear ();
		if (jArray != null && jArray.Length > 0) {
			for (int i = 0; i < jArray.Length; i++) {
				JSONObject jObject = JSONObject.Parse (jArray [i].ToString ());
				board_id.Add(jObject.GetString ("uniq_id"));
				user_name.Add(jObject.GetString ("user_fullname"));
			}
			// The first entry is taken as the newest id; int.Parse throws if it is not an integer.
			lastId = int.Parse (board_id [0]);
		}
		print ("lastId: "+lastId);
		print ("lastIdFlag: "+lastIdFlag);
		// An empty reply leaves lastId as it was, so it takes the wait branch. Example: flag 50
		// and reply id 57 gives flag 57, names appended, immediate re-poll; a second reply of 57
		// waits one second first.
		if (lastId != lastIdFlag) {
			lastIdFlag = lastId;
			set_notif_text ();
		} else	{
			yield return new WaitForSeconds (1.0f);
		}

		getNotif ();
	}

	public void set_notif_text () {
		StartCoroutine ("set_notif_activity_text");
	}

	IEnumerator set_notif_activity_text () {
		int flag = 0;
		print ("board id: "+board_id.Count);
		while (flag < board_id.Count) {
			yield return new WaitForSeconds (0.01f);
			// Names are cut to 15 characters with the last three turned to dots, stored back into
			// the list: a 17-letter name keeps 12 letters plus "...".
			if (user_name [flag].Length > 15) {
				user_name [flag] = user_name [flag].Substring (0, 15);
				StringBuilder sb = new StringBuilder (user_name [flag]);
				sb[12] = '.';
				sb[13] = '.';
				sb[14] = '.';
				user_name [flag] = sb.ToString ();
			}
			// Lines accumulate; only ResetInfo empties this text.
			tepokanActivityText.text += "\n" + user_name [flag] + " <color=red><size=8>lagi TEPOK</size></color>";
			flag++;
		}
		flag = 0;
	}

	IEnumerator leaderboardIenum () {
		while (true) {
			yield return new WaitForSeconds (60.0f);
			print ("get leaderboard data");
			getLeaderboard ();
		}
	}

	public void getLeaderboard () {
		StartCoroutine ("get_leaderboard");
	}

	IEnumerator get_leaderboard () {
		string myUrl = RootManager.instance.mUrl2 + "get_tepokan_leaderboard.php";
		WWWForm mForm = new WWWForm ();
		mForm.AddField ("item_id", TepokanManager.instance.tepokanId [TepokanManager.instance.itemId]);

		WWW myWWW = new WWW (myUrl, mForm);

		yield return myWWW;

		string result = myWWW.text.ToString ();
		print (result);
		// Expects 21 fields: ten name/count pairs at 2i and 2i+1, then the date at index 20. Fewer
		// fields throw partway, leaving earlier rows updated.
		string[] juara = result.Split ('#');
		int flag = 0;
		for (int i = 0; i < 10; i++) {
			juaraObj [i].transform.FindChild ("juara1").GetComponent<Text> ().text = juara [flag];
			leaderboardObj [i].transform.FindChild ("nama").GetComponent<Text> ().text = juara [flag];

			flag++;
			juaraObj [i].transform.FindChild ("juara1Tepok").GetComponent<Text> ().text = juara [flag];
			leaderboardObj [i].transform.FindChild ("tepok").GetComponent<Text> ().text = juara [flag];
			flag++;
		}
		tepokanLeaderboardDateText.text = juara [flag];
	}

	public void getItemImage () {
		// imageTepokan works as a cache filled in item order; an index past its end downloads the
		// picture, and it is appended only when itemId equals the current count.
		if (TepokanManager.instance.itemId < TepokanManager.instance.imageTepokan.Count) {
			tepokanImage.texture = TepokanManager.instance.imageTepokan [TepokanManager.instance.itemId];
			tepokanImageTutorial.texture = TepokanManager.instance.imageTepokan [TepokanManager.instance.itemId];
		} else	{
			StartCoroutine ("get_item_image");
		}
	}

	IEnumerator get_item_image () {
		// The index is captured before the download, so the cache check uses the item requested
		// rather than a later itemId.
		int id = TepokanManager.instance.itemId;
		string mUrl = TepokanManager.instance.tepokanImage [id];
		WWW myWWW = new WWW (mUrl);

		yield return myWWW;

		// Appending only when id equals the count keeps list index equal to item index; otherwise
		// the texture is shown but not cached.
		if (id == TepokanManager.instance.imageTepokan.Count)
			TepokanManager.instance.imageTepokan.Add (myWWW.texture);
		tepokanImage.texture = myWWW.texture;
		tepokanImageTutorial.texture = myWWW.texture;
	}

	public void getTepokanPrice () {
		tepokanPriceText.text = TepokanManager.instance.tepokanPrice [TepokanManager.instance.itemId];
	}

	public void getTepokanText () {
		tepokanInfo = TepokanManager.instance.tepokanNotif [TepokanManager.instance.itemId];
		StartCoroutine ("moveText");
	}

	IEnumerator moveText () {
		string mString = string.Empty;
		// mString is always empty here, so this waits one frame before tepokanInfo is read.
		if (mString == null || mString == string.Empty)
			yield return 0;

		mString = tepokanInfo;
		// Example: "AB" becomes "AB__________AB__________", 24 characters.
		mString = mString + "__________" + mString + "__________";
		int x = 0;
		char[] c = mString.ToCharArray ();
		tepokanText.text = string.Empty;

		while (x < c.Length) {
			tepokanText.text += c [x];
			x++;
			// Resetting at the last index means the final character is never shown before the text
			// restarts.
			if (x == (c.Length - 1)) {
				x = 0;
				tepokanText.text = string.Empty;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void getTimer () {
		StartCoroutine ("get_timer");
	}

	IEnumerator get_timer () {
		string mUrl = RootManager.instance.mUrl2 + "get_tepokan_timer.php?item_id=" + TepokanManager.instance.tepokanId [TepokanManager.instance.itemId];
		WWW myWWW = new WWW (mUrl);

		yield return myWWW;
		string result = "0";
		// On error the countdown starts from 0; a non-numeric body makes int.Parse throw, and the
		// counter is then not started.
		if (myWWW.error == null) {
			result = myWWW.text.ToString ();
			timeInSec = int.Parse (result);
		} else
			timeInSec = 0;
		
		startTimerCount ();
	}

	public void startTimerCount () {
		StartCoroutine ("timerCounter");
	}

	IEnumerator timerCounter () {
		// Ticks once per second while the object exists.
		while (gameObject) {
			yield return new WaitForSeconds (1.0f);
			timeInSec--;
			timeParse(timeInSec);
		}
	}

	private void timeParse (int counter) {
		// Negative values are skipped, so the display stops at 00:00:00; a starting value of 0
		// leaves it empty.
		if (counter < 0)
			return;
		
		// Example: 3725 gives 1, 2 and 5, shown as "01:02:05".
		int a = (counter / 3600);
		int b = ((counter % 3600) / 60);
		int c = ((counter % 3600) % 60);

		timeText.text = string.Empty + a.ToString ("00") + ":" + b.ToString ("00") + ":" + c.ToString ("00");
	}

	public void getUserTepokCount () {
		StartCoroutine ("get_user_tepok_count");
	}

	IEnumerator get_user_tepok_count () {
		string myUrl = RootManager.instance.mUrl2 + "get_user_tepokan_data.php";
		WWWForm mForm = new WWWForm ();
		mForm.AddField ("user_id", (string)emailManager.mUserID);
		mForm.AddField ("item_id", TepokanManager.instance.tepokanId [TepokanManager.instance.itemId]);

		WWW myWWW = new WWW (myUrl, mForm);

		yield return myWWW;

		// The raw response body is shown as the count.
		tepokanCountText.text = myWWW.text.ToString ();
	}

	/// <summary>
	/// Hashes the UTF-8 bytes with MD5 and writes each byte as two lowercase hex digits, for
	/// example 0x0a as "0a"; 16 bytes give 32 characters, so the final PadLeft adds nothing.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding ();
		byte[] bytes = ue.GetBytes (strToEncrypt);

		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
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
