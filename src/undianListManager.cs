/*
 * Loads the raffle item list from the server and rebuilds a list of row objects from it.
 * get_undian_item parses a JSON array into parallel arrays indexed by row. refreshList then
 * destroys the old rows and instantiates one UndianListSingleItem per entry, handing each row its
 * data through UndianLoadSingle.load_image. TransactionManager's loading panel stays up until the
 * request finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Boomlagoon.JSON;

public class UndianListManager : MonoBehaviour {

	public static UndianListManager instance;

	public GameObject UndianListSingleItem;
	public GameObject ListParent;

	string[] itemName;
	string[] itemNotif;

	string[] imageUrl;
	int[] itemJoin;

	int[] itemID;

	int[] nyawaPrice;
	int[] ticketPrice;

	void Awake(){
		instance = this;
	}

	public void getUndianItem(){
		TransactionManager.instance.openLoading ();
		StartCoroutine (get_undian_item ());

	}

	IEnumerator get_undian_item(){

		string mUrl = RootManager.instance.mUrl + "get_item_undian.php";

		WWW myWWW = new WWW (mUrl);
		yield return myWWW;

		if (myWWW.error == null) {

			print (myWWW.text.ToString ());

			string result = myWWW.text.ToString ();

			JSONArray jArray = JSONArray.Parse (result);

			// If parsing yields nothing, the old rows and arrays stay as they were.
			if (jArray != null) {
				itemName = new string[jArray.Length];
				imageUrl = new string[jArray.Length];
				itemID = new int[jArray.Length];
				itemNotif = new string[jArray.Length];

				nyawaPrice = new int[jArray.Length];
				ticketPrice = new int[jArray.Length];

				for (int i = 0; i < jArray.Length; i++) {
					JSONObject jObject = JSONObject.Parse (jArray [i].ToString ());

					itemName [i] = jObject.GetString ("item_name");
					imageUrl [i] = jObject.GetString ("item_image");
					// Strips backslashes, such as JSON-escaped slashes in the image URL.
					imageUrl [i] = imageUrl [i].Replace ("\\", string.Empty);

					itemID [i] = int.Parse (jObject.GetString ("item_id"));

					itemNotif [i] = jObject.GetString ("item_description");
					// Turns the two-character sequence backslash-n into a real line break.
					itemNotif [i] = itemNotif [i].Replace ("\\n", "\n");

					nyawaPrice [i] = int.Parse (jObject.GetString ("item_price_nyawa"));
					ticketPrice [i] = int.Parse (jObject.GetString ("item_price_tiket"));

				}

				refreshList (jArray.Length);
			
			}

		}

		TransactionManager.instance.closeLoading ();

	}

	public void refreshList(int num){
		int temp = ListParent.transform.childCount;
		removeList (temp);
		addList (num);
	}

	public void removeList(int count){
		// Destroy takes effect at frame end, so childCount does not drop during the loop and every
		// index stays valid.
		for (int i = count - 1; i >= 0; i--) {
			if (ListParent.transform.childCount > 0 && ListParent.transform.GetChild (i)) {
				Destroy (ListParent.transform.GetChild (i).gameObject);
			}
		}
	}

	public void addList(int num){
		for (int i = 0; i < num; i++) {
			GameObject tempObject;

			tempObject = Instantiate (UndianListSingleItem, Vector3.zero, Quaternion.identity) as GameObject;

			tempObject.transform.FindChild ("namePita/itemName").GetComponent<Text> ().text = itemName [i];
			tempObject.transform.FindChild ("itemDate").GetComponent<Text> ().text = itemNotif [i];

			// With worldPositionStays false, the prefab keeps its local layout under the list
			// parent.
			tempObject.transform.SetParent (ListParent.transform, false);

			tempObject.GetComponent<UndianLoadSingle> ().load_image (itemID[i], imageUrl [i], itemName [i], itemNotif[i], nyawaPrice [i], ticketPrice [i]);

		}

	}

}
