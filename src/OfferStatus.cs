/*
 * SetOfferStatus empties the list by destroying each child of content. Destroy takes effect at the
 * end of the frame, so childCount stays stable during the loop.
 */
using UnityEngine;

public class OfferStatus : MonoBehaviour {

	public static OfferStatus instance;

	public GameObject boxPrefab;
	public GameObject content;

	void Awake () {
		instance = this;
	}

	public void SetOfferStatus(){

		for(int i=0;i<content.transform.childCount;i++)
		{
			Destroy(content.transform.GetChild(i).gameObject);
		}	
	}
}
