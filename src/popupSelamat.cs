/*
 * Shows the reward popup. The name text is the server string as-is, and the picture is chosen by
 * testing the string in a fixed order. Partial matches come first, then exact names, and the first
 * hit wins. An unmatched name hides the picture. Closing reloads the treasure scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class popupSelamat : MonoBehaviour {

	public GameObject item_image;
	public Text item_name;
	/// <summary>
	/// Needs at least 17 textures, ordered to match the branches in setItemImage.
	/// </summary>
	public Texture[] item_texture;

	public void setItemName(string str){
		item_name.text = ""+str;
		setItemImage(str);
	}

	public void setItemImage(string str){
		item_image.SetActive(true);
		// Substring tests: for example "BAJU MERAH" matches the BAJU branch and uses texture 4.
		if(str.Contains("PACAR")){
			item_image.GetComponent<RawImage>().texture = item_texture[0];
		}else if(str.Contains("WAKTU")){
			item_image.GetComponent<RawImage>().texture = item_texture[1];
		}else if(str.Contains("KACAMATA")){
			item_image.GetComponent<RawImage>().texture = item_texture[2];
		}else if(str.Contains("TOPI")){
			item_image.GetComponent<RawImage>().texture = item_texture[3];
		}else if(str.Contains("BAJU")){
			item_image.GetComponent<RawImage>().texture = item_texture[4];
		}else if(str.Contains("TIKET")){
			item_image.GetComponent<RawImage>().texture = item_texture[5];
		}else if(str.Contains("NYAWA")){
			item_image.GetComponent<RawImage>().texture = item_texture[6];
		}else if(str.Contains("TEPOK SAKTI")){
			item_image.GetComponent<RawImage>().texture = item_texture[7];
		}else if(str.Contains("TEPOK KILAT")){
			item_image.GetComponent<RawImage>().texture = item_texture[8];
		}else if(str == "MP3 PLAYER"){
			item_image.GetComponent<RawImage>().texture = item_texture[9];
		}else if(str == "MOUSE REXUS"){
			item_image.GetComponent<RawImage>().texture = item_texture[10];
		}else if(str == "EARPHONE"){
			item_image.GetComponent<RawImage>().texture = item_texture[11];
		}else if(str == "XIAOMI PISTON"){
			item_image.GetComponent<RawImage>().texture = item_texture[12];
		}else if(str == "XIAOMI MI4i"){
			item_image.GetComponent<RawImage>().texture = item_texture[13];
		}else if(str == "POWER BANK"){
			item_image.GetComponent<RawImage>().texture = item_texture[14];
		}else if(str == "VR 3D"){
			item_image.GetComponent<RawImage>().texture = item_texture[15];
		}else if(str == "SMART WATCH"){
			item_image.GetComponent<RawImage>().texture = item_texture[16];
		}else{
			// Unknown names hide the picture rather than showing a stale one.
			item_image.SetActive(false);
		}
	}


	public void closePopup(){
		gameObject.SetActive(false);
		SceneManager.LoadScene("hartascene");
	}
}
