/*
 * Handles a registration button: input-field callbacks copy the field values into fields, a mouse
 * press validates them and, if they pass, posts them to the server's register endpoint while a
 * loading window replaces the canvas. The server's plain-text reply picks one of three result
 * panels. Values are read only when the get methods run, so a field never edited keeps null and
 * fails validation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class daftarbtn : MonoBehaviour {
	string nama,email,phone,pass,pass2;
	public GameObject succ;
	public GameObject fail;
	public GameObject fail2;
	public GameObject loadingWindow;
	public GameObject canvas;

	string fbID;
	public Text notifField;
	public GameObject notifBox;
	string notifText;
	public InputField namaField;
	public InputField emailField;
	public InputField phoneField;
	public InputField pass1Field;
	public InputField pass2Field;

	// Use this for initialization
	void Start () {
		notifBox.SetActive (false);
		notifText = string.Empty;
		fbID = string.Empty;
		succ.SetActive(false);
		fail.SetActive(false);
		loadingWindow.SetActive(false);
	}
	public void getNama(){
		string text = namaField.text;
		// Only one trailing space is removed, so "ab  " becomes "ab ".
		if (text.Length > 0 && text [text.Length - 1] == ' ') {
			text = text.Substring (0, text.Length - 1);
		}
		nama = text;
	}
	public void getEmail(){
		string text = emailField.text;
		if (text.Length > 0 && text [text.Length - 1] == ' ') {
			text = text.Substring (0, text.Length - 1);
		}
		email = text;
	}
	public void getPhone(){
		string text = phoneField.text;
		if (text.Length > 0 && text [text.Length - 1] == ' ') {
			text = text.Substring (0, text.Length - 1);
		}
		phone = text;
	}
	/// <summary>
	/// Passwords are not trimmed, so a trailing space is part of the value that is compared and
	/// sent.
	/// </summary>
	public void getPass(){
		string text = pass1Field.text;
		pass = text;
	}
	public void getPass2(){
		string text = pass2Field.text;
		pass2 = text;
	}
	void OnMouseDown(){
		if(soundBtn.mute == false){
			AudioManager.instance.SFX_Btn();
		}
		// Enlarges the button to 1.1 in x and y; goNormal resets it to 1.0 after 0.1 seconds.
		gameObject.transform.localScale = new Vector3(1.1f,1.1f,1.0f);
		StartCoroutine (goNormal ());
		if (validasi()) {
			//no error msg
			notifBox.SetActive (false);
			notifField.text = string.Empty;
			// The empty first argument becomes the fb_id form field.
			StartCoroutine (checkRegis (string.Empty, nama, phone, email, pass));
		} else {
			notifBox.SetActive (true);
			notifField.text = notifText;
		}
	}
	IEnumerator goNormal(){
		yield return new WaitForSeconds(0.1f);
		gameObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
	}
	/// <summary>
	/// Checks run in a fixed order and stop at the first failure, leaving its message in notifText
	/// for OnMouseDown to show; the name must be 2 to 20 characters long after the trailing-space
	/// trim.
	/// </summary>
	bool validasi(){
		if (nama == null || nama == string.Empty) {
			notifText = "namanya diisi ya!!";
			return false;
		}
		if (nama.Length > 20) {
			notifText = "nama terlalu panjang";
			return false;
		}
		if (nama.Length < 2) {
			notifText = "nama terlalu singkat";
			return false;
		}
		if (phone == null || phone == string.Empty) {
			notifText = "nomor teleponnya diisi ya!!";
			return false;
		}
		if (email == null || email == string.Empty) {
			notifText = "emailnya diisi ya!!";
			return false;
		}
		if (pass == null || pass == string.Empty) {
			notifText = "passwordnya diisi ya!!";
			return false;
		}
		if (pass2 == null || pass2 == string.Empty) {
			notifText = "verifikasi passwordnya diisi";
			return false;
		}
		if (pass != pass2) {
			notifText = "passwordnya gak sama tuh";
			return false;
		}
		return true;
	}
	IEnumerator checkRegis(string mFbID, string mNama, string mPhone, string mEmail, string mPass){
		Debug.Log ("start checkRegis");
		// The canvas stays hidden until one of the three result handlers turns it back on.
		canvas.SetActive (false);
		loadingWindow.SetActive(true);
		string mUrl = mGameManager.server+"register.php";
		WWWForm form = new WWWForm();
		form.AddField("fb_id", mFbID);
		form.AddField("nama", mNama);
		form.AddField("phone", mPhone);
		form.AddField("email", mEmail);
		form.AddField("password", mPass);
		WWW myWWW = new WWW(mUrl, form);
		yield return myWWW;

		// Any reply other than exactly "success" or "ganda", including an error response, falls
		// through to gagalRegis2.
		if(myWWW.text.ToString() == "success"){
			suksesRegis();
		}
		else if(myWWW.text.ToString() == "ganda"){
			gagalRegis();
		}
		else{
			gagalRegis2();
		}
	}
	void suksesRegis(){
		Debug.Log ("sukses regis");
		loadingWindow.SetActive (false);
		canvas.SetActive (true);
		succ.SetActive(true);
		mAppsFlyerManager.instance.AfSignUp ();
		// Deactivating this object stops its coroutines and further clicks on it.
		this.gameObject.SetActive (false);
	}
	void gagalRegis(){
		Debug.Log ("gagal regis, email ganda");
		loadingWindow.SetActive (false);
		canvas.SetActive (true);
		fail.SetActive(true);
	}
	void gagalRegis2(){
		Debug.Log ("gagal regis, server or internet problem");
		loadingWindow.SetActive (false);
		canvas.SetActive (true);
		fail2.SetActive(true);
	}
}
