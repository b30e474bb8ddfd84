/*
 * Opens Android's share chooser for plain text by building an ACTION_SEND Intent through the JNI
 * bridge and starting it from Unity's current activity. instance is assigned in Start, so it is
 * null until this component has started.
 */
using UnityEngine;

public class shareNative : MonoBehaviour {

	public static shareNative instance;

	// Use this for initialization
	public void Start () {
		instance = this;
	}
	
	public void openShareNative (string subject,string message)
	{
		AndroidJavaClass intentClass =new AndroidJavaClass("android.content.Intent");
	
		AndroidJavaObject intentObject =new AndroidJavaObject("android.content.Intent");
	
		intentObject.Call<AndroidJavaObject>("setAction",intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType","text/plain");
		// Concatenating with "" turns a null argument into an empty string before it reaches Java.
		intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_SUBJECT"),"" + subject);
		intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_TEXT"),"" + message);
	
		AndroidJavaClass unity =new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity =unity.GetStatic<AndroidJavaObject>("currentActivity");
	
		AndroidJavaObject jChooser =intentClass.CallStatic<AndroidJavaObject>("createChooser",intentObject,"Undang Temen Loe Lewat:");
		currentActivity.Call("startActivity",jChooser);
	}
}
