using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Boomlagoon.JSON;

/// <summary>
/// One prize of the "hadiah" tab: it shows the prize, and a tap starts the exchange when the
/// player's tepok tickets cover its price.
/// </summary>
public class hadiahItemDetail : MonoBehaviour {

	public int id;
	public string itemName;
	public int price;
	public string category;
	public RawImage image;
	public Text nameText;
	public Text priceText;

	/// <summary>
	/// TryParse leaves id or price at 0 when a field is not a number, and Tukar treats price 0 as
	/// covered by any ticket count.
	/// </summary>
	public void Set (JSONObject jObject) {
		int.TryParse (jObject.GetString ("item_id"), out id);
		int.TryParse (jObject.GetString ("item_price"), out price);
		itemName = jObject.GetString ("item_name");
		category = jObject.GetString ("category");
		nameText.text = itemName;
		priceText.text = price + " Tiket";
		StartCoroutine (LoadImage (jObject.GetString ("item_image").Replace ("\\", string.Empty)));
	}

	IEnumerator LoadImage (string url) {
		WWW myWWW = new WWW (url);
		yield return myWWW;
		if (myWWW.error == null) {
			image.texture = myWWW.texture;
		}
	}

	/// <summary>
	/// Only compares tickets with the price; TransactionManager.instance handles both outcomes.
	/// </summary>
	public void Tukar () {
		ButtonAudioSound.instance.playSound ();
		if (DataManager.instance.user_tepokan_ticket >= price) {
			TransactionManager.instance.ticket_enough (id, itemName, price, category, image.texture);
		} else {
			TransactionManager.instance.ticket_not_enough ();
		}
	}
}
