/*
 * Runs the player in a jump-and-strike game numbered 4. The first Space or touch starts the run
 * and sets game4Start. Each grounded jump launches straight up and turns on the weapon objects and
 * buletan, and landing turns them off. Enemy triggers reported here add score; every fifth counted
 * hit spawns a raksasa, and its death adds 20. PraGameOver ends the run or opens the shop, and
 * GameOver freezes the player, destroys its children, lets it fall, then LoadGameOver carries
 * values to a replay of this scene or to the gameover scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class player4 : MonoBehaviour {

	public static player4 instance;

	public AudioClip hitSFX;
	public AudioClip jumpSFX;
	public AudioClip gameoverSFX;
	
	private bool firstUpdate;

	public GameObject buletan, buletanHit;
	Animator anim;

	bool goStart;
	bool canJump;
	public GameObject timerManager;
	public GameObject shop;

	public GameObject weaponTop, weaponBot;
	public Transform groundCheck;
	public UnityEngine.UI.Text scoreText;

	ObscuredFloat mTimer;
	ObscuredInt score;

	bool gameOver;
	public int jumpF;

	public GameObject raksasa;
	/// <summary>
	/// Static so spawner4 can wait for the run to start; reset to false in every Start.
	/// </summary>
	public static bool game4Start;
	/// <summary>
	/// Hits toward the next raksasa; held at 6 once past 5, so a single raksasa spawns until
	/// RaksasaDeath resets it.
	/// </summary>
	int raksasaCounter;

	Transform myTrans;
	Rigidbody2D myRig;

	public GameObject touchObj;

	public GameObject rebornPanel;
	bool reborn;

	void Start () {
		
		instance = this;

		raksasaCounter = 0;
		game4Start = false;
		firstUpdate = true;
		canJump = true;
		goStart = false;
		gameOver = false;

		mGameManager.gameNumber = 4;
		
		ObscuredCheatingDetector.StartDetection(onCheaterDetected);

		myRig = GetComponent<Rigidbody2D> ();
		myTrans = transform;
		anim = GetComponent<Animator> ();

		score = (ObscuredInt)mGameManager.instance.tempScore;
		scoreText.text = ""+score;

		mTimer = (ObscuredFloat)(float)mGameManager.instance.tempTimerCount;

		if(mGameManager.topiSakti)
		{
			if(!mGameManager.replayBonus)
			{
				reborn = true;
				rebornPanel.SetActive(true);
				rebornPanel.GetComponent<Animation>().Play();
				StartCoroutine("WaitReborn");
			}
			else
			{
				reborn = false;
			}
		}
	}

	IEnumerator WaitReborn()
	{
		yield return new WaitForSeconds(1f);
		rebornPanel.SetActive(false);
		reborn = false;
	}

	void onCheaterDetected()
	{
		Application.Quit();
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.tag == "enemy")
		{
			buletanHit.SetActive(true);
			tambahScore();
		}
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		// Collisions after the run has ended are ignored.
		if(gameOver)
		{
			return;
		}

		if(cekGrounded())
		{
			anim.SetBool("jump", false);
			weaponBot.SetActive(false);
			weaponTop.SetActive(false);

			buletan.SetActive(false);
		}
	}

	void Update () 
	{ 
		if(!mGameManager.canStartGame)
		{
			return;
		}

		if(gameOver)
		{
			return;
		}

		if(firstUpdate)
		{
			firstUpdate = false;
		}
		
		// The starting input only begins the run and timer and returns, so it does not also jump.
		if(!goStart && !reborn)
		{
				
			if(Input.GetKeyDown(KeyCode.Space))
			{
				goStart = true;
				game4Start = true;
				touchObj.SetActive(false);
				timerManager.GetComponent<gameTimer>().startTimerCount();
			}
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					goStart = true;
					game4Start = true;
					touchObj.SetActive(false);
					timerManager.GetComponent<gameTimer>().startTimerCount();
				}
			}

			return;
		}

		if(goStart)
		{	
			mTimer = (ObscuredFloat)((float)mTimer + Time.deltaTime);
		}
			
		// A jump needs a ground linecast hit, so there is no jump in mid-air.
		if(Input.GetKeyDown(KeyCode.Space) && cekGrounded())
		{
			lompat();
		}

		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began && cekGrounded())
			{
				lompat ();
			}
		}
	}

	void lompat()
	{
		// Horizontal speed is cleared, so each jump goes straight up.
		myRig.velocity = new Vector2(0, jumpF);

		weaponBot.SetActive(true);
		weaponTop.SetActive(true);

		anim.SetBool ("jump", true);

		buletan.SetActive(true);

		if(!soundBtn.mute)
		{
			AudioSource.PlayClipAtPoint(jumpSFX, Vector2.zero);
		}
	}

	bool cekGrounded()
	{
		if (Physics2D.Linecast (myTrans.position, groundCheck.position, 1 << LayerMask.NameToLayer ("Ground")))
		{
			return true;
		}
		return false;
	}

	public void tambahScore()
	{	
		score++;
		scoreText.text = ""+score;

		if(!soundBtn.mute)
		{
			AudioSource.PlayClipAtPoint(hitSFX, Vector2.zero);
		}

		// Trace: the fifth hit moves the counter from 4 to 5 and spawns. The sixth moves it to 6,
		// and it then stays at 6 without spawning.
		if(raksasaCounter < 6)
		{
			raksasaCounter++;
		}
		if(raksasaCounter == 5)
		{
			Instantiate(raksasa, new Vector3(0, 4.5f, 0), Quaternion.identity);
		}
	}

	public void RaksasaDeath()
	{
		// The bonus is 20. Resetting the counter means five more hits bring the next raksasa.
		score += 20;
		raksasaCounter = 0;
		scoreText.text = ""+score;
	}

	public void PraGameOver()
	{
		if(!soundBtn.mute)
		{
			AudioSource.PlayClipAtPoint(gameoverSFX, Vector2.zero);
		}

		if(mGameManager.topiSakti)
		{
			GameOver();
		}
		else
		{
			
			// Without topiSakti the player stops and loses its children while the shop is shown;
			// CloseShop then continues with GameOver.
			gameOver = true;
			myRig.GetComponent<Collider2D>().enabled = false;
			
			foreach(Transform child in transform)
			{
				Destroy(child.gameObject);
			}
			
			gameTimer.instance.canUpdate = false;
			shop.SetActive(true);
		}
			
	}

	public void CloseShop()
	{
		if(!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
		shop.SetActive(false);
		GameOver();
	}   
	
	public void GameOver()
	{
		gameOver = true;
		// Clamps a negative score to 0 before it is displayed and handed on.
		if(score < 0)
		{
			score = 0;
		}

		// Holds the player still until LoadGameOver restores gravity half a second later.
		myRig.gravityScale = 0;
		myRig.velocity = Vector2.zero;
		scoreText.text = ""+score;
		anim.SetBool("death", true);
		myRig.GetComponent<Collider2D>().enabled = false;

		// Destroys every child object of the player.
		foreach(Transform child in transform)
		{
			Destroy(child.gameObject);
		}
		
		StartCoroutine ("LoadGameOver");
	}

	IEnumerator LoadGameOver()
	{
		gameTimer.instance.canUpdate = false;

		yield return new WaitForSeconds (0.5f);

		myRig.gravityScale = 3;

		yield return new WaitForSeconds (1f);

		// A bonus replay keeps the score and whole seconds and reloads this scene. Otherwise the
		// values go to the gameover scene.
		if(mGameManager.replayBonus)
		{
			print("mTimer1: "+mTimer);
			mGameManager.instance.tempScore = (int)score;
			mGameManager.instance.tempTimerCount = (int)(float)mTimer;
			gameTimer.instance.replayTime();

			mGameManager.replayBonus = false;

			SceneManager.LoadScene (SceneManager.GetActiveScene().name);
		}
		else
		{
			print("mTimer2: "+mTimer);
			mGameManager.instance.tempScore = 0;
			mGameManager.instance.tempTimerCount = 0;
			mGameManager.instance.tempTimeSec = 0;

			mGameManager.finalScore = score;
			mGameManager.timerCount = (int)(float)mTimer;
			SceneManager.LoadScene ("gameover");
		}
	}
}
