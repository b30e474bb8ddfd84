/*
 * Controls the player in game 6. A tap or Space starts the run, device tilt steers sideways, and
 * downward speed grows over time. Start restores score and timer from mGameManager and creates two
 * trail bubbles. When continuing with topiSakti outside a replay bonus, it holds input for one
 * second behind rebornPanel. Triggers tagged poin add score. An enemy ends the run at once with
 * topiSakti; otherwise it freezes the player and opens the shop, and CloseShop calls GameOver.
 * LoadGameOver either reloads the scene for a replay bonus or records the final values and loads
 * gameover.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.Detectors;
using UnityEngine.UI;

public class player6 : MonoBehaviour
{

	Rigidbody2D myRig;
	Transform myTrans;
	public float Yspeed;
	public float Xspeed;
	
	public GameObject cam;
	public GameObject shop;
	
	camGame6 camScript;
	/// <summary>
	/// The Obscured types hide these values in memory; the detector started in Start quits the app
	/// when it reports tampering.
	/// </summary>
	ObscuredInt score;
	bool gameOver;
	bool firstUpdate;
	bool goStart;

	/// <summary>
	/// Static, so spawner6 can wait for the run to begin before spawning sharks.
	/// </summary>
	public static bool game6Start;
	
	public Text scoreText;
	public GameObject timerManager;

	public AudioClip poinSFX ; // SFX
	public AudioClip dieSFX ; // SFX
	public AudioClip GameOverSFX1; // SFX
	public AudioClip GameOverSFX2; // SFX

	public static player6 instance = null;
	public GameObject myBubble;
	GameObject[] bubble = new GameObject[2];

	public GameObject buletan;
	public GameObject buletan2;
	public GameObject pecahan;

	ObscuredFloat mTimer;
	
	Animator anim;
	public GameObject touchObj;

	public GameObject rebornPanel;
	/// <summary>
	/// While true, Update neither accepts the start input nor moves the player.
	/// </summary>
	bool reborn;

	// Use this for initialization
	void Start ()
	{
		instance = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		game6Start =false;

		goStart = false;
		firstUpdate = true;
		gameOver = false;
		
		mGameManager.gameNumber = 6;

		myRig = GetComponent<Rigidbody2D>();
		myTrans = transform;
		anim = GetComponent<Animator>();

		for(int i = 0; i < 2; i++)
		{
			// Both bubbles are reused by animateMe, which moves them to the player in turn every
			// 0.3 seconds.
			bubble[i] = Instantiate (myBubble, myTrans.position, Quaternion.identity) as GameObject;
		}

		//setting Anticheating
		ObscuredCheatingDetector.StartDetection (onCheaterDetected);

		camScript = cam.GetComponent<camGame6>();
		
		StartCoroutine (animateMe());

		myRig.velocity = Vector2.zero;
		score = (int)mGameManager.instance.tempScore;
		scoreText.text = "" + score;

		mTimer = mGameManager.instance.tempTimerCount;

		if(mGameManager.topiSakti)
		{
			if(!mGameManager.replayBonus)
			{
				reborn = true;
				rebornPanel.SetActive(true);
				rebornPanel.GetComponent<Animation>().Play();
				// After one second, WaitReborn hides the panel and lets input through.
				StartCoroutine("WaitReborn");
			}
			else
			{
				reborn = false;
			}
		}
		else
		{
			reborn = false;
		}
	}

	IEnumerator WaitReborn()
	{
		yield return new WaitForSeconds(1f);
		rebornPanel.SetActive(false);
		reborn = false;
	}

	// anti cheating
	void onCheaterDetected ()
	{
		Application.Quit();
	}

	IEnumerator animateMe()
	{
		int flag = 0;
		while(!gameOver)
		{
			yield return new WaitForSeconds(0.3f);

			if(flag == 0)
			{
				flag = 1;
				bubble[0].SetActive(true);
				bubble[0].transform.position = myTrans.position;
			}
			else
			{
				flag = 0;
				bubble[1].SetActive(true);
				bubble[1].transform.position = myTrans.position;
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("poin"))
        {
			this.buletan.SetActive(true);
			this.buletan2.SetActive(true);
			tambahScore();
        }
        else if (coll.CompareTag("enemy"))
        {
			if(!soundBtn.mute)
			{
				AudioSource.PlayClipAtPoint(dieSFX, Vector2.zero);
			}

			if(!soundBtn.mute)
			{
				AudioSource.PlayClipAtPoint(GameOverSFX1, Vector2.zero);
				AudioSource.PlayClipAtPoint(GameOverSFX2, Vector2.zero);
			}
		
			// Without topiSakti, the run only ends once the player closes the shop.
			if(mGameManager.topiSakti)
			{
				GameOver();
			}
			else
			{
				gameOver = true;
            	myRig.velocity = Vector2.zero;

				anim.SetBool("death", true);
				gameTimer.instance.canUpdate = false;
				shop.SetActive(true);	
			}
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
	
	// Update is called once per frame
	void Update()
	{
		if(!mGameManager.canStartGame)
			return;

		if(gameOver)
			return;

		if(firstUpdate)
		{
	        firstUpdate = false;
		}

		// Before the run, Update only waits for Space or a new touch. Either one sets game6Start
		// and starts the speed-up and the timer.
		if(goStart == false && !reborn)
		{
			if(Input.GetKeyDown(KeyCode.Space))
			{
				goStart = true;
				game6Start =true;
				touchObj.SetActive(false);
				StartCoroutine(plusSpeed());
				timerManager.GetComponent<gameTimer>().startTimerCount();
			}

			if(Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				if(touch.phase == TouchPhase.Began)
				{
					goStart = true;
					game6Start =true;
					touchObj.SetActive(false);
					StartCoroutine(plusSpeed());
					timerManager.GetComponent<gameTimer>().startTimerCount();
				}
			}

			return;
		}
		if(goStart)
		{
			mTimer += Time.deltaTime;
		}

        // Tilt picks the horizontal factor: |x| of 0.4 or more gives 8, a smaller non-zero tilt
        // gives 5, and exactly 0 gives 7. For x = 0.5 the velocity x is 4; for x = 0.2 it is 1.
        float x = Input.acceleration.x;
        
         if((x <= -0.4f) || (x >= 0.4f))
         {
         	Xspeed = 8;
         }
         else if( (x >= -0.4f && x < 0.0f) || (x <= 0.4f && x > 0.0f) )
         {
         	Xspeed = 5;
         }
         else
         {
         	Xspeed = 7;
         }


        if(!reborn)
        {
        	myRig.velocity = new Vector2(x * Xspeed, Yspeed);
        	camScript.camUpdate();
        }
	}
	
	IEnumerator plusSpeed()
	{
		// Every 4 seconds Yspeed drops by 0.2 until it is no longer above -4. Starting from -2,
		// that takes about 10 steps, or roughly 40 seconds.
		while(Yspeed > -4f)
		{
			yield return new WaitForSeconds (4f);
			Yspeed += -0.2f;
		}
	}

	// score & SFX
	void tambahScore()
	{
		score += 1;
		scoreText.text = "" + score;
		if(!soundBtn.mute)
		{
			AudioSource.PlayClipAtPoint(poinSFX, Vector2.zero);
		}
	}
	
	void setDieComponent()
	{
		//no other gameobjext will start when player is dead
		mGameManager.canStartGame = false;

		pecahan.SetActive(true);
		myRig.velocity = Vector2.zero;
		GetComponent<Collider2D>().enabled = false;

		anim.SetBool("death", true);
	}

	public void GameOver()
    {
        gameOver = true;
		pecahan.SetActive(true);
		myRig.velocity = Vector2.zero;
		GetComponent<Collider2D>().enabled = false;
		anim.SetBool("death", true);
		StartCoroutine (LoadGameOver());
    }

	IEnumerator LoadGameOver()
	{
		gameTimer.instance.canUpdate = false;
		yield return new WaitForSeconds (1f);
		
		// For a replay bonus, score and time are saved and the flag is cleared before reloading.
		// Start and gameTimer then treat the new scene as a continuation.
		if(mGameManager.replayBonus)
		{
			mGameManager.instance.tempScore = score;
			mGameManager.instance.tempTimerCount = (int)mTimer;
			gameTimer.instance.replayTime();

			mGameManager.replayBonus = false;

			game6Start =false;

			goStart = false;
			firstUpdate = true;
			gameOver = false;

			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
		else
		{
			//reset
			mGameManager.instance.tempScore = 0;
			mGameManager.instance.tempTimerCount = 0;
			mGameManager.instance.tempTimeSec = 0;

			// The carry-over values are zeroed first; then the final time and score go to static
			// fields for the gameover scene.
			mGameManager.timerCount = (int)mTimer;
			mGameManager.finalScore = score;

        	SceneManager.LoadScene("gameover");
		}
	}
}
