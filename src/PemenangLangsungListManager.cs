/*
 * Opens the loading overlay and clears the old rows, then downloads the winner list and fills one
 * row per entry before closing the overlay.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

/// <summary>
/// The direct-prize winners: get_pemenang_langsung.php lists them (JSON, as the lottery winners),
/// one obralPemenang row each.
/// </summary>
public class PemenangLangsungListManager : MonoBehaviour {

	public static PemenangLangsungListManager instance;

	public GameObject ListParent;
	public GameObject PemenangLangsungSingleItem;

	void Awake () {
		instance = this;
	}

	public void getPemenangLangsung () {
		TransactionManager.instance.openLoading ();
		// The old rows go before the request, so a failed request leaves the list empty.
		for (int a = ListParent.transform.childCount - 1; a >= 0; a--) {
			Destroy (ListParent.transform.GetChild (a).gameObject);
		}
		StartCoroutine (get_pemenang_langsung ());
	}

	IEnumerator get_pemenang_langsung () {
		WWW myWWW = new WWW (RootManager.instance.mUrl2 + "get_pemenang_langsung.php");
		yield return myWWW;
		// A failed request or an unparseable body gives a null array, which skips the loop but
		// still reaches closeLoading.
		JSONArray jArray = myWWW.error == null ? JSONArray.Parse (myWWW.text) : null;
		for (int a = 0; jArray != null && a < jArray.Length; a++) {
			JSONObject jObject = JSONObject.Parse (jArray [a].ToString ());
			GameObject tempObj = Instantiate (PemenangLangsungSingleItem, Vector3.zero, Quaternion.identity) as GameObject;
			tempObj.transform.SetParent (ListParent.transform, false);
			obralPemenang row = tempObj.GetComponent<obralPemenang> ();
			// index records the row's position in the reply.
			row.index = a;
			row.item_id = jObject.GetString ("item_id");
			row.item_name = jObject.GetString ("item_name");
			row.user_id = jObject.GetString ("user_id");
			row.user_fullname = jObject.GetString ("user_fullname");
			row.content = jObject.GetString ("content");
			row.created_date = jObject.GetString ("created_date");
			row.last_update = jObject.GetString ("last_update");
			// Backslashes are stripped from the image URL, so an escaped slash \/ becomes a plain
			// /.
			row.image_url = jObject.GetString ("image_url").Replace ("\\", string.Empty);
		}
		TransactionManager.instance.closeLoading ();
	}
}
