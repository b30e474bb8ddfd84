/*
 * Runs the ticket-for-prize exchange UI. ticket_enough stores the chosen item and its category,
 * then check_limit asks the server for today's exchange count and shows either a limit panel or
 * the confirm panel with a Facebook or password prompt. check_authorization posts a salted MD5 of
 * the user's email, plus the password unless the Facebook marker is set, and on "success" opens
 * the address form or the voucher form. The form validators start sendTransaction, whose reply
 * leads to suksesTukar or gagalTukar; both reload user data. The item fields and password are
 * shared by these coroutines until closeVerifPanel resets them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text;

public class TransactionManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake; other scripts reach the loading and exchange methods through it.
	/// </summary>
	public static TransactionManager instance;

	public GameObject loadingPanel;
	public GameObject verifikasiPanel;
	public GameObject ticketEnoughPanel;
	public GameObject ticketNotEnoughPanel;
	public GameObject veriFormPanel;
	public GameObject veriFormPanel2;
	public GameObject suksesTukarPanel;

	public GameObject limitPanel;
	public GameObject limitJatahPanel;

	public GameObject loadingWindow;

	public Text notif;
	public Text verifNotif;

	public Text itemNameText;
	public Text itemPriceText;

	public Text itemNamteText2;
	public Text itemPriceText2;
	public Text batasTukarText;

	public Text notifVerif2;

	public Text descriptionText;
	public Text tosText;
	public Text instructionText;

	public GameObject passwordIF;
	public GameObject facebookText;

	/// <summary>
	/// Item chosen by ticket_enough; the password check, voucher request, transaction and success
	/// panel read it later.
	/// </summary>
	private int itemID;
	private int itemPrice;
	private string itemName;

	private string itemCategory;

	private Texture itemTexture;

	public InputField namaIF;
	public InputField telpIF;
	public InputField emailIF;
	public InputField alamatIF;

	public InputField emailIF2;

	private InputField passIF;

	/// <summary>
	/// Holds either the typed password or the marker "facebook"; the marker makes both hashes leave
	/// out the password.
	/// </summary>
	private string password = string.Empty;

	/// <summary>
	/// Sent as the category query to the limit endpoint; ticket_enough overwrites it with the
	/// item's category.
	/// </summary>
	public string currentPanelCategory = "GADGET";

	/// <summary>
	/// Daily cap shown for non-voucher items; getLimitTukarText replaces it with the server value.
	/// </summary>
	public int limitTukar = 5;

	private string voucherData = string.Empty;

	void Awake(){

		instance = this;

	}

	void Start() {

		checkLimitText ();
		StartCoroutine (getLimitTukarText ());
	
	}

	/// <summary>
	/// Fetches the daily cap as plain integer text.
	/// </summary>
	IEnumerator getLimitTukarText(){
		string mUrl = RootManager.instance.mUrl + "get_limit_tukar_hadiah.php";

		WWW myWWW = new WWW (mUrl);
		yield return myWWW;

		// On a request error, the default of 5 stays.
		if (myWWW.error == null) {
			limitTukar = int.Parse (myWWW.text);
		}

	}

	public void openLoading(){
		
		// Shows the native Android preloader together with the in-game loading panels;
		// closeLoading hides both.
		AndroidNativeUtility.ShowPreloader ("Please Wait", "Connecting to server");

		loadingPanel.SetActive (true);
		loadingWindow.SetActive (true);
	}

	public void closeLoading(){
		
		AndroidNativeUtility.HidePreloader ();

		loadingPanel.SetActive (false);
		loadingWindow.SetActive (false);
	}

	public void ticket_enough(int id, string name, int price, string category, Texture texture){

		itemID = id;
		itemPrice = price;
		itemName = name;

		itemCategory = category;

		itemTexture = texture;

		notif.text = string.Empty;

		// Must be set before checkLimit, which builds its query from this field.
		currentPanelCategory = category;

		checkLimit ();

	}

	public void ticket_not_enough(){

		itemID = 0;

		notif.text = string.Empty;

		verifikasiPanel.SetActive (true);
		ticketNotEnoughPanel.SetActive (true);

		ticketEnoughPanel.SetActive (false);

	}

	/// <summary>
	/// Caches the text and the field itself, so check_authorization can clear the field after the
	/// value has been captured.
	/// </summary>
	public void passwordField(InputField inpF){

		password = inpF.text;
		passIF = inpF;

	}

	public void check_authorization(){

		// Clearing the visible field does not change what is sent, because passwordField has
		// already copied the password.
		if (passIF) {
			passIF.text = string.Empty;
		}

		openLoading ();

		notif.text = string.Empty;
		StartCoroutine (check_password (password));

	}

	/// <summary>
	/// Hashes email plus salt, plus the password unless the Facebook marker is set, and posts
	/// email, hash and password. Only the exact reply "success" counts.
	/// </summary>
	IEnumerator check_password(string password){

		string myUrl = RootManager.instance.mUrl + "check_user_authorization.php";

		string secure = string.Empty;

		if (password == "facebook") {
			secure = Md5Sum (RootManager.instance.userEmail + "YOUR_SECRET_SALT");
		} else {
			secure = Md5Sum (RootManager.instance.userEmail + "YOUR_SECRET_SALT" + password);
		}

		WWWForm mForm = new WWWForm ();
		mForm.AddField ("email", RootManager.instance.userEmail);
		mForm.AddField ("secure", secure);
		mForm.AddField ("password", password);

		WWW myWWW = new WWW (myUrl, mForm);

		yield return myWWW;

		if (myWWW.text.ToString () == "success") {

			print ("sukses verif password");
		
			itemNameText.text = itemName;
			itemNamteText2.text = itemName;
			itemPriceText.text = string.Empty + itemPrice + " TIKET";
			itemPriceText2.text = string.Empty + itemPrice + "TIKET";

			// Physical items use the full address form; vouchers use the email-only form and load
			// their description texts.
			if (itemCategory != "VOUCHER") {
				veriFormPanel.SetActive (true);
			} else {

				veriFormPanel2.SetActive (true);

				getVoucherData ();
				// The voucher form shows the picture that ticket_enough passed in.
				veriFormPanel2.transform.FindChild ("itemImage").GetComponent<RawImage> ().texture = itemTexture;

			}

		} else {

			print ("gagal verif password");

			notif.text = "Password Loe salah!";

		}

		// Runs after either outcome, so loading is hidden even after a wrong password.
		closeLoading ();

	}

	/// <summary>
	/// Resets the selection, password, form fields and BackHomeBtn flags, and hides every exchange
	/// panel; the next exchange starts again from ticket_enough.
	/// </summary>
	public void closeVerifPanel(){

		itemID = 0;
		password = string.Empty;		

		namaIF.text = string.Empty;
		telpIF.text = string.Empty;
		alamatIF.text = string.Empty;
		emailIF.text = string.Empty;

		verifNotif.text = string.Empty;

		BackHomeBtn.isPopupOpen = false;
		BackHomeBtn.isPanelOpen = false;

		ticketEnoughPanel.SetActive (false);
		ticketNotEnoughPanel.SetActive (false);
		veriFormPanel.SetActive (false);
		veriFormPanel2.SetActive (false);
		suksesTukarPanel.SetActive (false);
		verifikasiPanel.SetActive (false);
		limitPanel.SetActive (false);
		limitJatahPanel.SetActive (false);

		notif.text = string.Empty;
		notifVerif2.text = string.Empty;

	}

	/// <summary>
	/// Shows the verification panel with only the limit view inside; openLimitJatahPanel does the
	/// same with the other limit view.
	/// </summary>
	public void openLimitPanel(){

		verifikasiPanel.SetActive (true);
		ticketEnoughPanel.SetActive (false);
		ticketNotEnoughPanel.SetActive (false);
		veriFormPanel.SetActive (false);
		veriFormPanel2.SetActive (false);
		suksesTukarPanel.SetActive (false);

		limitJatahPanel.SetActive (false);

		limitPanel.SetActive (true);

	}

	public void openLimitJatahPanel(){

		verifikasiPanel.SetActive (true);
		ticketEnoughPanel.SetActive (false);
		ticketNotEnoughPanel.SetActive (false);
		veriFormPanel.SetActive (false);
		veriFormPanel2.SetActive (false);
		suksesTukarPanel.SetActive (false);

		limitPanel.SetActive (false);

		limitJatahPanel.SetActive (true);

	}

	public void checkLimitText(){

		StartCoroutine (set_limit_text());

	}

	IEnumerator set_limit_text(){

		string mUrl = RootManager.instance.mUrl + "get_limit_tukar.php?category=" + currentPanelCategory;

		WWW myWWW = new WWW (mUrl);
		yield return myWWW;

		if (myWWW.error == null) {

		}

	}

	public void checkLimit(){

		StartCoroutine (check_limit ());

	}

	/// <summary>
	/// The reply is today's count as text and is compared as a string: "10" blocks non-voucher
	/// items and "20" blocks vouchers. A request error also opens the limit panel.
	/// </summary>
	IEnumerator check_limit(){

		string mUrl = RootManager.instance.mUrl + "get_limit_tukar.php?category=" + currentPanelCategory;

		WWW myWWW = new WWW (mUrl);
		yield return myWWW;

		if (myWWW.error == null) {

			if (currentPanelCategory != "VOUCHER") {

			if (myWWW.text.ToString () == "10") {

					openLimitPanel ();

			} else {

					// When logged in to Facebook, the password becomes the marker and the field is
					// hidden, so the authorization hash uses the email alone.
					if (Facebook.Unity.FB.IsLoggedIn) {

						verifikasiPanel.SetActive (true);
						ticketEnoughPanel.SetActive (true);
						ticketNotEnoughPanel.SetActive (false);

						password = "facebook";

						facebookText.SetActive (true);
						passwordIF.SetActive (false);

					} else {

						verifikasiPanel.SetActive (true);
						ticketEnoughPanel.SetActive (true);
						ticketNotEnoughPanel.SetActive (false);

						facebookText.SetActive (false);
						passwordIF.SetActive (true);
					}

				// For example, a reply of "3" with limitTukar 5 shows 3/5 in red.
				batasTukarText.text = "BATAS TUKAR HARI INI : <color=red>" + myWWW.text.ToString () + "/" + limitTukar + "</color>";
					
			}

			} else {

				if (myWWW.text.ToString () == "20") {

					openLimitPanel ();

				} else {

					if (Facebook.Unity.FB.IsLoggedIn) {

						verifikasiPanel.SetActive (true);
						ticketEnoughPanel.SetActive (true);
						ticketNotEnoughPanel.SetActive (false);

						password = "facebook";

						facebookText.SetActive (true);
						passwordIF.SetActive (false);

					} else {

						verifikasiPanel.SetActive (true);
						ticketEnoughPanel.SetActive (true);
						ticketNotEnoughPanel.SetActive (false);

						facebookText.SetActive (false);
						passwordIF.SetActive (true);
					}

					// Vouchers show a fixed cap of 20 instead of limitTukar.
					batasTukarText.text = "BATAS TUKAR HARI INI : <color=red>" + myWWW.text.ToString () + "/20</color>";

				}

			}

		} else {

			openLimitPanel ();

		}

	}

	public void getVoucherData(){

		StartCoroutine (get_voucher_data());

	}

	/// <summary>
	/// Posts the item id and expects '#'-separated parts in the order description, terms,
	/// instructions.
	/// </summary>
	IEnumerator get_voucher_data(){

		string mUrl = RootManager.instance.mUrl + "get_voucher_description.php";

		WWWForm mForm = new WWWForm();
		mForm.AddField ("item_id", itemID);

		WWW myWWW = new WWW (mUrl, mForm);
		yield return myWWW;

		// This fallback splits into three parts, so the indexing below still finds elements when
		// the request fails.
		string result =" # # ";

		if (myWWW.error == null) {
			result = myWWW.text.ToString ();
		}

		print("result : " + result);

		voucherData = result;

		string[] data = voucherData.Split (new char[] {'#'});

		descriptionText.text = data [0];
		tosText.text = data [1];
		instructionText.text = data [2];

	}

	/// <summary>
	/// For the voucher form, only an email of at least 5 characters is checked. It is then copied
	/// into emailIF, because sendTransaction reads that field.
	/// </summary>
	public void verifikasiInputForm2(){

		notifVerif2.text = string.Empty;

		if (isNullOrEmpty (emailIF2.text) || isTooShort (emailIF2.text, 5)) {

			notifVerif2.text = "EMAIL HARUS DIISI";

		} else {

			emailIF.text = emailIF2.text;

			openLoading ();
			StartCoroutine (sendTransaction ());

		}

	}

	/// <summary>
	/// Checks name (at least 3 characters), then phone, email and address (at least 5 each). The
	/// first failure sets its message and nothing is sent.
	/// </summary>
	public void verifikasiInputForm(){
	
		verifNotif.text = string.Empty;

		if (isNullOrEmpty (namaIF.text) || isTooShort(namaIF.text, 3)) {

			verifNotif.text = "Nama harus diisi dengan nama lengkap";

		} else {

			if (isNullOrEmpty (telpIF.text) || isTooShort(telpIF.text, 5)) {

				verifNotif.text = "no telp/hp harus nomor valid";

			} else {

				if (isNullOrEmpty (emailIF.text) || isTooShort(emailIF.text, 5)) {

					verifNotif.text = "email harus diisi dan email valid";

				} else {

					if (isNullOrEmpty (alamatIF.text) || isTooShort(alamatIF.text, 5)) {

						verifNotif.text = "alamat harus diisi dan alamat lengkap";

					} else {

						openLoading ();
						StartCoroutine (sendTransaction ());

					}

				}

			}

		}

	}

	/// <summary>
	/// Rebuilds the same hash as check_password, so password must still hold the value used there;
	/// closeVerifPanel clears it.
	/// </summary>
	IEnumerator sendTransaction(){

		string mUrl = RootManager.instance.mUrl + "make_transaction.php";

		string secure = string.Empty;

		if (password == "facebook") {
			secure = Md5Sum (RootManager.instance.userEmail + "YOUR_SECRET_SALT");
		} else {
			secure = Md5Sum (RootManager.instance.userEmail + "YOUR_SECRET_SALT" + password);
		}

		print ("item id : " + itemID);

		WWWForm mForm = new WWWForm ();
		mForm.AddField ("nama", namaIF.text);
		mForm.AddField ("telp", telpIF.text);
		mForm.AddField ("alamat", alamatIF.text);
		mForm.AddField ("email", emailIF.text);
		mForm.AddField ("password", password);
		mForm.AddField ("secure", secure);
		mForm.AddField ("item_id", itemID);
		mForm.AddField ("user_email", RootManager.instance.userEmail);

		WWW myWWW = new WWW (mUrl, mForm);

		yield return myWWW;

		print (myWWW.text.ToString ());

		// Any reply other than "success", including that of a failed request, goes to gagalTukar.
		if (myWWW.text.ToString () == "success") {

			veriFormPanel.SetActive (false);

			suksesTukar ();

		} else {

			gagalTukar ();

		}

		closeLoading ();

	}

	public void suksesTukar(){
	
		// Concatenating with an empty string turns a null itemName into an empty label.
		string tempItemName = string.Empty + itemName;

		suksesTukarPanel.transform.FindChild ("suksesNotif").GetComponent<Text> ().text = tempItemName;
		suksesTukarPanel.transform.FindChild ("itemImage").GetComponent<RawImage>().texture = itemTexture;

		veriFormPanel.SetActive (false);
		veriFormPanel2.SetActive (false);

		suksesTukarPanel.SetActive (true);

		// Reloads the user's data after the exchange.
		DataManager.instance.get_user_data ();

	}

	public void gagalTukar(){
	
		verifNotif.text = "Terjadi kesalahan, pastikan tiket kamu cukup atau hubungi Mr.Rensaren";

		veriFormPanel.SetActive (false);
		veriFormPanel2.SetActive (false);

		verifikasiPanel.SetActive (false);

		DataManager.instance.get_user_data ();

	}

	/// <summary>
	/// Gives the same result as string.IsNullOrEmpty.
	/// </summary>
	public bool isNullOrEmpty(string temp){

		if (temp == null) {
			return true;
		}
		if (temp == string.Empty) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// True when flag has fewer than temp characters. The validators call it after isNullOrEmpty,
	/// so || skips it for null text.
	/// </summary>
	public bool isTooShort(string flag, int temp){
	
		if (flag.Length < temp) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters.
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
			// Each byte becomes two hex digits; for example, 10 gives "a", padded to "0a".
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}

}
