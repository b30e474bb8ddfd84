/*
 * Drives one falling item and its collisions, sharing score, star, starWait and special with the
 * game controller singleton. SetChild must run before falling is set, since Update reads the child
 * group it stores. While falling, Update picks one grandchild to show (children 0 to 5 when type
 * is "Point" or in special mode, index 6 onward otherwise, the tag becoming type) and plays the
 * effect. It then drops the item with growing speed and restarts its animation after a short
 * random wait. Landing below -6 or any handled collision hides the shown child, clears falling and
 * returns the item to (0, 6, 0).
 */
using UnityEngine;

public class QuadeRel_ItemController : MonoBehaviour {

	public bool falling;
	public float speed;
	public string type = string.Empty;

	private bool changeType;
	private int indexType;
	private bool animate;
	private float animWait;
	private float animTime;
	private Transform child;

	void Start(){
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Enables group number game minus one (game 1 uses child 0) with all its items hidden, and
	/// clears per-drop state; game must be from 1 to the child count.
	/// </summary>
	public void SetChild(){
		changeType = false;
		type = string.Empty;
		indexType = 0;
		animate = false;
		animWait = 0f;
		animTime = 0f;
		transform.GetChild(QuadeRel_GameController.instance.game-1).gameObject.SetActive (true);
		child = transform.GetChild (QuadeRel_GameController.instance.game-1).transform;
		for (int i = 0; i < child.childCount; i++) {
			child.GetChild (i).gameObject.SetActive (false);
		}
	}

	void Update(){
		if (falling) {
			if (!changeType) {
				// type survives from the previous drop and only SetChild clears it, so a "Point"
				// item keeps rolling from children 0 to 5 and keeps that type.
				if (type == "Point") {
					indexType = Random.Range (0,6);
				} else {
					indexType = Random.Range (6,child.childCount);
					type = child.GetChild(indexType).tag;
				}
				if (!QuadeRel_GameController.instance.special) {
					if (type != "Special") {
						child.GetChild (indexType).gameObject.SetActive (true);
					} else {
						// A special stays only when no star is active and starWait exceeds 20;
						// Random.Range(0,5) gives 0 to 4, so 2, 3 or 4 (3 in 5) re-roll among
						// children 6 to childCount-2, leaving out the last child.
						if (!QuadeRel_GameController.instance.star && QuadeRel_GameController.instance.starWait > 20f) {
							int rand = Random.Range (0,5);
							if (rand > 1) {
								indexType = Random.Range (6,child.childCount-1);
								type = child.GetChild(indexType).tag;
								child.GetChild (indexType).gameObject.SetActive (true);
							} else {
								// Marks a star active and zeroes starWait, so this branch keeps no
								// further special until star is cleared on landing or catch.
								QuadeRel_GameController.instance.star = true;
								QuadeRel_GameController.instance.starWait = 0f;
								child.GetChild (indexType).gameObject.SetActive (true);
							}
						} else { 
							indexType = Random.Range (6,child.childCount-1);
							type = child.GetChild(indexType).tag;
							child.GetChild (indexType).gameObject.SetActive (true);
						}
					}
				} else {
					// In special mode, specials and obstacles are swapped for a child from 0 to 5
					// whose tag becomes the type.
					if(type == "Special" || type == "Obstacle"){
						indexType = Random.Range (0,6);
						type = child.GetChild(indexType).tag;
						child.GetChild (indexType).gameObject.SetActive (true);
					} else {
						child.GetChild (indexType).gameObject.SetActive (true);
					}
				}
				transform.FindChild ("Effect").gameObject.SetActive (true);
				transform.FindChild ("Effect").GetComponent<Animation> ().Play ();
				if(type == "Point" || type == "Special"){
					transform.FindChild ("Effect/Obstacle").gameObject.SetActive (false);	
					transform.FindChild ("Effect/Point").gameObject.SetActive (true);	
				}else{
					transform.FindChild ("Effect/Obstacle").gameObject.SetActive (true);	
					transform.FindChild ("Effect/Point").gameObject.SetActive (false);	
				}
				changeType = true;
			}
			if (transform.position.y > -6f) {
				// Speed grows by 2 each second, so an item starting at speed 0 falls at 2 units
				// per second after one second.
				speed += Time.deltaTime * 2f;
				transform.Translate (Vector3.down * Time.deltaTime * speed, Space.World);
			} else {
				child.GetChild (indexType).gameObject.SetActive (false);
				falling = false;
				changeType = false;
				animate = false;
				transform.position = new Vector3 (0f,6f,0f);
				if (type == "Special") {
					QuadeRel_GameController.instance.star = false;
				}
			}
			if (!animate) {
				// The threshold is re-rolled every frame while animWait accumulates, so the
				// animation starts after roughly 0.1 to 0.5 seconds.
				float waitTime = Random.Range (0.1f,0.5f);
				animWait += Time.deltaTime;
				if (animWait >= waitTime) {
					animate = true;
					animWait = 0f;
					child.GetComponent<Animation> ().Stop ();
					if (type != "Special") {
						child.GetComponent<Animation> ().Play ("QuadeRel_Item1");
					} else {
						child.transform.eulerAngles = new Vector3 (0f,0f,0f);
						child.GetComponent<Animation> ().Play ("QuadeRel_Item2");
					}
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D collider){
		// A Hit collider catches any type; points add 1, specials add 10 and switch on special
		// mode, and the item always resets.
		if (collider.tag == "Hit") {
			if (type == "Point") {
				print ("score");
				QuadeRel_PlayerController.instance.ChangeHead ("seneng");
				QuadeRel_SoundController.instance.PlaySound (QuadeRel_SoundController.instance.point);
				QuadeRel_GameController.instance.score++;
				Instantiate (QuadeRel_GameController.instance.effectPoint,collider.transform.position,Quaternion.identity);
			}
			if (type == "Special") {
				print ("special");
				QuadeRel_PlayerController.instance.ChangeHead ("seneng");
				QuadeRel_SoundController.instance.PlaySound (QuadeRel_SoundController.instance.special);
				AudioManager.instance.SFX(AudioManager.instance.sfx_gamestart);
				QuadeRel_GameController.instance.star = false;
				QuadeRel_GameController.instance.score+=10;
				QuadeRel_GameController.instance.special = true;
				QuadeRel_GameController.instance.spawnSpecial = true;
				Instantiate (QuadeRel_GameController.instance.effectPoint,collider.transform.position,Quaternion.identity);
			}
			child.GetChild (indexType).gameObject.SetActive (false);
			falling = false;
			changeType = false;
			animate = false;
			transform.position = new Vector3 (0f,6f,0f);
		}
		// Obstacles only count when touching the Player collider, not the Hit collider.
		if (type =="Obstacle" && collider.tag == "Player") {
			QuadeRel_PlayerController.instance.ChangeHead ("sakit");
			Instantiate (QuadeRel_GameController.instance.effectHit,transform.position,Quaternion.identity);
			child.GetChild (indexType).gameObject.SetActive (false);
			falling = false;
			changeType = false;
			animate = false;
			transform.position = new Vector3 (0f,6f,0f);
			QuadeRel_GameController.instance.Hit ();
		}
	}
}
