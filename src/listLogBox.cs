/*
 * Fills in one row of the challenge history list from fields set on it before StartBox is called,
 * then sends a tap on the row to the shared historyManager. StartBox first sorts the row by its
 * server status: a pending challenge ("Waiting"), a lapsed one ("Expired"), or a finished duel
 * whose scores become "Menang", "Kalah" or "Seri" as seen by the local user. The read flag then
 * decides whether the outcome stays hidden behind the mask with a "?" or is shown with its sprite
 * and points. Go opens either the result view or the response view and lowers the matching unread
 * counter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using CodeStage.AntiCheat.ObscuredTypes;

public class listLogBox : MonoBehaviour
{
	public Text statusText;
	public Text lawanText;
	public Text poinText;
	public Image game;

	public string senderId;
	public string recipientId;
	public string status;
	public string lawan;
	public string lawanKode;
	public string read;

	public int id;
	public int gameNum;
	public int senderScore;
	public int recipientScore;

	public historyManager based;

	public GameObject mask;

	public GameObject expired;

	/// <summary>
	/// Indexed 0 win, 1 lose, 2 draw, 3 waiting, 4 hidden or expired; StartBox reads up to index 4,
	/// so all five entries are needed.
	/// </summary>
	public Sprite[] result = new Sprite[5];

	public void StartBox()
	{
		if(status == "Waiting"){
			if(senderId == emailManager.mUserID){
				if(read == "0" && mask != null){
					poinText.text = "?";
					mask.SetActive(true);
					GetComponent<Image>().sprite = result[4];
				}else if(read != "0" && mask != null){
					statusText.text = "MENUNGGU";
					poinText.text = "-";
					mask.SetActive(false);
					GetComponent<Image>().sprite = result[3];
				}
			}else{
				statusText.text = "Loe DITANTANG";
			}
		}else if(status == "Expired"){
			if(read == "0" && mask != null){
				poinText.text = "?";
				mask.SetActive(true);
				GetComponent<Image>().sprite = result[4];
			}else if(read != "0" && mask != null){
				statusText.text = "Tantangan EXPIRED";
				poinText.text = "0";
				expired.SetActive(true);
				mask.SetActive(false);
				GetComponent<Image>().sprite = result[4];
			}
		}else{
			// A finished duel overwrites status with the outcome for the local user, and the
			// comparison is mirrored for the recipient: sender 3 against recipient 7 reads "Kalah"
			// for the sender and "Menang" for the recipient.
			if(senderId == emailManager.mUserID){
				if(senderScore > recipientScore){
					status = "Menang";
				}else if(senderScore < recipientScore){
					status = "Kalah";
				}else if(senderScore == recipientScore){
					status = "Seri";
				}
			}else{
				if(senderScore < recipientScore){
					status = "Menang";
				}else if(senderScore > recipientScore){
					status = "Kalah";
				}else if(senderScore == recipientScore){
					status = "Seri";
				}
			}

			if(read == "0" && mask != null){
				mask.SetActive(true);
			}else if(read != "0" && mask != null){
				mask.SetActive(false);
			}
		}

		// An unread outcome keeps the hidden sprite and "?", so the result shows only once read is
		// no longer "0"; read rows show 5, 1 or 3 points.
		if(status == "Menang"){
			if(read == "0"){
				GetComponent<Image>().sprite = result[4];
				poinText.text = "?";
			}else{
				GetComponent<Image>().sprite = result[0];
				poinText.text = "5";
				if(recipientId == "400360"){ // Mr. Rensaren
					poinText.text = "10";
				}
				statusText.text = "Horee MENANG";
			}
			
		}else if(status == "Kalah"){
			if(read == "0"){
				GetComponent<Image>().sprite = result[4];
				poinText.text = "?";
			}else{
				GetComponent<Image>().sprite = result[1];
				poinText.text = "1";
				statusText.text = "Yahh KALAH";
			}
			
		}else if(status == "Seri"){
			if(read == "0")
			{
				GetComponent<Image>().sprite = result[4];
				poinText.text = "?";
			}else{
				GetComponent<Image>().sprite = result[2];
				poinText.text = "3";
				statusText.text = "Hmm SERI";
			}
			
		}
		if(game.sprite != null){
			// gameNum is 1-based, so game 1 uses logo[0].
			game.sprite = based.logo[gameNum-1];
		}
		lawanText.text = lawan;
	}

	public void Go()
	{
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		if(read == "0" && mask != null)
		{
			mask.SetActive(false);
		}
		// The sender always gets the result view; a recipient gets the response view only while
		// the challenge is waiting. Each branch lowers its counter but never below zero.
		if(senderId == emailManager.mUserID){
			based.OpenResult(id);
			if(based.hasilCount > 0)
			{
				based.hasilCount -= 1;
			}
		}else if(status == "Waiting"){
			based.OpenRespon(id);
			if(based.tantanganCount > 0){
				based.tantanganCount -= 1;
			}
		}else{
			based.OpenResult(id);
			if(based.hasilCount > 0)
			{
				based.hasilCount -= 1;
			}
		}
	}
}
