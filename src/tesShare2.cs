/*
 * On start, asks the Android package manager for a fixed package's launch intent and starts it
 * from the current activity; the text of any thrown exception appears in myText.
 */
using UnityEngine;
using UnityEngine.UI;

public class tesShare2 : MonoBehaviour {
	public Text myText;
	// Use this for initialization
	void Start () {
		StartPackage("com.facebook.katana");
	}
	private void StartPackage(string package){
		try{
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			AndroidJavaObject packageM = currentActivity.Call<AndroidJavaObject> ("getPackageManager");
			AndroidJavaObject launchIntent = packageM.Call<AndroidJavaObject> ("getLaunchIntentForPackage", package);
			currentActivity.Call ("startActivity", launchIntent);
		}
		catch(System.Exception x){
			// Catching here keeps Start from throwing, so failures show on screen.
			myText.text =  x.ToString();
		}
	}
}
