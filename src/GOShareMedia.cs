/*
 * Turns a tap on a share button into a web share dialog followed by a server ticket update.
 * OnMouseDown chooses Facebook or Twitter by the GameObject's name. Each path builds a query
 * carrying the ticket count from gameoverWindow.mTicketTepok, opens it with Application.OpenURL,
 * and then calls tambahinTicket. That method starts updateTiket, which posts the player's email to
 * the server and loads homescene once the request finishes.
 */
using UnityEngine;
using System.Collections;

public class GOShareMedia : MonoBehaviour {

	void OnMouseDown()
	{
		// Any other object name does nothing, so the button must be named exactly fbBtn or
		// twitterBtn.
		if(gameObject.name == "fbBtn")
		{
			facebookShare();
		}
		else if(gameObject.name == "twitterBtn")
		{
			twitterShare();
		}
	}

	void facebookShare()
	{
		string app_id = "YOUR_FACEBOOK_APP_ID";
        string url = "http://www.facebook.com/dialog/feed" ; //feed dialog url
        string redirect_uri = "http://www.gameportal.example/web_service/redirect"; //your welcome page url
        string picture = "http://www.gameportal.example/web_service/img/Share_Tiket.jpg"; // a url of the image to share
        string name = "MAENIN GAMESNYA DAPETIN HADIAHNYA RALRATRA"; //title
        string description = "Gue berhasil dapetin " + gameoverWindow.mTicketTepok + " tiket!\n"+ "Asik!! bisa bawa pulang iPhone6 dan hadiah lainnya RALRATRA."; //description
        string redirectLink = "https://facebook.com";
        Application.OpenURL(url
        + "?app_id=" + app_id
        + "&link=" +  WWW.EscapeURL(redirect_uri)
        + "&name=" + WWW.EscapeURL(name)
        + "&description=" + WWW.EscapeURL(description)
        + "&picture=" + WWW.EscapeURL(picture)
        + "&redirect_uri=" + WWW.EscapeURL(redirectLink));

		tambahinTicket();
	}

	void twitterShare()
	{
        string url = "http://twitter.com/intent/tweet";
        string langPref = "en";

        string description = "Gue berhasil dapetin " + gameoverWindow.mTicketTepok + " TIKET! "+ "Asik!! bisa dapetin iPhone6, haiah lainnya RALRATRA. Mau juga? maenin gamesnya di www.gameportal.example.";
        
        Application.OpenURL(url + "?text=" + WWW.EscapeURL(description) + "&lang=" + WWW.EscapeURL(langPref));
		tambahinTicket();
	}

	void tambahinTicket()
	{
		StartCoroutine(updateTiket());
	}

	IEnumerator updateTiket()
    {
        string myUrl =  "" + mGameManager.server +"update_extra_tiket.php";
		WWWForm form = new WWWForm();

        form.AddField("email", emailManager.mEmail);
       
        WWW myWWW = new WWW(myUrl, form);
        // The scene only loads after the request has finished, whatever its response was.
        yield return myWWW;

		UnityEngine.SceneManagement.SceneManager.LoadScene("homescene");
    }
}
