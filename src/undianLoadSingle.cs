/*
 * Drives one raffle row. load_image stores the item's id, URL, texts and prices, downloads the
 * picture into the "Image" child, and asks the server how many coupons the user holds for the
 * item. openVerifPanel hands the id and prices to UndianManager to start joining.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Security.Cryptography;
using System.Text;

public class UndianLoadSingle : MonoBehaviour {

	int itemID;
	string imageUrl = string.Empty;
	string itemName = string.Empty;
	string itemNotif = string.Empty;

	int nyawaPrice;
	int ticketPrice;

	Texture itemTexture;

	string notif = string.Empty;

	/// <summary>
	/// Instantiation enables the row before load_image runs, so the empty URL skips loading. Later
	/// re-enables reload the image only if no texture has arrived.
	/// </summary>
	void OnEnable () {

		if (imageUrl != string.Empty && imageUrl != null) {
			checkImage ();
		}
	
	}

	public void checkImage(){
	
		if (!transform.FindChild ("Image").GetComponent<RawImage> ().texture) {

			StartCoroutine (start_load_image (imageUrl));
		}

	}

	public void load_image(int id, string url, string name, string notif, int nyawa, int ticket){
		itemID = id;
		imageUrl = url;
		itemName = name;
		itemNotif = notif;

		nyawaPrice = nyawa;
		ticketPrice = ticket;

		StartCoroutine (start_load_image(imageUrl));

		getUserKupon ();
	}

	IEnumerator start_load_image(string url){
		
		WWW mywww = new WWW(url);

		yield return mywww;
		itemTexture = mywww.texture;
		transform.FindChild ("Image").GetComponent<RawImage> ().texture = itemTexture;
	}

	public void getUserKupon(){
		
		StartCoroutine (get_user_kupon());

	}

	IEnumerator get_user_kupon(){

		string mUrl = RootManager.instance.mUrl + "get_user_kupon.php";

		// The hash covers only the email and salt, unlike UndianManager's, which also includes the
		// password.
		string secure = Md5Sum (RootManager.instance.userEmail + "YOUR_SECRET_SALT");

		WWWForm mForm = new WWWForm ();
		mForm.AddField ("user_email", RootManager.instance.userEmail);
		mForm.AddField ("secure", secure);
		mForm.AddField ("item_id", itemID);

		WWW myWWW = new WWW (mUrl, mForm);

		yield return myWWW;

		// Shown as it stands when the request fails; a successful reply has every "//" removed.
		string result = "null";

		if (myWWW.error == null) {
			result = myWWW.text.ToString ();
			result = result.Replace ("//", string.Empty);
		}

		transform.FindChild ("itemJoin").GetComponent<Text> ().text = "KUPON UNDIAN LOE : " + result;

	}

	public void openVerifPanel(){

		ButtonAudioSound.instance.playSound ();

		// The prices must be set before openUndianVerifPanel, which writes them into the panel.
		UndianManager.instance.itemID = itemID;
		UndianManager.instance.nyawaPrice = nyawaPrice;
		UndianManager.instance.ticketPrice = ticketPrice;

		UndianManager.instance.openUndianVerifPanel ();

	}

	/// <summary>
	/// Same hex MD5 helper as in TransactionManager.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hash bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}

}
