/*
 * Runs a polled chat panel for a Unity scene, talking to PHP endpoints under mGameManager.server.
 * Start fetches the word-filter list, then the latest chat id and a send cooldown, and only after
 * that does Update begin polling. Each second, Update restarts GetChat once the previous fetch has
 * finished, and it counts down the cooldown that Send starts. Outgoing text passes through
 * cekAlphaNum for masking before Send posts it. A separate loop refreshes the broadcast text every
 * 30 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class chatManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so other scripts can reach the most recently awakened instance.
	/// </summary>
	public static chatManager instance;
	public InputField inputChat;
	public Text chatText;
	public Text previewChat;
	public Text placeHolder;
	public Text broadcast;
	public GameObject content;
	public GameObject buttonSend;
	public string chatString;
	/// <summary>
	/// Running preview log, which only ever grows by appending; previewChat shows it in full.
	/// </summary>
	string previewText;
	public bool chatActive;
	public bool getChat;
	public bool delay;
	public float timecount;
	public int chatLastId;
	public int chatDelay;
	public int delayCount;
	/// <summary>
	/// These four parallel lists hold only the batch from the latest GetChat, and index i refers to
	/// the same message in each.
	/// </summary>
	public List<string> chatId = new List<string>();
	public List<string> userId = new List<string>();
	public List<string> name = new List<string>();
	public List<string> msg = new List<string>();
	string[] badWords;

	void Awake () {
		instance = this;
	}

	void Start () {
		chatActive = false;

		delay = false;
		timecount = 0;
		chatLastId = 0;

		chatString = string.Empty;

		previewText = "Ayo chat dengan sesama Cebaners disini...";
		previewChat.text = previewText;

		placeHolder.text = "Tulis disini ya... (Max 100 huruf)";

		// getBadWords chains into GetLastChat, so polling starts only after the filter list
		// request has finished.
		StartCoroutine ("getBadWords");
		StartCoroutine (get_claw_chat ());
	}

	IEnumerator getBadWords () {
		string url = mGameManager.server + "get_bad_words.php";
		WWW www = new WWW(url);
		yield return www;

		string responseString = www.text;
		JSONArray jArray = JSONArray.Parse(responseString);

		if (jArray != null)
		{
			badWords = new string[jArray.Length];
			for(int i=0;i<jArray.Length;i++) {
				JSONObject jObject = JSONObject.Parse (jArray[i].ToString ());

				badWords[i] = jObject.GetString("sensor_word");
			}
		}

		StartCoroutine ("GetLastChat");
	}

	IEnumerator GetLastChat () {
		string url = mGameManager.server + "get_chat_id.php";
		WWW www = new WWW(url);
		yield return www;

		// The response is expected as "lastId#delaySeconds"; a missing delay part leaves chatDelay
		// at its previous value.
		string[] lines = www.text.Split("#"[0]);
		int.TryParse (lines[0],out chatLastId);
		if (lines.Length > 1)
			int.TryParse (lines[1],out chatDelay);
		delayCount = chatDelay;

		getChat = true;
		chatActive = true;
	}

	void Update () {
		if (!chatActive)
			return;
		
		// Accumulates frame time so the block below runs about once per second; any time beyond
		// one second is dropped when it resets.
		timecount = timecount+Time.deltaTime;

		 if (timecount >= 1f) {
			timecount = 0;

		 	// getChat is cleared here and set again only when GetChat ends, so at most one fetch
		 	// runs at a time.
		 	if (getChat) {
		 		getChat = false;
		 		StopCoroutine ("GetChat");
		 		StartCoroutine ("GetChat");
		 	}

		 	if (delay) {
		 		// Counts down whole seconds of cooldown; at zero the input and button are
		 		// re-enabled and the counter reloads from chatDelay.
		 		delayCount--;

		 		if (delayCount <= 0) {
		 			delay = false;

					placeHolder.text = "Tulis disini ya... (Max 100 huruf)";	
					inputChat.GetComponent<InputField>().enabled = true;

					buttonSend.GetComponent<Image>().color = Color.white;
					buttonSend.GetComponent<Button>().enabled = true;
					delayCount = chatDelay;
		 		}
		 		else
					placeHolder.text = "Tunggu ya, kamu bisa chat "+delayCount+" detik lagi";
		 	}
		 }
	}

	public void SendChat () {
		if (inputChat.text != string.Empty && inputChat.text != null) {
			string resultChat = cekAlphaNum(inputChat.text);
			StartCoroutine ("Send",resultChat);
		}
	}

	/// <summary>
	/// Masks filtered words while leaving punctuation in place. For example, with "hi, bad!" and
	/// filter "bad", the non-alphanumerics become spaces ("hi  bad "), the match turns to "***"
	/// ("hi  *** "), and the marked positions get their punctuation back ("hi, ***!").
	/// </summary>
	public string cekAlphaNum(string text) {

		string text1 = text;
		string text2 = text;

		int[] status = new int[text1.Length];
		char[] words = new char[text1.Length];

		for(int a = 0; a < text1.Length; a++)
			if (!System.Char.IsLetterOrDigit(text1[a])) {
				status[a] = 1;
				words[a] = text1[a];
				System.Text.StringBuilder sb = new System.Text.StringBuilder (text1);
				sb[a] = ' ';
				text1 = sb.ToString();
			}

		string text4 = text2; 
		Debug.Log ("lama : "+text1);
		// Matching is tested on the unmasked original, but the replacement is applied to the
		// masked copy. Each replacement has the same length as the word, so the saved indices
		// still line up.
		for (int i=0;badWords != null && i<badWords.Length;i++) {
			if (text4.Contains(badWords[i])) {
				System.Text.StringBuilder displayBuilder = new System.Text.StringBuilder (badWords[i]);
				string stringDisplay=string.Empty;
				for (int j=0;j<badWords[i].Length;j++) {
					displayBuilder[j] = '*';
					stringDisplay = displayBuilder.ToString();
				}
				System.Text.StringBuilder displayBuilder2 = new System.Text.StringBuilder (text1);
				displayBuilder2.Replace(badWords[i],stringDisplay);
				text1 = displayBuilder2.ToString();
			}
		}

		// status and words are indexed by position in the original text. Restoring at the same
		// indices depends on no replacement changing the text length.
		for(int i = 0; i < text1.Length; i++)
			if (status[i] == 1) {
				System.Text.StringBuilder sb = new System.Text.StringBuilder (text1);
				sb[i] = words[i];
				text1 = sb.ToString();
        }

		Debug.Log ("paling baru : "+text1);
		string text6 = text1;
		return text6;
	}

	IEnumerator Send (string chat) {
		if (!soundBtn.mute)
			AudioManager.instance.SFX_Btn();
		
		Debug.Log ("chat : "+chat);

		// Input stays locked from here until the Update countdown runs out after the post.
		placeHolder.text = "Mengirim chat ...";	
		inputChat.GetComponent<InputField>().enabled = false;

		buttonSend.GetComponent<Image>().color = Color.gray;
		buttonSend.GetComponent<Button>().enabled = false;

		inputChat.text = string.Empty;
		chatString = "\n<color=#D54520FF>"+emailManager.mUserName+":</color> "+chat;
		// The line is shown locally before the server replies, so it appears even if the post
		// fails.
		chatText.text += chatString+"\n"+"<color=#00CCACFF>---------------------------------------------</color>";

		string url = mGameManager.server + "send_chat.php";

		WWWForm form = new WWWForm ();
		form.AddField("user_id",emailManager.mUserID);
		form.AddField("user_name",emailManager.mUserName);
		form.AddField("message",chat);

		WWW www = new WWW(url,form);

		yield return www;

		previewText+="\n"+emailManager.mUserName+": "+chat;
		previewChat.text = previewText;

		// Resetting timecount makes the first cooldown tick a full second after the post finishes.
		timecount = 0;
		delay = true;
	}

	IEnumerator GetChat () {

		string url = mGameManager.server + "get_chat.php";

		WWWForm form = new WWWForm ();
		// Sends the last id seen; chatLastId advances to the final item's id from each batch.
		form.AddField("chat_id",chatLastId);
		form.AddField("user_id",emailManager.mUserID);
		
		WWW www = new WWW(url,form);

		yield return www;

		print ("chat: "+www.text);
		string responseString = string.Empty+www.text;

		// A literal "null" body skips parsing, but the preview refresh and re-arming below still
		// run.
		if (responseString!="null") {

			JSONArray jArray = JSONArray.Parse(responseString);

			chatId.Clear();
			userId.Clear();
			name.Clear();
			msg.Clear();

			if (jArray != null) {
				for(int i=0; i < jArray.Length; i++) {

					JSONObject jobject = JSONObject.Parse (jArray[i].ToString());

					chatId.Add	( jobject.GetString("chat_id"));
					userId.Add	( jobject.GetString("user_id"));
					name.Add	( jobject.GetString("user_fullname"));
					msg.Add		( jobject.GetString("message"));


					//if last item
					if (i == jArray.Length - 1) {
						string lastId = jobject.GetString("chat_id");
						int.TryParse (lastId,out chatLastId);

						//update preview text
						previewText+="\n"+name[i]+": "+msg[i];
					}

					//if second last item
					if (jArray.Length > 1 && i == jArray.Length - 2) {

						//update preview text
						previewText+="\n"+name[i]+": "+msg[i];
					}
						
					// Two specific user ids get their own formatting below, and every other user
					// uses the standard name-colored line.
					if (userId[i]!="400360" && userId[i]!="425370") {	
						chatString = "\n<color=#D54520FF>"+name[i]+":</color> "+msg[i];
						chatText.text += chatString+"\n"+"<color=#00CCACFF>---------------------------------------------</color>";
					}

					if (userId[i] == "400360") {
						chatString = "\n<size=15>"+name[i]+":<color=#ff0000> "+msg[i]+"</color></size>";
						chatText.text += chatString+"\n"+"<color=#00CCACFF>---------------------------------------------</color>";
					}

					if (userId[i] == "425370") {
						chatString = "\n<color=#ff0000>"+msg[i]+"</color>";
						chatText.text += chatString+"\n"+"<color=#00CCACFF>---------------------------------------------</color>";
					}

					// Messages are revealed 0.2 seconds apart, so a large batch delays the next
					// poll by that much per item.
					yield return new WaitForSeconds (0.2f);
				}
			}
		}

		previewChat.text = previewText;

		timecount = 0;
		// Re-arming here lets Update start the next fetch on its next one-second tick.
		getChat = true;
	}

	IEnumerator get_claw_chat () {
		// Loops for the object's lifetime, waiting 30 seconds after each response, independent of
		// chatActive.
		while(true) {
			WWW www2 = new WWW(mGameManager.server + "get_claw_chat.php");
			yield return www2;
			broadcast.text = www2.text;

			yield return new WaitForSeconds (30);
		}
	}
}
