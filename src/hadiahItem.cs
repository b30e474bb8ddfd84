/*
 * Shows one prize row: it loads the image, shows progress as dots (the target dimmed, the earned
 * count lit) and enables claiming once the target is met. clawManager fills each row in the order
 * spawn_buletan, set_user_counter, setClaimed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class hadiahItem : MonoBehaviour {

	public string image_url = string.Empty;
	public RawImage image;
	public GameObject[] buletan;
	public Text item_name;

	public Button claim_btn;

	int max_counter=0;
	int user_counter=0;
	public int index = -1;
	public bool claimed = true;
	string item_id;

	void OnEnable () {
		if(image_url != null && image_url != string.Empty){
			StartCoroutine(load_image_url(image_url));
		}
	}

	public void load_image(string url){
		StartCoroutine (load_image_url (url));
	}

	/// <summary>
	/// Stores the target and dims the first min(num, dot count) dots; with 5 dots and num 5, all
	/// five show gray at half alpha.
	/// </summary>
	public void spawn_buletan(int num){
		max_counter = num;
		int shown = Mathf.Min (num, buletan.Length);
		for (int i = 0; i < shown; i++) {
			buletan [i].SetActive (true);
			buletan [i].GetComponent<Image> ().color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
		}
	}

	/// <summary>
	/// Lights the first count dots, capped at the dot count; with a target of 5 and a count of 3,
	/// three dots are white and two gray.
	/// </summary>
	public void set_user_counter(int count){
		user_counter = count;
		int shown = Mathf.Min (count, buletan.Length);
		for (int i = 0; i < shown; i++) {
			buletan [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
		}
	}

	public void set_item_id(string str){
		item_id = str;
	}

	public void set_item_name(string str){
		if (item_name != null) {
			item_name.text = str;
		}
	}

	IEnumerator load_image_url(string url){
		WWW myWWW = new WWW (url);

		yield return myWWW;
		image.texture = myWWW.texture;

		// The index is set only on main-list rows, and it must be valid for both itemBoxs and the
		// hadiahTutorial children.
		if(index>-1){
			clawManager.instance.itemBoxs[index].GetComponent<itemBox>().mTexture = myWWW.texture;
			clawManager.instance.itemBoxs[index].GetComponent<itemBox>().setTexture();

			clawManager.instance.hadiahTutorial.transform.GetChild(index).GetComponent<itemBox>().mTexture = myWWW.texture;
			clawManager.instance.hadiahTutorial.transform.GetChild(index).GetComponent<itemBox>().setTexture();
		}
	}

	public void setClaimed(){
		// Depends on set_user_counter having run first; claimed false marks the prize as ready to
		// claim.
		if (user_counter >= max_counter && claim_btn != null) {
			claimed = false;
			claim_btn.interactable = true;

		}
	}

	public void ClaimItem(){
		StartCoroutine (claim_item());
	}

	IEnumerator claim_item(){
		string url = RootManager.instance.mUrl2 + "claim_claw_item.php";

		WWWForm mForm = new WWWForm();

		string secure = "asd";

		mForm.AddField("user_id", emailManager.mUserID);
		mForm.AddField("user_email", emailManager.mEmail);
		mForm.AddField("item_id", item_id);
		mForm.AddField("secure", secure);

		// Create a download object
		WWW myWWW = new WWW(url, mForm);

		// Wait until the download is done
		yield return myWWW;

		clawManager.instance.suksesPanelText.text = myWWW.text.ToString ();
		clawManager.instance.suksesPanel.SetActive (true);
		claim_btn.interactable = false;
	}
}
