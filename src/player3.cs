/*
 * Runs the player in an auto-scrolling game numbered 3. After the first Space or touch, the player
 * moves right at speed, drives the camera, scrolls a background quad, and may jump twice before
 * landing. Score and time resume from mGameManager and are held in obscured types; 'poin' triggers
 * add score. Dropping out of view or touching an enemy ends the run, either at once or after the
 * shop panel. LoadGameOver then either reloads this scene for a bonus replay with score kept, or
 * passes final values to the gameover scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class player3 : MonoBehaviour {

	/// <summary>
	/// Assigned in Start so other scripts reach the current player; the last one started wins.
	/// </summary>
	public static player3 instance;

	public AudioClip jumpSFX;
	public AudioClip gameoverSFX;

	private bool firstUpdate;
	public int jumpF;
	public float speed;
	public UnityEngine.UI.Text scoreText;

	public Transform left, middle, right;
	public Transform camTrans;
	public GameObject timerManager;
	public GameObject shop;

	public GameObject quad;
	public GameObject bayangan;
	public float bgSpeed;
	/// <summary>
	/// Background texture offset, wrapped to stay near the range 0 to 1.
	/// </summary>
	float pos = 0;

	public GameObject allBody;
	public GameObject touchObj;

	private Animator anim;
	private Transform myTrans;
	private Rigidbody2D myRig;

	bool goStart = false;
	bool jump = false;
	public bool gameOver = false;
	/// <summary>
	/// Jumps since the last landing; a grounded collision resets it, and Update allows a jump only
	/// while it is under 2.
	/// </summary>
	int jumpCount = 0;

	ObscuredInt score;
	cam3 camScript;

	ObscuredFloat mTimer;

	public GameObject rebornPanel;
	bool reborn;

	void Start () {

		instance = this;
		
		firstUpdate = true;
		goStart = false;
		jump = false;
		
		// Any detection the anti-cheat detector reports calls onCheaterDetected, which quits the
		// application.
		ObscuredCheatingDetector.StartDetection(onCheaterDetected);

		myRig = GetComponent<Rigidbody2D> ();
		camScript = camTrans.GetComponent<cam3> ();
		anim = transform.FindChild ("player").GetComponent<Animator> ();
		myTrans = transform;

		mGameManager.gameNumber = 3;
		print("tempscore: "+mGameManager.instance.tempScore);
		// On the non-replay path LoadGameOver sets tempScore to 0, so a following fresh run starts
		// at 0. A bonus replay starts from the previous score.
		score = (ObscuredInt)mGameManager.instance.tempScore;
		jumpCount = 0;
		scoreText.text = ""+score;

		mTimer = (ObscuredFloat)(float)mGameManager.instance.tempTimerCount;

		// With topiSakti and no pending replay, reborn holds back the start and movement for one
		// second while the panel plays.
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

	void OnBecameInvisible()
	{
		// gameOver is already true after a handled death, and GameOver's raised gravity then drops
		// the player out of view, so the sound is skipped here.
		if(!gameOver && !soundBtn.mute)
		{
			AudioSource.PlayClipAtPoint(gameoverSFX, Vector2.zero);
		}
		GetComponent<Collider2D>().enabled = false;
		// With topiSakti the run ends directly. Otherwise it halts and the shop opens, and
		// CloseShop later calls GameOver.
		if(mGameManager.topiSakti)
		{
			GameOver();
		}
		else
		{
			gameOver = true;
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

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag == "enemy")
		{
			if(!soundBtn.mute)
			{
				AudioSource.PlayClipAtPoint(gameoverSFX, Vector2.zero);
			}
			GetComponent<Collider2D>().enabled = false;
			if(mGameManager.topiSakti)
			{
				GameOver();
			}
			else
			{
				gameOver = true;
				shop.SetActive(true);
			}
		}
		else
		{
			// A non-enemy contact resets jumps only if a ground linecast hits, so contact without
			// ground under a probe point keeps jumpCount.
			if(cekGrounded())
			{
				jumpCount = 0;
				anim.SetBool("jump", false);
				bayangan.SetActive(true);
			}
		}
	}

	void OnCollisionExit2D(Collision2D coll)
	{
		// Leaving any collider shows the jump animation and hides bayangan until a grounded
		// collision restores them.
		setRoll();
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.tag == "poin")
		{
			tambahScore();
		}
	}

	public void setRoll()
	{
		anim.SetBool ("jump", true);
		bayangan.SetActive (false);
	}

	void Update () 
	{ 
		if(!mGameManager.canStartGame)
		{
			return;
		}

		if (gameOver) 
		{
			return;
		}
	
		if(firstUpdate)
		{
			firstUpdate = false;
		}
		
		// The first Space or touch only starts the run and the timer, then returns, so that input
		// does not also jump.
		if(!goStart && !reborn)
		{

			if(Input.GetKeyDown(KeyCode.Space))
			{
				goStart = true;
				touchObj.SetActive(false);
				timerManager.GetComponent<gameTimer>().startTimerCount();
			}
			else if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					goStart = true;
					touchObj.SetActive(false);
					timerManager.GetComponent<gameTimer>().startTimerCount();
				}
			}

			return;
		}

		if(goStart)
		{
			// Adds this frame's time and reassigns the obscured total.
			mTimer = (ObscuredFloat)((float)mTimer + Time.deltaTime);
		}

		// During the reborn second the player and camera stay still, but the jump checks below
		// still run.
		if(!reborn)
		{
			myTrans.Translate(Vector2.right * speed * Time.deltaTime);
			
			camScript.camUpdate();
		}

		// Space and a new touch are tested separately, so both in one frame from the ground use
		// both jumps.
		if(Input.GetKeyDown(KeyCode.Space) && jumpCount < 2)
		{
			lompat();
		}
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began && jumpCount < 2)
			{
				lompat ();
			}
		}
	}

	void LateUpdate()
	{
		pos += bgSpeed * Time.deltaTime;
		// Wraps by one: pos 0.98 plus 0.05 gives 1.03, then 0.03.
		if (pos > 1) {
			pos--;
		}
		quad.GetComponent<Renderer> ().material.mainTextureOffset = new Vector2(pos, 0);
	}

	void lompat()
	{
		jump = true;
		jumpCount++;
		// Keeps horizontal speed and replaces vertical speed with jumpF, so a jump while falling
		// still rises at full strength.
		myRig.velocity = new Vector2(myRig.velocity.x, jumpF);
		anim.SetBool ("jump", true);
		bayangan.SetActive (false);

		if(!soundBtn.mute)
		{
			AudioSource.PlayClipAtPoint(jumpSFX, Vector2.zero);
		}
	}

	bool cekGrounded()
	{
		// Three probes to the left, middle and right points; a hit on the Ground layer from any
		// one counts as grounded.
		if (Physics2D.Linecast (myTrans.position, left.position, 1 << LayerMask.NameToLayer ("Ground")))
		{
			return true;
		}
		if (Physics2D.Linecast (myTrans.position, middle.position, 1 << LayerMask.NameToLayer ("Ground")))
		{
			return true;
		}
		if (Physics2D.Linecast (myTrans.position, right.position, 1 << LayerMask.NameToLayer ("Ground")))
		{
			return true;
		}
		return false;
	}

	public void tambahScore()
	{	
		score++;
		scoreText.text = "" + score;

		// Speed changes only when score reaches exactly 10 or 20. A carried score of 15 never
		// passes through 10.
		if((int)score == 10)
		{
			speed = 4.5f;
		}else if((int)score == 20)
		{
			speed = 5f;
		}
	}

	public void GameOver()
	{
		gameOver = true;
		// The raised gravity pulls the player down during the one-second wait.
		myRig.gravityScale = 5f;
		bayangan.SetActive (false);
		anim.SetBool("jump", true);

		StartCoroutine("LoadGameOver");
	}

	IEnumerator LoadGameOver()
	{
		gameTimer.instance.canUpdate = false;

		yield return new WaitForSeconds (1f);

		// A bonus replay keeps the score and whole seconds (12.8 becomes 12), reloads this scene
		// and clears the flag, so the next end is final. Otherwise the carried values are zeroed
		// and the results go to the gameover scene.
		if(mGameManager.replayBonus)
		{
			print("score: "+score);
			mGameManager.instance.tempScore = (int)score;
			mGameManager.instance.tempTimerCount = (int)(float)mTimer;
			gameTimer.instance.replayTime();

			mGameManager.replayBonus = false;

			SceneManager.LoadScene (SceneManager.GetActiveScene().name);
		}
		else
		{
			mGameManager.instance.tempScore = 0;
			mGameManager.instance.tempTimerCount = 0;
			mGameManager.instance.tempTimeSec = 0;

			mGameManager.finalScore = score;
			mGameManager.timerCount = (int)(float)mTimer;
			SceneManager.LoadScene ("gameover");
		}
	}
}
