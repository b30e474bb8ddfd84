using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// On start, downloads two banner images into persistent storage, each only when its file is
/// missing, so once a file is saved it is not refreshed. Each coroutine stops on a request error;
/// otherwise it re-encodes the downloaded texture as PNG and writes it.
/// </summary>
public class downloadBanner : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var destination = Path.Combine(Application.persistentDataPath, "myTopBanner.png");
		// A failed download writes nothing, so the next start tries again.
		if(!File.Exists(destination)){
			StartCoroutine(startDownload());
		}


		var destination2 = Path.Combine(Application.persistentDataPath, "myTopBannerKode.png");
		if(!File.Exists(destination2)){
			StartCoroutine(startDownload2());
		}
	}

	IEnumerator startDownload() {
		string myUrl = "http://ralratra.example/uploads/bannertemplate.png";
		WWW myWWW = new WWW(myUrl);
		yield return myWWW;//tunggu sampai proses download selesai
		if (!string.IsNullOrEmpty(myWWW.error))
			yield break;
		// read and write the image as bytes

		byte[] dataToSave = myWWW.texture.EncodeToPNG();
		var destination = Path.Combine(Application.persistentDataPath, "myTopBanner.png");

		// The written bytes come from the decoded texture re-encoded as PNG, not from the raw
		// response body.
		File.WriteAllBytes(destination, dataToSave);
		Debug.Log(Application.persistentDataPath);
	}

	IEnumerator startDownload2() {
		string myUrl2 = "http://ralratra.example/uploads/bannertemplatekode.png";
		WWW myWWW2 = new WWW(myUrl2);
		yield return myWWW2;//tunggu sampai proses download selesai
		if (!string.IsNullOrEmpty(myWWW2.error))
			yield break;
		// read and write the image as bytes
		byte[] dataToSave2 = myWWW2.texture.EncodeToPNG();
		var destination2 = Path.Combine(Application.persistentDataPath, "myTopBannerKode.png");
		
		File.WriteAllBytes(destination2, dataToSave2);
		Debug.Log(Application.persistentDataPath);
	}
}
