/*
 * Shows one winner entry: Start copies the item and winner names into their text fields and
 * downloads image_url into the RawImage. All data fields must be set before Start runs, since they
 * are read only there.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class obralPemenang : MonoBehaviour {

	public int index;
	public string user_id;
	public string user_fullname;
	public string item_id;
	public string item_name;
	public string created_date;
	public string last_update;
	public string content;

	public string image_url;
	public RawImage image;
	public Text itemName;
	public Text winnerName;

	void Start ()
	{
		itemName.text = item_name;
		winnerName.text = user_fullname;

		LoadImage(image_url);
	}

	public void clickDetail ()
	{

	}

	public void LoadImage (string url)
	{
		StartCoroutine(load_image(url));
	}

	/// <summary>
	/// The downloaded texture replaces whatever the RawImage showed, once the request completes.
	/// </summary>
	IEnumerator load_image (string url)
	{
		WWW myWWW = new WWW(url);
		
		yield return myWWW;

		image.texture = myWWW.texture;
	}

	/// <summary>
	/// Lowercase hex MD5 of the UTF-8 input, two digits per byte, 32 characters long.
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
