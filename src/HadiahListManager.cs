using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

/// <summary>
/// The "hadiah" tab: when it opens it refreshes the player's balances and lists the direct prizes
/// from get_item_hadiah.php (JSON), one hadiahItemDetail row each.
/// </summary>
public class HadiahListManager : MonoBehaviour {

	public GameObject content;
	public GameObject rowPrefab;

	void OnEnable () {
		DataManager.instance.get_user_data ();
		StartCoroutine (getItemHadiah ());
	}

	IEnumerator getItemHadiah () {
		for (int i = content.transform.childCount - 1; i >= 0; i--) {
			Destroy (content.transform.GetChild (i).gameObject);
		}
		WWW myWWW = new WWW (RootManager.instance.mUrl2 + "get_item_hadiah.php");
		yield return myWWW;
		JSONArray jArray = myWWW.error == null ? JSONArray.Parse (myWWW.text) : null;
		for (int i = 0; jArray != null && i < jArray.Length; i++) {
			GameObject row = Instantiate (rowPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			row.transform.SetParent (content.transform, false);
			row.GetComponent<hadiahItemDetail> ().Set (JSONObject.Parse (jArray [i].ToString ()));
		}
	}
}
