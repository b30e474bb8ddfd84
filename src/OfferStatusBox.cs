/*
 * Shows one offer's name, payout and icon. Start turns the offer's cpi string into a rupiah amount
 * using the share and kurs held by missionManager, fills the text fields, then starts downloading
 * the icon into the RawImage. id must be assigned before Start runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OfferStatusBox : MonoBehaviour {

	public static OfferStatusBox instance;
	public int id, i;
	public Text nama, payout, date;
	public RawImage icon;

	void Awake () {
		instance = this;
	}

	void Start () {
		float price = 0;
		// The invariant culture reads a dot as the decimal point whatever the device locale; if
		// parsing fails, price stays 0.
		float.TryParse (mGameManager.instance.cpi [id], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out price);
		float s_hare = missionManager.instance.share / 100f;

		print ("cpi: "+price);
		print ("share: "+s_hare);
		print ("kurs: "+missionManager.instance.kurs);

		// With cpi 0.5, share 30 and kurs 12500 this gives 0.5 * 0.3 * 12500 = 1875, shown as +Rp
		// 1875; the int cast drops any fraction.
		price = (price * s_hare) * missionManager.instance.kurs;

		nama.text = mGameManager.instance.nameApps [id] + "";
		payout.text = "+Rp " + (int)price + "\n<size=10>+250 Tiket</size>\n<size=10>+5 Nyawa</size>";

		StartCoroutine (LoadIcon ());
	}

	IEnumerator LoadIcon () {
		WWW www = new WWW (mGameManager.instance.urlIcon [id]);
		yield return www;
		icon.texture = www.texture;
	}
}
