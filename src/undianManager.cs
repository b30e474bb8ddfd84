/*
 * Runs the raffle join flow. A row's openVerifPanel fills itemID and the prices,
 * openUndianVerifPanel displays them, and insertKupon posts the join request. The reply picks the
 * success or failure panel. closeUndianVerifPanel clears the BackHomeBtn flags, reopens the raffle
 * tab and reloads user data.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

public class UndianManager : MonoBehaviour {

	public static UndianManager instance;

	public GameObject suksesPanel;
	public GameObject gagalPanel;

	public GameObject verifUndianPanel;
	public GameObject verifPanel;

	public int itemID;
	public int nyawaPrice;
	public int ticketPrice;

	void Awake(){
	
		instance = this;

	}

	public void openUndianVerifPanel(){

		verifPanel.transform.FindChild ("nyawaText").GetComponent<Text> ().text = string.Empty + nyawaPrice;
		verifPanel.transform.FindChild ("tiketText").GetComponent<Text> ().text = string.Empty + ticketPrice;

		verifUndianPanel.SetActive (true);
		verifPanel.SetActive (true);

	}

	public void closeUndianVerifPanel(){
	
		BackHomeBtn.isPopupOpen = false;
		BackHomeBtn.isPanelOpen = false;

		verifUndianPanel.SetActive (false);
		suksesPanel.SetActive (false);
		gagalPanel.SetActive (false);

		TabManager.instance.open_tabUndian ();

		DataManager.instance.get_user_data ();

	}

	public void openSuksesPanel(string notif){
	
		verifPanel.SetActive (false);
		suksesPanel.SetActive (true);
		gagalPanel.SetActive (false);

	}

	public void openGagalPanel(string notif){

		// The failure panel shows the server's reply text, or CONNECTION PROBLEM.
		gagalPanel.transform.FindChild ("notif").GetComponent<Text> ().text = notif;

		verifPanel.SetActive (false);
		suksesPanel.SetActive (false);
		gagalPanel.SetActive (true);

	}

	public void insertKupon(){
	
		TransactionManager.instance.openLoading ();

		// itemID is passed by value, so a row changing the field during the request does not alter
		// what is sent.
		StartCoroutine (insert_kupon (itemID));

	}

	IEnumerator insert_kupon(int itemID){

		string notif = string.Empty;

		string mUrl = RootManager.instance.mUrl + "insert_undian.php";

		// The hash order here is email, password, then salt, unlike TransactionManager's email,
		// salt, then password.
		string secure = Md5Sum (RootManager.instance.userEmail + RootManager.instance.userPassword + "YOUR_SECRET_SALT");

		WWWForm mForm = new WWWForm ();
		mForm.AddField ("user_email", RootManager.instance.userEmail);
		mForm.AddField ("password", RootManager.instance.userPassword);
		mForm.AddField ("secure", secure);
		mForm.AddField ("item_id", itemID);

		WWW myWWW = new WWW (mUrl, mForm);

		yield return myWWW;

		string result = "CONNECTION PROBLEM";

		if (myWWW.error == null) {
			result = myWWW.text.ToString ();
		}

		notif = result;

		// Only the exact reply "success" counts; anything else goes to the failure panel.
		if (notif == "success") {
			openSuksesPanel (notif);
		} else {
			openGagalPanel (notif);
		}

		TransactionManager.instance.closeLoading ();

	}

	/// <summary>
	/// Same hex MD5 helper as in the other managers.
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
