/*
 * Lists prize winners. getPemenangTepokan shows the loader, destroys existing rows under
 * ListParent and starts a GET of the winner list. Each JSON row yields a name, a description, and
 * logo and image URLs with backslashes removed, and spawnTepokanImage creates a button under
 * ListParent that receives them through setParameter. The loader closes after parsing whether or
 * not the request succeeded, and button clicks come back to openDetailPemenang, which shows the
 * detail panel.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;
using UnityEngine.UI;
using System;

public class pemenangTepokanManager : MonoBehaviour {

	public static pemenangTepokanManager instance;
	public GameObject pemenangTepokanButton;
	private Text itemNameText;
	private Text itemDescriptionText;
	public GameObject ListParent;
	private String[] itemName;
	private String[] imagesUrl;
	private String[] imageUrl;
	private String[] itemDescription;

	public GameObject detailPemenang;

	void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
	
	}

	public void getPemenangTepokan()
	{
		TransactionManager.instance.openLoading();
		// The child count is read before removal. removeList walks down from it so each index
		// stays valid while Destroy waits for frame end.
		int count = ListParent.transform.childCount;

		removeList(count);
		StartCoroutine(get_pemenang_tepokan());
	}

	public void openDetailPemenang(String urls, string nama, string deskripsi)
	{
		detailPemenang.SetActive(true);
	}

	public void closeDetailPemangn()
	{
		detailPemenang.SetActive(false);
	}


	IEnumerator get_pemenang_tepokan()
	{
		string mUrl = RootManager.instance.imageUrl + "pemenang_tepokan/";
		string url = RootManager.instance.mUrl + "get_pemenang_tepokan.php";
		WWW myWWw = new WWW(url);
		yield return myWWw;
		var jumlahPemenang = 1;
		if(myWWw.error == null)
		{
			string result = myWWw.text.ToString();
			var jArray = JSONArray.Parse(result);
			if(jArray != null)
			{
				// Arrays are sized to the reply so index i in each holds the same winner; they are
				// rebuilt on every fetch.
				itemName = new String[jArray.Length];
				itemDescription = new String[jArray.Length];
				imageUrl = new String[jArray.Length];
				imagesUrl = new String[jArray.Length];
				for(int i=0; i < jArray.Length; i++)
				{
					var jObject = JSONObject.Parse(jArray[i].ToString());
					itemName[i] = jObject.GetString("item_name");
					itemDescription[i] = jObject.GetString("pemenang_description");

					imageUrl[i] = jObject.GetString("pemenang_logo");
					imageUrl[i] = imageUrl[i].Replace("\\",string.Empty);

					imagesUrl[i] = jObject.GetString("pemenang_images");
					imagesUrl[i] = imagesUrl[i].Replace("\\",string.Empty);
					// One button is spawned per row during parsing, in reply order.
					spawnTepokanImage (imageUrl[i], imagesUrl[i], itemName[i], itemDescription[i]);
					
				}
			}
			
			
		}
		TransactionManager.instance.closeLoading();
		yield return 0;
	}

	/// <summary>
	/// setParameter is called right after Instantiate, which starts the logo download on the new
	/// button.
	/// </summary>
	public void spawnTepokanImage (string url, string urls, string nama, string deskripsi)
	{
		GameObject newButton;
		newButton = Instantiate(pemenangTepokanButton, Vector3.zero, Quaternion.identity) as GameObject;
		newButton.transform.SetParent(ListParent.transform, false);
		newButton.GetComponent<pemenangTepokanSingleButton>().setParameter(url, urls, nama, deskripsi);
	}

	/// <summary>
	/// Destroys children from index count - 1 down to 0; callers pass the current child count to
	/// clear the whole list.
	/// </summary>
	public void removeList(int count)
	{
		for ( int i = count - 1; i >= 0; i-- )
		{
			if (ListParent.transform.childCount > 0 && ListParent.transform.GetChild(i))
			{
				Destroy(ListParent.transform.GetChild(i).gameObject);
			}
		}
	}
}
