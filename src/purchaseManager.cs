/*
 * Runs a shop screen. On start it asks the server for shop flags and the daily free-item state,
 * builds one promo box per promo entry, and then opens whatever panel an earlier scene asked for
 * through flags on mGameManager.instance. A purchase then passes through three steps that share
 * packNum, item, v2Amount and v2Provider, so they must run in order: setPackage picks the
 * category, setPackageNum turns the category plus a button number into a tier code, and then
 * either inAppPurchase buys a store product or setMethodName picks a payment provider and opens a
 * purchase web page. Free items are claimed through Ambil, which posts to the server and stores
 * today's date in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;

public class purchaseManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it points at whichever instance woke last.
	/// </summary>
	public static purchaseManager instance;
	/// <summary>
	/// setPackageNum enables and whitens every entry up to Length, so each slot must be assigned.
	/// </summary>
	public GameObject[] btnPayment = new GameObject[10];
	public GameObject package;
	public GameObject payment;
	public GameObject confirm;
	public GameObject paket;
	public GameObject paketContent;
	public GameObject paketPrefab;
	public GameObject canvasTutorial;
	public GameObject loadingWindow;
	public GameObject btnPaket;
	public GameObject btnTepokSakti;
	public GameObject btnTepokKilat;
	/// <summary>
	/// Start reads exactly five server flags into indexes 0 to 4, and each element needs a "Block"
	/// child and a Button component.
	/// </summary>
	public GameObject[] freeItem = new GameObject[5];

	public GameObject mask;

	/// <summary>
	/// Category chosen by setPackage, 1 to 8. It selects the branch taken in setPackageNum,
	/// inAppPurchase and setMethodName.
	/// </summary>
	public int packNum;
	/// <summary>
	/// Tier code written by setPackageNum, and its meaning depends on packNum: "1" is
	/// kacamata_1_hari under packNum 3 but koin_20 under packNum 4.
	/// </summary>
	public string v2Amount;
	/// <summary>
	/// Provider code written by setMethodName and placed into the purchase links.
	/// </summary>
	public string v2Provider;

	public Image promoG1;
	public Image promoG2;

	/// <summary>
	/// Category string set by setPackage or by the discount branches in Start. beliEquipLink
	/// appends it, and it is empty for categories 1 and 4.
	/// </summary>
	public string item;

	/// <summary>
	/// Start only ever sets these to true. When one is false, setPackage hides Btn4 in the matching
	/// panel.
	/// </summary>
	public bool tepokSakti1Hari;
	public bool tepokKilat1Hari;
	public bool aktifPaket500Ribu;

	/// <summary>
	/// Start overwrites both defaults from server fields 3 and 4 before any button reads them.
	/// </summary>
	public bool aktifTepokSakti = true;
	public bool aktifTepokKilat = true;

	void Awake(){
		instance = this;
	}
	/// <summary>
	/// Both server requests finish, one after the other, before any panel opens, and the loading
	/// window stays up the whole time.
	/// </summary>
	IEnumerator Start(){
		
		loadingWindow.SetActive (true);
		AndroidNativeUtility.ShowPreloader ("Please Wait", "Loading data from server");

		string myUrl = mGameManager.server + "check_shop4.php?user_id="+emailManager.mUserID;
		WWW myWWW = new WWW (myUrl);
		yield return myWWW;
		// The reply is '#'-separated and must have at least five fields. With fewer, the indexing
		// throws and the coroutine stops before the loading window is hidden.
		string[] check = myWWW.text.Split ("#"[0]);
		// Field 0 = "1" turns on store-only mode, in which setPackageNum skips the payment panel
		// and buys at once.
		if (check [0] == "1") {
			mGameManager.instance.googleOnly = true;
		}
		if (check [1] == "1") {
			tepokSakti1Hari = true;
		}
		if (check [2] == "1") {
			tepokKilat1Hari = true;
		}
		// Fields 3 and 4 set the flag either way, and the button colouring near the end of Start
		// uses the result.
		if (check [3] == "1") {
			aktifTepokSakti = true;
		} else {
			aktifTepokSakti = false;
		}
		if (check [4] == "1") {
			aktifTepokKilat = true;
		} else {
			aktifTepokKilat = false;
		}

		string myUrl2 = mGameManager.server + "check_bonus_toko.php?user_id="+emailManager.mUserID;
		WWW myWWW2 = new WWW (myUrl2);
		yield return myWWW2;
		print("FREE ITEM: "+myWWW2.text);

		// One flag per free item, and "1" hides that item completely.
		string[] checkFree = myWWW2.text.Split ("#"[0]);
		for (int i = 0; i < 5; i++) {
			if (checkFree [i] == "1") {
				freeItem [i].SetActive (false);
			} else {
				// Otherwise the item can be claimed once a day. The stored short date is compared
				// with today's, so a claim earlier today makes them equal and the item stays
				// blocked. Tomorrow the strings differ and the item unblocks.
				if (PlayerPrefs.GetString ("free_item_toko", string.Empty) != System.DateTime.Now.ToString ("d")) {
					freeItem [i].transform.FindChild ("Block").gameObject.SetActive (false);
					freeItem [i].GetComponent<Button> ().enabled = true;
				} else {
					freeItem [i].transform.FindChild ("Block").gameObject.SetActive (true);
					freeItem [i].GetComponent<Button> ().enabled = false;
				}
			}
		}

		// Each box gets its index so it can read its own promo entry. The scale is reset because
		// SetParent keeps world scale, which can change the local scale under the new parent.
		for (int i = 0; i < mGameManager.instance.promoSaktiName.Count; i++) {
			GameObject box = Instantiate (paketPrefab, transform.position, Quaternion.identity) as GameObject;
			box.transform.SetParent (paketContent.transform);
			box.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
			box.GetComponent<paketBox> ().index = i;
		}

		// While stored tutorial progress is below the number of tutorial steps, the tutorial opens
		// and none of the auto-open requests below run.
		if (PlayerPrefs.GetInt ("tutorial_shop") < TutorialController1.instance.tutorialShop.Length) {
			TutorialController1.instance.OpenTutorialShop ();
		} else {
			canvasTutorial.SetActive (false);

			// These buy flags are not cleared here. setPackage reads them to skip its click sound,
			// and closePackage reads them to return to homescene.
			if (mGameManager.instance.buyNyawa) {
				setPackage (1);
			}
			if (mGameManager.instance.buyKacamata) {
				setPackage (3);
			}
			if (mGameManager.instance.buyKoin) {
				setPackage (4);
			}
			if (mGameManager.instance.fromPaket) {
				mGameManager.instance.fromPaket = false;
				BoxPaket ();
			}
			if (mGameManager.instance.fromPaketSakti) {
				mGameManager.instance.fromPaketSakti = false;
				BuyPaket ();
			}
			// Discount entries set item and packNum themselves and skip the package panel. For
			// example, fromDiskon1 gives packNum 2, and setPackageNum(5) then sets v2Amount to
			// "8_diskon".
			if (mGameManager.instance.fromDiskon1) {
				mGameManager.instance.fromDiskon1 = false;
				item = "topi";
				packNum = 2;
				setPackageNum (5);
			}
			if (mGameManager.instance.fromDiskon2) {
				mGameManager.instance.fromDiskon2 = false;
				item = "kacamata";
				packNum = 3;
				setPackageNum (5);
			}
			if (mGameManager.instance.fromDiskon3) {
				mGameManager.instance.fromDiskon3 = false;
				item = "pacar";
				packNum = 5;
				setPackageNum (5);
			}
			if (mGameManager.instance.fromDiskon4) {
				mGameManager.instance.fromDiskon4 = false;
				item = "baju";
				packNum = 7;
				setPackageNum (5);
			}
			// Each beli request is cleared once used. If several flags are set, each one runs in
			// order, and setPackage hides all panels each time, so the last call decides what is
			// shown.
			if (mGameManager.instance.beli == "topi") {
				mGameManager.instance.beli = string.Empty;
				setPackage (2);
			}
			if (mGameManager.instance.beli == "kacamata") {
				mGameManager.instance.beli = string.Empty;
				setPackage (3);
			}
			if (mGameManager.instance.beli == "waktu") {
				mGameManager.instance.beli = string.Empty;
				setPackage (1);
			}
			if (mGameManager.instance.beli == "pacar") {
				mGameManager.instance.beli = string.Empty;
				setPackage (5);
			}
			if (mGameManager.instance.beli == "tepok") {
				mGameManager.instance.beli = string.Empty;
				setPackage (6);
			}
			if (mGameManager.instance.beli == "kilat") {
				mGameManager.instance.beli = string.Empty;
				setPackage (8);
			}
			if (mGameManager.instance.beli == "promo") {
				mGameManager.instance.beli = string.Empty;
				BoxPaket ();
			}
		}

		// This runs whether or not the tutorial opened, and it only clears the request.
		if (mGameManager.instance.beli == "item") {
			mGameManager.instance.beli = string.Empty;
		}

		// There is no else, so the button keeps its scene state when paket is true.
		if (!mGameManager.instance.paket) {
			btnPaket.GetComponent<Button> ().enabled = false;
			btnPaket.GetComponent<Image> ().color = Color.gray;
		}

		// Both states are set explicitly so the buttons match the latest server flags.
		if (!aktifTepokSakti) {
			btnTepokSakti.GetComponent<Button> ().enabled = false;
			btnTepokSakti.GetComponent<Image> ().color = Color.gray;
		} else {
			btnTepokSakti.GetComponent<Button> ().enabled = true;
			btnTepokSakti.GetComponent<Image> ().color = Color.white;
		}
		if (!aktifTepokKilat) {
			btnTepokKilat.GetComponent<Button> ().enabled = false;
			btnTepokKilat.GetComponent<Image> ().color = Color.gray;
		} else {
			btnTepokKilat.GetComponent<Button> ().enabled = true;
			btnTepokKilat.GetComponent<Image> ().color = Color.white;
		}

		// Reached only after both requests finish, and only then are the preloader and loading
		// window hidden.
		mAppsFlyerManager.instance.AfVisitToko ();

		AndroidNativeUtility.HidePreloader ();
		loadingWindow.SetActive (false);
	}

	/// <summary>
	/// Button handler for a free item. It closes the shop tutorial first if the tutorial is
	/// showing.
	/// </summary>
	public void AmbilFree(int num){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		if (canvasTutorial.activeSelf) {
			TutorialController1.instance.CloseTutorialShop ();
		}
		StartCoroutine (Ambil (num));
	}
	/// <summary>
	/// Posts the user id and the item number. The reply is only printed, so any finished request is
	/// recorded as today's claim and the confirm panel opens. The freeItem blocks are not refreshed
	/// here.
	/// </summary>
	IEnumerator Ambil(int num){
		loadingWindow.SetActive (true);
		AndroidNativeUtility.ShowPreloader ("Please Wait", "Loading data from server");

		WWWForm form = new WWWForm ();
		form.AddField ("user_id", emailManager.mUserID);
		form.AddField ("flag", num);
		WWW www = new WWW (mGameManager.server + "claim_bonus_toko.php", form);

		yield return www;
		print ("RESULT AMBIL FREE: "+www.text);
		// The date is stored under one key shared by all five items, so the next Start blocks
		// every unclaimed free item for the rest of the day.
		PlayerPrefs.SetString ("free_item_toko", System.DateTime.Now.ToString ("d"));
		PlayerPrefs.Save ();
		AndroidNativeUtility.HidePreloader ();
		loadingWindow.SetActive (false);
		confirm.SetActive (true);
	}

	/// <summary>
	/// Used by setMethodName for packNum 1. It shows the confirm panel, then opens a browser link
	/// built from mCode, v2Provider, v2Amount and an MD5 of the concatenated user id, code, email
	/// and password.
	/// </summary>
	public void beliv2Link(){
		confirm.SetActive (true);
		string hash = mHashManager.Md5Sum (emailManager.mUserID+emailManager.mCode+emailManager.mEmail+emailManager.mPass);
		string url = "http://shop.example/purchase/v2/"+emailManager.mCode+"/"+v2Provider+"/"+v2Amount+"/"+hash;
		Application.OpenURL (url);
	}

	/// <summary>
	/// Same as beliv2Link with item appended, and used for packNum 2 and 3.
	/// </summary>
	public void beliEquipLink(){
		confirm.SetActive (true);
		string hash = mHashManager.Md5Sum (emailManager.mUserID+emailManager.mCode+emailManager.mEmail+emailManager.mPass);
		string url = "http://shop.example/purchaseitem/v2/"+emailManager.mCode+"/"+v2Provider+"/"+v2Amount+"/"+hash+"/"+item;
		Application.OpenURL (url);
	}

	/// <summary>
	/// Used for packNum 4. The code, v2Amount and the same hash go in as query parameters.
	/// </summary>
	public void beliTiketLink(){
		print ("BELI TIKET");
		confirm.SetActive (true);
		string hash = mHashManager.Md5Sum (emailManager.mUserID+emailManager.mCode+emailManager.mEmail+emailManager.mPass);
		string url = "http://shop.example/codapay/ticket.php?code="+emailManager.mCode+"&pack="+v2Amount+"&secret="+hash;
		Application.OpenURL (url);
	}
		
	/// <summary>
	/// Maps packNum and v2Amount to a store product id. For example, packNum 3 with "5_2" buys
	/// "kacamata_40_hari". In store-only mode setPackageNum has already played the click before
	/// calling this, so the sound is skipped here.
	/// </summary>
	public void inAppPurchase(){
		if (!soundBtn.mute && !mGameManager.instance.googleOnly) {
			AudioManager.instance.SFX_Btn ();
		}
		if (packNum == 1) {
			if (v2Amount == "5K") {
				iap.instance.Purchase ("waktu_1_hari");
			} else if (v2Amount == "10K") {
				iap.instance.Purchase ("waktu_3_hari");
			} else if (v2Amount == "50K") {
				iap.instance.Purchase ("waktu_17_hari");
			} else if (v2Amount == "100K") {
				iap.instance.Purchase ("waktu_40_hari");
			}
		} else if (packNum == 2) {

			if (v2Amount == "2") {
				iap.instance.Purchase ("topi_1_hari");
			} else if (v2Amount == "4") {
				iap.instance.Purchase ("topi_3_hari");
			} else if (v2Amount == "6") {
				iap.instance.Purchase ("topi_17_hari");
			} else if (v2Amount == "6_2") {
				iap.instance.Purchase ("topi_40_hari");
			} else if (v2Amount == "8") {
				iap.instance.Purchase ("topi_selamanya");
			} else if (v2Amount == "8_diskon") {
				iap.instance.Purchase ("topi_selamanya_diskon");
			}
		} else if (packNum == 3) {
			if (v2Amount == "1") {
				iap.instance.Purchase ("kacamata_1_hari");
			} else if (v2Amount == "3") {
				iap.instance.Purchase ("kacamata_3_hari");
			} else if (v2Amount == "5") {
				iap.instance.Purchase ("kacamata_17_hari");
			} else if (v2Amount == "5_2") {
				iap.instance.Purchase ("kacamata_40_hari");
			} else if (v2Amount == "7") {
				iap.instance.Purchase ("kacamata_selamanya");
			} else if (v2Amount == "7_diskon") {
				iap.instance.Purchase ("kacamata_selamanya_diskon");
			}
		} else if (packNum == 4) {
			if (v2Amount == "1") {
				iap.instance.Purchase ("koin_20");
			} else if (v2Amount == "2") {
				iap.instance.Purchase ("koin_30");
			} else if (v2Amount == "3") {
				iap.instance.Purchase ("koin_50");
			} else if (v2Amount == "4") {
				iap.instance.Purchase ("koin_100");
			}
		} else if (packNum == 5) {
			if (v2Amount == "9") {
				iap.instance.Purchase ("pacar_1_hari");
			} else if (v2Amount == "10") {
				iap.instance.Purchase ("pacar_3_hari");
			} else if (v2Amount == "11") {
				iap.instance.Purchase ("pacar_17_hari");
			} else if (v2Amount == "11_2") {
				iap.instance.Purchase ("pacar_40_hari");
			} else if (v2Amount == "12") {
				iap.instance.Purchase ("pacar_selamanya");
			} else if (v2Amount == "12_diskon") {
				iap.instance.Purchase ("pacar_selamanya_diskon");
			}
		} else if (packNum == 6) {
			if (v2Amount == "13") {
				iap.instance.Purchase ("tepok_10x");
			} else if (v2Amount == "14") {
				iap.instance.Purchase ("tepok_30x");
			} else if (v2Amount == "15") {
				iap.instance.Purchase ("tepok_70x");
			} else if (v2Amount == "16") {
				iap.instance.Purchase ("tepok_1_hari");
			}
		} else if (packNum == 7) {
			if (v2Amount == "17") {
				iap.instance.Purchase ("baju_1_hari");
			} else if (v2Amount == "18") {
				iap.instance.Purchase ("baju_3_hari");
			} else if (v2Amount == "19") {
				iap.instance.Purchase ("baju_17_hari");
			} else if (v2Amount == "19_2") {
				iap.instance.Purchase ("baju_40_hari");
			} else if (v2Amount == "20") {
				iap.instance.Purchase ("baju_selamanya");
			} else if (v2Amount == "20_diskon") {
				iap.instance.Purchase ("baju_selamanya_diskon");
			}
		} else if (packNum == 8) {
			if (v2Amount == "21") {
				iap.instance.Purchase ("kilat_120x");
			} else if (v2Amount == "22") {
				iap.instance.Purchase ("kilat_300x");
			} else if (v2Amount == "23") {
				iap.instance.Purchase ("kilat_700x");
			} else if (v2Amount == "24") {
				iap.instance.Purchase ("kilat_1_hari");
			}
		}
		// This runs even when no branch matched and nothing was bought. Nothing in this method
		// hides the window again.
		loadingWindow.SetActive (true);
	}

	/// <summary>
	/// Auto-opens from the buy flags play no click. The panel is registered with Back as "package"
	/// before it is shown.
	/// </summary>
	public void setPackage(int num){
		if (!mGameManager.instance.buyNyawa && !mGameManager.instance.buyKoin && !mGameManager.instance.buyKacamata && !soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		packNum = num;
		Back.instance.popup = true;
		Back.instance.popupname = "package";
		package.SetActive (true);
		// All eight category panels are hidden first, so exactly one is shown at the end for num 1
		// to 8, and none for any other num.
		GameObject box = package.transform.FindChild ("Box").gameObject;
		box.transform.FindChild ("WaktuSakti").gameObject.SetActive (false);
		box.transform.FindChild ("TopiSakti").gameObject.SetActive (false);
		box.transform.FindChild ("KacamataSakti").gameObject.SetActive (false);
		box.transform.FindChild ("BajuSakti").gameObject.SetActive (false);
		box.transform.FindChild ("Koin").gameObject.SetActive (false);
		box.transform.FindChild ("PacarSakti").gameObject.SetActive (false);
		box.transform.FindChild ("TepokSakti").gameObject.SetActive (false);
		box.transform.FindChild ("TepokKilat").gameObject.SetActive (false);

		//diskon
		box.transform.FindChild ("TopiSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn2").gameObject.SetActive (true);
		box.transform.FindChild ("TopiSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn3").gameObject.SetActive (true);
		// For the four equipment panels, the diskon flag shows Btn5 instead of Btn4, while Btn2
		// and Btn3 are always shown.
		if (mGameManager.instance.diskon) {
			box.transform.FindChild ("TopiSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn4").gameObject.SetActive (false);
			box.transform.FindChild ("TopiSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn5").gameObject.SetActive (true);
		} else {
			box.transform.FindChild ("TopiSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn4").gameObject.SetActive (true);
			box.transform.FindChild ("TopiSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn5").gameObject.SetActive (false);
		}
		box.transform.FindChild ("KacamataSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn2").gameObject.SetActive (true);
		box.transform.FindChild ("KacamataSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn3").gameObject.SetActive (true);
		if (mGameManager.instance.diskon) {
			box.transform.FindChild ("KacamataSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn4").gameObject.SetActive (false);
			box.transform.FindChild ("KacamataSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn5").gameObject.SetActive (true);
		} else {
			box.transform.FindChild ("KacamataSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn4").gameObject.SetActive (true);
			box.transform.FindChild ("KacamataSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn5").gameObject.SetActive (false);
		}
		box.transform.FindChild ("BajuSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn2").gameObject.SetActive (true);
		box.transform.FindChild ("BajuSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn3").gameObject.SetActive (true);
		if (mGameManager.instance.diskon) {
			box.transform.FindChild ("BajuSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn4").gameObject.SetActive (false);
			box.transform.FindChild ("BajuSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn5").gameObject.SetActive (true);
		} else {
			box.transform.FindChild ("BajuSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn4").gameObject.SetActive (true);
			box.transform.FindChild ("BajuSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn5").gameObject.SetActive (false);
		}
		box.transform.FindChild ("PacarSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn2").gameObject.SetActive (true);
		box.transform.FindChild ("PacarSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn3").gameObject.SetActive (true);
		if (mGameManager.instance.diskon) {
			box.transform.FindChild ("PacarSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn4").gameObject.SetActive (false);
			box.transform.FindChild ("PacarSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn5").gameObject.SetActive (true);
		} else {
			box.transform.FindChild ("PacarSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn4").gameObject.SetActive (true);
			box.transform.FindChild ("PacarSakti/Scroll View/Viewport/Content").gameObject.transform.FindChild ("Btn5").gameObject.SetActive (false);
		}

		if (num == 1) {
			box.transform.FindChild ("WaktuSakti").gameObject.SetActive (true);
			item = string.Empty;
		} else if (num == 2) {
			box.transform.FindChild ("TopiSakti").gameObject.SetActive (true);
			item = "topi";
		} else if (num == 3) {
			box.transform.FindChild ("KacamataSakti").gameObject.SetActive (true);
			item = "kacamata";
		} else if (num == 4) {
			box.transform.FindChild ("Koin").gameObject.SetActive (true);
			item = string.Empty;
		} else if (num == 5) {
			box.transform.FindChild ("PacarSakti").gameObject.SetActive (true);
			item = "pacar";
		} else if (num == 6) {
			box.transform.FindChild ("TepokSakti").gameObject.SetActive (true);
			// Nothing here turns Btn4 back on, so once hidden it stays hidden for as long as this
			// panel object lives.
			if (!tepokSakti1Hari) {
				box.transform.FindChild ("TepokSakti/Btn4").gameObject.SetActive (false);
			}
			item = "tepok";
		} else if (num == 7) {
			box.transform.FindChild ("BajuSakti").gameObject.SetActive (true);
			item = "baju";
		} else if (num == 8) {
			box.transform.FindChild ("TepokKilat").gameObject.SetActive (true);
			if (!tepokKilat1Hari) {
				box.transform.FindChild ("TepokKilat/Btn4").gameObject.SetActive (false);
			}
			item = "kilat";
		}
	}
	/// <summary>
	/// Outside store-only mode this opens the payment panel and resets every payment button and
	/// both promo images to enabled and white before the tier is chosen.
	/// </summary>
	public void setPackageNum(int num){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}

		if (!mGameManager.instance.googleOnly) {
			Back.instance.popup = true;
			Back.instance.popupname = "payment";
			payment.SetActive (true);
			for (int a = 0; a < btnPayment.Length; a++) {
				btnPayment [a].GetComponent<Button> ().enabled = true;
				btnPayment [a].GetComponent<Image> ().color = Color.white;
			}
			promoG1.color = Color.white;
			promoG2.color = Color.white;
		}


		// Button numbers not listed for a category leave v2Amount as it was. For example, packNum
		// 5 with num 6 gives "11_2", but num 1 changes nothing.
		if (packNum == 1) {
			if (num == 1) {
				v2Amount = "5K";
			}
			if (num == 2) {
				v2Amount = "10K";
			} else if (num == 3) {
				v2Amount = "50K";
			} else if (num == 4) {
				v2Amount = "100K";
			}
			
		} else if (packNum == 2) {

			if (num == 2) {
				v2Amount = "4";
			} else if (num == 3) {
				v2Amount = "6";
			} else if (num == 4) {
				v2Amount = "8";
			} else if (num == 5) {
				v2Amount = "8_diskon";
			} else if (num == 6) {
				v2Amount = "6_2";
			}

		} else if (packNum == 3) {
			
			if (num == 2) {
				v2Amount = "3";
			} else if (num == 3) {
				v2Amount = "5";
			} else if (num == 4) {
				v2Amount = "7";
			} else if (num == 5) {
				v2Amount = "7_diskon";
			} else if (num == 6) {
				v2Amount = "5_2";
			}
			
		} else if (packNum == 4) {
			
			if (num == 1) {
				v2Amount = "1";
			} else if (num == 2) {
				v2Amount = "2";
			} else if (num == 3) {
				v2Amount = "3";
			} else if (num == 4) {
				v2Amount = "4";
			}
			
		} else if (packNum == 5) {
			
			if (num == 2) {
				v2Amount = "10";
			} else if (num == 3) {
				v2Amount = "11";
			} else if (num == 4) {
				v2Amount = "12";
			} else if (num == 5) {
				v2Amount = "12_diskon";
			} else if (num == 6) {
				v2Amount = "11_2";
			}
			
		} else if (packNum == 6) {
			
			if (num == 1) {
				v2Amount = "13";
			} else if (num == 2) {
				v2Amount = "14";
			} else if (num == 3) {
				v2Amount = "15";
			} else if (num == 4) {
				v2Amount = "16";
			}
			
		} else if (packNum == 7) {
			
			if (num == 1) {
				v2Amount = "17";
			} else if (num == 2) {
				v2Amount = "18";
			} else if (num == 3) {
				v2Amount = "19";
			} else if (num == 4) {
				v2Amount = "20";
			} else if (num == 5) {
				v2Amount = "20_diskon";
			} else if (num == 6) {
				v2Amount = "19_2";
			}
		} else if (packNum == 8) {
			if (num == 1) {
				v2Amount = "21";
			} else if (num == 2) {
				v2Amount = "22";
			} else if (num == 3) {
				v2Amount = "23";
			} else if (num == 4) {
				v2Amount = "24";
			}
		}

		// In store-only mode the purchase starts at once with the v2Amount just set.
		if (mGameManager.instance.googleOnly) {
			inAppPurchase ();
		}
	}

	/// <summary>
	/// Must follow setPackageNum, because the links use v2Amount. Any unrecognised method name gets
	/// P004.
	/// </summary>
	public void setMethodName(string meth){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		if (meth == "xl") {
			Debug.Log ("xlnih");
			v2Provider = "P001";
		} else if (meth == "telkom") {
			Debug.Log ("upoin");
			v2Provider = "P002";
		} else if (meth == "unipin") {
			Debug.Log ("sevelin");
			v2Provider = "P003";
		} else if (meth == "smartfren") {
			Debug.Log ("smartfren");
			v2Provider = "P005";
		} else if (meth == "indosat") {
			Debug.Log ("indosat");
			v2Provider = "P006";
		} else {
			Debug.Log ("other");
			v2Provider = "P004";
		}

		// Only categories 1 to 4 open a link here, and packNum 5 to 8 do nothing after the
		// provider is set.
		if (packNum == 1) {
			beliv2Link();
		} else if (packNum == 2 || packNum == 3) {
			beliEquipLink();
		} else if (packNum == 4) {
			beliTiketLink ();
		}
	}

	/// <summary>
	/// UTF-8 bytes are hashed to 16 MD5 bytes, and each byte becomes two lowercase hex digits. For
	/// example, 0x0a gives "a", which is padded to "0a". The result is always 32 characters, so the
	/// final PadLeft changes nothing.
	/// </summary>
	public string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hashed bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}

	/// <summary>
	/// When the panel was auto-opened through a buy flag, closing it returns to homescene instead
	/// of just hiding the panel.
	/// </summary>
	public void closePackage(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		if (mGameManager.instance.buyNyawa || mGameManager.instance.buyKoin || mGameManager.instance.buyKacamata) {
			UnityEngine.SceneManagement.SceneManager.LoadScene ("homescene");
		} else {
			package.SetActive (false);
		}
	}
	public void closePayment(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		payment.SetActive (false);
	}
	public void goReset(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		// Loading beliscene starts that scene fresh, so its components run their start-up again.
		UnityEngine.SceneManagement.SceneManager.LoadScene ("beliscene");
	}
	public void goHome(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		UnityEngine.SceneManagement.SceneManager.LoadScene ("homescene");
	}
	/// <summary>
	/// Does nothing, not even a click sound, unless mGameManager.instance.paket is true.
	/// </summary>
	public void BoxPaket(){
		if (mGameManager.instance.paket) {
			
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
			Back.instance.popup = true;
			Back.instance.popupname = "paketsaktishop";
			paket.SetActive (true);
		}
	}
	public void ClosePaket(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		paket.SetActive (false);
	}
	/// <summary>
	/// Maps the selected promo price to promo_1 through promo_12. For example, 25000 buys
	/// "promo_4". A price not in the list buys nothing, but the loading window is still shown.
	/// </summary>
	public void BuyPaket(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		paket.SetActive (false);

		if (mGameManager.instance.selectedPromoSaktiPrice == 10000) {
			iap.instance.Purchase ("promo_1");
		} else if (mGameManager.instance.selectedPromoSaktiPrice == 15000) {
			iap.instance.Purchase ("promo_2");
		} else if (mGameManager.instance.selectedPromoSaktiPrice == 20000) {
			iap.instance.Purchase ("promo_3");
		} else if (mGameManager.instance.selectedPromoSaktiPrice == 25000) {
			iap.instance.Purchase ("promo_4");
		} else if (mGameManager.instance.selectedPromoSaktiPrice == 30000) {
			iap.instance.Purchase ("promo_5");
		} else if (mGameManager.instance.selectedPromoSaktiPrice == 40000) {
			iap.instance.Purchase ("promo_6");
		} else if (mGameManager.instance.selectedPromoSaktiPrice == 50000) {
			iap.instance.Purchase ("promo_7");
		} else if (mGameManager.instance.selectedPromoSaktiPrice == 100000) {
			iap.instance.Purchase ("promo_8");
		} else if (mGameManager.instance.selectedPromoSaktiPrice == 200000) {
			iap.instance.Purchase ("promo_9");
		} else if (mGameManager.instance.selectedPromoSaktiPrice == 300000) {
			iap.instance.Purchase ("promo_10");
		} else if (mGameManager.instance.selectedPromoSaktiPrice == 400000) {
			iap.instance.Purchase ("promo_11");
		} else if (mGameManager.instance.selectedPromoSaktiPrice == 500000) {
			iap.instance.Purchase ("promo_12");
		}

		loadingWindow.SetActive (true);
	}
}
