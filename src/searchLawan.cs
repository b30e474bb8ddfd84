/*
 * Sends the typed name and the user's id to search_by_name.php behind a preloader, clears the rows
 * of the last search and adds one listLawanByNama row under content for each usable answer line,
 * each row then loading its picture itself. CariByName is the entry point that starts the
 * coroutine. If no line gives a row, the shared alert popup is raised through Back and pvpManager;
 * otherwise the input panel is hidden and the result list shown.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Finds players by name or code for a duel: search_by_name.php answers one player a line,
/// "id,name,onesignal,avatar,limit,status", and each becomes a listLawanByNama row.
/// </summary>
public class searchLawan : MonoBehaviour {

	public static searchLawan instance;

	public GameObject content;
	public GameObject rowPrefab;

	void Awake () {
		instance = this;
	}

	public void CariByName (string name) {
		StartCoroutine (SearchByName (name));
	}

	IEnumerator SearchByName (string name) {
		AndroidNativeUtility.ShowPreloader ("Please Wait", "Loading data from server");
		WWWForm form = new WWWForm ();
		form.AddField ("sender", emailManager.mUserID);
		form.AddField ("name", name);
		WWW myWWW = new WWW (mGameManager.server + "search_by_name.php", form);
		yield return myWWW;
		AndroidNativeUtility.HidePreloader ();

		for (int i = content.transform.childCount - 1; i >= 0; i--) {
			Destroy (content.transform.GetChild (i).gameObject);
		}
		int found = 0;
		foreach (string line in myWWW.text.Split ('\n')) {
			string[] data = line.Trim ().Split (',');
			// A failed request skips every line and so ends in the not-found alert; a blank
			// trailing line or one with fewer than six fields is skipped too, while fields past
			// the sixth are ignored.
			if (myWWW.error != null || data.Length < 6) {
				continue;
			}
			GameObject row = Instantiate (rowPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			row.transform.SetParent (content.transform, false);
			listLawanByNama lawan = row.GetComponent<listLawanByNama> ();
			lawan.userId = data [0];
			lawan.username = data [1];
			lawan.onesignalId = data [2];
			lawan.urlfoto = data [3];
			lawan.limit = data [4];
			lawan.status = data [5];
			lawan.StartCoroutine ("GetPicture");
			found++;
		}

		if (found == 0) {
			Back.instance.popup = true;
			Back.instance.popupname = "alert";
			pvpManager.instance.alert.SetActive (true);
			pvpManager.instance.alertText.text = "Pemain " + name + " Gak Ketemu!";
		} else {
			pvpManager.instance.input.SetActive (false);
			pvpManager.instance.lawanByNama.SetActive (true);
		}
	}
}
