/*
 * Each time it is enabled, fetches the global video limit and then this user's view count, one
 * after the other, and shows them as "views/limit". The panel and penghalang are hidden when the
 * limit is 0 or unreadable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class videoLimitText : MonoBehaviour {
	int myView;
	int limitView;
	public Text myText;
	public GameObject myPanel;
	public GameObject penghalang;

	void OnEnable () {
		StartCoroutine(getLimit());
	}


	IEnumerator getLimit()
	{
		Debug.Log("try get limit");
		string myUrl = mGameManager.server + "get_vid_limit.php";	
	
		WWW myWWW = new WWW (myUrl);
		yield return myWWW;
		
		string responseString=myWWW.text.ToString();
		try
		{
			// Any non-integer reply, including empty text or an error page, becomes 0, which hides
			// the panel below.
			limitView=int.Parse(responseString);
		}
		catch
		{
			limitView=0;
		}
		getView();
	}

	void getView(){
		StartCoroutine(getMyView());
	}

	IEnumerator getMyView()
	{
		Debug.Log("try get view");
		string myUrl = mGameManager.server + "get_user_vid.php";
		
		WWWForm form = new WWWForm();
		form.AddField("email",emailManager.mEmail);
		
		WWW myWWW = new WWW (myUrl,form);
		yield return myWWW;
		
		string responseString=myWWW.text.ToString();
		
		try
		{
			// A count that cannot be read shows as 0, so the label reads, for example, "0/5".
			myView=int.Parse(responseString);
		}
		catch
		{
			myView=0;
		}
		
		myText.text=string.Empty+myView+"/"+limitView;
		// Only a positive limit shows the panel, and penghalang is left as it was in that case.
		if(limitView>0)
		{
			myPanel.SetActive(true);
		}
		else
		{
			penghalang.SetActive(false);
			myPanel.SetActive(false);
		}
	}
	
}
