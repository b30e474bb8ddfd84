/*
 * Lets a touch on this GUITexture capture the screen, save it as a timestamped PNG in persistent
 * storage and, outside the editor, offer it through an Android share chooser. The texture hides
 * when the touch begins, Update starts ShareScreenshot when it ends unless a capture is already
 * running, and the coroutine shows the texture again afterwards. goShare sends a share intent for
 * a fixed file path straight to the activity, without a chooser.
 */
#pragma warning disable 219
using UnityEngine;
using System.Collections;
using System.IO;

public class tesShare : MonoBehaviour {

	bool isProcessing = false;

	// Use this for initialization
	void Start () {
		
	}

	void  Update (){
		// Only the first touch is checked, and it must be over the texture in both phases.
		if(Input.touches.Length > 0 && this.GetComponent<GUITexture>().HitTest(Input.touches[0].position)){
			if(Input.touches[0].phase == TouchPhase.Began){
				this.GetComponent<GUITexture>().enabled = false;
			}
			else if(Input.touches[0].phase == TouchPhase.Ended && isProcessing == false){
				// isProcessing blocks a second capture while the first is waiting for the end of
				// the frame.
				StartCoroutine(ShareScreenshot ());
			}
		}
	}

	public IEnumerator ShareScreenshot() {
		isProcessing = true;

		// wait for graphics to render
		yield return new WaitForEndOfFrame();

		// create the texture
		var screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		// Reading after WaitForEndOfFrame captures the fully rendered frame, which leaves out the
		// texture hidden at touch start.
		screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply ();
		byte[] dataToSave = screenTexture.EncodeToPNG();
		// The name is the local time down to the second, so two captures within the same second
		// write to one file.
		var destination = Path.Combine(Application.persistentDataPath,System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes(destination, dataToSave);
		if(!Application.isEditor){
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://"+ destination);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
			
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			// The chooser wraps the intent so the user picks the receiving app, under the given
			// title.
			AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>  ("createChooser",intentObject,"SHARE DAN DAPATKAN BONUS TIKET");
			currentActivity.Call ("startActivity", jChooser);
		}
		
		isProcessing = false;
		this.GetComponent<GUITexture>().enabled = true;
	}
	void goShare(){
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file:///sdcard/expl.jpg");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
		
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		currentActivity.Call ("startActivity", intentObject);
	}
}
