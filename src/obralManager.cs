/*
 * Runs the prize raffle screen. On enable it clears old rows, posts the user id, email and an MD5
 * check value to the server, and builds one obralSingleItem row for each returned item. Rows call
 * back into the static instance: clicking a row fills the selected_* fields, nomorHoki and the
 * peserta_* lists, then calls ShowDetail, which draws the detail panel and participant rows.
 * Buying goes through OpenBeliNomor or OpenBeliNomor2 and then insertUndian, which posts the
 * chosen count, clears and refetches the list through Restart, and reloads the user data so the
 * chip balance updates.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System;

public class obralManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake so list rows spawned later can reach this manager; only the most recently
	/// awakened instance is kept.
	/// </summary>
	public static obralManager instance;

	public GameObject listPrefabs;
	public GameObject pesertaPrefab;

	public GameObject contentList;
	public GameObject contentPeserta;

	public GameObject itemPanel;

	// detail
	public GameObject detailPanel;
	public RawImage detailImage;
	public Text detailName;
	public Text detailStatus;
	public Text detailTotal;
	public Text detailKuota;
	public Text detailSisa;
	public RectTransform detailBar;
	public Button detailBeli;

	//nomorPanel
	public GameObject beliNomorPanel;
	public RawImage nomorImage;
	/// <summary>
	/// Count of numbers to buy. Each time the purchase panel opens it is reset to 1, and
	/// insert_undian sends it as the count field.
	/// </summary>
	public int nomorAdd;
	public Text nomorCount;
	public Text nomorTotal;
	public Text nomorName;

	public GameObject nomorHokiPanel;
	/// <summary>
	/// Raw number strings for the selected item. obralSingleItem fills them from the detail
	/// request's ROW field, and OpenNomorHoki turns them into display codes.
	/// </summary>
	public List<string> nomorHoki = new List<string>();

	// selected
	public int selected_currKuota;
	/// <summary>
	/// Snapshot of the clicked row. obralSingleItem.clickDetail writes it before its requests
	/// start, and ShowDetail, OpenNomorHoki and OpenBeliNomor2 read it.
	/// </summary>
	public int selected_maxKuota;
	public int selected_total;
	public string selected_name = string.Empty;
	public string selected_id = string.Empty;
	public Texture selected_image;

	public Text nomorHokiText;

	/// <summary>
	/// Item id the next purchase will post. It is set when the purchase panel opens and cleared
	/// after the insert request returns.
	/// </summary>
	private string selectedBeliNomorId = string.Empty;

	/// <summary>
	/// Parallel lists: index i in each describes the same server item, since every parsed row adds
	/// one entry to all five.
	/// </summary>
	public List<string> item_name = new List<string>();
	public List<string> item_id = new List<string>();
	public List<string> curr_kuota = new List<string>();
	public List<string> max_kuota = new List<string>();
	public List<string> image_url = new List<string>();

	/// <summary>
	/// Parallel participant lists for the selected item. obralSingleItem.get_participant clears and
	/// refills them, and SetPeserta turns them into rows.
	/// </summary>
	public List<string> peserta_name = new List<string>();
	public List<string> peserta_id = new List<string>();
	public List<string> peserta_total = new List<string>();
	public List<string> peserta_date = new List<string>();

	void Awake ()
	{
		instance = this;
	}

	void OnEnable() 
	{
		itemPanel.SetActive(false);
		detailPanel.SetActive(false);

		// Walks children from the last index down so each GetChild(i) stays valid. Destroy
		// completes at the end of the frame, before the fetch below can return.
		for ( int i = contentPeserta.transform.childCount - 1; i >= 0; i--)
		{
			if( contentPeserta.transform.childCount > 0 && contentPeserta.transform.GetChild(i) )
			{
				Destroy(contentPeserta.transform.GetChild(i).gameObject);
			}
		}
		for ( int i = contentList.transform.childCount - 1; i >= 0; i--)
		{
			if( contentList.transform.childCount > 0 && contentList.transform.GetChild(i) )
			{
				Destroy(contentList.transform.GetChild(i).gameObject);
			}
		}

		getObralItems();
	}

	void Update () {
	
	}

	public void getObralItems ()
	{
		StartCoroutine(get_obral_items());
	}

	IEnumerator get_obral_items ()
	{
		openLoading();

		// Cleared before the request, so a failed request leaves all five lists empty and no stale
		// rows are rebuilt.
		item_name.Clear();
		item_id.Clear();
		curr_kuota.Clear();
		max_kuota.Clear();
		image_url.Clear();

		string url = RootManager.instance.mUrl2 + "get_undian_item.php";

		WWWForm mForm = new WWWForm();

		// The check value is the lowercase hex MD5 of user id, email and a fixed salt, joined in
		// that order.
		string secure = Md5Sum((string)emailManager.mUserID + (string)emailManager.mEmail + "SECURE_SALT_PLACEHOLDER" );

		mForm.AddField("user_id", (string)emailManager.mUserID);
		mForm.AddField("user_email", (string)emailManager.mEmail);
		mForm.AddField("secure", secure);

		WWW myWWW = new WWW(url, mForm);

		yield return myWWW;

		print("OBRAL HADIAH: " + myWWW.text);

		// On a network error nothing is parsed, but the loader still closes and the empty list
		// panel is still shown.
		if ( myWWW.error == null )
		{
			string result = myWWW.text.ToString();

			var jArray = JSONArray.Parse(result);

			if (jArray != null && jArray.Length > 0 )
			{
				for ( int i = 0; i < jArray.Length; i++ )
				{
					var jObject = JSONObject.Parse(jArray[i].ToString());

					item_name.Add(jObject.GetString("item_name"));
					item_id.Add(jObject.GetString("item_id"));
					curr_kuota.Add(jObject.GetString("curr_kuota"));
					max_kuota.Add(jObject.GetString("max_kuota"));

					string image = jObject.GetString("image_url");
					// Every backslash is removed from the URL before it is stored.
					image = image.Replace("\\",string.Empty);

					image_url.Add(image);
				}
			}
		}

		closeLoading();

		itemPanel.SetActive(true);

		SetListItems();
	}

	/// <summary>
	/// Each row's fields are set right after Instantiate and before the row's Start runs, so
	/// obralSingleItem.Start already sees its data.
	/// </summary>
	void SetListItems ()
	{
		for ( int i = 0; i < item_id.Count; i++ )
		{
			GameObject newObj;
			newObj = Instantiate(listPrefabs, transform.position, Quaternion.identity) as GameObject;

			newObj.transform.SetParent(contentList.transform, false);
			newObj.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);

			newObj.GetComponent<obralSingleItem>().item_id = item_id[i];
			newObj.GetComponent<obralSingleItem>().item_name = item_name[i];
			newObj.GetComponent<obralSingleItem>().image_url = image_url[i];
			// int.Parse throws on non-integer text, so the server's quota fields must be plain
			// integers.
			newObj.GetComponent<obralSingleItem>().curr_kuota = int.Parse(curr_kuota[i]);
			newObj.GetComponent<obralSingleItem>().max_kuota = int.Parse(max_kuota[i]);
		}
	}

	public void ShowDetail()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}

		itemPanel.SetActive(false);
		detailPanel.SetActive(true);

		detailImage.texture = selected_image;
		detailName.text = selected_name;
		detailTotal.text = string.Empty + selected_total;

		// A full or overfull quota is clamped to the maximum so the remaining count is never
		// negative. For example, 1200 of 1000 shows TOTAL 1000 and SISA 0 and disables the buy
		// button.
		if ( selected_currKuota >= selected_maxKuota )
		{
			selected_currKuota = selected_maxKuota;

			detailStatus.text = "SUDAH SELESAI";
			detailBeli.interactable = false;
		}
		else
		{
			detailStatus.text = "SEDANG BERLANGSUNG";
			detailBeli.interactable = true;
		}

		detailKuota.text = "TOTAL   " + selected_currKuota;
		detailSisa.text = "SISA   " + ( selected_maxKuota - selected_currKuota );
		// Moves the bar by the filled fraction of 1000 units: 250 of 1000 puts it at x = 250, and
		// a full quota puts it at x = 1000.
		detailBar.anchoredPosition = new Vector2(((float)selected_currKuota / (float)selected_maxKuota) * 1000,0);


		// Participant rows are added after any existing ones; Restart, reached through
		// CloseDetail, is what clears them.
		SetPeserta();
	}

	void SetPeserta()
	{
		for ( int i = 0; i < peserta_name.Count; i++ )
		{
			GameObject newObj;
			newObj = Instantiate(pesertaPrefab, transform.position, Quaternion.identity) as GameObject;

			newObj.transform.SetParent(contentPeserta.transform, false);
			newObj.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);

			newObj.GetComponent<obralPeserta>().name = peserta_name[i];
			newObj.GetComponent<obralPeserta>().id = peserta_id[i];
			newObj.GetComponent<obralPeserta>().total = peserta_total[i];
			newObj.GetComponent<obralPeserta>().date = peserta_date[i];
		}
	}

	public void CloseDetail()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}

		// Closing the detail rebuilds the whole list from the server instead of re-showing the old
		// rows.
		Restart();
	}

	void Restart()
	{
		for ( int i = contentPeserta.transform.childCount - 1; i >= 0; i--)
		{
			if( contentPeserta.transform.childCount > 0 && contentPeserta.transform.GetChild(i) )
			{
				Destroy(contentPeserta.transform.GetChild(i).gameObject);
			}
		}
		for ( int i = contentList.transform.childCount - 1; i >= 0; i--)
		{
			if( contentList.transform.childCount > 0 && contentList.transform.GetChild(i) )
			{
				Destroy(contentList.transform.GetChild(i).gameObject);
			}
		}

		// The list panel is shown again by get_obral_items once the refetch returns.
		detailPanel.SetActive(false);
		
		getObralItems();
	}

	public void getPemenang ()
	{
		StartCoroutine(get_pemenang());
	}

	IEnumerator get_pemenang ()
	{
		string url = RootManager.instance.mUrl2 + "get_pemenang_undian.php";

		// A plain GET with no user fields or check value, unlike the other requests here.
		WWW myWWW = new WWW(url);

		yield return myWWW;

		if (  myWWW.error == null )
		{
			string result = myWWW.text.ToString();
			
			var jArray = JSONArray.Parse(result);
			
			if (jArray.Length > 0 )
			{
				for ( int i = 0; i < jArray.Length; i++ )
				{
					var jObject = JSONObject.Parse(jArray[i].ToString());

					string item_name = jObject.GetString("item_name");
					string item_id = jObject.GetString("item_id");
					string user_fullname = jObject.GetString("user_fullname");
					string created_date = jObject.GetString("created_date");
					string content = jObject.GetString("content");

					string image_url = jObject.GetString("image_url");
					image_url = image_url.Replace("\\",string.Empty);
				}
			}
		}
	}

	public void OpenNomorHoki()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}

		nomorHokiText.text = string.Empty;

		nomorHokiPanel.SetActive(true);

		// Each number becomes the first word of the item name, a dash, and the number plus
		// 1000001. For example, entry "5" on "Gold Ring" reads "Gold-1000006"; int.Parse throws on
		// non-numeric entries.
		for ( int i = 0; i < nomorHoki.Count; i++ )
		{
			int number = int.Parse(nomorHoki[i]);

			number = number + 1;

			number = number + 1000000;

			string[] tempStr = selected_name.Split(new char[]{' '});

			nomorHokiText.text += tempStr[0] + "-" + number  + "\n"; 

		}
	}

	public void CloseNomorHoki()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}
		nomorHokiPanel.SetActive(false);
	}

	public void OpenBeliNomor(Texture tex, string name, string total, string id)
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}

		nomorImage.texture = tex;

		beliNomorPanel.SetActive(true);

		nomorAdd = 1;
		nomorCount.text = string.Empty + nomorAdd;

		nomorName.text = name;
		nomorTotal.text = total;

		selectedBeliNomorId = id;
	}

	/// <summary>
	/// Detail-view variant: it takes the item from the selected_* snapshot and checks the chip
	/// balance itself, while OpenBeliNomor relies on its caller's check.
	/// </summary>
	public void OpenBeliNomor2()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}

		if(DataManager.instance.user_chip > 0)
		{
			nomorImage.texture = selected_image;
			
			beliNomorPanel.SetActive(true);
			
			nomorAdd = 1;
			nomorCount.text = string.Empty + nomorAdd;
			
			nomorName.text = selected_name;
			nomorTotal.text = string.Empty + selected_total;
			
			selectedBeliNomorId = selected_id;
		}
		else
		{
			TabManager.instance.OpenPopUpChips();
		}

	}

	public void CloseBeliNomor()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}
		beliNomorPanel.SetActive(false);
	}

	public void TambanNomor()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}
		nomorAdd++;
		nomorCount.text = string.Empty + nomorAdd;
	}

	public void KurangNomor()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}
		// Stops at zero, not one, so a count of zero can reach insertUndian.
		if ( nomorAdd > 0 )
		{
			nomorAdd--;
			nomorCount.text = string.Empty + nomorAdd;
		}
	}

	public void insertUndian ()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}

		// The panel closes before the chip check, so with too few chips the user sees the chip
		// popup with the panel already hidden.
		CloseBeliNomor();

		// Compares the requested count against user_chip. For example, 3 numbers with 2 chips
		// opens the chip popup instead of sending the request.
		if ( nomorAdd > DataManager.instance.user_chip )
		{
			TabManager.instance.OpenPopUpChips();
		}
		else
		{
			openLoading();
			
			StartCoroutine(insert_undian(selectedBeliNomorId));
		}
	}

	IEnumerator insert_undian ( string item_id )
	{
		print("ITEM ID: " + item_id);

		string url = RootManager.instance.mUrl2 + "insert_undian.php";

		WWWForm mForm = new WWWForm();

		// nomorAdd is read into the form before the yield, so changing the counter while the
		// request runs does not alter the count sent.
		string secure = Md5Sum((string)emailManager.mUserID + (string)emailManager.mEmail + "SECURE_SALT_PLACEHOLDER" );

		mForm.AddField("user_id", (string)emailManager.mUserID);
		mForm.AddField("user_email", (string)emailManager.mEmail);
		mForm.AddField("item_id", item_id);
		mForm.AddField("count", nomorAdd);
		mForm.AddField("secure", secure);

		WWW myWWW = new WWW(url, mForm);

		yield return myWWW;

		print("Beli Nomor: " + myWWW.text);

		// The follow-up runs whether or not the request failed: the loader closes, the detail
		// hides, the list is refetched, and the user data is reloaded so the new chip balance
		// shows.
		closeLoading();

		detailPanel.SetActive(false);

		selectedBeliNomorId = string.Empty;

		Restart();

		DataManager.instance.get_user_data();
	}

	public void openLoading()
	{
		AndroidNativeUtility.ShowPreloader("Please Wait", "Connecting to server...");
	}
	
	public void closeLoading()
	{
		AndroidNativeUtility.HidePreloader();
	}

	/// <summary>
	/// Returns the MD5 of the UTF-8 bytes as lowercase hex. Each byte is padded to two digits, so
	/// 0x0A becomes "0a", giving 32 characters for MD5's 16 bytes.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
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
