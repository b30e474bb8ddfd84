/*
 * Runs a falling-item catch minigame. Nothing happens in Update until one of Game1, Game2 or Game3
 * sets game and play. From then on, Update alternates between a normal phase, where Spawn drops
 * batches of pooled items into the posX lanes and UpSpeed raises difficulty, and a special phase,
 * where SpawnSpecial drops rows of items. Update also moves the player toward a held mouse. Hit
 * ends a round at zero nyawa, and WaitGameover either restarts the current mode or hands off to
 * checkGameOver, the shop and LoadGameOver. LoadGameOver carries score and timer across scenes
 * through mGameManager.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class QuadeRel_GameController : MonoBehaviour {

	public static QuadeRel_GameController instance;
	/// <summary>
	/// Zero means no mode has been chosen yet. Values 1 to 3 are set by Game1 to Game3, each of
	/// which activates gameBG at index game minus one.
	/// </summary>
	public int game;
	public GameObject[] gameBG = new GameObject[0];
	public Transform player;
	public RectTransform mrceban;
	private float playerSpeed;
	/// <summary>
	/// Lane x positions for dropped items; SpawnSpecial reads indices 0 to 4, so it needs at least
	/// five entries.
	/// </summary>
	public float[] posX = new float[0];
	public bool play;
	private bool gameOver;
	public bool special;
	public GameObject chooseScreen;
	public GameObject effectHit;
	public GameObject effectPoint;
	public GameObject effectBerubah;
	public GameObject shop;
	public GameObject guideBox;
	public GameObject[] items = new GameObject[0];
	public Text scoreText;
	public int score;

	public int nyawa = 1;
	/// <summary>
	/// Seconds accumulated toward the next drop. Start sets it to -3 with spawnTime 0.7, so the
	/// first batch comes 3.7 s after play begins.
	/// </summary>
	private float spawnWait;
	private float spawnTime;
	private float specialTime;
	public bool spawnSpecial;
	/// <summary>
	/// Exclusive upper bound for Random.Range in Spawn, so a batch holds 1 to spawnCount items.
	/// </summary>
	private int spawnCount = 2;
	/// <summary>
	/// Each item in a batch has a 1 in foodSpawn chance of becoming the batch's single Point item.
	/// </summary>
	private int foodSpawn = 2;

	private float prevPosX;

	/// <summary>
	/// 1 moves mrceban toward x = 60, 0 toward x = -60.
	/// </summary>
	private int mrcebanMove = 1;
	private float mrcebanWait;
	public float speedItem = 1.5f;

	public bool star;
	public float starWait;
	/// <summary>
	/// Number of Spawn batches since the last game over; UpSpeed picks its difficulty tier from it.
	/// </summary>
	public int countToUpSpeed = 0;

	/// <summary>
	/// Stays true until the first batch spawns, so Game1 to Game3 show the guide box only before
	/// that.
	/// </summary>
	private bool guide = true;

	private bool helper;

	/// <summary>
	/// Restored from tempTimerCount in Start and written back to mGameManager in LoadGameOver.
	/// </summary>
	private float mTimer;

	public GameObject rebornPanel;
	private bool reborn;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
		guideBox.SetActive (false);
		spawnTime = 0.7f;
		// The negative start adds a 3 second delay before the first batch; see spawnWait.
		spawnWait = -3f;
		playerSpeed = 6.0f;
		mGameManager.gameNumber = 9;
		// Resumes the score that LoadGameOver stored on a replay-bonus reload; it stores 0
		// otherwise.
		score = mGameManager.instance.tempScore;
		scoreText.text = "" + score;

		// On a topiSakti run that is not a replay-bonus reload, the reborn panel shows for one
		// second, after which WaitReborn hides it.
		if (mGameManager.topiSakti == true) {
			if (mGameManager.replayBonus == false) {
				reborn = true;
				rebornPanel.SetActive (true);
				rebornPanel.GetComponent<Animation> ().Play ();
				StartCoroutine ("WaitReborn");
			} else {
				reborn = false;
			}
		}

		mTimer = mGameManager.instance.tempTimerCount;
	}

	IEnumerator WaitReborn()
	{
		yield return new WaitForSeconds (1);
		rebornPanel.SetActive (false);
		reborn = false;
	}

	// Update is called once per frame
	void Update () {
		// Both checks gate all spawning and input: game is 0 before a mode is chosen, and play is
		// false during WaitGameover.
		if (game == 0) {
			return;
		}
		if (play == false) {
			return;
		}

		if (special == false) {
			spawnWait += Time.deltaTime;
			// After the first batch UpSpeed sets spawnTime to 0.6, so later batches start every
			// 0.6 s.
			if (spawnWait >= spawnTime) {
				spawnWait = 0f;
				if (guide) {
					guide = false;
					guideBox.GetComponent<Animation> ().Play ("QuadeRel_GuideBox2");
				}
				// Spawn waits 0.1 s per item, so a batch of 7 takes at least 0.7 s and can still
				// be running when the next one starts.
				StartCoroutine (Spawn ());
			}
			if (star == false) {
				starWait += Time.deltaTime;
			}
		} else {
			//Kalo Lagi soal Special spawn Food juga berhenti
			StopCoroutine("Spawn");
			
			//Kalo Special Only berlangsung 8 detik
			specialTime += Time.deltaTime;
			//Kalo Special Only telah berlangsung 5 detik spawn Makanan berhenti
			if (specialTime >= 5f) {
				// After this no more rows drop, but the phase continues until 8 s.
				spawnSpecial = false;
			}
			//Kalo Special Only telah berlangsung selama 8 detik Special Only berhenti.
			if (specialTime >= 8f) {
				specialTime = 0f;
				special = false;
			}
			spawnWait += Time.deltaTime;
			//Kalo Spesial time sudah lebih dari setengah detik dan Special Spawn masih true Item Special di-Spawn
			if (spawnWait >= 0.5f && spawnSpecial) {
				spawnWait = 0f;
				StartCoroutine(SpawnSpecial());
			}
		}

		//Logika Pergerakan Mr. Rensaren
		if (game == 1) {
			// After a 5 s pause, mrceban steps 10 units per frame toward its target. Going from
			// -60 to 60 takes 12 frames, and on the next frame the pause resets and the direction
			// flips.
			mrcebanWait += Time.deltaTime;
			if (mrcebanWait >= 5f) {
				if (mrcebanMove == 1) {
					if(mrceban.anchoredPosition.x < 60f){
						mrceban.anchoredPosition = Vector2.MoveTowards(mrceban.anchoredPosition,new Vector2(60,mrceban.anchoredPosition.y),10f);
					} else {
						mrcebanWait = 0f;
						mrcebanMove = 0;
					}
				} else {
					if(mrceban.anchoredPosition.x > -60f){
						mrceban.anchoredPosition = Vector2.MoveTowards(mrceban.anchoredPosition,new Vector2(-60,mrceban.anchoredPosition.y),10f);
					} else {
						mrcebanWait = 0f;
						mrcebanMove = 1;
					}
				}
			}
		}//End of Logika Pergerakan Mr. Rensaren

		// Speed grows by 0.5 on every held frame. At 60 fps, one second of holding takes it from 6
		// to about 36.
		if (Input.GetMouseButton (0)) {
			//mouse stay -> speed up
			playerSpeed += 0.5f;

			//mouse didown di player -> back to original speed
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// The player moves only when the ray hits no collider. A hit on the player's
			// BoxCollider resets the speed, and a hit on anything else leaves the player still.
			if(Physics.Raycast(ray, out hit))
			{
				if (hit.collider == player.GetComponent<BoxCollider>())
				{
					print("on player");
					playerSpeed = 6.0f;
				}
			} 

			//mouse outside the player -> let's move!
			else
			{
				Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				print ("mouse position: " + mousePos.x);

				// The player moves toward the mouse's world x at playerSpeed units per second,
				// with smoke shown on the trailing side.
				if (mousePos.x >= player.position.x) {

					QuadeRel_PlayerController.instance.smokeKiri.SetActive (true);
					QuadeRel_PlayerController.instance.smokeKanan.SetActive (false);

					player.position += new Vector3(Time.deltaTime * playerSpeed, 0, 0);
				} else {

					QuadeRel_PlayerController.instance.smokeKanan.SetActive (true);
					QuadeRel_PlayerController.instance.smokeKiri.SetActive (false);

					player.position -= new Vector3(Time.deltaTime * playerSpeed, 0, 0);
				}
			}
		}

		if (Input.GetMouseButtonUp (0)) {
			playerSpeed = 6.0f;

			QuadeRel_PlayerController.instance.smokeKanan.SetActive (false);
			QuadeRel_PlayerController.instance.smokeKiri.SetActive (false);
		}
		
		scoreText.text = "" + score;
	}

	IEnumerator Spawn()
	{
		UpSpeed();
		yield return new WaitForEndOfFrame();
		// For example, with spawnCount 2, spawn is 0 or 1, so the loop drops 1 or 2 items.
		int spawn = Random.Range (0, spawnCount);
		// Holds the lanes already used in this batch, so that no two items in one batch share a
		// lane.
		float[] posXarray = Enumerable.Repeat (-1f, posX.Length).ToArray ();
		for (int j = 0; j <= spawn && j < posXarray.Length; j++) {
			var food = false;
			
			int index = Random.Range(0, posX.Length);
			
			// Draws again until it finds an unused lane, yielding one frame per retry.
			while (posXarray.Contains(posX[index])) {
				index = Random.Range(0, posX.Length);
				yield return 0;
			}
			
			var x = posX[index];
			posXarray [j] = x;
			prevPosX = x;
			
			// Reuses the first pooled item that is not falling. If all are falling, this lane gets
			// nothing.
			for (int i = 0; i < items.Length; i++) {
				if (items[i].GetComponent<QuadeRel_ItemController>().falling == false) {
					items[i].transform.position = new Vector3(x, 6f, 0f);
					items[i].GetComponent<QuadeRel_ItemController>().type = "";
					items[i].GetComponent<QuadeRel_ItemController>().speed = speedItem;
					// With foodSpawn 2 and two items, there is a 1/4 chance that neither becomes
					// Point.
					if (food == false && Random.Range (0, foodSpawn) == 0) {
						food = true;
						items[i].GetComponent<QuadeRel_ItemController>().type = "Point";
					}
					// Set last: falling marks the item as in use for the next search.
					items[i].GetComponent<QuadeRel_ItemController>().falling = true;
					break;
				}
			}
			yield return new WaitForSeconds (0.1f);
		}
	}

	IEnumerator SpawnSpecial()
	{
		// These resets lower speedItem to 1.5 until the next Spawn call, when UpSpeed reapplies
		// its tier from countToUpSpeed 10 upward.
		spawnTime = 0.7f;
		speedItem = 1.5f;
		
		yield return new WaitForEndOfFrame();
		// Drops one item in each of the first five lanes. type is not assigned, so each item keeps
		// its previous type.
		for (int i = 0; i < 5; i++) {
			float x = posX[i];
			
			for (int j = 0; j < items.Length; j++) {
				if (items[j].GetComponent<QuadeRel_ItemController>().falling == false) {
					items[j].transform.position = new Vector3(x, 6f, 0f);
					items[j].GetComponent<QuadeRel_ItemController>().speed = speedItem;
					items[j].GetComponent<QuadeRel_ItemController>().falling = true;
					break;
				}
			}
		}
	}

	public void UpSpeed(){
		countToUpSpeed += 1;
		spawnTime = 0.6f;

		// The ranges do not overlap, so at most one tier applies per call. For example, the 10th
		// call gives speedItem 3.5 and batches of 1 to 3. Calls 1 to 9 leave the starting values.
		if (countToUpSpeed >= 10 && countToUpSpeed < 30) {
			speedItem = 3.5f;
			foodSpawn = 3;
			spawnCount = 3;
		} if (countToUpSpeed >= 30 && countToUpSpeed < 60) {
			speedItem = 3.7f;
			foodSpawn = 4;
			spawnCount = 4;
		} if (countToUpSpeed >= 60 && countToUpSpeed < 80) {
			foodSpawn = 5;
			spawnCount = 5;
		} if (countToUpSpeed >= 80 && countToUpSpeed < 100) {
			speedItem = 4f;
			foodSpawn = 6;
			spawnCount = 6;
		} if (countToUpSpeed > 100) {
			foodSpawn = 7;
			spawnCount = 7;
		}
	}

	public void Hit()
	{
		// nyawa starts at 1, so the first hit ends the round.
		nyawa -= 1;
		QuadeRel_SoundController.instance.PlaySound(QuadeRel_SoundController.instance.hit);

		if (nyawa == 0) {
			print("Gameover");

			// Returns every pooled item to idle above the screen, so no item is still falling
			// during the pause.
			foreach(GameObject i in items) {
				i.GetComponent<QuadeRel_ItemController>().falling = false;
				i.GetComponent<QuadeRel_ItemController>().type = "";
				i.transform.position = new Vector3(0f, 6f, 0f);
			}

			StartCoroutine("WaitGameover");
		}
	}

	IEnumerator WaitGameover() {
		// play false stops Update at once, so nothing spawns and no input is read during the
		// one-second pause.
		play = false;
		countToUpSpeed = 0;
		spawnTime = 0.7f;
		speedItem = 1.5f;
		foodSpawn = 2;
		yield return new WaitForSeconds(1.0f);
		// When playGame is 0, it is set to 1 and the same mode restarts with spawn timers and
		// nyawa reset. Otherwise the run ends through checkGameOver.
		if (QuadeRel_PlayerController.instance.playGame == 0) {
			QuadeRel_PlayerController.instance.playGame = 1;
			spawnWait = 0f;
			starWait = 0f;
			nyawa = 1;
			
			if (game == 1) {
				Game1();
			} else if (game == 2) {
				Game2();
			} else if (game == 3) {
				Game3();
			}
		} else {
			checkGameOver();
		}
	}

	public void checkGameOver()
	{
		// topiSakti runs end straight away. Otherwise the timer stops and the shop opens, and
		// CloseShop later calls GameOver.
		if (mGameManager.topiSakti == true) {
			GameOver ();
		} else {
			gameOver = true;
			gameTimer.instance.canUpdate = false;
			shop.SetActive (true);
		}
	}

	public void CloseShop(){
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		} 
		shop.SetActive(false);
		GameOver();
	}

	public void GameOver()
	{
		gameOver = true;
		StartCoroutine (LoadGameOver());
	}

	IEnumerator LoadGameOver ()
	{
		gameTimer.instance.canUpdate = false;
		yield return new WaitForSeconds (1);

		// A replay-bonus run reloads this scene with score and timer carried over. Because
		// replayBonus is cleared first, Start then treats the reload as a normal run.
		if (mGameManager.replayBonus == true) {
			mGameManager.instance.tempScore = score;
			mGameManager.instance.tempTimerCount = (int)mTimer;
			gameTimer.instance.replayTime ();
			mGameManager.replayBonus = false;
			SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
		} else {
			// reset temp dan masukkin ke besi
			mGameManager.instance.tempScore = 0;
			// Clears the carry-over fields and publishes the final score and timer before loading
			// the game-over scene.
			mGameManager.instance.tempTimerCount = 0;
			mGameManager.instance.tempTimeSec = 0;
			mGameManager.timerCount = (int)mTimer;
			mGameManager.finalScore = score;

			SceneManager.LoadScene("gameover");
		}
	}

	public void Game1()
	{
		// Game1, Game2 and Game3 share this sequence and differ only in game, background index and
		// guide texts.
		QuadeRel_SoundController.instance.PlaySound(QuadeRel_SoundController.instance.point);
		game = 1;
		gameBG[0].SetActive(true);
		foreach(GameObject i in items) {
			i.GetComponent<QuadeRel_ItemController>().SetChild();
		}
		QuadeRel_PlayerController.instance.SetPlayer();
		chooseScreen.SetActive(false);

		if (guide) {
			guideBox.SetActive (true);
			guideBox.transform.FindChild ("Text").GetComponent<Text> ().text = "Kumpulin makanan lezat!";
			guideBox.transform.FindChild ("Text2").GetComponent<Text> ().text = "Hindari benda selain makanan!";
			guideBox.GetComponent<Animation> ().Play ();
		}

		play = true;
		gameTimer.instance.startTimerCount ();
	}

	public void Game2()
	{
		QuadeRel_SoundController.instance.PlaySound(QuadeRel_SoundController.instance.point);
		game = 2;
		gameBG[1].SetActive(true);
		foreach(GameObject i in items) {
			i.GetComponent<QuadeRel_ItemController>().SetChild();
		}
		QuadeRel_PlayerController.instance.SetPlayer();
		chooseScreen.SetActive(false);

		if (guide) {
			guideBox.SetActive (true);
			guideBox.transform.FindChild ("Text").GetComponent<Text> ().text = "Kumpulin makanan bergizi!";
			guideBox.transform.FindChild ("Text2").GetComponent<Text> ().text = "Hindari makanan berlemak!";
			guideBox.GetComponent<Animation> ().Play ();
		}

		play = true;
		gameTimer.instance.startTimerCount ();
	}

	public void Game3()
	{
		QuadeRel_SoundController.instance.PlaySound(QuadeRel_SoundController.instance.point);
		game = 3;
		gameBG[2].SetActive(true);
		foreach(GameObject i in items) {
			i.GetComponent<QuadeRel_ItemController>().SetChild();
		}
		QuadeRel_PlayerController.instance.SetPlayer();
		chooseScreen.SetActive(false);

		if (guide) {
			guideBox.SetActive (true);
			guideBox.transform.FindChild ("Text").GetComponent<Text> ().text = "Kumpulin foto cewe cantik!";
			guideBox.transform.FindChild ("Text2").GetComponent<Text> ().text = "Hindari foto cowo & binatang!";
			guideBox.GetComponent<Animation> ().Play ();
		}

		play = true;
		gameTimer.instance.startTimerCount ();
	}
}
