/*
 * Drives the purchase UI for the tepokan item selected by TepokanManager.itemId. GetItemStatus
 * restarts three web requests. They show or hide the tanganSakti, tepokSakti and tepokKilat
 * buttons and load '#'-separated texts into purchase_tangan_text. getPurchaseTepokan fetches the
 * user's purchase count, and purchase keeps it in purchaseNum and fills the panel. buyBtn then
 * claims the free first buy through cek_first_buy or starts store product tangan_1 to tangan_5.
 * openSuccessPurchasePanel reports the amount added.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class tepokanPurchaseManager : MonoBehaviour {

	public static tepokanPurchaseManager instance;
	public GameObject purchasePanel;
	public Text purchaseText;
	public Text purchaseBonusText;
	private int purchaseNum;

	public GameObject tanganSakti;
	public GameObject tepokSakti;
	public GameObject tepokKilat;

	public GameObject successPurchasePanel;
	public GameObject senjata;
	public Text successPurchaseText;

	private string[] purchase_tangan_text;

	// Use this for initialization
	void Start () {
		instance = this;

		// Hidden until GetItemStatus decides which ones to show.
		tanganSakti.SetActive (false);
		tepokSakti.SetActive (false);
		tepokKilat.SetActive (false);

	}

	public void GetItemStatus()
	{
		// Stopping by name before restarting means only one request of each kind runs, even when
		// the selected item changes mid-request.
		StopCoroutine ("GetTanganSakti");
		StopCoroutine ("GetTepokSakti");
		StopCoroutine ("GetPurchaseTanganText");

		tanganSakti.SetActive (false);
		tepokSakti.SetActive (false);
		tepokKilat.SetActive (false);

		StartCoroutine ("GetTanganSakti");
		StartCoroutine ("GetTepokSakti");
		StartCoroutine ("GetPurchaseTanganText");
	}

	IEnumerator GetTanganSakti()
	{
		string mUrl = RootManager.instance.mUrl2 + "get_tangan_sakti_status.php?user_id=" + emailManager.mUserID + "&itemId=" + TepokanManager.instance.tepokanId [TepokanManager.instance.itemId];
		WWW myWWW = new WWW(mUrl);
		yield return myWWW;

		// Whatever the server answers, the item's local tepokanTanganSakti flag "0" then shows the
		// button locked, with the Forbidden overlay and no animation.
		if (myWWW.text == "1") {
			tanganSakti.SetActive (true);
			tanganSakti.transform.FindChild ("Btn/Forbidden").gameObject.SetActive (false);
			tanganSakti.transform.FindChild ("Btn").gameObject.GetComponent<Animation> ().Play ();
		}


		if (TepokanManager.instance.tepokanTanganSakti [TepokanManager.instance.itemId] == "0") {
			tanganSakti.SetActive (true);
			tanganSakti.transform.FindChild ("Btn/Forbidden").gameObject.SetActive (true);
			tanganSakti.transform.FindChild ("Btn").gameObject.GetComponent<Animation> ().Stop ();
		} 
	}

	IEnumerator GetTepokSakti()
	{
		string mUrl = RootManager.instance.mUrl2 + "get_tepok_sakti_status.php?user_id=" + emailManager.mUserID + "&item_id=" + TepokanManager.instance.tepokanId [TepokanManager.instance.itemId];
		WWW myWWW = new WWW(mUrl);
		yield return myWWW;
		// Splits on the '#' character: field 0 is the tepok sakti flag and field 1 the kilat flag.
		// Each button appears only when the item's tepokanFlag is "0".
		string[] lines = myWWW.text.ToString().Split (("#")[0]);

		if (lines [0] == "1") {
			if (TepokanManager.instance.tepokanFlag [TepokanManager.instance.itemId] == "0") {
				tepokSakti.SetActive (true);
			}
		} 

		//flag kilat tepok
		if (lines [1] == "1") {
			if(TepokanManager.instance.tepokanFlag[TepokanManager.instance.itemId] == "0")
			{
				tepokKilat.SetActive (true);
			}
		}
	}

	IEnumerator GetPurchaseTanganText()
	{
		string mUrl = RootManager.instance.mUrl2 + "get_tepok_tangan_text.php?user_id=" + emailManager.mUserID + "&item_id=" + TepokanManager.instance.tepokanId [TepokanManager.instance.itemId];

		WWW myWWW = new WWW(mUrl);
		yield return myWWW;

		var result = myWWW.text.ToString ();
		print ("GET PURCHASE TEXTNYA : " + result);

		// Indices 0 to 9 are the text and bonus pairs for purchase counts 1 to 5. Indices 10 to 14
		// are the amounts shown after buying tangan_1 to tangan_5.
		purchase_tangan_text = result.Split (("#")[0]);

		for (int i = 0; i < purchase_tangan_text.Length; i++) {
			print ("array : " + purchase_tangan_text [i] + "\n");
		}
	}

	public void getPurchaseTepokan()
	{
		if (TepokanManager.instance.tepokanTanganSakti [TepokanManager.instance.itemId] == "0") {
			TepokanManager.instance.nonTanganSaktiPanel.SetActive (true);
		} else {
			// The loading overlay stays open until get_purchase_tepokan finishes and closes it.
			TransactionManager.instance.openLoading ();
			StartCoroutine (get_purchase_tepokan ());
		}
	}

	IEnumerator get_purchase_tepokan()
	{
		var mUrl = RootManager.instance.mUrl2 + "get_user_purchase_tangan.php";

		WWWForm mForm = new WWWForm ();
		mForm.AddField("email", RootManager.instance.userEmail);
		mForm.AddField("itemId", TepokanManager.instance.tepokanId [TepokanManager.instance.itemId]);
		mForm.AddField("password", RootManager.instance.userPassword);

		WWW myWWW = new WWW(mUrl,mForm);
		yield return myWWW;
		print (myWWW.text.ToString ());

		string result = "0";

		// A network error becomes -1. purchase opens no panel for -1, and buyBtn then only closes.
		// The server text must be an integer for int.Parse.
		if (myWWW.error == null) {
			result = myWWW.text.ToString ();
		} else {
			result = "-1";
		}

		TransactionManager.instance.closeLoading ();
		purchase (int.Parse(result));
	}

	private void purchase(int purchaseCount)
	{
		purchaseNum = purchaseCount;

		// For example, a count of 3 shows texts at indices 4 and 5. Counts above 5 open nothing.
		if (purchaseCount == 0) {
			// pembelian pertama
			firstBuy();
		} else if (purchaseCount > 0) {
			if (purchaseCount == 1) {
				notFirstBuy (purchase_tangan_text [0],purchase_tangan_text [1]);
			} else if (purchaseCount == 2) {
				notFirstBuy (purchase_tangan_text [2],purchase_tangan_text [3]);
			} else if (purchaseCount == 3) {
				notFirstBuy (purchase_tangan_text [4],purchase_tangan_text [5]);
			} else if (purchaseCount == 4) {
				notFirstBuy (purchase_tangan_text [6],purchase_tangan_text [7]);
			} else if (purchaseCount == 5) {
				notFirstBuy (purchase_tangan_text [8],purchase_tangan_text [9]);
			}
		}

	}

	private void firstBuy()
	{
		purchaseText.text = "Tambah 50 Tepokan\nGRATIS!!!";
		purchasePanel.SetActive (true);
	}

	private void notFirstBuy(string text,string bonus)
	{
		purchaseText.text = text;
		purchaseBonusText.text = bonus;
		purchasePanel.SetActive (true);
	}

	public void buyBtn()
	{
		// purchaseNum comes from the last purchase call. The panel closes in every branch.
		if (purchaseNum == 0) {
			TransactionManager.instance.openLoading ();
			StartCoroutine (cek_first_buy ());

		} else if (purchaseNum > 0) {
			if (purchaseNum == 1) {
				iap.instance.Purchase ("tangan_1");
			} else if (purchaseNum == 2) {
				iap.instance.Purchase ("tangan_2");
			} else if (purchaseNum == 3) {
				iap.instance.Purchase ("tangan_3");
			} else if (purchaseNum == 4) {
				iap.instance.Purchase ("tangan_4");
			} else if (purchaseNum == 5) {
				iap.instance.Purchase ("tangan_5");
			}
		}

		BackHomeBtn.isPopupOpen = false;
		purchasePanel.SetActive (false);
	}

	IEnumerator cek_first_buy()
	{
		var mUrl = RootManager.instance.mUrl2 + "free_buy_tepokan.php";

		WWWForm mForm = new WWWForm ();
		mForm.AddField("email", RootManager.instance.userEmail);
		mForm.AddField("itemId", TepokanManager.instance.tepokanId [TepokanManager.instance.itemId]);
		mForm.AddField("password", RootManager.instance.userPassword);

		WWW myWWW = new WWW(mUrl,mForm);
		yield return myWWW;
		// Only the reply is printed. The user data is refreshed, and the success panel shows 500,
		// which maps to "50".
		print ("HASILNYA : " + myWWW.text.ToString ());

		DataManager.instance.get_user_data ();
		TepokanInfoManager.instance.getUserTepokCount ();

		BackHomeBtn.isPopupOpen = false;
		purchasePanel.SetActive (false);

		openSuccessPurchasePanel (500);
		TransactionManager.instance.closeLoading ();
	}

	public void openSuccessPurchasePanel(int num)
	{
		string ourPrice = "";

		// Counts 1 to 5 read their amounts from indices 10 to 14, and 5 also refreshes the item
		// buttons. Any other count except 500 leaves the amount empty.
		if (num == 1) {
			ourPrice = purchase_tangan_text [10];
		} else if (num == 2) {
			ourPrice = purchase_tangan_text [11];
		} else if (num == 3) {
			ourPrice = purchase_tangan_text [12];
		} else if (num == 4) {
			ourPrice = purchase_tangan_text [13];
		} else if (num == 5) {
			ourPrice = purchase_tangan_text [14];
			GetItemStatus ();
		} else if (num == 500) {
			ourPrice = "50";
		}

		DataManager.instance.get_user_data ();
		TepokanInfoManager.instance.getUserTepokCount ();

		// The size tag is Unity rich text, enlarging the amount.
		successPurchaseText.text = "Tepokan Loe Bertambah\n<size=35>" + ourPrice + "</size>";
		successPurchasePanel.SetActive (true);

	}

	public void closeMe(GameObject obj)
	{
		BackHomeBtn.isPopupOpen = false;
		obj.SetActive (false);
	}

	public void ClickTepokSakti()
	{
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		// The choice reaches beliscene through mGameManager.beli.
		mGameManager.instance.beli = "tepok";
		SceneManager.LoadScene ("beliscene");
	}

	public void ClickTepokKilat()
	{
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		mGameManager.instance.beli = "kilat";
		SceneManager.LoadScene ("beliscene");
	}

	public void BoxSenjata()
	{
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		// Records on Back that the paketsenjata popup is open.
		Back.instance.popup = true;
		Back.instance.popupname = "paketsenjata";

		senjata.SetActive (true);
	}

	public void CloseSenjata()
	{
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		senjata.SetActive (false);
	}

	public void PaketNewbie()
	{
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		// Each package hides the box before starting its store purchase.
		senjata.SetActive (false);
		iap.instance.Purchase("senjata_1");
	}

	public void PaketTersakti()
	{
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		senjata.SetActive (false);
		iap.instance.Purchase("senjata_2");
	}

	public void PaketLegendaris()
	{
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		senjata.SetActive (false);
		iap.instance.Purchase("senjata_3");
	}
}
