/*
 * Singleton for the player character: SetPlayer shows the figure and icons for the current game,
 * and ChangeHead swaps the head sprite for an expression, then restores the default after half a
 * second. The game controller's game value (1 to 3) and playGame (0 or 1) pick one of three
 * playerGame arrays and one of six head sprite sets, two per game. Each head set holds the
 * "biasa", "seneng" and "sakit" sprites at indices 0, 1 and 2, drawn on the SpriteRenderer of the
 * child named "Kepala". Item collisions reach ChangeHead through the static instance.
 */
using UnityEngine;
using System.Collections;

public class QuadeRel_PlayerController : MonoBehaviour {

	/// <summary>
	/// Set in Awake so other components can reach this player through the class.
	/// </summary>
	public static QuadeRel_PlayerController instance;

	public GameObject smokeKanan;
	public GameObject smokeKiri;
	/// <summary>
	/// Index into each two-element figure array; 0 selects head sets 1, 3 or 5 and 1 selects 2, 4
	/// or 6, depending on game.
	/// </summary>
	public int playGame;
	public GameObject[] playerGame1 = new GameObject[2];
	public GameObject[] playerGame2 = new GameObject[2];
	public GameObject[] playerGame3 = new GameObject[2];
	/// <summary>
	/// Icon pairs per game; SetPlayer shows index 1 for both players and index 0 only for player 0.
	/// </summary>
	public GameObject[] playerIcon1 = new GameObject[2];
	public GameObject[] playerIcon2 = new GameObject[2];
	public GameObject[] playerIcon3 = new GameObject[2];
	public Sprite[] spriteHeadChar1 = new Sprite[3];
	public Sprite[] spriteHeadChar2 = new Sprite[3];
	public Sprite[] spriteHeadChar3 = new Sprite[3];
	public Sprite[] spriteHeadChar4 = new Sprite[3];
	public Sprite[] spriteHeadChar5 = new Sprite[3];
	public Sprite[] spriteHeadChar6 = new Sprite[3];

	void Awake(){
		instance = this;
	}

	void Start(){
		smokeKanan.SetActive (false);
		smokeKiri.SetActive (false);
	}

	/// <summary>
	/// Hides every figure and icon for all three games, spawns effectBerubah one unit above this
	/// object, then shows only the current game's figure with its default head.
	/// </summary>
	public void SetPlayer(){
		for (int i = 0; i < 2; i++) {
			playerGame1 [i].SetActive (false);
			playerGame2 [i].SetActive (false);
			playerGame3 [i].SetActive (false);
			playerIcon1 [i].SetActive (false);
			playerIcon2 [i].SetActive (false);
			playerIcon3 [i].SetActive (false);
		}
		// Spawned even when game is outside 1 to 3, in which case nothing is shown afterwards.
		Instantiate (QuadeRel_GameController.instance.effectBerubah,new Vector3 (transform.position.x,transform.position.y+1,0),Quaternion.identity);
		if (QuadeRel_GameController.instance.game == 1) {
			if (playGame == 0) {
				playerGame1 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar1 [0];
				playerIcon1 [0].SetActive (true);
				playerIcon1 [1].SetActive (true);
			} else {
				playerGame1 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar2 [0];
				playerIcon1 [1].SetActive (true);
			}
			playerGame1[playGame].SetActive(true);
		}
		if(QuadeRel_GameController.instance.game == 2){
			if (playGame == 0) {
				playerGame2 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar3 [0];
				playerIcon2 [0].SetActive (true);
				playerIcon2 [1].SetActive (true);
			} else {
				playerGame2 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar4 [0];
				playerIcon2 [1].SetActive (true);
			}
			playerGame2[playGame].SetActive(true);
		}
		if(QuadeRel_GameController.instance.game == 3){
			if (playGame == 0) {
				playerGame3 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar5 [0];
				playerIcon3 [0].SetActive (true);
				playerIcon3 [1].SetActive (true);
			} else {
				playerGame3 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar6 [0];
				playerIcon3 [1].SetActive (true);
			}
			playerGame3[playGame].SetActive(true);
		}
	}

	/// <summary>
	/// Unknown expressions leave the sprite as is but still schedule ResetHead; a game value
	/// outside 1 to 3 changes nothing, for example game 2, playGame 1 and "sakit" sets
	/// spriteHeadChar4[2].
	/// </summary>
	public void ChangeHead(string ekspresi){
		if (QuadeRel_GameController.instance.game == 1) {
			if (playGame == 0) {
				if (ekspresi == "biasa") {
					playerGame1 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar1 [0];
				} else if (ekspresi == "seneng") {
					playerGame1 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar1 [1];
				} else if (ekspresi == "sakit") {
					playerGame1 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar1 [2];
				}
			} else {
				if (ekspresi == "biasa") {
					playerGame1 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar2 [0];
				} else if (ekspresi == "seneng") {
					playerGame1 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar2 [1];
				} else if (ekspresi == "sakit") {
					playerGame1 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar2 [2];
				}
			}
		}
		if(QuadeRel_GameController.instance.game == 2){
			if (playGame == 0) {
				if (ekspresi == "biasa") {
					playerGame2 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar3 [0];
				} else if (ekspresi == "seneng") {
					playerGame2 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar3 [1];
				} else if (ekspresi == "sakit") {
					playerGame2 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar3 [2];
				}
			} else {
				if (ekspresi == "biasa") {
					playerGame2 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar4 [0];
				} else if (ekspresi == "seneng") {
					playerGame2 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar4 [1];
				} else if (ekspresi == "sakit") {
					playerGame2 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar4 [2];
				}
			}
		}
		if(QuadeRel_GameController.instance.game == 3){
			if (playGame == 0) {
				if (ekspresi == "biasa") {
					playerGame3 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar5 [0];
				} else if (ekspresi == "seneng") {
					playerGame3 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar5 [1];
				} else if (ekspresi == "sakit") {
					playerGame3 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar5 [2];
				}
			} else {
				if (ekspresi == "biasa") {
					playerGame3 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar6 [0];
				} else if (ekspresi == "seneng") {
					playerGame3 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar6 [1];
				} else if (ekspresi == "sakit") {
					playerGame3 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar6 [2];
				}
			}
		}
		// Started by name and never stopped, so repeated calls stack timers: with calls at 0 s and
		// 0.4 s, the first timer restores the default head 0.1 s after the second change.
		StartCoroutine ("ResetHead");
	}

	/// <summary>
	/// Waits 0.5 seconds, then puts back sprite 0 of the head set chosen by game and playGame, as
	/// SetPlayer does.
	/// </summary>
	IEnumerator ResetHead(){
		yield return new WaitForSeconds (0.5f);
		if (QuadeRel_GameController.instance.game == 1) {
			if (playGame == 0) {
				playerGame1 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar1 [0];
			} else {
				playerGame1 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar2 [0];
			}
		}
		if(QuadeRel_GameController.instance.game == 2){
			if (playGame == 0) {
				playerGame2 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar3 [0];
			} else {
				playerGame2 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar4 [0];
			}
		}
		if(QuadeRel_GameController.instance.game == 3){
			if (playGame == 0) {
				playerGame3 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar5 [0];
			} else {
				playerGame3 [playGame].transform.FindChild ("Kepala").GetComponent<SpriteRenderer> ().sprite = spriteHeadChar6 [0];
			}
		}
	}
}
