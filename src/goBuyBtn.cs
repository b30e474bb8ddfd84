/*
 * Turns a click on a buy object into a load of beliscene. The GameObject's own name decides which
 * purchase flag is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class goBuyBtn : MonoBehaviour {

	public AudioClip btnClick;


	void OnMouseDown()
	{print ("beli");
		if(!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		// A name other than the two below only shrinks the object; it sets no flag and loads
		// nothing.
		transform.localScale = new Vector3 (0.6f,0.6f,0.6f);
		if(this.gameObject.name== "beli waktu")
		{
			mGameManager.instance.buyNyawa=true;
			SceneManager.LoadScene ("beliscene");
		}			
		else if (this.gameObject.name=="beli kacamata")
		{
			mGameManager.instance.buyKacamata=true;
			SceneManager.LoadScene ("beliscene");
		}
			
		
	}
}
