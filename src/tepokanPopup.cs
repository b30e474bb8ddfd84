/*
 * Stores today's day of month, formatted "dd" such as "07", under popup_tepokan in PlayerPrefs
 * when the popup closes or is switched off. Switching it on stores "0" instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class tepokanPopup : MonoBehaviour {

	public void closeMe()
	{
		string today = DateTime.Now.ToString("dd");
		PlayerPrefs.SetString ("popup_tepokan", today);

		BackHomeBtn.isPopupOpen = false;
		transform.parent.gameObject.SetActive (false);
	}

	public void setPopupOff(bool flag)
	{
		if (flag == true) {
			print ("ON");
			PlayerPrefs.SetString ("popup_tepokan", "0");
		} else {
			print ("OFF");
			string today = DateTime.Now.ToString("dd");
			PlayerPrefs.SetString ("popup_tepokan", today);
		}
	}
}
