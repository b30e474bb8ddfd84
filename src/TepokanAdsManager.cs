/*
 * Shows an ad panel filled from HikeManager's third ad set at index num3. It records an impression
 * when the panel opens and a click before closing. loadImage separately sets a texture on an
 * "Image" child from a URL.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TepokanAdsManager : MonoBehaviour {
	public static TepokanAdsManager instance;
	public GameObject adsPanel;

	public Texture image;
	public Text DescriptionText;
	public Text TitleText;

	void Awake()
	{
		instance = this;
	}

	public void openPanel()
	{
		// Content is filled before the panel is shown and the impression is recorded.
		setPanelContent();
		adsPanel.SetActive(true);
		HikeManager.instance.adsImpression3(); 
	}

	public void setPanelContent()
	{
        // num3 must be a valid index into each ad array read below.
        int i = HikeManager.instance.num3;

		string adsIconUrl = HikeManager.instance.adsIconUrl3[i];
        DescriptionText.text = "Klik ok untuk kunjungi dan lanjut tepokan.\n"+HikeManager.instance.adsDescription3[i];
		TitleText.text = HikeManager.instance.adsName3[i];
		adsPanel.transform.FindChild("ImageMask/Image").GetComponent<RawImage>().texture = HikeManager.instance.adsIcon3[i];
	}

	public void clickAds()
	{
		HikeManager.instance.clickAds3();
		closeAdsPanel();
	}

	public void closeAdsPanel()
	{
        BackHomeBtn.isPopupOpen = false;
        adsPanel.SetActive(false);
	}

    public void StartLoadImage(string url)
    {
        print("Image url : " + url);
        StartCoroutine(loadImage(url));
    }

	IEnumerator loadImage(string url){
		WWW myWWW = new WWW(url);
		yield return myWWW;
		
		image = myWWW.texture;
		// The path "Image" differs from the "ImageMask/Image" used in setPanelContent, so this
		// targets a different child.
		adsPanel.transform.FindChild("Image").GetComponent<RawImage>().texture = image;
	}
     
}    
