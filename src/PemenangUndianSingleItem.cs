/*
 * Shows a remote image in this object's RawImage. setParameter stores the URL and starts a
 * download. On re-enable, the download is retried only if a URL is stored and the RawImage still
 * has no texture.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PemenangUndianSingleItem : MonoBehaviour {
	private Texture itemTexture;
	private string imageUrl = string.Empty;

	void OnEnable () {
		if(imageUrl != string.Empty && imageUrl != null){
			checkImage();
		}
	}
	
	public void setParameter(string url){
		imageUrl = url;
		StartCoroutine(start_load_image(url));
	}

	public void checkImage(){
		if(!gameObject.GetComponent<RawImage>().texture){
			StartCoroutine(start_load_image(imageUrl));
		}
	}

	IEnumerator start_load_image(string url){
		WWW mywww = new WWW(url);		
		
		yield return mywww; 
		
		itemTexture = mywww.texture;	
		gameObject.GetComponent<RawImage>().texture = itemTexture;
		
	}
}
