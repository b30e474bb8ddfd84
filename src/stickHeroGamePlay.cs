/*
 * Runs the stick-bridge round. Pressing spawns a stick next to the hero, holding grows it at a
 * score-dependent rate, and releasing tests where its tip will land. The stick is then rotated
 * flat before heroMovement_ahok moves the hero. spawnGround places each next platform and a ktp
 * pickup. On death, either the shop or GameOver follows. GameOver replays the scene with the saved
 * score and time through mGameManager, or publishes the results and loads the gameover scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

public class stickHeroGamePlay : MonoBehaviour {

	public static stickHeroGamePlay instance;
	public GameObject ground, stick, ktp,checker, shop;
	public Transform activeStick, myHero, camera;
	Transform lastActiveStick;

	heroMovement_ahok heroScript;
	bool canSpawn;
	float growSize;
	/// <summary>
	/// Static flags shared with other scripts. Clearing survive makes Update run the falling
	/// animation and ignore input.
	/// </summary>
	public static bool survive, canInput;
	public static bool stop;

	public AudioClip stickSfx, dieSfx, poinSfx, overSfx;
	Transform currGround;
	public GameObject retryPanel;
	int lastX = 3;
    public GameObject timerManager;
	public Text scoretext;
	bool gameOver, startGame;
	bool playSound;

	ObscuredInt score;
	GameObject check;
	Transform children;
	bool stickSurvive;
	ObscuredFloat mTimer;

	public GameObject touchGame,popupAhok,rebornPanel;
	bool reborn;

	/// <summary>
	/// Static, and not reset in Start, so it carries over across scene reloads.
	/// </summary>
	public static int ktpCount;
	public Text ktpText;
	int groundCount;
	int tempWidthGround;

	void Start(){
		instance = this;
		stop = true;
		growSize = 0.5f;
		stickSurvive = false;
		playSound = false;
		retryPanel.SetActive(false);
		canSpawn = true;
		survive = true;
		canInput = true;
		gameOver = false;
		startGame = false;
		groundCount = 0;

		// A reborn round blocks the start input for one second while its panel plays.
		if(mGameManager.topiSakti){
			if(!mGameManager.replayBonus){
				reborn = true;
				rebornPanel.SetActive(true);
				rebornPanel.GetComponent<Animation>().Play();
				StartCoroutine("WaitReborn");
			}else{
				reborn = false;
			}
		}

		activeStick = null;
		BGoffset_ahok.scrollBG = false;
		mGameManager.gameNumber = 7;
		lastActiveStick = activeStick;
		// Restores the score from mGameManager, which is non-zero only after a replay-bonus
		// reload.
		score = mGameManager.instance.tempScore;
		scoretext.text =""+score;

		// If the anti-cheat detector reports tampering with the obscured values, the app quits.
		ObscuredCheatingDetector.StartDetection(onCheaterDetected);

		mTimer = mGameManager.instance.tempTimerCount;

		if (!myHero){
			myHero = GameObject.Find("hero").transform;
			heroScript = myHero.GetComponent<heroMovement_ahok>();
        }else{
            heroScript = myHero.GetComponent<heroMovement_ahok>();
        }
        spawnGround();
    }

    IEnumerator WaitReborn(){
    	yield return new WaitForSeconds(1f);
		rebornPanel.SetActive(false);
		reborn=false;
	}

    public void addScore(){
        groundCount++;
    	score++;
    	scoretext.text = ""+score;
		ktpCount++;
        ktpText.text = ""+ktpCount;
    }

    void onCheaterDetected(){
    	Application.Quit();
   	}

    public void spawnGround(){
        // Places the next platform 3 or 4 units past the truncated hero x. For example, hero x 4.7
        // gives 4+2+2=8.
        lastX = (int)myHero.position.x+2+Random.Range(1, 3);
    	GameObject obj = (GameObject)Instantiate(ground, new Vector3((int)lastX,0,0), Quaternion.identity);

        int tempWidth;
        
        // After five platforms, width 1 can appear. It is then followed by a forced width of 3 or
        // 4, so the narrowest width never occurs twice in a row.
        if(groundCount >= 5){

            if(tempWidthGround==0){
                tempWidth = Random.Range(1,5);
                if(tempWidth==1){
                    tempWidthGround = 1;
                }
            }else{
                tempWidth = Random.Range(3,5);
                tempWidthGround = 0;
            }
        }else{
            tempWidth = Random.Range(3,5);
        }
    	
    	float widthT = (float)tempWidth;
    	// Width 3 becomes x scale 0.3.
    	float populateWidth = widthT/10;

    	obj.transform.localScale = new Vector3(populateWidth,1,1);

    	currGround = obj.transform;


        GameObject ktpObj = (GameObject)Instantiate(ktp, new Vector3((int)lastX,0.5f,0), Quaternion.identity);
    	// The new platform becomes the target for the next stick test and for the hero's walk.
    	heroMovement_ahok.nextGround = obj.transform;
    }

    void spawnStick(){
        // Only one stick per step. canSpawn is re-armed through setSpawnEnable.
        if(!canSpawn) return;
        canSpawn = false;
        float posX = myHero.transform.position.x+0.5f;
        GameObject obj = (GameObject)Instantiate(stick, new Vector3(posX,0,1), Quaternion.identity);
        activeStick = obj.transform;
        heroMovement_ahok.activeStick = activeStick;
		if (!soundBtn.mute){
			AudioSource.PlayClipAtPoint(stickSfx, Vector2.zero);
		}
	}

	public void setSpawnEnable(){
		canSpawn = true;
	}

	void growStick(){

		// Growth speed in scale units per second rises in five-point bands, from 20 to 60.
		if(score < 5){
			growSize = 20f;
		}else if(score < 10){
			growSize = 30f;	
		}else if(score < 15){
			growSize = 40f;	
		}else if(score < 20){
			growSize = 50f;	
		}else {
			growSize = 60f;	
		}
		if(activeStick){
			// Growth stops once scale y exceeds 28, so the final scale can pass 28 by at most one
			// frame's growth.
			if(activeStick.transform.localScale.y <= 28){
				activeStick.transform.localScale += new Vector3 (0, growSize * Time.deltaTime, 0);
				// Starts the repeating sound once per hold. releaseStick stops it.
				if(!playSound){
					playSound = true;
					StartCoroutine("delay");
				}
			}
		}
	}

	IEnumerator delay(){
		while(true){
			if(!soundBtn.mute){
				AudioSource.PlayClipAtPoint(stickSfx, Vector2.zero);
			}
			yield return new WaitForSeconds(0.2f);
		}
	}

	void releaseStick(){
		if (!stop) return;
		canInput = false;
		if(activeStick){
			lastActiveStick = activeStick;
			stickSurvive = checkStickSurvive();
			StartCoroutine(animateStick());
			activeStick = null;
			StopCoroutine ("delay");
			playSound = false;
		}
	}

	public bool checkStickSurvive(){
		if(lastActiveStick){

			Vector2 v = lastActiveStick.gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size;
			// Once the stick has fallen flat, its tip lies at sprite height times scale y past its
			// x position. The stick survives only if the tip lands within the current ground's min
			// and max x, inclusive.
			float eyePos = (v.y * lastActiveStick.localScale.y) + lastActiveStick.transform.position.x;
			float myPos = transform.position.x;
			float minPos = currGround.GetComponent<ground_ahok>().getminPos();
			float maxPos = currGround.GetComponent<ground_ahok>().getmaxPos();

			if(eyePos < minPos){
				return false;
			}else if(eyePos > maxPos) {
				return false;
			}else {
				return true;
			}
		}else {
			// With no stick to test, the check passes.
			return true;
		}
	}

	public bool getStickSurvive(){
		return stickSurvive;
	}

	IEnumerator animateStick(){
		yield return new WaitForSeconds(0.2f);
		int count = 10;
		while(count > 0){
			// Ten frames of 4.5 degrees, then five frames of 9 degrees, make a 90-degree fall that
			// speeds up, after which the hero moves.
			lastActiveStick.transform.eulerAngles -= new Vector3(0,0,4.5f);
			count--;
			yield return 0;
		}
		int count2 = 5;
		while(count2 > 0){
			lastActiveStick.transform.eulerAngles -= new Vector3(0,0,9f);
			count2--;
			yield return 0;
		}
		moveHero();
		yield return 0;
	}



	public void checkGameOver(){
		if(!soundBtn.mute){
			AudioSource.PlayClipAtPoint(dieSfx, Vector2.zero);
		}	
		if(!soundBtn.mute){
			AudioSource.PlayClipAtPoint(overSfx, Vector2.zero);
		}
		BGoffset_ahok.scrollBG = false;
		// With topiSakti the run ends at once. Otherwise the timer stops and the shop opens, and
		// CloseShop leads on to GameOver.
		if(mGameManager.topiSakti){
			GameOver();
		}else{
			gameOver = true;
            gameTimer.instance.canUpdate = false;
			shop.SetActive(true);
		}
	}

	public void CloseShop(){
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		shop.SetActive(false);
		GameOver();
	}
	public void OpenTemanAhok(){
		// Compares today's day-of-month with the stored "popup_ahok" value, and shows the popup
		// only when they differ.
		if(System.DateTime.Now.ToString("dd") != PlayerPrefs.GetString("popup_ahok", "0")){
			popupAhok.SetActive(true);	
		}else{
			GameOver();
		}
	}
	public void CloseTemanAhok(){

		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
		popupAhok.SetActive(false);
		GameOver();	
	}
	public void GoToTemanAhok(){
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}
     	Application.OpenURL("http://temanahok.com/posko?l=id");
   	}

	public void GameOver(){
		gameOver = true;
		StartCoroutine(animateDie());
        StartCoroutine(LoadGameOver());

	}

    /// <summary>
    /// Waits one second so the death animation can play.
    /// </summary>
    IEnumerator LoadGameOver(){
        gameTimer.instance.canUpdate = false;
        yield return new WaitForSeconds(1f);
        // A replay bonus saves the score and time, clears the flag so the next death ends the
        // game, and reloads this scene. Start then reads the saved values back.
        if(mGameManager.replayBonus){
            mGameManager.instance.tempScore = score;
            mGameManager.instance.tempTimerCount = (int)mTimer;
            gameTimer.instance.replayTime();
            mGameManager.replayBonus = false;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }else{
        	mGameManager.instance.tempScore = 0;
            mGameManager.instance.tempTimerCount = 0;
            mGameManager.instance.tempTimeSec = 0;
            mGameManager.timerCount = (int)mTimer;
            mGameManager.finalScore = score;
            mGameManager.ktp = ktpCount;
            SceneManager.LoadScene("gameover");
        }
    }

	void moveHero(){
		if(survive){
			heroScript.move();
		}
	}
	public void playOmTelolet(){
		GetComponent<AudioSource>().PlayOneShot(AudioManager.instance.telolet_sfx);
	}

	public void TELOLET(){
		GetComponent<AudioSource>().PlayOneShot(poinSfx);
	}

	IEnumerator animateDie(){
		yield return new WaitForSeconds(1f);
		// Clears the stick and ground references here and in heroMovement_ahok after the fall.
		activeStick = null;
		lastActiveStick = null;
		heroMovement_ahok.activeStick = null;
		heroMovement_ahok.nextGround = null;
	}

	void Update(){
		ktpText.text = ""+ktpCount;

		// Before the start, only the first touch or a space release counts. It hides the hint and
		// starts the timer, and all other input is skipped.
		if(!startGame && !reborn){
			if(Input.touchCount > 0){
                if(Input.GetTouch(0).phase == TouchPhase.Began){
                    touchGame.SetActive(false);
                    startGame = true;
					timerManager.GetComponent<gameTimer>().startTimerCount();
                }
            }

            if(Input.GetKeyUp(KeyCode.Space)){
                touchGame.SetActive(false);
                startGame = true;
                timerManager.GetComponent<gameTimer>().startTimerCount();
            }

			return;
		}
		// Placed before the gameOver return, so the hero and stick keep falling after the game
		// ends.
		if(survive == false){

			if (lastActiveStick != null) {
				lastActiveStick.transform.eulerAngles += new Vector3(0, 0, -50 * Time.deltaTime);
				lastActiveStick.transform.position -= new Vector3(0, 6 * Time.deltaTime, 0);
			}
			myHero.transform.eulerAngles += new Vector3(0, 0, -80 * Time.deltaTime);
			myHero.transform.position -= new Vector3(0, 5 * Time.deltaTime, 0);
		}

		if(gameOver)
		{
			return;
		}
		mTimer += Time.deltaTime;
		// Touch phases map to press (Began), release (Ended) and hold (every other phase,
		// including Canceled).
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				if(survive) spawnStick();
			}else if(Input.GetTouch(0).phase == TouchPhase.Ended){
				if(survive) releaseStick();
			}else{
				if(survive) growStick();
			}
		}
		// The S key spawns a platform directly. Space mirrors the touch controls.
		if(Input.GetKeyDown(KeyCode.S)){
			if(survive) spawnGround();
		}

		if(Input.GetKeyDown("space")){
			if(survive) spawnStick();
		}

		if(Input.GetKey("space")){
			if(survive) growStick();
		}
		if(Input.GetKeyUp("space")){
			if(survive) releaseStick();
		}
	}
}
