/*
 * Downloads an image from the given URL into image, keeping the old texture when the download
 * fails.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PemenangDetailSingleImage : MonoBehaviour {

	public RawImage image;

	public void loadImage (string url) {
		StartCoroutine (load (url));
	}

	IEnumerator load (string url) {
		WWW myWWW = new WWW (url);
		yield return myWWW;
		if (myWWW.error == null) {
			image.texture = myWWW.texture;
		}
	}
}
