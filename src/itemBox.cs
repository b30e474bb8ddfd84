/*
 * Holds one prize box's target and the player's count, and on a tap fills clawManager's detail
 * popup with how many balls are still needed.
 */
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class itemBox : MonoBehaviour {

	public string item_id = string.Empty;
	public int userCount = 0;
	public int maxCount = 5;
	public int selisih = -1;

	public Texture mTexture;
	public RawImage rawImage;
	public string itemName;
	public string item_name;

	public void setTexture(){
		rawImage.texture = mTexture;
	}

	public void set_selisih(int user_count){
		userCount = user_count;
		// selisih is the number of balls still needed, so maxCount 5 with a count of 3 gives 2; -1
		// means no count has arrived yet.
		selisih = maxCount - userCount;
	}

	public void klik(){
		// Any negative value, including the unset -1, is shown as the full maxCount.
		if (selisih < 0) {
			selisih = maxCount;
		}

		clawManager.instance.itemKlikDetail_name_text.text = "" + itemName;
		clawManager.instance.itemKlikDetail_text.text = "Kumpulin " + selisih + " bola lagi untuk dapetin item ini";
		if(selisih == 0){
			clawManager.instance.itemKlikDetail_text.text = "Bola untuk hadiah ini sudah lengkap!";
		}
		if (mTexture) {
			clawManager.instance.itemKlikDetail_raw_image.texture = mTexture;
		}

		clawManager.instance.openPanelItemKlik ();
	}
}
