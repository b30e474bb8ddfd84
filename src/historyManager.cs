/*
 * Loads the current user's duel records from a server and shows them in two scrollable lists, a
 * result popup and a ranking panel. Loading runs as a chain of coroutines. GetPoint fetches the
 * point total, GetAvatar runs only when no avatar texture is cached, and GetData parses duel rows
 * into twelve parallel string lists. GetClassement and GetJawara then fill the ranking data and
 * hide the preloader. Every parallel list uses the same index for one duel, so the list builders,
 * OpenRespon and OpenResult all work by that index. tabStatus decides which list GetData rebuilds
 * and whether a tab button does anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

using CodeStage.AntiCheat.ObscuredTypes;

public class historyManager : MonoBehaviour {

	/// <summary>
	/// Static handle assigned in Awake; a second instance in the scene would overwrite it with
	/// itself.
	/// </summary>
	public static historyManager instance;
	public Text pointText;
	/// <summary>
	/// Parallel lists: entry i of each list describes the same duel, added together by GetData from
	/// fields 0 to 11 of one row. Changing one list without the others would misalign every index
	/// passed to OpenRespon and OpenResult.
	/// </summary>
	public List<string> pvpId = new List<string>();
	public List<string> senderId = new List<string>();
	public List<string> recipientId = new List<string>();
	public List<string> senderScore = new List<string>();
	public List<string> recipientScore = new List<string>();
	public List<string> status = new List<string>();
	public List<string> gameNum = new List<string>();
	public List<string> lawan = new List<string>();
	public List<string> lawanAvatar = new List<string>();
	public List<string> read = new List<string>();
	public List<string> limit = new List<string>();
	public List<string> statusDuel = new List<string>();
	public GameObject listTantangan;
	public GameObject listHasil;
	/// <summary>
	/// Rows instantiated for whichever list is showing; both builders destroy and clear them before
	/// adding new ones.
	/// </summary>
	public List<GameObject> box = new List<GameObject>();
	public GameObject contentTantangan;
	public GameObject contentHasil;
	public GameObject result;
	public GameObject respon;
	public GameObject scrollViewTantangan;
	public GameObject scrollViewHasil;
	public GameObject tabStatusDuel;
	public GameObject tabPeringkat;
	public GameObject info;
	private string tab;
	/// <summary>
	/// Holds "tantangan" or "hasil"; set by the list builders and read by GetData and the tab
	/// buttons.
	/// </summary>
	private string tabStatus;
	/// <summary>
	/// Badge counts that GetData only adds to and CheckNotif displays; Refresh is the one place
	/// that zeroes them.
	/// </summary>
	public int tantanganCount;
	public int hasilCount;
	public GameObject notifTantangan;
	public GameObject notifHasil;
	public GameObject loadingWindow;
	public GameObject alert;
	public Text alertText;

	public Text hadiahText;
	public Text scorePlayer;
	public Text namaLawan;
	public Text scoreLawan;
	public Text infoText;
	public Image logoGame;
	public RawImage fotoPlayer;
	public RawImage fotoLawan;
	/// <summary>
	/// Indexed by game number minus one in OpenResult, so game numbers 1 to 7 fit these seven
	/// slots.
	/// </summary>
	public Sprite[] logo = new Sprite[7];

	public List<string> klasemenName = new List<string>();
	public List<string> klasemenPoint = new List<string>();
	/// <summary>
	/// OpenClassement fills at most ten boxes, matching this length.
	/// </summary>
	public classementBox[] klasemenBox = new classementBox[10];
	public string[] jawara = new string[4];
	public string hadiah = string.Empty;
	public string hadiahW1 = string.Empty;
	public string hadiahW2 = string.Empty;
	public string hadiahW3 = string.Empty;
	public string hadiahW4 = string.Empty;
	public Text[] jawaraName = new Text[4];
	public Text[] hadiahMingguan = new Text[4];

	/// <summary>
	/// Result panels chosen by OpenResult: 0 win, 1 win against the fixed recipient ID, 2 lose, 3
	/// draw, 4 expired, 5 waiting.
	/// </summary>
	public GameObject[] hasil = new GameObject[6];

	void Awake ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		tab = "status_duel";
		tabStatus = "tantangan";
		result.SetActive (false);
		tabStatusDuel.SetActive (true);
		tabPeringkat.SetActive (false);
		notifHasil.SetActive (false);
		notifTantangan.SetActive (false);
		scrollViewTantangan.SetActive (false);
		scrollViewHasil.SetActive (false);

		// On the first visit the info panel shows and loading waits until CloseInfo stores the
		// flag and starts GetPoint; later visits start loading at once.
		if (!PlayerPrefs.HasKey ("info_duel")) {
			info.SetActive (true);
		} else {
			StartCoroutine ("GetPoint"); 
		}
	}

	public void CloseAlert ()
	{
		if (soundBtn.mute == false) {
			AudioManager.instance.SFX_Btn ();
		}
		alert.SetActive (false);
	}

	public void CloseInfo ()
	{
		if (soundBtn.mute == false) {
			AudioManager.instance.SFX_Btn ();
		}

		PlayerPrefs.SetInt ("info_duel", 1);
		info.SetActive (false);
		StartCoroutine ("GetPoint");
	}

	public void Refresh ()
	{
		// GetData only increments these counters, so they must be zeroed before reloading or the
		// badge numbers would grow with each refresh.
		hasilCount = 0;
		tantanganCount = 0;
		tab = "status_duel";
		// Unlike Start, a refresh reopens on the hasil list, because GetData rebuilds whichever
		// list tabStatus names.
		tabStatus = "hasil";
		result.SetActive (false);
		tabStatusDuel.SetActive (true);
		tabPeringkat.SetActive (false);
		notifHasil.SetActive (false);
		notifTantangan.SetActive (false);
		scrollViewTantangan.SetActive (false);
		scrollViewHasil.SetActive (false);
		StartCoroutine ("GetPoint");
	}
		
	IEnumerator GetPoint ()
	{
		// The preloader stays up through the whole coroutine chain and is hidden at the end of
		// GetJawara.
		AndroidNativeUtility.ShowPreloader ("Please Wait", "Loading data from server");
		string myUrl = mGameManager.server + "get_user_point.php?id=" + emailManager.mUserID;
		WWW myWWW = new WWW (myUrl); 
		yield return myWWW;
		// The response body is displayed as is, with no error check.
		pointText.text = myWWW.text;

		// Both branches end in GetData: without a cached avatar texture, GetAvatar runs first and
		// then starts GetData itself.
		if (emailManager.instance.avatar == null) {
			StartCoroutine ("GetAvatar", emailManager.instance.mFbAvatar);
		} else {
			StartCoroutine ("GetData");
		}
	}

	IEnumerator GetAvatar (string photoUrl)
	{
		// Posts the user id and photo URL; the response body is then used as an image URL and
		// downloaded.
		string myUrl = mGameManager.server + "update_user_picture.php";
		WWWForm form = new WWWForm ();
		form.AddField ("id", emailManager.mUserID);
		form.AddField ("url", photoUrl);
		WWW myWWW = new WWW (myUrl, form);
		yield return myWWW;
		print ("get avatar: " + myWWW.text);
		if (myWWW.error == null) {
			WWW tex = new WWW (myWWW.text);
			yield return tex;
			// The texture is stored only when the download succeeded and the first reply was not
			// "failed"; every branch still starts GetData, so the loading chain continues.
			if (tex.error == null && myWWW.text != "failed") {
				emailManager.instance.avatar = tex.texture;
				StartCoroutine ("GetData");
			} else {
				StartCoroutine ("GetData");
			}
		} else {
			StartCoroutine ("GetData");
		}
	}

	IEnumerator GetData ()
	{
		// All twelve lists are cleared together before parsing so that their indices stay aligned.
		pvpId.Clear ();
		senderId.Clear ();
		recipientId.Clear ();
		senderScore.Clear ();
		recipientScore.Clear ();
		status.Clear ();
		gameNum.Clear ();
		read.Clear ();
		lawan.Clear ();
		lawanAvatar.Clear ();
		limit.Clear ();
		statusDuel.Clear ();

		ObscuredString mKey = "YOUR_PVP_SECRET_KEY";
		// The request carries a hash, from mHashManager.Md5Sum, of the user id followed by mKey.
		ObscuredString secure = mHashManager.Md5Sum (emailManager.mUserID + mKey);
		ObscuredString myUrl = mGameManager.server + "get_data_pvp.php"; 

		WWWForm form = new WWWForm ();
		form.AddField ("id", emailManager.mUserID);
		form.AddField ("secure", secure);
		
		WWW myWWW = new WWW (myUrl, form); 
		yield return myWWW;
		print (myWWW.text);

		// Rows are separated by '#' and the last split element is skipped, so the body must end
		// with '#'. Example: "r1#r2#" splits into three parts and yields two rows. Each row needs
		// at least twelve comma fields.
		string[] lines = myWWW.text.Split ('#');

		for (int i = 0; i < lines.Length - 1; i++) {
			string[] data = lines [i].Split (',');
			print ("get pvp data ke " + (i + 1) + ": " + lines [i]);
			pvpId.Add (data [0]);
			senderId.Add (data [1]);
			recipientId.Add (data [2]);
			senderScore.Add (data [3]);
			recipientScore.Add (data [4]);
			status.Add (data [5]);
			gameNum.Add (data [6]);
			read.Add (data [7]);
			lawan.Add (data [8]);
			lawanAvatar.Add (data [9]);
			limit.Add (data [10]);
			statusDuel.Add (data [11]);
			// A Waiting duel the user sent adds to hasilCount while unread; a Waiting duel from
			// someone else adds to tantanganCount; any other status adds to hasilCount when read
			// is "0". Example: a received Waiting duel, an unread Done duel and a read sent
			// Waiting duel give tantangan 1 and hasil 1.
			if (status [i] == "Waiting") {
				if (senderId [i] == emailManager.mUserID) {
					if (read [i] == "0") {
						hasilCount += 1;
					}
				} else {
					tantanganCount++;
				}
			} else {
				if (read [i] == "0") {
					hasilCount += 1;
				}
			}
		}

		CheckNotif ();

		// Only the list the user was last viewing is rebuilt.
		if (tabStatus == "tantangan") {
			ListTantangan ();
		} else {
			ListHasil ();
		}

		StartCoroutine("GetClassement");
	}

	IEnumerator GetClassement ()
	{
		klasemenName.Clear ();
		klasemenPoint.Clear ();

		string myUrl = mGameManager.server + "get_classement.php";
		WWW myWWW = new WWW (myUrl); 
		yield return myWWW;

		// On a failed request the ranking lists stay empty and the chain still goes on to
		// GetJawara.
		if (myWWW.error == null) {
			string[] lines = myWWW.text.Split ('#');

			for (int i = 0; i < lines.Length - 1; i++) {
				string[] data = lines [i].Split (',');
				klasemenName.Add(data [0]);
				klasemenPoint.Add(data [1]);
			}
		}

		StartCoroutine("GetJawara");
	}

	IEnumerator GetJawara ()
	{
		string myUrl = mGameManager.server + "get_jawara.php";
		WWW myWWW = new WWW (myUrl); 
		yield return myWWW;

		if (myWWW.error == null) {
			// This reply is a single comma list. Fields 0 to 3 fill jawara, field 4 is hadiah and
			// fields 5 to 8 are the four weekly values, so at least nine fields are needed.
			string[] lines = myWWW.text.Split (',');

			jawara [0] = lines [0];
			jawara [1] = lines [1];
			jawara [2] = lines [2];
			jawara [3] = lines [3];
			hadiah = lines [4];
			hadiahW1 = lines [5];
			hadiahW2 = lines [6];
			hadiahW3 = lines [7];
			hadiahW4 = lines [8];
		}

		AndroidNativeUtility.HidePreloader ();
	}

	public void TabTantangan ()
	{
		// Does nothing when this list is already showing, so repeated taps play no sound and keep
		// the same rows.
		if (tabStatus != "tantangan") {
			if (soundBtn.mute == false) {
				AudioManager.instance.SFX_Btn ();
			}
			infoText.text = "KALO DALAM 2 HARI LOE GA LAWAN. LOE DIANGGEP KALAH!";
			ListTantangan ();
		}
	}

	public void TabHasil ()
	{
		if (tabStatus != "hasil") {
			if (soundBtn.mute == false) {
				AudioManager.instance.SFX_Btn ();
			}
			infoText.text = "KLIK BUAT LIHAT DETAIL STATUS TANTANG TEMAN!";
			ListHasil ();
		}
	}

	void CheckNotif ()
	{
		if (tantanganCount > 0) {
			notifTantangan.SetActive (true);
			// The badge needs a child named "Text" for its count label.
			notifTantangan.transform.FindChild ("Text").GetComponent<Text> ().text = "" + tantanganCount;
		} else {
			notifTantangan.SetActive (false);
		}
		if (hasilCount > 0) {
			notifHasil.SetActive (true);
			notifHasil.transform.FindChild ("Text").GetComponent<Text> ().text = "" + hasilCount;
		} else {
			notifHasil.SetActive (false);
		}
	}

	public void ListTantangan ()
	{
		tabStatus = "tantangan";
		// The builders share box, so these are the rows of whichever list showed before.
		for (int i = 0; i < box.Count; i++) {
			Destroy (box [i]);
		}
		box.Clear ();
		scrollViewHasil.SetActive (false);
		scrollViewTantangan.SetActive (true);
		int j = 0;
		for (int i = 0; i < pvpId.Count; i++) {
			// Only Waiting duels where the current user is the recipient appear here.
			if (status [i] == "Waiting" && recipientId [i] == emailManager.mUserID) {
				GameObject newBox = Instantiate (listTantangan, transform.position, Quaternion.identity) as GameObject;
				newBox.transform.SetParent (contentTantangan.transform);
				newBox.transform.localScale = new Vector3 (1f, 1f, 1f);
				// Rows are stacked 120 units apart and the content height grows to fit. Example:
				// the third row (j = 2) sits at -240 and the height becomes 120 + 240 = 360.
				newBox.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -(j * 120));
				contentTantangan.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, 120 + j * 120);
				j = j + 1;
				newBox.GetComponent<listLogBox> ().senderId = senderId [i];
				newBox.GetComponent<listLogBox> ().recipientId = recipientId [i];
				// id stores the index into the parallel lists, the same kind of index that
				// OpenRespon and OpenResult take, not the pvp id.
				newBox.GetComponent<listLogBox> ().id = i;
				newBox.GetComponent<listLogBox> ().based = this;
				// When a score or game number is not numeric, TryParse leaves 0 in the field.
				int.TryParse (senderScore [i], out newBox.GetComponent<listLogBox> ().senderScore);
				int.TryParse (recipientScore [i], out newBox.GetComponent<listLogBox> ().recipientScore);
				int.TryParse (gameNum [i], out newBox.GetComponent<listLogBox> ().gameNum);
				newBox.GetComponent<listLogBox> ().status = status [i];
				newBox.GetComponent<listLogBox> ().read = read [i];
				newBox.GetComponent<listLogBox> ().lawan = lawan [i];
				newBox.GetComponent<listLogBox> ().StartBox ();
				box.Add (newBox);
			}
		}
	}

	public void ListHasil ()
	{
		tabStatus = "hasil";
		for (int i = 0; i < box.Count; i++) {
			Destroy (box [i]);
		}
		box.Clear ();
		scrollViewTantangan.SetActive (false);
		scrollViewHasil.SetActive (true);
		int j = 0;
		for (int i = 0; i < pvpId.Count; i++) {
			// Shows duels the user sent that are still Waiting, plus every Done or Expired duel
			// whoever sent it.
			if ((status [i] == "Waiting" && senderId [i] == emailManager.mUserID) || status [i] == "Done" || status [i] == "Expired") {
				GameObject newBox = Instantiate (listHasil, transform.position, Quaternion.identity) as GameObject;
				newBox.transform.SetParent (contentHasil.transform);
				newBox.GetComponent<listLogBox> ().based = this;
				newBox.transform.localScale = new Vector3 (1f, 1f, 1f);
				newBox.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, -(j * 120));
				contentHasil.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, 120 + j * 120);
				j = j + 1;
				newBox.GetComponent<listLogBox> ().senderId = senderId [i];
				newBox.GetComponent<listLogBox> ().recipientId = recipientId [i];
				newBox.GetComponent<listLogBox> ().id = i;
				int.TryParse (senderScore [i], out newBox.GetComponent<listLogBox> ().senderScore);
				int.TryParse (recipientScore [i], out newBox.GetComponent<listLogBox> ().recipientScore);
				int.TryParse (gameNum [i], out newBox.GetComponent<listLogBox> ().gameNum);
				newBox.GetComponent<listLogBox> ().read = read [i];
				newBox.GetComponent<listLogBox> ().lawan = lawan [i];
				newBox.GetComponent<listLogBox> ().status = status [i];
				newBox.GetComponent<listLogBox> ().StartBox ();
				box.Add (newBox);
			}
		}
	}

	public void Back ()
	{
		if (soundBtn.mute == false) {
			AudioManager.instance.SFX_Btn ();
		}
		SceneManager.LoadScene ("homescene");
	}

	public void OpenRespon (int id)
	{
		if (soundBtn.mute == false) {
			AudioManager.instance.SFX_Btn ();
		}
		respon.SetActive (true);
		// The respon panel is enabled and its fields are set from row id before StartRespon is
		// called.
		responTantang.instance.nama = lawan [id];
		int i = 0;
		int.TryParse (gameNum [id], out i);
		responTantang.instance.gameNum = i;
		responTantang.instance.idPvp = pvpId [id];
		responTantang.instance.read = read [id];
		responTantang.instance.lawanUrl = lawanAvatar [id];
		responTantang.instance.StartRespon ();
	}

	public void OpenResult (int id)
	{
		if (soundBtn.mute == false) {
			AudioManager.instance.SFX_Btn ();
		}
		result.SetActive (true);
		resultDuel.instance.idPvp = pvpId [id];
		resultDuel.instance.id = id;
		// Row id's fields are copied onto resultDuel before the panel and sound are chosen.
		resultDuel.instance.lawanUrl = lawanAvatar [id];
		resultDuel.instance.read = read [id];
		resultDuel.instance.limit = limit [id];
		resultDuel.instance.status = statusDuel [id];
		int score1 = 0;
		int score2 = 0;
		int game = 0;

		int.TryParse (gameNum [id], out game);
		// Game numbers are one-based here: game 3 selects logo[2].
		logoGame.sprite = logo [game - 1];

		// Every result panel is hidden first so that only the one picked below stays visible.
		for (int i = 0; i < hasil.Length; i++) {
			hasil [i].SetActive (false);
		}

		// For a Waiting duel only the sender's score is known, so the opponent's score shows
		// "...".
		if (status [id] == "Waiting") {
			hasil [5].SetActive (true);
			AudioManager.instance.SFX (AudioManager.instance.sfx_draw);
			resultDuel.instance.result = "Waiting";
			// The Expired, Revenge and Rematch objects are found by name under a child called
			// "box", so they must keep those names.
			result.transform.FindChild ("box").transform.FindChild ("Expired").gameObject.SetActive (false);
			result.transform.FindChild ("box").transform.FindChild ("Revenge").gameObject.SetActive (false);
			result.transform.FindChild ("box").transform.FindChild ("Rematch").gameObject.SetActive (false);
			namaLawan.text = lawan [id];
			scorePlayer.text = senderScore [id];
			scoreLawan.text = "...";
		} else if (status [id] == "Expired") {

			hasil [4].SetActive (true);
			resultDuel.instance.result = "Expired";
			result.transform.FindChild ("box").transform.FindChild ("Expired").gameObject.SetActive (true);
			result.transform.FindChild ("box").transform.FindChild ("Revenge").gameObject.SetActive (false);
			result.transform.FindChild ("box").transform.FindChild ("Rematch").gameObject.SetActive (false);

			namaLawan.text = lawan [id];
			// score2 always ends up as the current user's score and score1 as the opponent's,
			// whichever side sent the duel. Example: the user is recipient, sender 40, recipient
			// 55, giving score1 = 40 and score2 = 55.
			if (senderId [id] == emailManager.mUserID) {
				int.TryParse (senderScore [id], out score2);
				int.TryParse (recipientScore [id], out score1);
			} else {
				int.TryParse (senderScore [id], out score1);
				int.TryParse (recipientScore [id], out score2);
			}
			scorePlayer.text = "" + score2;
			scoreLawan.text = "" + score1;
		} else {
			// Same orientation as in the Expired branch; the comparison below depends on it.
			if (senderId [id] == emailManager.mUserID) {
				int.TryParse (senderScore [id], out score2);
				int.TryParse (recipientScore [id], out score1);
			} else {
				int.TryParse (senderScore [id], out score1);
				int.TryParse (recipientScore [id], out score2);
			}

			if (score2 > score1) {
				// A win against this fixed recipient ID gets its own panel and result string and a
				// local PlayerPrefs counter. The counter grows only while read is "0" but is
				// written back in either case.
				if (recipientId [id] == "400360") {
					int mwinP = 0;
					if (PlayerPrefs.HasKey ("menang_tantang_mr.rensaren")) {
						mwinP = PlayerPrefs.GetInt ("menang_tantang_mr.rensaren");
					}
					if (read [id] == "0") {
						mwinP = mwinP + 1;
					}
					PlayerPrefs.SetInt ("menang_tantang_mr.rensaren", mwinP);
					PlayerPrefs.Save ();
					hasil [1].SetActive (true);
					AudioManager.instance.SFX (AudioManager.instance.sfx_win);
					resultDuel.instance.result = "WinMrRensaren";
				} else { 
					hasil [0].SetActive (true);
					AudioManager.instance.SFX (AudioManager.instance.sfx_win);
					resultDuel.instance.result = "Win";
				}
				// Only a loss shows Revenge and only a draw shows Rematch; a win shows neither.
				result.transform.FindChild ("box").transform.FindChild ("Expired").gameObject.SetActive (false);
				result.transform.FindChild ("box").transform.FindChild ("Revenge").gameObject.SetActive (false);
				result.transform.FindChild ("box").transform.FindChild ("Rematch").gameObject.SetActive (false);
			} else if (score2 < score1) {
				// Loss and draw counters apply only to duels not against that fixed ID and only
				// while unread, so reopening a result that has already been read does not count it
				// again.
				if (recipientId [id] != "400360" && read [id] == "0") {
					int lwinP = 0;
					if (PlayerPrefs.HasKey ("kalah_tantang_teman")) {
						lwinP = PlayerPrefs.GetInt ("kalah_tantang_teman");
					}
					lwinP = lwinP + 1;
					PlayerPrefs.SetInt ("kalah_tantang_teman", lwinP);
					PlayerPrefs.Save ();
				}
				result.transform.FindChild ("box").transform.FindChild ("Expired").gameObject.SetActive (false);
				result.transform.FindChild ("box").transform.FindChild ("Revenge").gameObject.SetActive (true);
				result.transform.FindChild ("box").transform.FindChild ("Rematch").gameObject.SetActive (false);
				hasil [2].SetActive (true);
				AudioManager.instance.SFX (AudioManager.instance.sfx_lose);
				resultDuel.instance.result = "Lose";
			} else {
				if (recipientId [id] != "400360" && read [id] == "0") {
					int drawP = 0;
					if (PlayerPrefs.HasKey ("seri_tantang_teman")) {
						drawP = PlayerPrefs.GetInt ("seri_tantang_teman");
					}
					drawP = drawP + 1;
					PlayerPrefs.SetInt ("seri_tantang_teman", drawP);
					PlayerPrefs.Save ();
				}
				result.transform.FindChild ("box").transform.FindChild ("Expired").gameObject.SetActive (false);
				result.transform.FindChild ("box").transform.FindChild ("Revenge").gameObject.SetActive (false);
				result.transform.FindChild ("box").transform.FindChild ("Rematch").gameObject.SetActive (true);
				hasil [3].SetActive (true);
				AudioManager.instance.SFX (AudioManager.instance.sfx_draw);
				resultDuel.instance.result = "Draw";
			}

			namaLawan.text = lawan [id];
			scorePlayer.text = "" + score2;
			scoreLawan.text = "" + score1;
		}

		// Picture loading starts last, once all resultDuel fields are set.
		resultDuel.instance.GetPicture ();
	}

	public void OpenClassement ()
	{
		if (soundBtn.mute == false) {
			AudioManager.instance.SFX_Btn ();
		}

		tabPeringkat.SetActive (true);
		tabStatusDuel.SetActive (false);
		// Copies the values cached by GetJawara; if that request failed, whatever values were
		// stored before are shown.
		jawaraName[0].text = jawara [0];
		jawaraName[1].text = jawara [1];
		jawaraName[2].text = jawara [2];
		jawaraName[3].text = jawara [3];	
		hadiahMingguan [0].text = hadiahW1;
		hadiahMingguan [1].text = hadiahW2;
		hadiahMingguan [2].text = hadiahW3;
		hadiahMingguan [3].text = hadiahW4;
		hadiahText.text = hadiah;
		// Fills at most ten ranking boxes, and fewer when the server sent fewer rows.
		for (int i = 0; i < 10 && i < klasemenName.Count; i++) {
			klasemenBox [i].name = klasemenName [i];
			klasemenBox [i].point = klasemenPoint [i];
			klasemenBox [i].Classement ();
		}
	}

	public void OpenStatusDuel ()
	{
		if (soundBtn.mute == false) {
			AudioManager.instance.SFX_Btn ();
		}

		tabPeringkat.SetActive (false);
		tabStatusDuel.SetActive (true);
	}
}
