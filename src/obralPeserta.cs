/*
 * Shows one raffle participant row. Start fills the name, the purchase count with an x suffix and
 * the date, then asks the server for the user's photo URL by id. A reply of exactly "default"
 * shows defaultImage; any other reply has its backslashes stripped and is downloaded as the
 * texture.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class obralPeserta : MonoBehaviour {

	public string name;
	public string id;
	public string total;
	public string date;

	public Text myName;
	public Text myTotal;
	public Text myDate;

	public RawImage image;
	public Texture defaultImage;

	void Start ()
	{
		myName.text = name;
		// A total of "3" displays as "3x".
		myTotal.text = total + "x";
		myDate.text = date;

		StartCoroutine(GetImageURL());
	}

	IEnumerator GetImageURL ()
	{
		WWW www = new WWW(RootManager.instance.mUrl2 + "get_photo.php?user_id=" + id);
		
		yield return www;
		
		if ( www.text != "default" )
		{
			string url = www.text.Replace("\\",string.Empty);
			
			StartCoroutine(GetImage(url));
		}
		else
		{
			image.texture = defaultImage;
		}
	}
	
	IEnumerator GetImage (string url)
	{
		WWW www = new WWW(url);
		
		yield return www;
		
		image.texture = www.texture;
	}
}
