/*
 * Posts the email and an MD5 check value to get_user_data.php, parses the JSON reply into the four
 * balance fields, and writes each into its Text when one is assigned; the ticket count is also
 * copied into clawManager when that exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Boomlagoon.JSON;

/// <summary>
/// The player's balances in the tepokan and treasure screens: they load when the screen opens, and
/// get_user_data reloads them from the server and shows them.
/// </summary>
public class DataManager : MonoBehaviour {

	public static DataManager instance;

	public Text ticketText;
	public Text tepokanTicketText;
	public Text liveText;
	public Text chipText;

	public int user_ticket;
	public int user_tepokan_ticket;
	public int user_live;
	public int user_chip;

	void Awake () {
		instance = this;
	}

	void Start () {
		get_user_data ();
	}

	public void get_user_data () {
		StartCoroutine (GetUserData ());
	}

	IEnumerator GetUserData () {
		// The check value is the MD5 of the email followed by a fixed suffix.
		string secure = mHashManager.Md5Sum (emailManager.mEmail + "YOUR_SECURE_KEY");
		WWWForm form = new WWWForm ();
		form.AddField ("email", emailManager.mEmail);
		form.AddField ("secure", secure);
		WWW myWWW = new WWW (mGameManager.server + "get_user_data.php", form);
		yield return myWWW;

		JSONObject jObject = JSONObject.Parse (myWWW.text);
		// An unparseable reply stops here, leaving the previous balances and texts untouched.
		if (jObject == null) {
			yield break;
		}
		// A missing or non-numeric field makes TryParse write 0, so that balance shows 0 rather
		// than keeping its old value.
		int.TryParse (jObject.GetString ("user_ticket"), out user_ticket);
		int.TryParse (jObject.GetString ("user_tepokan_ticket"), out user_tepokan_ticket);
		int.TryParse (jObject.GetString ("user_live"), out user_live);
		int.TryParse (jObject.GetString ("user_chip"), out user_chip);
		Show (ticketText, user_ticket);
		Show (tepokanTicketText, user_tepokan_ticket);
		Show (liveText, user_live);
		Show (chipText, user_chip);
		if (clawManager.instance) {
			clawManager.instance.user_coin = user_ticket;
		}
	}

	void Show (Text text, int value) {
		if (text) {
			text.text = string.Empty + value;
		}
	}
}
