/*
 * Draws one raffle item row and drives the detail flow. Start shows the quota, remaining count,
 * percentage and bar, loads the image, and requests the user's numbers for this item to show their
 * count. clickDetail copies the row into obralManager's selected_* fields and repeats that request
 * in selected mode, which fills obralManager.nomorHoki. It then fetches participants into
 * obralManager's lists and ends by calling ShowDetail and closing the loader.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Boomlagoon.JSON;

public class obralSingleItem : MonoBehaviour {

	public string item_id;
	public string item_name;

	public string image_url;

	public int curr_kuota;
	public int max_kuota;
	/// <summary>
	/// Number of rows the detail request returned at Start. It is passed on as the selected total
	/// and to the purchase panel.
	/// </summary>
	public int total;

	public RectTransform bar;
	public RawImage image;

	public GameObject hoki;
	public GameObject beli;
	public GameObject selesai;

	public Text itemName;
	public Text currentKuota;
	public Text sisaKuota;
	public Text persenKuota;
	public Text totalHoki;

	/// <summary>
	/// Switches get_detail from badge mode, used from Start, to detail mode, used from clickDetail.
	/// Once true it stays true.
	/// </summary>
	private bool selected = false;

	void Start ()
	{
		selesai.SetActive(false);

		// Clamped so the remaining count never shows negative; the finished marker is shown and
		// buying is disabled.
		if (curr_kuota >= max_kuota)
		{
			beli.GetComponent<Button>().interactable = false;
			curr_kuota = max_kuota;

			selesai.SetActive(true);
		}

		itemName.text = string.Empty + item_name;
		currentKuota.text = string.Empty + curr_kuota;
		sisaKuota.text = string.Empty + ( max_kuota - curr_kuota );

		float fPersen = ( (float)curr_kuota / (float)max_kuota ) * 100;

		// Fractions below one percent keep the F format's decimals, so a nearly empty quota does
		// not read 0%. For example, 3 of 1000 shows 0.30%, while 257 of 1000 truncates to 25%.
		if ( fPersen > 0 && fPersen < 1 )
		{

			persenKuota.text = fPersen.ToString("F") + "%";
		}
		else
		{
			persenKuota.text = (int)fPersen + "%";
		}

		bar.anchoredPosition = new Vector2(((float)curr_kuota / (float)max_kuota) * 1000,0);

		LoadImage(image_url);
	
		StartCoroutine(get_detail());
	}

	public void clickInsert ()
	{
		if(!soundBtn.mute){AudioManager.instance.SFX_Btn();}

		// Only a positive chip balance is checked here; insertUndian later compares the requested
		// count against the chips.
		if ( DataManager.instance.user_chip > 0 )
		{
			obralManager.instance.OpenBeliNomor(image.texture, item_name, string.Empty + total, item_id);
		}
		else
		{
			TabManager.instance.OpenPopUpChips();
		}
	}

	public void clickDetail ()
	{
		// Set first so the get_detail started below takes the detail path instead of the badge
		// path.
		selected = true;

		obralManager.instance.openLoading();

		obralManager.instance.selected_id = item_id;
		obralManager.instance.selected_name = item_name;
		obralManager.instance.selected_currKuota = curr_kuota;
		obralManager.instance.selected_maxKuota = max_kuota;
		obralManager.instance.selected_total = total;
		// Uses whatever texture load_image has stored so far.
		obralManager.instance.selected_image = image.texture;

		StartCoroutine(get_detail());
	}

	IEnumerator get_detail ()
	{
		string url = RootManager.instance.mUrl2 + "get_undian_detail.php";

		WWWForm mForm = new WWWForm();

		string secure = Md5Sum((string)emailManager.mUserID + (string)emailManager.mEmail + "SECURE_SALT_PLACEHOLDER" );

		mForm.AddField("user_id", (string)emailManager.mUserID);
		mForm.AddField("user_email", (string)emailManager.mEmail);
		mForm.AddField("item_id", item_id);
		mForm.AddField("secure", secure);

		WWW myWWW = new WWW(url, mForm);

		yield return myWWW;

		if (  myWWW.error == null )
		{
			string result = myWWW.text.ToString();
			
			var jArray = JSONArray.Parse(result);

			// Detail mode refills the manager's number list; badge mode only updates this row's
			// count.
			if ( selected == true )
			{
				obralManager.instance.nomorHoki.Clear();

				if (jArray != null && jArray.Length > 0 )
				{
					for ( int i = 0; i < jArray.Length; i++ )
					{
						var jObject = JSONObject.Parse(jArray[i].ToString());
						
						obralManager.instance.nomorHoki.Add(jObject.GetString("ROW"));
					}
				}
			}
			else
			{
				if (jArray == null || jArray.Length == 0)
				{
					hoki.SetActive(false);
				}
				else
				{
					hoki.SetActive(true);
					// total becomes the number of rows returned, so three numbers held shows 3 on
					// the badge.
					total = jArray.Length;
					totalHoki.text = string.Empty + total;
				}
			}
		}

		// Outside the error check, so in detail mode participants are still fetched, and the
		// detail still opens, after a failed request.
		if ( selected == true )
		{
			StartCoroutine(get_participant());
		}
	}

	IEnumerator get_participant()
	{
		// Cleared before the request, so a failed or empty reply opens the detail with no
		// participant rows.
		obralManager.instance.peserta_name.Clear();
		obralManager.instance.peserta_id.Clear();
		obralManager.instance.peserta_total.Clear();
		obralManager.instance.peserta_date.Clear();

		string url = RootManager.instance.mUrl2 + "get_undian_participant.php";
		
		WWWForm mForm = new WWWForm();
		
		string secure = Md5Sum((string)emailManager.mUserID + (string)emailManager.mEmail + "SECURE_SALT_PLACEHOLDER" );
		
		mForm.AddField("item_id", item_id);
		
		WWW myWWW = new WWW(url, mForm);
		
		yield return myWWW;

		print("GET PESERTA: " + myWWW.text);
		
		if ( myWWW.error == null )
		{
			string result = myWWW.text.ToString();
			
			var jArray = JSONArray.Parse(result);

			if (jArray.Length > 0 )
			{
				for ( int i = 0; i < jArray.Length; i++ )
				{
					var jObject = JSONObject.Parse(jArray[i].ToString());

					obralManager.instance.peserta_name.Add(jObject.GetString("user_fullname"));
					obralManager.instance.peserta_id.Add(jObject.GetString("user_id"));
					obralManager.instance.peserta_total.Add(jObject.GetString("total"));
					obralManager.instance.peserta_date.Add(jObject.GetString("transaction_date"));
				}
			}
		}

		// ShowDetail runs only after both requests, so it sees the filled nomorHoki and peserta
		// lists.
		obralManager.instance.ShowDetail();
		obralManager.instance.closeLoading();
	}

	public void LoadImage (string url)
	{
		StartCoroutine(load_image(url));
	}

	IEnumerator load_image (string url)
	{
		WWW myWWW = new WWW(url);
		
		yield return myWWW;
		
		image.texture = myWWW.texture;
	}

	/// <summary>
	/// Lowercase hex MD5 of the UTF-8 input, matching obralManager's helper.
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
