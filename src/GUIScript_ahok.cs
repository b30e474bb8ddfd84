/*
 * Button handlers for the game UI: reload the game scene, quit, show a web page's text in
 * TextNotif, and save a popup preference in PlayerPrefs under popup_ahok.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Text;
using System;

public class GUIScript_ahok : MonoBehaviour {	
	public Text TextNotif;
	
	public void retry()
	{
		SceneManager.LoadScene("game");
	}
	
	public void exit()
	{
		Application.Quit();
	}

	public void tesLink()
	{		
		StartCoroutine(getLink());		
	}

	IEnumerator getLink()
	{ 		
		string mUrl = "http://game-server.example/webserv/tessWeb.php";
		WWW myWWW = new WWW(mUrl);
		yield return myWWW; // it will wait until it gets the link
		TextNotif.text = (myWWW.text).ToString();
	}

	public void setPopupOff(bool flag)
	{
		if(flag)
		{
			print("ON");
			// "0" marks the popup as on; the else branch stores today's two-digit day of the
			// month, for example "07".
			PlayerPrefs.SetString("popup_ahok", "0");
		}
		else
		{
			print("OFF");
			string today_date = DateTime.Now.ToString("dd");
			PlayerPrefs.SetString("popup_ahok", today_date);
		}
	}

	public string cekPopup()
	{
		// Returns "1" when nothing has been saved yet.
		string hasil = PlayerPrefs.GetString("popup_ahok", "1");
		return hasil;
	}

	 private void exampleCallcek()
     {
		string actualDate = System.DateTime.Now.Day.ToString();

		if(actualDate.Equals(cekPopup()))
		{
		}
     }
}
