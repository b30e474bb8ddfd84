/*
 * Runs the Android in-app purchase flow, from registering products to getting the game server to
 * grant what was bought. Start registers every SKU, subscribes to the billing events and loads the
 * store. On a successful setup, product details are fetched and at most one already-owned product
 * is consumed. A successful purchase goes to OnProcessingPurchasedProduct, which records the order
 * in PlayerPrefs through SetLocalOrder and then starts UpdateOrder to send the order id to the
 * server. When the server accepts it, a per-family CompletePurchased coroutine posts the grant; on
 * success it marks the local record "Null", consumes the SKU and updates flags and UI, and on any
 * other reply it starts over with the same arguments.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

/// <summary>
/// Every purchase path in this class reads emailManager's user id, code and email, and the
/// PlayerPrefs order counter, so those must be set before a purchase completes.
/// </summary>
public class iap : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the most recently awakened component is the one reachable here; callers can
	/// reach Purchase through it without holding a reference.
	/// </summary>
	public static iap instance;
	/// <summary>
	/// Set to true by SetLocalOrder once an order with a "GPA" id has been stored; nothing in this
	/// class sets it back to false.
	/// </summary>
	bool valid;
	/// <summary>
	/// Pending-purchase flag polled by Update; it is cleared before Purchase is called, so one set
	/// of the flag starts at most one purchase.
	/// </summary>
	bool login;
	/// <summary>
	/// SKU that Update passes to Purchase once the flag is set and the Google Play connection
	/// reports connected; it starts empty.
	/// </summary>
	string beli = string.Empty;
	static Dictionary<string, int> afy;
	/// <summary>
	/// Accounts whose purchases get a generated order id in place of the store's, in both
	/// SetLocalOrder and UpdateOrder; each entry is compared to emailManager.mEmail as an
	/// ObscuredString.
	/// </summary>
	string[] emailTester = {"tester01@testers.example","tester02@testers.example","tester03@testers.example","tester04@testers.example",
							"tester05@testers.example","tester06@testers.example","tester07@testers.example","tester08@testers.example",
							"tester09@testers.example","tester10@testers.example"};

	/// <summary>
	/// Assigning the instance in Awake makes it usable from other components' Start methods,
	/// because Unity runs Awake for the loaded objects before any Start.
	/// </summary>
	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Registers each SKU with the billing client before LoadStore, then wires the purchase and
	/// setup events. A new product has to be added here, to the switch in
	/// OnProcessingPurchasedProduct and to a matching Complete coroutine, or its purchase will be
	/// charged but never processed.
	/// </summary>
	void Start(){
		// The SKU strings must match the switch cases and comparisons further down character for
		// character, because every later step dispatches on them with ==.
		AndroidInAppPurchaseManager.Client.AddProduct ("waktu_1_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("waktu_3_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("waktu_17_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("waktu_40_hari");

		AndroidInAppPurchaseManager.Client.AddProduct ("chips_5");
		AndroidInAppPurchaseManager.Client.AddProduct ("chips_10");
		AndroidInAppPurchaseManager.Client.AddProduct ("chips_25");
		AndroidInAppPurchaseManager.Client.AddProduct ("chips_50");
		AndroidInAppPurchaseManager.Client.AddProduct ("chips_100");

		AndroidInAppPurchaseManager.Client.AddProduct ("koin_20");
		AndroidInAppPurchaseManager.Client.AddProduct ("koin_30");
		AndroidInAppPurchaseManager.Client.AddProduct ("koin_50");
		AndroidInAppPurchaseManager.Client.AddProduct ("koin_100");

		AndroidInAppPurchaseManager.Client.AddProduct ("topi_3_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("topi_17_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("topi_40_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("topi_selamanya");
		AndroidInAppPurchaseManager.Client.AddProduct ("topi_selamanya_diskon");

		AndroidInAppPurchaseManager.Client.AddProduct ("kacamata_3_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("kacamata_17_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("kacamata_40_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("kacamata_selamanya");
		AndroidInAppPurchaseManager.Client.AddProduct ("kacamata_selamanya_diskon");

		AndroidInAppPurchaseManager.Client.AddProduct ("baju_3_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("baju_17_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("baju_40_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("baju_selamanya");
		AndroidInAppPurchaseManager.Client.AddProduct ("baju_selamanya_diskon");

		AndroidInAppPurchaseManager.Client.AddProduct ("pacar_3_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("pacar_17_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("pacar_40_hari");
		AndroidInAppPurchaseManager.Client.AddProduct ("pacar_selamanya");
		AndroidInAppPurchaseManager.Client.AddProduct ("pacar_selamanya_diskon");

		AndroidInAppPurchaseManager.Client.AddProduct ("promo_1");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_2");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_3");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_4");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_5");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_6");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_7");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_8");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_9");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_10");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_11");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_12");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_special_1");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_special_2");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_special_3");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_rensaren_1");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_rensaren_2");
		AndroidInAppPurchaseManager.Client.AddProduct ("promo_rensaren_3");

		AndroidInAppPurchaseManager.Client.AddProduct ("tangan_1");
		AndroidInAppPurchaseManager.Client.AddProduct ("tangan_2");
		AndroidInAppPurchaseManager.Client.AddProduct ("tangan_3");
		AndroidInAppPurchaseManager.Client.AddProduct ("tangan_4");
		AndroidInAppPurchaseManager.Client.AddProduct ("tangan_5");

		AndroidInAppPurchaseManager.Client.AddProduct ("senjata_1");
		AndroidInAppPurchaseManager.Client.AddProduct ("senjata_2");
		AndroidInAppPurchaseManager.Client.AddProduct ("senjata_3");

		AndroidInAppPurchaseManager.Client.AddProduct ("tepok_10x");
		AndroidInAppPurchaseManager.Client.AddProduct ("tepok_30x");
		AndroidInAppPurchaseManager.Client.AddProduct ("tepok_70x");
		AndroidInAppPurchaseManager.Client.AddProduct ("tepok_1_hari");

		AndroidInAppPurchaseManager.Client.AddProduct ("kilat_120x");
		AndroidInAppPurchaseManager.Client.AddProduct ("kilat_300x");
		AndroidInAppPurchaseManager.Client.AddProduct ("kilat_700x");
		AndroidInAppPurchaseManager.Client.AddProduct ("kilat_1_hari");

		AndroidInAppPurchaseManager.Client.AddProduct ("kode_cantik");

		AndroidInAppPurchaseManager.Client.AddProduct ("harta_sakti");

		//action
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;

		// Subscribed before LoadStore so the setup-finished event raised by loading cannot arrive
		// before a handler exists; OnBillingConnected removes itself on its first call.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		// Starts the billing connection; its result arrives later through
		// ActionBillingSetupFinished.
		AndroidInAppPurchaseManager.Client.LoadStore ();
		
	}
	
	
	
	
	/// <summary>
	/// Unsubscribes itself first, so a second setup event does not trigger a second product fetch.
	/// If setup fails, nothing else happens here and no fetch is retried.
	/// </summary>
	public void OnBillingConnected (BillingResult result) {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if(result.isSuccess) {
			// Fetching product details fills the client inventory that OnRetriveProductsFinised
			// checks with IsProductPurchased.
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
			// OnRetriveProductsFinised removes this subscription as its first step, so each
			// successful setup leads to one inventory pass.
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
		}
	}
	
	/// <summary>
	/// Checks owned products in a fixed order and consumes only the first match, because the chain
	/// is else-if. For example, if both koin_20 and chips_5 are owned, only koin_20 is consumed on
	/// this run and chips_5 stays owned until a later run. Nothing is sent to the server here, so a
	/// product consumed this way is not granted by this path.
	/// </summary>
	public void OnRetriveProductsFinised(BillingResult result) {
		// Removing the handler before any work keeps a later retrieve event from running this pass
		// again.
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;

		// A failed retrieve leaves all owned products unconsumed.
		if(result.isSuccess) {
			// Consume is called with the same SKU that was tested, so each branch affects only the
			// product it found.
			if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("waktu_1_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("waktu_1_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("waktu_3_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("waktu_3_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("waktu_17_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("waktu_17_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("waktu_40_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("waktu_40_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("koin_20")) {
				AndroidInAppPurchaseManager.Client.Consume("koin_20");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("koin_30")) {
				AndroidInAppPurchaseManager.Client.Consume("koin_30");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("koin_50")) {
				AndroidInAppPurchaseManager.Client.Consume("koin_50");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("koin_100")) {
				AndroidInAppPurchaseManager.Client.Consume("koin_100");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("chips_5")) {
				AndroidInAppPurchaseManager.Client.Consume("chips_5");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("chips_10")) {
				AndroidInAppPurchaseManager.Client.Consume("chips_10");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("chips_25")) {
				AndroidInAppPurchaseManager.Client.Consume("chips_25");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("chips_50")) {
				AndroidInAppPurchaseManager.Client.Consume("chips_50");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("chips_100")) {
				AndroidInAppPurchaseManager.Client.Consume("chips_100");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("topi_3_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("topi_3_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("topi_17_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("topi_17_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("topi_40_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("topi_40_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("topi_selamanya")) {
				AndroidInAppPurchaseManager.Client.Consume("topi_selamanya");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("topi_selamanya_diskon")) {
				AndroidInAppPurchaseManager.Client.Consume("topi_selamanya_diskon");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("kacamata_3_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("kacamata_3_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("kacamata_17_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("kacamata_17_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("kacamata_40_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("kacamata_40_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("kacamata_selamanya")) {
				AndroidInAppPurchaseManager.Client.Consume("kacamata_selamanya");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("kacamata_selamanya_diskon")) {
				AndroidInAppPurchaseManager.Client.Consume("kacamata_selamanya_diskon");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("baju_3_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("baju_3_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("baju_17_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("baju_17_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("baju_40_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("baju_40_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("baju_selamanya")) {
				AndroidInAppPurchaseManager.Client.Consume("baju_selamanya");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("baju_selamanya_diskon")) {
				AndroidInAppPurchaseManager.Client.Consume("baju_selamanya_diskon");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("pacar_3_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("pacar_3_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("pacar_17_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("pacar_17_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("pacar_40_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("pacar_40_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("pacar_selamanya")) {
				AndroidInAppPurchaseManager.Client.Consume("pacar_selamanya");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("pacar_selamanya_diskon")) {
				AndroidInAppPurchaseManager.Client.Consume("pacar_selamanya_diskon");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_1")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_1");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_2")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_2");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_3")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_3");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_4")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_4");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_5")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_5");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_6")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_6");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_7")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_7");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_8")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_8");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_9")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_9");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_10")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_10");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_11")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_11");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_12")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_12");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_rensaren_1")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_rensaren_1");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_rensaren_2")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_rensaren_2");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_rensaren_3")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_rensaren_3");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_special_1")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_special_1");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_special_2")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_special_2");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("promo_special_3")) {
				AndroidInAppPurchaseManager.Client.Consume("promo_special_3");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("tangan_1")) {
				AndroidInAppPurchaseManager.Client.Consume("tangan_1");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("tangan_2")) {
				AndroidInAppPurchaseManager.Client.Consume("tangan_2");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("tangan_3")) {
				AndroidInAppPurchaseManager.Client.Consume("tangan_3");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("tangan_4")) {
				AndroidInAppPurchaseManager.Client.Consume("tangan_4");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("tangan_5")) {
				AndroidInAppPurchaseManager.Client.Consume("tangan_5");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("senjata_1")) {
				AndroidInAppPurchaseManager.Client.Consume("senjata_1");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("senjata_2")) {
				AndroidInAppPurchaseManager.Client.Consume("senjata_2");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("senjata_3")) {
				AndroidInAppPurchaseManager.Client.Consume("senjata_3");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("tepok_10x")) {
				AndroidInAppPurchaseManager.Client.Consume("tepok_10x");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("tepok_30x")) {
				AndroidInAppPurchaseManager.Client.Consume("tepok_30x");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("tepok_70x")) {
				AndroidInAppPurchaseManager.Client.Consume("tepok_70x");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("tepok_1_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("tepok_1_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("kilat_120x")) {
				AndroidInAppPurchaseManager.Client.Consume("kilat_120x");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("kilat_300x")) {
				AndroidInAppPurchaseManager.Client.Consume("kilat_300x");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("kilat_700x")) {
				AndroidInAppPurchaseManager.Client.Consume("kilat_700x");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("kilat_1_hari")) {
				AndroidInAppPurchaseManager.Client.Consume("kilat_1_hari");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("kode_cantik")) {
				AndroidInAppPurchaseManager.Client.Consume("kode_cantik");
			}else if (AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("harta_sakti")) {
				AndroidInAppPurchaseManager.Client.Consume("harta_sakti");
			}
			
		}
	}

	/// <summary>
	/// Each frame, starts the SKU held in beli once the login flag is set and the Google Play
	/// connection is in the connected state.
	/// </summary>
	void Update(){
		if(login && GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED){
			// Cleared before Purchase so the next frame does not start the same purchase again
			// while this one is in progress.
			login = false;
			Purchase(beli);
		}
	}
	
	/// <summary>
	/// Hands the SKU to the billing client; the outcome comes back through the
	/// ActionProductPurchased event into OnProductPurchased rather than as a return value.
	/// </summary>
	public void Purchase (string SKU) {
		AndroidInAppPurchaseManager.Client.Purchase (SKU);
	}
	
	//event fired when the product is purchased
	public void OnProductPurchased(BillingResult result) {
		
		// Only a successful result reaches the processing path; the purchase object carries the
		// SKU and OrderId used by every later step.
		if(result.isSuccess) {
			OnProcessingPurchasedProduct(result.purchase);
		} else if (SceneManager.GetActiveScene().name == "beliscene"){
			// The dialog text is the billing response code followed by the result message,
			// separated by a space.
			AndroidMessage.Create("Product Purchase Failed", result.response.ToString() + " " + result.message);
			purchaseManager.instance.mask.SetActive(false);
			purchaseManager.instance.loadingWindow.SetActive(false);
			purchaseManager.instance.package.SetActive(false);
			purchaseManager.instance.payment.SetActive(false);
		}else{
			// In any other scene only the dialog is shown, since those purchaseManager panels are
			// not touched there.
			AndroidMessage.Create("Product Purchase Failed", result.response.ToString() + " " + result.message);
		}
	}
		

	/// <summary>
	/// Stores a purchase record in PlayerPrefs under keys made from the user id and a running
	/// counter. Example: with userId_orderCount at 2, it writes userId_order_id_2,
	/// userId_order_nominal_2 and userId_order_name_2, then sets the counter to 3. The Complete
	/// coroutines later read the counter and overwrite entry counter minus 1, here entry 2, with
	/// "Null". So the record has to be written before the server flow starts.
	/// </summary>
	void SetLocalOrder(string orderid, string nominal, string order){
		// For a listed tester account the store's order id is replaced with "GPA." plus the email
		// and the current local time, which makes the "GPA" prefix check below pass.
		foreach(string e in emailTester){
			if(emailManager.mEmail == (ObscuredString)e){
				// The parameter is reassigned only inside this method; UpdateOrder repeats the
				// same replacement because the caller's value is unchanged.
				orderid = "GPA."+(string)emailManager.mEmail+"-"+DateTime.Now.ToString("yyyyMMddhhmmss");
			}
		}
		// An empty order id skips recording entirely, so neither the counter nor the valid flag
		// changes.
		if(orderid != string.Empty){
			// Only ids whose first three characters are "GPA" are recorded; any other id leaves
			// PlayerPrefs untouched.
			if (orderid.Substring(0, 3) == "GPA") {
				valid = true;
				// Set to 0 here; each Complete coroutine sets it to 1 after the server confirms
				// the grant.
				mGameManager.instance.timeUpdateOrder = 0f;
			
				// The counter defaults to 0, so the first record for a user is stored at index 0.
				int orderCount = PlayerPrefs.GetInt ((string)emailManager.mUserID + "_orderCount", 0);
				PlayerPrefs.SetString ((string)emailManager.mUserID + "_order_id_" + orderCount, orderid);
				PlayerPrefs.SetString ((string)emailManager.mUserID + "_order_nominal_" + orderCount, nominal);
				// When the bare family name "senjata" is passed, the record name gets the id of
				// the item currently selected in TepokanManager appended.
				if(order == "senjata"){
					order = order +"_"+TepokanManager.instance.tepokanId[TepokanManager.instance.itemId];
				}
				PlayerPrefs.SetString ((string)emailManager.mUserID + "_order_name_" + orderCount, order);
				// The counter is incremented only after all three strings are written, so it
				// always points one past the latest full record.
				orderCount++;
				PlayerPrefs.SetInt ((string)emailManager.mUserID + "_orderCount", orderCount);
			}
		}

	}
	
	/// <summary>
	/// Maps each SKU to a price string and an order name, records it locally, then starts the
	/// server flow. SetLocalOrder runs first in every case, because the Complete coroutines locate
	/// the record through the counter it increments. An SKU with no case is only logged: nothing is
	/// recorded, sent or consumed.
	/// </summary>
	public void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		Debug.Log ("PURCHASED "+purchase.SKU);
		switch(purchase.SKU){
		case "waktu_1_hari":
			Debug.Log ("PROCESS "+purchase.SKU);
			// The same price string is passed to both calls, so the local record and the nominal
			// sent to the server and to the tracking managers agree.
			SetLocalOrder(purchase.OrderId,"5000","waktu");
			ProcessPurchased(purchase.SKU, purchase.OrderId,"5000");
			break;
		case "waktu_3_hari":
			SetLocalOrder(purchase.OrderId,"10000","waktu");
			ProcessPurchased(purchase.SKU, purchase.OrderId,"10000");
			break;
		case "waktu_17_hari":
			SetLocalOrder(purchase.OrderId,"50000","waktu");
			ProcessPurchased(purchase.SKU, purchase.OrderId,"50000");
			break;
		case "waktu_40_hari":
			SetLocalOrder(purchase.OrderId,"100000","waktu");
			ProcessPurchased(purchase.SKU, purchase.OrderId,"100000");
			break;
		// Coin SKUs record under "koin" and go through ProcessPurchasedKoin, whose Complete step
		// treats the integer reply 1 as success instead of the text "success".
		case "koin_20":
			Debug.Log ("PROCESS "+purchase.SKU);
			SetLocalOrder(purchase.OrderId,"5000","koin");
			ProcessPurchasedKoin(purchase.SKU, purchase.OrderId,"5000");
			break;
		case "koin_30":
			SetLocalOrder(purchase.OrderId,"10000","koin");
			ProcessPurchasedKoin(purchase.SKU, purchase.OrderId,"10000");
			break;
		case "koin_50":
			SetLocalOrder(purchase.OrderId,"25000","koin");
			ProcessPurchasedKoin(purchase.SKU, purchase.OrderId,"25000");
			break;
		case "koin_100":
			SetLocalOrder(purchase.OrderId,"50000","koin");
			ProcessPurchasedKoin(purchase.SKU, purchase.OrderId,"50000");
			break;
		case "chips_5":
			Debug.Log ("PROCESS "+purchase.SKU);
			SetLocalOrder(purchase.OrderId,"5000","chips");
			ProcessPurchasedChips(purchase.SKU, purchase.OrderId,"5000");
			break;
		case "chips_10":
			SetLocalOrder(purchase.OrderId,"10000","chips");
			ProcessPurchasedChips(purchase.SKU, purchase.OrderId,"10000");
			break;
		case "chips_25":
			SetLocalOrder(purchase.OrderId,"25000","chips");
			ProcessPurchasedChips(purchase.SKU, purchase.OrderId,"25000");
			break;
		case "chips_50":
			SetLocalOrder(purchase.OrderId,"50000","chips");
			ProcessPurchasedChips(purchase.SKU, purchase.OrderId,"50000");
			break;
		case "chips_100":
			SetLocalOrder(purchase.OrderId,"100000","chips");
			ProcessPurchasedChips(purchase.SKU, purchase.OrderId,"100000");
			break;

		// Topi, kacamata, baju and pacar follow one pattern: three timed SKUs, a full-price
		// selamanya SKU and a cheaper selamanya_diskon SKU.
		case "topi_3_hari":
			SetLocalOrder(purchase.OrderId,"10000","topi");
			ProcessPurchasedTopi(purchase.SKU, purchase.OrderId,"10000");
			break;
		case "topi_17_hari":
			SetLocalOrder(purchase.OrderId,"50000","topi");
			ProcessPurchasedTopi(purchase.SKU, purchase.OrderId,"50000");
			break;
		case "topi_40_hari":
			SetLocalOrder(purchase.OrderId,"100000","topi");
			ProcessPurchasedTopi(purchase.SKU, purchase.OrderId,"100000");
			break;
		case "topi_selamanya":
			SetLocalOrder(purchase.OrderId,"500000","topi");
			ProcessPurchasedTopi(purchase.SKU, purchase.OrderId,"500000");
			break;
		case "topi_selamanya_diskon":
			// The local record uses "topi_diskon", while the server flow gets "topi"; UpdateOrder
			// appends "_diskon" itself when it sees this SKU, so both end up with the same name.
			SetLocalOrder(purchase.OrderId,"100000","topi_diskon");
			ProcessPurchasedTopi(purchase.SKU, purchase.OrderId,"100000");
			break;

		case "kacamata_3_hari":
			SetLocalOrder(purchase.OrderId,"10000","kacamata");
			ProcessPurchasedKacamata(purchase.SKU, purchase.OrderId,"10000");
			break;
		case "kacamata_17_hari":
			SetLocalOrder(purchase.OrderId,"50000","kacamata");
			ProcessPurchasedKacamata(purchase.SKU, purchase.OrderId,"50000");
			break;
		case "kacamata_40_hari":
			SetLocalOrder(purchase.OrderId,"100000","kacamata");
			ProcessPurchasedKacamata(purchase.SKU, purchase.OrderId,"100000");
			break;
		case "kacamata_selamanya":
			SetLocalOrder(purchase.OrderId,"500000","kacamata");
			ProcessPurchasedKacamata(purchase.SKU, purchase.OrderId,"500000");
			break;
		case "kacamata_selamanya_diskon":
			SetLocalOrder(purchase.OrderId,"100000","kacamata_diskon");
			ProcessPurchasedKacamata(purchase.SKU, purchase.OrderId,"100000");
			break;

		case "baju_3_hari":
			SetLocalOrder(purchase.OrderId,"10000","baju");
			ProcessPurchasedBaju(purchase.SKU, purchase.OrderId,"10000");
			break;
		case "baju_17_hari":
			SetLocalOrder(purchase.OrderId,"50000","baju");
			ProcessPurchasedBaju(purchase.SKU, purchase.OrderId,"50000");
			break;
		case "baju_40_hari":
			SetLocalOrder(purchase.OrderId,"100000","baju");
			ProcessPurchasedBaju(purchase.SKU, purchase.OrderId,"100000");
			break;
		case "baju_selamanya":
			SetLocalOrder(purchase.OrderId,"500000","baju");
			ProcessPurchasedBaju(purchase.SKU, purchase.OrderId,"500000");
			break;
		case "baju_selamanya_diskon":
			SetLocalOrder(purchase.OrderId,"100000","baju_diskon");
			ProcessPurchasedBaju(purchase.SKU, purchase.OrderId,"100000");
			break;

		case "pacar_3_hari":
			SetLocalOrder(purchase.OrderId,"10000","pacar");
			ProcessPurchasedPacar(purchase.SKU, purchase.OrderId,"10000");
			break;
		case "pacar_17_hari":
			SetLocalOrder(purchase.OrderId,"50000","pacar");
			ProcessPurchasedPacar(purchase.SKU, purchase.OrderId,"50000");
			break;
		case "pacar_40_hari":
			SetLocalOrder(purchase.OrderId,"100000","pacar");
			ProcessPurchasedPacar(purchase.SKU, purchase.OrderId,"100000");
			break;
		case "pacar_selamanya":
			SetLocalOrder(purchase.OrderId,"500000","pacar");
			ProcessPurchasedPacar(purchase.SKU, purchase.OrderId,"500000");
			break;
		case "pacar_selamanya_diskon":
			SetLocalOrder(purchase.OrderId,"100000","pacar_diskon");
			ProcessPurchasedPacar(purchase.SKU, purchase.OrderId,"100000");
			break;

		// Every promo SKU records under the plain name "promo"; the specific promo sent to the
		// server is chosen later in UpdateOrder and CompletePurchasedPromo.
		case "promo_1":
			SetLocalOrder(purchase.OrderId,"10000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"10000");
			break;
		case "promo_2":
			SetLocalOrder(purchase.OrderId,"15000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"15000");
			break;
		case "promo_3":
			SetLocalOrder(purchase.OrderId,"20000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"20000");
			break;
		case "promo_4":
			SetLocalOrder(purchase.OrderId,"25000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"25000");
			break;
		case "promo_5":
			SetLocalOrder(purchase.OrderId,"30000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"30000");
			break;
		case "promo_6":
			SetLocalOrder(purchase.OrderId,"40000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"40000");
			break;
		case "promo_7":
			SetLocalOrder(purchase.OrderId,"50000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"50000");
			break;
		case "promo_8":
			SetLocalOrder(purchase.OrderId,"100000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"100000");
			break;
		case "promo_9":
			SetLocalOrder(purchase.OrderId,"200000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"200000");
			break;
		case "promo_10":
			SetLocalOrder(purchase.OrderId,"300000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"300000");
			break;
		case "promo_11":
			SetLocalOrder(purchase.OrderId,"400000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"400000");
			break;
		case "promo_12":
			SetLocalOrder(purchase.OrderId,"500000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"500000");
			break;

		// Rensaren and special promos share the promo flow, but CompletePurchasedPromo sends their
		// SKU as the promo name and loads the home scene afterwards.
		case "promo_rensaren_1":
			SetLocalOrder(purchase.OrderId,"10000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"10000");
			break;
		case "promo_rensaren_2":
			SetLocalOrder(purchase.OrderId,"10000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"10000");
			break;
		case "promo_rensaren_3":
			SetLocalOrder(purchase.OrderId,"25000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"25000");
			break;
		case "promo_special_1":
			SetLocalOrder(purchase.OrderId,"30000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"30000");
			break;
		case "promo_special_2":
			SetLocalOrder(purchase.OrderId,"50000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"50000");
			break;
		case "promo_special_3":
			SetLocalOrder(purchase.OrderId,"100000","promo");
			ProcessPurchasedPromo(purchase.SKU, purchase.OrderId,"100000");
			break;

		// The tangan order key carries the tier digit, for example "tangan3", and UpdateOrder
		// matches these five keys to choose its preloader text and completion coroutine.
		case "tangan_1":
			SetLocalOrder(purchase.OrderId,"5000","tangan1");
			ProcessPurchasedTangan(purchase.SKU, purchase.OrderId,"5000","tangan1");
			break;
		case "tangan_2":
			SetLocalOrder(purchase.OrderId,"10000","tangan2");
			ProcessPurchasedTangan(purchase.SKU, purchase.OrderId,"10000","tangan2");
			break;
		case "tangan_3":
			SetLocalOrder(purchase.OrderId,"25000","tangan3");
			ProcessPurchasedTangan(purchase.SKU, purchase.OrderId,"25000","tangan3");
			break;
		case "tangan_4":
			SetLocalOrder(purchase.OrderId,"50000","tangan4");
			ProcessPurchasedTangan(purchase.SKU, purchase.OrderId,"50000","tangan4");
			break;
		case "tangan_5":
			SetLocalOrder(purchase.OrderId,"100000","tangan5");
			ProcessPurchasedTangan(purchase.SKU, purchase.OrderId,"100000","tangan5");
			break;

		// The record name is built here from the item currently selected in TepokanManager, so
		// that selection must be valid when the purchase result arrives.
		case "senjata_1":
			SetLocalOrder(purchase.OrderId,"5000","senjata_"+TepokanManager.instance.tepokanId[TepokanManager.instance.itemId]);
			ProcessPurchasedSenjata(purchase.SKU, purchase.OrderId,"5000");
			break;
		case "senjata_2":
			SetLocalOrder(purchase.OrderId,"10000","senjata_"+TepokanManager.instance.tepokanId[TepokanManager.instance.itemId]);
			ProcessPurchasedSenjata(purchase.SKU, purchase.OrderId,"10000");
			break;
		case "senjata_3":
			SetLocalOrder(purchase.OrderId,"20000","senjata_"+TepokanManager.instance.tepokanId[TepokanManager.instance.itemId]);
			ProcessPurchasedSenjata(purchase.SKU, purchase.OrderId,"20000");
			break;

		// Tepok and kilat SKUs are priced by tier; their Complete coroutines send a tier code from
		// 1 to 4 rather than the count in the SKU.
		case "tepok_10x":
			SetLocalOrder(purchase.OrderId,"5000","tepok");
			ProcessPurchasedTepok(purchase.SKU, purchase.OrderId,"5000");
			break;
		case "tepok_30x":
			SetLocalOrder(purchase.OrderId,"10000","tepok");
			ProcessPurchasedTepok(purchase.SKU, purchase.OrderId,"10000");
			break;
		case "tepok_70x":
			SetLocalOrder(purchase.OrderId,"20000","tepok");
			ProcessPurchasedTepok(purchase.SKU, purchase.OrderId,"20000");
			break;
		case "tepok_1_hari":
			SetLocalOrder(purchase.OrderId,"300000","tepok");
			ProcessPurchasedTepok(purchase.SKU, purchase.OrderId,"300000");
			break;

		case "kilat_120x":
			SetLocalOrder(purchase.OrderId,"5000","kilat");
			ProcessPurchasedKilat(purchase.SKU, purchase.OrderId,"5000");
			break;
		case "kilat_300x":
			SetLocalOrder(purchase.OrderId,"10000","kilat");
			ProcessPurchasedKilat(purchase.SKU, purchase.OrderId,"10000");
			break;
		case "kilat_700x":
			SetLocalOrder(purchase.OrderId,"20000","kilat");
			ProcessPurchasedKilat(purchase.SKU, purchase.OrderId,"20000");
			break;
		case "kilat_1_hari":
			SetLocalOrder(purchase.OrderId,"300000","kilat");
			ProcessPurchasedKilat(purchase.SKU, purchase.OrderId,"300000");
			break;

		// Kode cantik and harta sakti each have one SKU and use the same order name for the local
		// record and the server flow.
		case "kode_cantik":
			SetLocalOrder(purchase.OrderId,"99000","kode_cantik");
			ProcessPurchasedKodeCantik(purchase.SKU, purchase.OrderId,"99000");
			break;

		case "harta_sakti":
			SetLocalOrder(purchase.OrderId,"99000","harta_sakti");
			ProcessPurchasedHartaSakti(purchase.SKU, purchase.OrderId,"99000");
			break;
		}
	}

	/// <summary>
	/// Each ProcessPurchased wrapper only fixes the order key for UpdateOrder; that key decides
	/// both the order field sent to the server and which Complete coroutine runs after it.
	/// </summary>
	public void ProcessPurchased(string purchased, string orderid, string nominal){
		StartCoroutine(UpdateOrder("waktu",purchased, orderid, nominal));	
	}

	public void ProcessPurchasedKoin(string purchased, string orderid, string nominal){
		StartCoroutine(UpdateOrder("koin",purchased, orderid, nominal));
	}

	public void ProcessPurchasedChips(string purchased, string orderid, string nominal){
		StartCoroutine(UpdateOrder("chips",purchased, orderid, nominal));
	}

	public void ProcessPurchasedTopi(string purchased, string orderid, string nominal){
		StartCoroutine(UpdateOrder("topi",purchased, orderid, nominal));
	}

	public void ProcessPurchasedKacamata(string purchased, string orderid, string nominal){
		StartCoroutine(UpdateOrder("kacamata",purchased, orderid, nominal));
	}

	public void ProcessPurchasedBaju(string purchased, string orderid, string nominal){
		StartCoroutine(UpdateOrder("baju",purchased, orderid, nominal));
	}

	public void ProcessPurchasedPacar(string purchased, string orderid, string nominal){
		StartCoroutine(UpdateOrder("pacar",purchased, orderid, nominal));
	}

	public void ProcessPurchasedPromo(string purchased, string orderid, string nominal){
		StartCoroutine(UpdateOrder("promo",purchased, orderid, nominal));
	}

	/// <summary>
	/// Unlike the other wrappers, the order key is passed in, so the tier name chosen in the
	/// switch, for example "tangan2", becomes the UpdateOrder key.
	/// </summary>
	public void ProcessPurchasedTangan(string purchased, string orderid, string nominal, string item){
		StartCoroutine(UpdateOrder(item,purchased, orderid, nominal));
	}

	public void ProcessPurchasedSenjata(string purchased, string orderid, string nominal){
		StartCoroutine(UpdateOrder("senjata",purchased, orderid, nominal));
	}

	public void ProcessPurchasedTepok(string purchased, string orderid, string nominal){
		StartCoroutine(UpdateOrder("tepok",purchased, orderid, nominal));
	}

	public void ProcessPurchasedKilat(string purchased, string orderid, string nominal){
		StartCoroutine(UpdateOrder("kilat",purchased, orderid, nominal));
	}

	public void ProcessPurchasedKodeCantik(string purchased, string orderid, string nominal){
		StartCoroutine(UpdateOrder("kode_cantik",purchased, orderid, nominal));
	}

	public void ProcessPurchasedHartaSakti(string purchased, string orderid, string nominal){
		StartCoroutine(UpdateOrder("harta_sakti",purchased, orderid, nominal));
	}

	/// <summary>
	/// Registers the order id with the server before any grant is requested. Any reply other than
	/// exactly "success" restarts this coroutine with the same arguments, and only a "success"
	/// reply leads to a Complete coroutine.
	/// </summary>
	IEnumerator UpdateOrder(string order, string purchased, string orderid, string nominal){
		// Repeats SetLocalOrder's tester replacement because that method's change was made to its
		// own copy of the parameter.
		foreach(string e in emailTester){
			if(emailManager.mEmail == (ObscuredString)e){
				orderid = "GPA."+(string)emailManager.mEmail+"-"+DateTime.Now.ToString("yyyyMMddhhmmss");
			}
		}
		print ("ORDER ID: "+orderid);
		// The endpoint is built from mGameManager.server, so every request in this class goes to
		// the same base address.
		ObscuredString Url = mGameManager.server + "update_order_id.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("userid", emailManager.mUserID);
		form.AddField ("orderid", orderid);
		// Chooses the order field: senjata gets the selected item id appended, every promo SKU
		// sends selectedPromoSaktiName, and the four selamanya_diskon SKUs get "_diskon" appended.
		// Example: topi_selamanya_diskon with key "topi" sends "topi_diskon"; any other SKU sends
		// the key as it is.
		if(order == "senjata"){
			form.AddField ("order", order +"_"+TepokanManager.instance.tepokanId[TepokanManager.instance.itemId]);
		}else if (order == "promo"){
			form.AddField ("order", mGameManager.instance.selectedPromoSaktiName);
		}else if(purchased == "topi_selamanya_diskon" || purchased == "kacamata_selamanya_diskon" || purchased == "baju_selamanya_diskon" || purchased == "pacar_selamanya_diskon"){
			form.AddField ("order", order +"_diskon");
		}else{
			form.AddField ("order", order);
		}
		// The nominal is the price string chosen in OnProcessingPurchasedProduct, sent unchanged.
		form.AddField ("nominal", nominal);
		// The request starts here, before the preloader is shown; the yield below only waits for
		// it to finish.
		WWW www = new WWW (Url, form);
		
		// The five tangan keys get their own preloader text; every other order shows the generic
		// connecting message.
		if (order == "tangan1" || order == "tangan2" || order == "tangan3" || order == "tangan4" || order == "tangan5") {
				AndroidNativeUtility.ShowPreloader ("Tunggu Sebentar Yaa", "Tangan Sakti Sedang Menepok...");
		} else {
			AndroidNativeUtility.ShowPreloader ("Please Wait", "Connecting to server");
		}
		
		yield return www;

		// The comparison is exact, so a body with extra whitespace or any other text counts as a
		// failure and is sent again.
		if (www.text == "success") {

			// Dispatches on the order key, not the SKU; each branch starts a coroutine that both
			// posts the grant and performs the success steps.
			if (order == "waktu") {
				StartCoroutine (CompletePurchased (purchased, orderid, nominal));
			} else if (order == "koin") {
				StartCoroutine (CompletePurchasedKoin (purchased, orderid, nominal));
			} else if (order == "chips") {
				StartCoroutine (CompletePurchasedChips (purchased, orderid, nominal));
			} else if (order == "topi") {
				StartCoroutine (CompletePurchasedTopi (purchased, orderid, nominal));
			} else if (order == "kacamata") {
				StartCoroutine (CompletePurchasedKacamata (purchased, orderid, nominal));
			} else if (order == "baju") {
				StartCoroutine (CompletePurchasedBaju (purchased, orderid, nominal));
			} else if (order == "pacar") {
				StartCoroutine (CompletePurchasedPacar (purchased, orderid, nominal));
			} else if (order == "promo") {
				StartCoroutine (CompletePurchasedPromo (purchased, orderid, nominal));
			} else if (order == "tangan1" || order == "tangan2" || order == "tangan3" || order == "tangan4" || order == "tangan5") {
				StartCoroutine (CompletePurchasedTangan (purchased, orderid, nominal));
			} else if (order == "senjata") {
				StartCoroutine (CompletePurchasedSenjata (purchased, orderid, nominal));
			} else if (order == "tepok") {
				StartCoroutine (CompletePurchasedTepok (purchased, orderid, nominal));
			} else if (order == "kilat") {
				StartCoroutine (CompletePurchasedKilat (purchased, orderid, nominal));
			} else if (order == "kode_cantik") {
				StartCoroutine (CompletePurchasedKodeCantik (purchased, orderid, nominal));
			} else if (order == "harta_sakti") {
				StartCoroutine (CompletePurchasedHartaSakti (purchased, orderid, nominal));
			}

		}else{
			// Any reply other than "success" sends the same order again at once; this class sets
			// no delay and no attempt limit.
			reUpdateOrder(order, purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Starts a fresh UpdateOrder with identical arguments, so the tester replacement and the
	/// order-field choice are worked out again on each attempt.
	/// </summary>
	void reUpdateOrder(string order, string purchased, string orderid, string nominal){
		StopCoroutine ("UpdateOrder");
		StartCoroutine (UpdateOrder (order, purchased, orderid, nominal));
	}
	
	/// <summary>
	/// Grants the waktu SKUs. The SKU maps to a number sent as addWaktu, for example waktu_17_hari
	/// sends 17, and an unmatched SKU sends 0.
	/// </summary>
	IEnumerator CompletePurchased(string purchased, string orderid, string nominal){
		ObscuredInt addWaktu = 0;
		if (purchased == "waktu_1_hari") {
			addWaktu = 1;
		} else if (purchased == "waktu_3_hari") {
			addWaktu = 3;
		} else if (purchased == "waktu_17_hari") {
			addWaktu = 17;
		} else if (purchased == "waktu_40_hari") {
			addWaktu = 40;
		}
		// Here myKey ends with the order id, so the secure hash differs for each order; the other
		// Complete coroutines hash a key without it.
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER"+orderid;
		// The hash input is emailManager.mCode followed by myKey, and this request identifies the
		// user by that code rather than by the user id.
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mCode + (string)myKey);
		ObscuredString Url = mGameManager.server + "update_waktu_sakti_iap_new2.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("code", emailManager.mCode);
		form.AddField ("addWaktu", (int)addWaktu);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;

		// Success steps run in a fixed order: hide the mask, update the mission, mark the local
		// record, consume the SKU, set the flag, then switch the panels and notify the tracking
		// managers.
		if (www.text == "success") {
			purchaseManager.instance.mask.SetActive (false);
			// When misiBeliApaAja is set, the mission is updated as "item" instead of the family
			// name; the other Complete coroutines follow the same rule except senjata, tangan,
			// kode cantik and harta sakti.
			if (mGameManager.instance.misiBeliApaAja == false) {
				mGameManager.instance.UpdateMission ("waktu");
			} else {
				mGameManager.instance.UpdateMission ("item");
			}
			// Reads the counter written by SetLocalOrder and overwrites the most recent record's
			// id with "Null". Example: a counter of 3 marks entry 2.
			int orderCount = PlayerPrefs.GetInt ((string)emailManager.mUserID + "_orderCount");
			PlayerPrefs.SetString ((string)emailManager.mUserID + "_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			// Consume runs only after the server confirmed the grant, so a purchase whose grant
			// keeps failing stays owned and can be found by the inventory pass at the next launch.
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			mGameManager.waktuSakti = true;
			AndroidNativeUtility.HidePreloader ();
			purchaseManager.instance.loadingWindow.SetActive (false);
			purchaseManager.instance.confirm.SetActive (true);
			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
		} else {
			//ReUpdate Purchase
			reCompletePurchased(purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Restarts CompletePurchased with the same SKU, order id and nominal, so the same addWaktu
	/// value and hash are sent again.
	/// </summary>
	void reCompletePurchased(string purchased, string orderid, string nominal){
		StopCoroutine ("CompletePurchased");
		StartCoroutine (CompletePurchased (purchased, orderid, nominal));
	}
	
	/// <summary>
	/// Grants coins: koin_20, koin_30, koin_50 and koin_100 send a qty of 20, 30, 50 or 100, and an
	/// unmatched SKU sends 0.
	/// </summary>
	IEnumerator CompletePurchasedKoin(string purchased, string orderid, string nominal){
		ObscuredInt addKoin = 0;
		if (purchased == "koin_20") {
			addKoin = 20;
		}else if (purchased == "koin_30") {
			addKoin = 30;
		}else if (purchased == "koin_50") {
			addKoin = 50;
		}else if (purchased == "koin_100") {
			addKoin = 100;
		}
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER";
		// The hash input is the user id followed by myKey, and the user id is also sent in the id
		// field.
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mUserID + (string)myKey);
		ObscuredString Url = mGameManager.server + "update_buy_koin.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("id", emailManager.mUserID);
		form.AddField ("qty", (int)addKoin);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;
		
		int result;
		// The reply is parsed as an integer; a non-numeric body such as "success" makes TryParse
		// give 0, which is treated as a failure.
		int.TryParse (www.text, out result);
		
		// Only the integer 1 counts as success. Example: a reply of "1" completes the purchase,
		// while "0" or "2" posts the grant again.
		if (result == 1) {
			purchaseManager.instance.mask.SetActive (false);
			if (mGameManager.instance.misiBeliApaAja == false) {
				mGameManager.instance.UpdateMission ("koin");
			} else {
				mGameManager.instance.UpdateMission ("item");
			}
			int orderCount = PlayerPrefs.GetInt ((string)emailManager.mUserID + "_orderCount");
			PlayerPrefs.SetString ((string)emailManager.mUserID + "_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			AndroidNativeUtility.HidePreloader ();
			purchaseManager.instance.loadingWindow.SetActive (false);
			purchaseManager.instance.confirm.SetActive (true);
			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
		} else {
			//ReUpdate Purchase
			reCompletePurchasedKoin(purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Restarts CompletePurchasedKoin with unchanged arguments, so the same qty and order id are
	/// posted.
	/// </summary>
	void reCompletePurchasedKoin(string purchased, string orderid, string nominal){
		StopCoroutine("CompletePurchasedKoin");
		StartCoroutine(CompletePurchasedKoin(purchased, orderid, nominal));
	}
	
	/// <summary>
	/// Grants a senjata tier for the item currently selected in TepokanManager, which is read when
	/// the request is built rather than when the purchase was made. The SKU digit becomes the
	/// senjata field, from 1 to 3, and an unmatched SKU sends 0.
	/// </summary>
	IEnumerator CompletePurchasedSenjata(string purchased, string orderid, string nominal){		
		int senjata = 0;
		if(purchased == "senjata_1"){
			senjata = 1;
		}else if(purchased == "senjata_2"){
			senjata = 2;
		}else if(purchased == "senjata_3"){
			senjata = 3;
		}
		
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER";
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mUserID + (string)myKey);
		ObscuredString Url = mGameManager.server + "update_senjata_iap_new_2.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("id", emailManager.mUserID);
		// The item id is read from TepokanManager again here, so the selection must still point at
		// the same item when the grant is posted.
		form.AddField ("itemId", TepokanManager.instance.tepokanId[TepokanManager.instance.itemId]);
		form.AddField ("senjata", senjata);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;
		
		if (www.text == "success") {
			// The mission is always updated as "senjata"; misiBeliApaAja is not checked on this
			// path.
			mGameManager.instance.UpdateMission ("senjata");
			int orderCount = PlayerPrefs.GetInt ((string)emailManager.mUserID + "_orderCount");
			PlayerPrefs.SetString ((string)emailManager.mUserID + "_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			// Tier 2 sets pacarSakti; tier 3 sets both pacarSakti and kacamataSakti; tier 1 sets
			// neither flag.
			if(senjata == 2){
				mGameManager.pacarSakti = true;
			}
			if(senjata == 3){
				mGameManager.pacarSakti = true;
				mGameManager.kacamataSakti = true;
			}
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			AndroidNativeUtility.HidePreloader ();
			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
			// userJoin and fromTepok are set before the scene load so they are in place when
			// tepokanscene starts; no purchaseManager panel is touched on this path.
			mGameManager.instance.userJoin = true;
			mGameManager.instance.fromTepok = true;
			SceneManager.LoadScene("tepokanscene");
		} else {
			// A reply other than "success" posts the same senjata grant again.
			reCompletePurchasedSenjata(purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Restarts CompletePurchasedSenjata, which reads the TepokanManager selection again when it
	/// builds the new request.
	/// </summary>
	void reCompletePurchasedSenjata(string purchased, string orderid, string nominal){
		StopCoroutine ("CompletePurchasedSenjata");
		StartCoroutine (CompletePurchasedSenjata (purchased, orderid, nominal));
	}
	
	/// <summary>
	/// Grants chips: chips_5 to chips_100 send a qty of 5, 10, 25, 50 or 100, and an unmatched SKU
	/// sends 0. Success is the integer 1, as for coins.
	/// </summary>
	IEnumerator CompletePurchasedChips(string purchased, string orderid, string nominal){
		ObscuredInt addChip = 0;
		if (purchased == "chips_5") {
			addChip = 5;
		}else if (purchased == "chips_10") {
			addChip = 10;
		}else if (purchased == "chips_25") {
			addChip = 25;
		}else if (purchased == "chips_50") {
			addChip = 50;
		}else if (purchased == "chips_100") {
			addChip = 100;
		}
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER";
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mUserID + (string)myKey);
		ObscuredString Url = mGameManager.server + "update_buy_chip.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("id", emailManager.mUserID);
		form.AddField ("qty", (int)addChip);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;
		
		int result;
		int.TryParse (www.text, out result);
		
		if (result == 1) {
			// The mission key here is "chip", not the "chips" order key used elsewhere.
			if (mGameManager.instance.misiBeliApaAja == false) {
				mGameManager.instance.UpdateMission ("chip");
			} else {
				mGameManager.instance.UpdateMission ("item");
			}
			int orderCount = PlayerPrefs.GetInt ((string)emailManager.mUserID + "_orderCount");
			PlayerPrefs.SetString ((string)emailManager.mUserID + "_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			AndroidNativeUtility.HidePreloader ();
			// Instead of switching purchaseManager panels, success reloads the user data through
			// DataManager so the new chip count comes from the server.
			DataManager.instance.get_user_data();
			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
		} else {
			//ReUpdate Purchase
			reCompletePurchasedChips(purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Restarts CompletePurchasedChips with unchanged arguments, so the same qty is posted.
	/// </summary>
	void reCompletePurchasedChips(string purchased, string orderid, string nominal){
		StopCoroutine("CompletePurchasedChips");
		StartCoroutine(CompletePurchasedChips(purchased, orderid, nominal));
	}
	
	/// <summary>
	/// Grants topi: the timed SKUs send 3, 17 or 40, both selamanya SKUs send -1, and an unmatched
	/// SKU sends 0.
	/// </summary>
	IEnumerator CompletePurchasedTopi(string purchased, string orderid, string nominal){
		ObscuredInt addTopi = 0;
		if (purchased == "topi_3_hari") {
			addTopi = 3;
		}else if (purchased == "topi_17_hari") {
			addTopi = 17;
		}else if (purchased == "topi_40_hari") {
			addTopi = 40;
		}else if (purchased == "topi_selamanya") {
			addTopi = -1;
		}else if (purchased == "topi_selamanya_diskon") {
			addTopi = -1;
		}
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER";
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mUserID + (string)myKey);
		ObscuredString Url = mGameManager.server + "update_topi_iap_new.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("id", emailManager.mUserID);
		form.AddField ("addTopi", (int)addTopi);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;
		
		// The raw reply is logged before the check, which shows what the server returned on each
		// failed attempt.
		print ("UPDATE TOPI: " + www.text);
		
		if (www.text == "success") {
			purchaseManager.instance.mask.SetActive (false);
			if(mGameManager.instance.misiBeliApaAja == false){
				mGameManager.instance.UpdateMission("topi");
			}else{
				mGameManager.instance.UpdateMission("item");
			}
			int orderCount = PlayerPrefs.GetInt((string)emailManager.mUserID + "_orderCount");
			PlayerPrefs.SetString((string)emailManager.mUserID + "_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			// Success sets both topiSakti and replayBonus; the other wearable families set only
			// their own flag.
			mGameManager.topiSakti = true;
			mGameManager.replayBonus = true;
			AndroidNativeUtility.HidePreloader ();
			purchaseManager.instance.loadingWindow.SetActive (false);
			purchaseManager.instance.confirm.SetActive (true);
			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
		} else {
			//ReUpdate Purchase
			reCompletePurchasedTopi(purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Restarts CompletePurchasedTopi with unchanged arguments.
	/// </summary>
	void reCompletePurchasedTopi(string purchased, string orderid, string nominal){
		StopCoroutine("CompletePurchasedTopi");
		StartCoroutine(CompletePurchasedTopi(purchased, orderid, nominal));
	}
	
	/// <summary>
	/// Grants kacamata: the timed SKUs send their number, both selamanya SKUs send -1, and an
	/// unmatched SKU sends 0. Unlike topi and pacar, the mask is hidden before the request is sent,
	/// and it is hidden again on success.
	/// </summary>
	IEnumerator CompletePurchasedKacamata(string purchased, string orderid, string nominal){
		purchaseManager.instance.mask.SetActive(false);                                                 
		ObscuredInt addKacamata = 0;
		if (purchased == "kacamata_1_hari") {
			addKacamata = 1;
		}else if (purchased == "kacamata_3_hari") {
			addKacamata = 3;
		}else if (purchased == "kacamata_17_hari") {
			addKacamata = 17;
		}else if (purchased == "kacamata_40_hari") {
			addKacamata = 40;
		}else if (purchased == "kacamata_selamanya") {
			addKacamata = -1;
		}else if (purchased == "kacamata_selamanya_diskon") {
			addKacamata = -1;
		}
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER";
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mUserID + (string)myKey);
		ObscuredString Url = mGameManager.server + "update_kacamata_iap_new.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("id", emailManager.mUserID);
		form.AddField ("addKacamata", (int)addKacamata);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;
		
		// The raw reply is logged before it is compared with "success".
		print ("UPDATE KACAMATA: " + www.text);
		
		if (www.text == "success") {
			purchaseManager.instance.mask.SetActive (false);
			if(mGameManager.instance.misiBeliApaAja == false){
				mGameManager.instance.UpdateMission("kacamata");
			}else{
				mGameManager.instance.UpdateMission("item");
			}
			int orderCount = PlayerPrefs.GetInt((string)emailManager.mUserID + "_orderCount");
			PlayerPrefs.SetString((string)emailManager.mUserID + "_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			// Sets kacamataSakti, the same flag a senjata tier 3 grant sets.
			mGameManager.kacamataSakti = true;
			AndroidNativeUtility.HidePreloader ();
			purchaseManager.instance.loadingWindow.SetActive (false);
			purchaseManager.instance.confirm.SetActive (true);
			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
		} else {
			//ReUpdate Purchase
			reCompletePurchasedKacamata(purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Restarts CompletePurchasedKacamata, which hides the mask again as its first step.
	/// </summary>
	void reCompletePurchasedKacamata(string purchased, string orderid, string nominal){
		StopCoroutine("CompletePurchasedKacamata");
		StartCoroutine(CompletePurchasedKacamata(purchased, orderid, nominal));
	}
	
	/// <summary>
	/// Grants baju through the same steps as kacamata, including hiding the mask before the
	/// request. Example: baju_40_hari sends 40 and baju_selamanya_diskon sends -1.
	/// </summary>
	IEnumerator CompletePurchasedBaju(string purchased, string orderid, string nominal){
		purchaseManager.instance.mask.SetActive(false);                                                    
		ObscuredInt addBaju = 0;
		if (purchased == "baju_1_hari") {
			addBaju = 1;
		}else if (purchased == "baju_3_hari") {
			addBaju = 3;
		}else if (purchased == "baju_17_hari") {
			addBaju = 17;
		}else if (purchased == "baju_40_hari") {
			addBaju = 40;
		}else if (purchased == "baju_selamanya") {
			addBaju = -1;
		}else if (purchased == "baju_selamanya_diskon") {
			addBaju = -1;
		}
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER";
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mUserID + (string)myKey);
		ObscuredString Url = mGameManager.server + "update_buy_baju_iap.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("id", emailManager.mUserID);
		form.AddField ("addBaju", (int)addBaju);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;
		
		// The raw reply is logged before it is compared with "success".
		print ("UPDATE BAJU: " + www.text);
		
		if (www.text == "success") {
			purchaseManager.instance.mask.SetActive (false);
			if(mGameManager.instance.misiBeliApaAja == false){
				mGameManager.instance.UpdateMission("baju");
			}else{
				mGameManager.instance.UpdateMission("item");
			}
			int orderCount = PlayerPrefs.GetInt((string)emailManager.mUserID + "_orderCount");
			PlayerPrefs.SetString((string)emailManager.mUserID + "_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			// Sets bajuSakti after the SKU is consumed and before the panels switch.
			mGameManager.bajuSakti = true;
			AndroidNativeUtility.HidePreloader ();
			purchaseManager.instance.loadingWindow.SetActive (false);
			purchaseManager.instance.confirm.SetActive (true);
			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
		} else {
			//ReUpdate Purchase
			reCompletePurchasedBaju(purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Restarts CompletePurchasedBaju with unchanged arguments.
	/// </summary>
	void reCompletePurchasedBaju(string purchased, string orderid, string nominal){
		StopCoroutine("CompletePurchasedBaju");
		StartCoroutine(CompletePurchasedBaju(purchased, orderid, nominal));
	}
	
	/// <summary>
	/// Grants pacar: the timed SKUs send their number, both selamanya SKUs send -1, and an
	/// unmatched SKU sends 0. The mask is hidden only after success.
	/// </summary>
	IEnumerator CompletePurchasedPacar(string purchased, string orderid, string nominal){
		ObscuredInt addPacar = 0;
		if (purchased == "pacar_1_hari") {
			addPacar = 1;
		}else if (purchased == "pacar_3_hari") {
			addPacar = 3;
		}else if (purchased == "pacar_17_hari") {
			addPacar = 17;
		}else if (purchased == "pacar_40_hari") {
			addPacar = 40;
		}else if (purchased == "pacar_selamanya") {
			addPacar = -1;
		}else if (purchased == "pacar_selamanya_diskon") {
			addPacar = -1;
		}
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER";
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mUserID + (string)myKey);
		ObscuredString Url = mGameManager.server + "update_pacar_iap_new.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("id", emailManager.mUserID);
		form.AddField ("addPacar", (int)addPacar);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;
		
		// The raw reply is logged before it is compared with "success".
		print ("UPDATE PACAR: " + www.text);
		
		if (www.text == "success") {
			purchaseManager.instance.mask.SetActive (false);
			if(mGameManager.instance.misiBeliApaAja == false){
				mGameManager.instance.UpdateMission("pacar");
			}else{
				mGameManager.instance.UpdateMission("item");
			}
			int orderCount = PlayerPrefs.GetInt((string)emailManager.mUserID + "_orderCount");
			PlayerPrefs.SetString((string)emailManager.mUserID + "_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			// Sets pacarSakti, the same flag a senjata tier 2 or 3 grant sets.
			mGameManager.pacarSakti = true;
			AndroidNativeUtility.HidePreloader ();
			purchaseManager.instance.loadingWindow.SetActive (false);
			purchaseManager.instance.confirm.SetActive (true);
			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
		} else {
			//ReUpdate Purchase
			reCompletePurchasedPacar(purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Restarts CompletePurchasedPacar with unchanged arguments.
	/// </summary>
	void reCompletePurchasedPacar(string purchased, string orderid, string nominal){
		StopCoroutine("CompletePurchasedPacar");
		StartCoroutine(CompletePurchasedPacar(purchased, orderid, nominal));
	}
	
	/// <summary>
	/// Grants a promo. The three rensaren and three special SKUs send their own SKU as the promo
	/// name, and promo_1 to promo_12 send selectedPromoSaktiName. That selection is cleared only
	/// after success, so it must stay set through any retries.
	/// </summary>
	IEnumerator CompletePurchasedPromo(string purchased, string orderid, string nominal){
		string promoName = string.Empty;
		if(purchased == "promo_rensaren_1"){
			promoName = "promo_rensaren_1";
		}else if(purchased == "promo_rensaren_2"){
			promoName = "promo_rensaren_2";
		}else if(purchased == "promo_rensaren_3"){
			promoName = "promo_rensaren_3";
		}else if(purchased == "promo_special_1"){
			promoName = "promo_special_1";
		}else if(purchased == "promo_special_2"){
			promoName = "promo_special_2";
		}else if(purchased == "promo_special_3"){
			promoName = "promo_special_3";
		}else{
			// For numbered promos the name comes from the current selection, so an empty selection
			// sends an empty promo field.
			promoName = mGameManager.instance.selectedPromoSaktiName;
		}
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER";
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mUserID + (string)myKey);
		ObscuredString Url = mGameManager.server + "update_buy_promo.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("id", emailManager.mUserID);
		form.AddField ("promo", promoName);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;
		
		print ("UPDATE PROMO: " + www.text);
		int result;
		// Success is the integer reply 1; a non-numeric reply parses to 0 and counts as a failure.
		int.TryParse(www.text, out result);
		print ("RESULT: " + result);
		if (result == 1) {
			print("SUKSES");
			if(mGameManager.instance.misiBeliApaAja == false){
				mGameManager.instance.UpdateMission("promo");
			}else{
				mGameManager.instance.UpdateMission("item");
			}
			int orderCount = PlayerPrefs.GetInt((string)emailManager.mUserID + "_orderCount");
			PlayerPrefs.SetString((string)emailManager.mUserID + "_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			AndroidNativeUtility.HidePreloader ();
			// The six fixed-name promos end by loading homescene, while numbered promos stay in
			// the scene and show the confirm panel.
			if(promoName == "promo_special_1" || promoName == "promo_special_2" || promoName == "promo_special_3" || promoName =="promo_rensaren_1" || promoName =="promo_rensaren_2" || promoName =="promo_rensaren_3"){
				// LoadScene takes effect after this frame, so the tracking calls and the selection
				// reset below still run.
				SceneManager.LoadScene ("homescene");
			}else{
				purchaseManager.instance.mask.SetActive (false);
				purchaseManager.instance.loadingWindow.SetActive (false);
				purchaseManager.instance.confirm.SetActive (true);
			}

			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
			// Clearing the selected promo name and price after success keeps a later numbered
			// promo from reusing this selection.
			mGameManager.instance.selectedPromoSaktiName = string.Empty;
			mGameManager.instance.selectedPromoSaktiPrice = 0;
		} else if(result != 1) {
			print("GAGAL");
			//ReUpdate Purchase
			reCompletePurchasedPromo(purchased, orderid, nominal);
		}
	}
		
	/// <summary>
	/// Restarts CompletePurchasedPromo, which reads selectedPromoSaktiName again for numbered
	/// promos.
	/// </summary>
	void reCompletePurchasedPromo(string purchased, string orderid, string nominal){
		StopCoroutine("CompletePurchasedPromo");
		StartCoroutine(CompletePurchasedPromo(purchased, orderid, nominal));
	}
	
	/// <summary>
	/// Grants a tangan purchase for the item currently selected in TepokanManager; no quantity or
	/// tier is sent, only the item id. No mission is updated on this path.
	/// </summary>
	IEnumerator CompletePurchasedTangan(string purchased, string orderid, string nominal){		
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER";
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mUserID + (string)myKey);
		ObscuredString Url = mGameManager.server + "update_buy_tepokan_4.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("id", emailManager.mUserID);
		form.AddField ("itemId", TepokanManager.instance.tepokanId[TepokanManager.instance.itemId]);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;
		
		// The raw reply is logged before it is compared with "success".
		print ("UPDATE TEPOKAN: " + www.text);
		
		if (www.text == "success") {
			int orderCount = PlayerPrefs.GetInt((string)emailManager.mUserID + "_orderCount");
			PlayerPrefs.SetString((string)emailManager.mUserID + "_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			AndroidNativeUtility.HidePreloader ();
			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
			int num = 0;
			// Takes the character at index 7 of the SKU as the tier. Example: "tangan_3" has '3'
			// at index 7, so num is 3; if that character is not a digit, num stays 0.
			int.TryParse(purchased.Substring(7,1),out num);
			print ("num: "+num);
			// The success panel is opened with the parsed tier instead of switching the
			// purchaseManager panels.
			tepokanPurchaseManager.instance.openSuccessPurchasePanel(num);
		} else {
			//ReUpdate Purchase
			reCompletePurchasedTangan(purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Restarts CompletePurchasedTangan, which reads the TepokanManager selection again.
	/// </summary>
	void reCompletePurchasedTangan(string purchased, string orderid, string nominal){
		StopCoroutine("CompletePurchasedTangan");
		StartCoroutine(CompletePurchasedTangan(purchased, orderid, nominal));
	}
	
	/// <summary>
	/// Grants tepok as a tier code, not the count in the SKU: tepok_10x sends 1, tepok_30x 2,
	/// tepok_70x 3, tepok_1_hari 4, and an unmatched SKU 0.
	/// </summary>
	IEnumerator CompletePurchasedTepok(string purchased, string orderid, string nominal){
		ObscuredInt addTepok = 0;
		if (purchased == "tepok_10x") {
			addTepok = 1;
		}else if (purchased == "tepok_30x") {
			addTepok = 2;
		}else if (purchased == "tepok_70x") {
			addTepok = 3;
		}else if (purchased == "tepok_1_hari") {
			addTepok = 4;
		}
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER";
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mUserID + (string)myKey);
		ObscuredString Url = mGameManager.server + "update_tepok_iap_new.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("id", emailManager.mUserID);
		form.AddField ("addTepok", (int)addTepok);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;
		
		// The raw reply is logged before it is compared with "success".
		print ("UPDATE TEPOK: " + www.text);
		
		if (www.text == "success") {
			purchaseManager.instance.mask.SetActive (false);
			if(mGameManager.instance.misiBeliApaAja == false){
				mGameManager.instance.UpdateMission("tepok");
			}else{
				mGameManager.instance.UpdateMission("item");
			}
			int orderCount = PlayerPrefs.GetInt((string)emailManager.mUserID + "_orderCount");
			PlayerPrefs.SetString((string)emailManager.mUserID + "_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			// Sets tepokSakti after the SKU is consumed.
			mGameManager.tepokSakti = true;
			AndroidNativeUtility.HidePreloader ();
			purchaseManager.instance.loadingWindow.SetActive (false);
			purchaseManager.instance.confirm.SetActive (true);
			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
		} else {
			//ReUpdate Purchase
			reCompletePurchasedTepok(purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Restarts CompletePurchasedTepok with unchanged arguments.
	/// </summary>
	void reCompletePurchasedTepok(string purchased, string orderid, string nominal){
		StopCoroutine("CompletePurchasedTepok");
		StartCoroutine(CompletePurchasedTepok(purchased, orderid, nominal));
	}
	
	/// <summary>
	/// Grants kilat with the same tier coding as tepok: kilat_120x sends 1, kilat_300x 2,
	/// kilat_700x 3, kilat_1_hari 4, and an unmatched SKU 0.
	/// </summary>
	IEnumerator CompletePurchasedKilat(string purchased, string orderid, string nominal){
		ObscuredInt addKilat = 0;
		if (purchased == "kilat_120x") {
			addKilat = 1;
		}else if (purchased == "kilat_300x") {
			addKilat = 2;
		}else if (purchased == "kilat_700x") {
			addKilat = 3;
		}else if (purchased == "kilat_1_hari") {
			addKilat = 4;
		}
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER";
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mUserID + (string)myKey);
		ObscuredString Url = mGameManager.server + "update_buy_kilat_iap.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("id", emailManager.mUserID);
		form.AddField ("addKilat", (int)addKilat);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;
		
		// The raw reply is logged before it is compared with "success".
		print ("UPDATE KILAT: " + www.text);
		
		if (www.text == "success") {
			purchaseManager.instance.mask.SetActive (false);
			if(mGameManager.instance.misiBeliApaAja == false){
				mGameManager.instance.UpdateMission("kilat");
			}else{
				mGameManager.instance.UpdateMission("item");
			}
			int orderCount = PlayerPrefs.GetInt((string)emailManager.mUserID + "_orderCount");
			PlayerPrefs.SetString((string)emailManager.mUserID + "_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			// Sets tepokKilat after the SKU is consumed.
			mGameManager.tepokKilat = true;
			AndroidNativeUtility.HidePreloader ();
			purchaseManager.instance.loadingWindow.SetActive (false);
			purchaseManager.instance.confirm.SetActive (true);
			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
		} else {
			//ReUpdate Purchase
			reCompletePurchasedKilat(purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Restarts CompletePurchasedKilat with unchanged arguments.
	/// </summary>
	void reCompletePurchasedKilat(string purchased, string orderid, string nominal){
		StopCoroutine("CompletePurchasedKilat");
		StartCoroutine(CompletePurchasedKilat(purchased, orderid, nominal));
	}

	/// <summary>
	/// Buys the code held in inputCode.tmpKode. The user id goes in a field named user_id, unlike
	/// the id field of the other requests, and success is the integer reply 1.
	/// </summary>
	IEnumerator CompletePurchasedKodeCantik(string purchased, string orderid, string nominal){
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER";
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mUserID + (string)myKey);
		ObscuredString Url = mGameManager.server + "buy_code_cantik.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("user_id", emailManager.mUserID);
		// The code is read from inputCode.tmpKode when the request is built, so it must still hold
		// the chosen code through any retries.
		form.AddField ("code", inputCode.tmpKode);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;
		
		int result;
		int.TryParse(www.text, out result);
		if (result == 1) {
			int orderCount = PlayerPrefs.GetInt((string)emailManager.mUserID + "_orderCount");
			PlayerPrefs.SetString((string)emailManager.mUserID + "_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			AndroidNativeUtility.HidePreloader ();
			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
			// After the server accepts, the player's code in emailManager becomes the purchased
			// one, before codescene loads.
			emailManager.mCode = inputCode.tmpKode;
			SceneManager.LoadScene("codescene");

		} else {
			//ReUpdate Purchase
			reCompletePurchasedKodeCantik(purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Restarts CompletePurchasedKodeCantik, which reads inputCode.tmpKode again.
	/// </summary>
	void reCompletePurchasedKodeCantik(string purchased, string orderid, string nominal){
		StopCoroutine("CompletePurchasedKodeCantik");
		StartCoroutine(CompletePurchasedKodeCantik(purchased, orderid, nominal));
	}

	/// <summary>
	/// Grants the harta sakti product with only the user id, order id and hash; success is the
	/// integer reply 1 and ends by loading hartascene.
	/// </summary>
	IEnumerator CompletePurchasedHartaSakti(string purchased, string orderid, string nominal){
		ObscuredString myKey = "SECRET_KEY_PLACEHOLDER";
		ObscuredString secure = (ObscuredString)mHashManager.Md5Sum((string)emailManager.mUserID + (string)myKey);
		ObscuredString Url = mGameManager.server + "update_buy_harta.php";
		WWWForm  form = new WWWForm  ();
		form.AddField ("id", emailManager.mUserID);
		form.AddField ("orderid", orderid);
		form.AddField ("secure", secure);
		WWW www = new WWW (Url, form);
		yield return www;

		int result;
		int.TryParse(www.text, out result);
		if (result == 1) {
			// The record keys are built as in the other coroutines; the string casts do not change
			// the key.
			int orderCount = PlayerPrefs.GetInt((string)emailManager.mUserID + (string)"_orderCount");
			PlayerPrefs.SetString((string)emailManager.mUserID + (string)"_order_id_" + (orderCount - 1), "Null");
			mGameManager.instance.timeUpdateOrder = 1f;
			AndroidInAppPurchaseManager.Client.Consume(purchased);
			AndroidNativeUtility.HidePreloader ();
			mAppsFlyerManager.instance.AfPurchaseGoogle();
			mFBTrackPurchaseManager.instance.mFBPurchase(nominal);
			SceneManager.LoadScene("hartascene");

		} else {
			//ReUpdate Purchase
			reCompletePurchasedHartaSakti(purchased, orderid, nominal);
		}
	}
	
	/// <summary>
	/// Restarts CompletePurchasedHartaSakti with unchanged arguments.
	/// </summary>
	void reCompletePurchasedHartaSakti(string purchased, string orderid, string nominal){
		StopCoroutine("CompletePurchasedHartaSakti");
		StartCoroutine(CompletePurchasedHartaSakti(purchased, orderid, nominal));
	}
}
