/*
 * Opens web share pages that carry the user's code. One is a tweet page with the message and a
 * language, the other a feed dialog with link, caption, description, picture and redirect address.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class shareCodeMedia : MonoBehaviour {

	public void shareTwitter(){
		string twitterAddress = "http://twitter.com/intent/tweet";
		string textTweets = "en";
		// this is the message you would like to tweet
		string tweetMessage = "Masukin KODE SAKTI gua nih " +emailManager.mCode+" dan lo bakal dapetin bonus 50 TIKET buat dapetin iPhone6 dan hadiah lainnya di www.ralratra.example";
		// Each value is URL-escaped, so spaces and symbols in the message survive in the query
		// string.
		Application.OpenURL(twitterAddress + "?text=" + WWW.EscapeURL(tweetMessage) + "&lang=" + WWW.EscapeURL(textTweets));
	}
	public void shareFacebook(){
		string FBAppID = "YOUR_FACEBOOK_APP_ID";
		string facebookAddress = "http://www.facebook.com/dialog/feed";
		string redirectURL = "http://www.ralratra.example/web_service/redirect"; //Optional
		string imgURL = "http://www.ralratra.example/web_service/img/Share_Tiket.jpg"; //Optional
		// The code is joined straight after the caption text with no space between them.
		string mCaption = "MASUKIN KODE SAKTI"+emailManager.mCode +"";//Optional
		string mDescription = "Loe bisa dapetin bonus 50 tiket buat ditukar hadiahnya."; // Optional
		string redirectURLafter = "https://facebook.com"; // Optional
		Application.OpenURL(facebookAddress + "?app_id=" + FBAppID + "&link=" + WWW.EscapeURL (redirectURL) + "&name=" + WWW.EscapeURL (mCaption) + "&description=" + WWW.EscapeURL (mDescription) + "&picture=" + WWW.EscapeURL (imgURL) + "&redirect_uri=" + WWW.EscapeURL (redirectURLafter));
	}
}
