/*
 * A winner button. setParameter stores the logo URL, image URL, name and description and downloads
 * the logo into the child named Image. OnEnable reloads the logo only when a URL is set and that
 * child's texture is still empty. A click plays the button sound, shows the manager's detail
 * panel, and hands name, description and image URL to PemenangTepokanDetail.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class pemenangTepokanSingleButton : MonoBehaviour {

	private Texture itemTexture;
	public String imageUrl = String.Empty;
	private String imagesUrl = String.Empty;
	private String itemName = String.Empty;
	private String itemDescription = String.Empty;
	private Sprite itemSprite;

	void OnEnable () 
	{
		// A freshly instantiated button usually has no URL yet, since OnEnable runs before
		// setParameter is called.
		if (imageUrl != String.Empty && imageUrl != null )
		{
			checkImage();
		}
	}

	public void setParameter (String url, String urls, String nama, String deskripsi)
	{	
		imageUrl = url;
		imagesUrl = urls;
		itemName = nama;
		itemDescription = deskripsi;

		StartCoroutine(start_load_image (url));
	}
	
	public void onClick()
	{
		ButtonAudioSound.instance.playSound();
		pemenangTepokanManager.instance.openDetailPemenang(imagesUrl, itemName, itemDescription);
		PemenangTepokanDetail.instance.setDetail(itemName, itemDescription, imagesUrl);
	}

	public void checkImage()
	{
		// Skips the download when a texture is already present, so re-enabling a loaded button
		// costs no request.
		if(transform.FindChild("Image").GetComponent<RawImage>().texture != null ) 
		{
			return;
		}
		else
		{
			StartCoroutine(start_load_image (imageUrl));
		}
	}

	IEnumerator start_load_image (String url)
	{
		WWW mywww = new WWW(url);
		yield return mywww;
		print("image urlnya : " + url);
		itemTexture = mywww.texture;
		transform.FindChild("Image").GetComponent<RawImage>().texture = itemTexture;
	}
}
