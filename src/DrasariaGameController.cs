/*
 * Runs one landscape runner round. Awake restores the score, coin and timer carried in
 * mGameManager and hides the play controls; Choose shows the picked runner, looks up the bar and
 * sets play. While play and canStartGame are both true, Update advances distance and score, fills
 * the drasaria bar or drains it in the special form that Drasaria enters, ends the mrRensaren
 * phase and raises difficulty by distance. Once gameOver is true, Update freezes the round a
 * single time and starts WaitGameover, which leads to a replay, a result panel or the shop, and
 * from there to the gameover scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class DrasariaGameController : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake; DrasariaObstacleController reads speedGame, mrRensarenMode and player2Special
	/// through it.
	/// </summary>
	public static DrasariaGameController instance;
	public GameObject player1;
	public GameObject player2;
	public GameObject player1Special;
	public GameObject player2Special;
	public GameObject friend;

	public GameObject coinImage;
	public GameObject drasaria;

	public GameObject mask;
	public GameObject box_choosePlayer;

	public GameObject btn_jump;
	public GameObject btn_slide;
	public GameObject btn_drasaria;
	
	public Text scoreText;
	public Text coinText;
	public Text resultJarak;
	public Text resultCoin;
	public Text resultScore;

	public Text resultJarak2;
	public Text resultCoin2;
	public Text resultScore2;

	public bool play;
	public bool gameOver;
	public bool pause;

	/// <summary>
	/// True while the special form is active; drasariaTime then drains instead of filling.
	/// </summary>
	public bool drasariaMode;
	public bool mrRensarenMode;

	/// <summary>
	/// Obstacles scroll left by speedGame * deltaTime each frame, and the camera speed is derived
	/// from it; tmpSpeed keeps the pre-transform value so Update can restore it when the form ends.
	/// </summary>
	public float speedGame;
	public float tmpSpeed;
	/// <summary>
	/// Grows by 10 per second of play whatever the speed, so band 200 to 300 is reached after 20
	/// seconds; it picks the difficulty bands in Update.
	/// </summary>
	public float length;

	/// <summary>
	/// Bar fill from 0 to 100; Update writes it straight into the bar width.
	/// </summary>
	public float drasariaTime;
	/// <summary>
	/// Rises by 2 per second while mrRensarenMode is on, so the phase ends at 10 after about 5
	/// seconds.
	/// </summary>
	public float mrRensarenTime;

	public ObscuredFloat score;
	public ObscuredInt coin;
	/// <summary>
	/// Elapsed play seconds, seeded from tempTimerCount so a replayed round keeps counting from
	/// where the last one stopped.
	/// </summary>
	private ObscuredFloat mTimer;

	public GameObject timer;
	public GameObject shop;
	public GameObject result;

	public GameObject rebornPanel;
	public GameObject coinSpecial;

	private bool reborn;

	/// <summary>
	/// Found in Choose; Update writes its size every frame while play is true, so Choose has to run
	/// before play is set.
	/// </summary>
	private RectTransform bar;

	public Sprite[] billboardSprite = new Sprite[4];
	public SpriteRenderer[] billboard = new SpriteRenderer[2];

	private void Awake() {
		instance = this;

		play = false;
		pause = false;
		gameOver = false;
		drasariaMode = false;
		mrRensarenMode = false;
		
		// Both are zero after LoadGameOver clears them and hold the previous totals after a
		// topiSakti replay reloads the scene.
		score = (float)mGameManager.instance.tempScore;
		coin = mGameManager.instance.tempCoin;

		this.scoreText.text = "" + this.score;
		this.coinText.text = "" + this.coin;
		
		length = 0;

		drasariaTime = 0f;
		mrRensarenTime = 0f;

		mAdMobManager.instance.banner.Hide();
		mGameManager.gameNumber = 8;

		this.btn_drasaria.gameObject.SetActive(false);

		this.coinImage.SetActive(false);
		this.drasaria.SetActive(false);

		this.player1.SetActive(false);
		this.player2.SetActive(false);
		this.player1Special.SetActive(false);
		this.player2Special.SetActive(false);

		this.btn_jump.SetActive(false);
		this.btn_slide.SetActive(false);

		this.scoreText.gameObject.SetActive(false);

		this.mask.SetActive(false);
		
		this.box_choosePlayer.SetActive(false);
		
		mTimer = (float)mGameManager.instance.tempTimerCount;

		if (mGameManager.topiSakti) 
		{

			// replayBonus is false in the state LoadGameOverTopiSakti leaves just before reloading
			// this scene, so the reborn panel plays on the replayed round.
			if (!mGameManager.replayBonus) 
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

		// The camera stays still until Update's speed ramp sets a speed.
		DrasariaCameraScroller.instance.speed = 0f;

		useGUILayout = false;
		Screen.orientation = ScreenOrientation.Landscape;

		StartCoroutine("WaitScreen");
	}

	IEnumerator WaitScreen()
	{
		yield return new WaitForEndOfFrame();
		timer.SetActive(true);
	}

	IEnumerator WaitReborn()
	{
		yield return new WaitForSeconds(1f);
		rebornPanel.SetActive(false);
		reborn = false;
	}

	public void StartChoose(){

		this.mask.SetActive(true);
		DrasariaSoundController.instance.StopRun();
		this.box_choosePlayer.SetActive(true);
	}

	/// <summary>
	/// Index 1 picks player1 and any other value picks player2; the base animation speeds 1.2 and
	/// 0.55 match the 200 to 300 band.
	/// </summary>
	public void Choose(int index) {
		DrasariaSoundController.instance.Play(DrasariaSoundController.instance.button);

		if(index == 1)
		{
			this.player1.SetActive(true);
		}
		else
		{
			this.player2.SetActive(true);
		}

		DrasariaPlayerController.instance.SetChar(index);

		UpdateAnimationSpeed(1.2f,0.55f);

		this.mask.SetActive(false);

		this.box_choosePlayer.SetActive(false);

		this.btn_jump.SetActive(true);
		this.btn_slide.SetActive(true);

		this.scoreText.gameObject.SetActive(true);

		this.coinImage.SetActive(true);
		this.drasaria.SetActive(true);

		// Must be found before play becomes true, since Update resizes it every frame.
		bar = drasaria.transform.FindChild("BoxBar/Bar").GetComponent<RectTransform>();

		play = true;

		DrasariaSoundController.instance.PlayRun();
		gameTimer.instance.startTimerCount();

	}

	/// <summary>
	/// Applies one playback speed to the jump and slide clips of both runners, the friend and the
	/// player controller. slideSpeed becomes slideTime, and later bands pair a faster clip with a
	/// shorter slide, from 1.2/0.55 up to 1.7/0.3.
	/// </summary>
	private void UpdateAnimationSpeed(float animSpeed, float slideSpeed) 
	{
		DrasariaPlayerController.instance.anim["JumpPlayerAnimation"].speed = animSpeed;

		this.player1.transform.FindChild("jump").GetComponent<Animation>()["JumpAnimation1"].speed = animSpeed;
		this.player1.transform.FindChild("slide").GetComponent<Animation>()["SlideAnimation1"].speed = animSpeed;
		
		this.player2.transform.FindChild("jump").GetComponent<Animation>()["JumpAnimation2"].speed = animSpeed;
		this.player2.transform.FindChild("slide").GetComponent<Animation>()["SlideAnimation2"].speed = animSpeed;
		
		this.friend.transform.FindChild("jump").GetComponent<Animation>()["JumpAnimation3"].speed = animSpeed;
		this.friend.transform.FindChild("slide").GetComponent<Animation>()["SlideAnimation3"].speed = animSpeed;
		
		DrasariaPlayerController.instance.animFriend["JumpFriendAnimation"].speed = animSpeed;
		DrasariaPlayerController.instance.slideTime = slideSpeed;
	}

	/// <summary>
	/// Does nothing while the form is already active. A running mrRensaren phase is ended early,
	/// the same way Update ends it. The button only returns when the bar is full again.
	/// </summary>
	public void Drasaria()
	{
		if(!drasariaMode)
		{
			if(mrRensarenMode)
			{
				mrRensarenMode = false;
				mrRensarenTime = 0;
				
				DrasariaSpawnerController.instance.spawnObstacleTime = 0;

				StartCoroutine(MrRensarenWait());
			}

			DrasariaSoundController.instance.Play(DrasariaSoundController.instance.henshin);

			DrasariaPlayerController.instance.SpawnEffect(DrasariaPlayerController.instance.effectBerubah, DrasariaPlayerController.instance.spawnEffectBerubah);

			this.btn_drasaria.gameObject.SetActive(false);

			this.btn_jump.SetActive(false);
			this.btn_slide.SetActive(false);

			drasariaMode = true;
			// Saved so that when the bar empties Update can restore the speed; while the form
			// lasts Update skips the ramp, so the camera speed set below holds.
			tmpSpeed = speedGame;

			if(this.player1.activeSelf)
			{
				this.player1.SetActive(false);
				this.player1Special.SetActive(true);

				speedGame = 300f;
				// The camera speed is a per-frame value taken from this frame's deltaTime: at 60
				// fps, 300 / 1.9 * 0.0167 gives about 2.63.
				DrasariaCameraScroller.instance.speed = speedGame / 1.9f * Time.deltaTime;
			}

			if(this.player2.activeSelf)
			{
				this.player2.SetActive(false);
				this.player2Special.SetActive(true);

				speedGame = 100f;
				DrasariaCameraScroller.instance.speed = speedGame / 2f * Time.deltaTime;

				// Player2's form fixes the spawn interval range at 1 to 1.
				DrasariaSpawnerController.instance.trMin = 1f;
				DrasariaSpawnerController.instance.trMax = 1f;
			}
		}
	}

	void Update() 
	{
		// Until the manager allows it, nothing advances, including mTimer.
		if(!mGameManager.canStartGame)
		{
			return;
		}

		if(play == true) 
		{
			//timer count
			mTimer += Time.deltaTime;
			length += 10 * Time.deltaTime;

			if(!drasariaMode)
			{
				// Normal running earns 10 per second, player1's form 20 and player2's form 5, so
				// 30 seconds of normal running shows 300 M.
				score += 10 * Time.deltaTime;
			}

			else
			{
				if(player1Special.activeSelf)
				{
					score += 20 * Time.deltaTime;
				}
				else if(player2Special.activeSelf)
				{
					score += 5 * Time.deltaTime;
				}
			}
			
			scoreText.text = (int)score + " M";

			//update drasaria bar
			//check drasaria mode
			if(!drasariaMode && drasariaTime < 100)
			{
				// Fills at 10 per second, so an empty bar is full after 10 seconds.
				drasariaTime += 100 * Time.deltaTime * 0.1f;
				bar.sizeDelta = new Vector2(drasariaTime, 10f);
			}

			else if(!drasariaMode && drasariaTime >= 100f)
			{
				btn_drasaria.gameObject.SetActive(true);
				// Clamped because the last fill step can pass 100; the bar width equals
				// drasariaTime.
				drasariaTime = 100f;
				bar.sizeDelta = new Vector2(100f, 10f);
			}

			//check drasaria mode
			if(drasariaMode && drasariaTime > 0)
			{
				if(player1Special.activeSelf)
				{
					// Player1's form drains a full bar in 4 seconds, and player2's form in 10.
					drasariaTime -= 25 * Time.deltaTime;
				}
			
				else if(player2Special.activeSelf)
				{
					drasariaTime -= 10 * Time.deltaTime;
				}

				bar.sizeDelta = new Vector2(drasariaTime, 10f);
			}

			else if(drasariaMode && drasariaTime <= 0)
			{
				DrasariaSoundController.instance.Play(DrasariaSoundController.instance.henshin);

				drasariaMode = false;
				drasariaTime = 0;
				bar.sizeDelta = new Vector2(0f, 10f);

				this.btn_jump.SetActive(true);
				this.btn_slide.SetActive(true);

				speedGame = tmpSpeed;
				DrasariaCameraScroller.instance.speed = speedGame / 2f * Time.deltaTime;

				DrasariaPlayerController.instance.SpawnEffect(DrasariaPlayerController.instance.effectBerubah, DrasariaPlayerController.instance.spawnEffectBerubah);

				// The collider stays off until WaitNormal finishes blinking the restored runner
				// and turns it back on.
				DrasariaPlayerController.instance.GetComponent<BoxCollider>().enabled = false;

				if(player1Special.activeSelf)
				{
					this.player1.SetActive(true);
					this.player1Special.SetActive(false);

					StartCoroutine(WaitNormal(this.player1));
				}

				if(player2Special.activeSelf)
				{
					this.player2.SetActive(true);
					this.player2Special.SetActive(false);

					StartCoroutine(WaitNormal(this.player2));
				}
			}

			//check mrRensarenTime 
			if(mrRensarenMode)
			{
				mrRensarenTime += 2 * Time.deltaTime;

				if(mrRensarenTime >= 10)
				{
					mrRensarenMode = false;
					mrRensarenTime = 0;
					
					DrasariaSpawnerController.instance.spawnObstacleTime = 0;

					StartCoroutine(MrRensarenWait());
				}
			}

			if(!drasariaMode)
			{
				// Speed grows by 2 per second only below length 500; after that, speedGame and the
				// camera speed stop changing.
				if(length < 500f)
				{
					speedGame += Time.deltaTime * 2;
					DrasariaCameraScroller.instance.speed = speedGame / 2f * Time.deltaTime;
				}

				// Below 200 and between 400 and 500 no band matches, so the values from Choose, or
				// from the last band, stay in force.
				if(length >= 200f && length < 300f)
				{
					DrasariaSpawnerController.instance.trMin = 0.7f;
					DrasariaSpawnerController.instance.trMax = 1f;
					UpdateAnimationSpeed(1.2f,0.55f);
				}

				if(length >= 300f && length < 400f)
				{
					DrasariaSpawnerController.instance.trMin = 0.6f;
					DrasariaSpawnerController.instance.trMax = 0.8f;
					UpdateAnimationSpeed(1.3f,0.5f);
				}

				if(length >= 500f && length < 600f)
				{
					DrasariaSpawnerController.instance.trMin = 0.5f;
					DrasariaSpawnerController.instance.trMax = 0.6f;
					UpdateAnimationSpeed(1.6f,0.4f);
				}

				if(length >= 600f)
				{
					DrasariaSpawnerController.instance.trMin = 0.5f;
					DrasariaSpawnerController.instance.trMax = 0.5f;
					UpdateAnimationSpeed(1.7f,0.3f);
				}
			}

			// Zeroes speed, spawn intervals and slide time so nothing keeps moving.
			// StopAllCoroutines also cancels a pending WaitNormal or MrRensarenWait before the end
			// sequence starts.
			if(gameOver) 
			{
				// Clearing play makes this block run a single time; when GameOver later sets
				// gameOver again, Update no longer reaches this check.
				play = false;
				pause = false;
				drasariaMode = false;
				mrRensarenMode = false;

				DrasariaPlayerController.instance.sliding = false;
				DrasariaPlayerController.instance.jumping = false;
				DrasariaPlayerController.instance.falling = false;
				DrasariaPlayerController.instance.control = false;
				
				gameTimer.instance.canUpdate = false;
				
				this.btn_jump.SetActive(false);
				this.btn_slide.SetActive(false);

				this.scoreText.gameObject.SetActive(false);
				this.btn_drasaria.gameObject.SetActive(false);

				this.coinImage.SetActive(false);
				this.drasaria.SetActive(false);
				
				DrasariaCameraScroller.instance.speed = 0;

				DrasariaSoundController.instance.StopRun();

				speedGame = 0f;
				DrasariaSpawnerController.instance.trMin = 0f;
				DrasariaSpawnerController.instance.trMax = 0f;
				DrasariaPlayerController.instance.slideTime = 0f;

				DrasariaPlayerController.instance.friend.SetActive(false);
				DrasariaPlayerController.instance.transform.FindChild("Friend/Shadow").gameObject.SetActive(false);
				StopAllCoroutines();
				StartCoroutine("WaitGameover");
			}
		}
	}

	/// <summary>
	/// Ten 0.1 second waits make about one second of blinking. The back-to-back toggle near the end
	/// has no wait, so the runner ends up visible before the collider comes back. Game over's
	/// StopAllCoroutines cancels this, and the collider then stays off.
	/// </summary>
	IEnumerator WaitNormal(GameObject playerActive) 
	{
		playerActive.SetActive(false);
		yield return new WaitForSeconds(0.1f);
		
		playerActive.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		
		playerActive.SetActive(false);
		yield return new WaitForSeconds(0.1f);
		
		playerActive.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		
		playerActive.SetActive(false);
		yield return new WaitForSeconds(0.1f);
		
		playerActive.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		
		playerActive.SetActive(false);
		yield return new WaitForSeconds(0.1f);
		
		playerActive.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		
		playerActive.SetActive(false);
		yield return new WaitForSeconds(0.1f);
		
		playerActive.SetActive(true);
		
		playerActive.SetActive(false);
		yield return new WaitForSeconds(0.1f);
		
		playerActive.SetActive(true);
		
		DrasariaPlayerController.instance.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Plays the effect and hides the friend and its shadow, then clears spawningMrRensaren after
	/// 10 seconds unless game over cancels the coroutine first.
	/// </summary>
	private IEnumerator MrRensarenWait() 
	{
		DrasariaPlayerController.instance.SpawnEffect(DrasariaPlayerController.instance.effectMrRensaren, DrasariaPlayerController.instance.spawnEffectMrRensaren);

		DrasariaPlayerController.instance.friend.SetActive(false);
		DrasariaPlayerController.instance.transform.FindChild("Friend/Shadow").gameObject.SetActive(false);

		yield return new WaitForSeconds(10f);
		DrasariaSpawnerController.instance.spawningMrRensaren = false;
	}

	private IEnumerator WaitGameover() 
	{
		DrasariaPlayerController.instance.player.transform.FindChild("run").gameObject.SetActive(false);
		DrasariaPlayerController.instance.player.transform.FindChild("jump").gameObject.SetActive(false);
		DrasariaPlayerController.instance.player.transform.FindChild("slide").gameObject.SetActive(false);

		// With holes set, the run pose stays visible instead of the die pose.
		if(!DrasariaPlayerController.instance.holes)
		{
			DrasariaPlayerController.instance.player.transform.FindChild("die").gameObject.SetActive(true);
		}
		else
		{
			DrasariaPlayerController.instance.player.transform.FindChild("run").gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(1f);

		// With topiSakti, GameOver takes its topiSakti path to LoadGameOverTopiSakti; otherwise
		// the shop counts the results up.
		if(mGameManager.topiSakti)
		{
			GameOver();
		}

		else
		{

			this.shop.SetActive(true);

			this.resultJarak.text = string.Empty;
			this.resultCoin.text = string.Empty;
			this.resultScore.text = string.Empty;
			
			yield return new WaitForSeconds(0.3f);
			int jarakAnimate = 0;

			if(!soundBtn.mute)
			{
				AudioManager.instance.SFX(AudioManager.instance.sfx_coin);
			}

			// Each count steps by max(1, total / 10) every 0.05 seconds. For a score of 237 the
			// step is 23, showing 0, 23 … 230 and then the exact 237. The floor of 1 keeps totals
			// under 10 moving, and a total of 0 skips the loop.
			while(jarakAnimate < (int)score)
			{
				yield return new WaitForSeconds(0.05f);
				resultJarak.text = string.Empty + jarakAnimate;
				jarakAnimate += Mathf.Max(1, (int)score / 10);
			}
			
			resultJarak.text = string.Empty + (int)score;
			
			yield return new WaitForSeconds(0.3f);
			int coinAnimate = 0;

			if(!soundBtn.mute)
			{
				AudioManager.instance.SFX(AudioManager.instance.sfx_coin);
			}

			while(coinAnimate < (int)coin)
			{
				yield return new WaitForSeconds(0.05f);
				resultCoin.text = string.Empty + coinAnimate;
				coinAnimate += Mathf.Max(1, (int)coin / 10);
			}
			
			resultCoin.text = string.Empty + (int)coin;
			
			yield return new WaitForSeconds(0.3f);
			int scoreAnimate = 0;

			if(!soundBtn.mute)
			{
				AudioManager.instance.SFX(AudioManager.instance.sfx_coin);
			}

			// The final score adds the whole metres and the coins.
			while(scoreAnimate < ((int)score + (int)coin))
			{
				yield return new WaitForSeconds(0.05f);
				resultScore.text = string.Empty + scoreAnimate;
				scoreAnimate += Mathf.Max(1, ((int)score + (int)coin) / 10);
			}

			resultScore.text = string.Empty + ((int)score + (int)coin);
		}
	}

	/// <summary>
	/// GameOver sets gameOver and, without topiSakti, goes on to LoadGameOver.
	/// </summary>
	public void CloseShop()
	{
		if(!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		shop.SetActive(false);
		DrasariaPlayerController.instance.player.SetActive(false);

		GameOver();
	}

	/// <summary>
	/// Closes the topiSakti result panel and loads the gameover scene directly.
	/// </summary>
	public void CloseResult()
	{
		if(!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
		
		result.SetActive(false);
		DrasariaPlayerController.instance.player.SetActive(false);

		StartCoroutine("LoadGameOver");
	}

	void GameOver()
	{
		gameOver = true;

		if(mGameManager.topiSakti)
		{
			StartCoroutine("LoadGameOverTopiSakti");
		}

		else
		{
			StartCoroutine("LoadGameOver");
		}
	}

	/// <summary>
	/// Clears the carried values so the next round starts from zero, then stores the timer and
	/// final score for the gameover scene before switching to portrait.
	/// </summary>
	IEnumerator LoadGameOver()
	{
		yield return new WaitForSeconds(0.5f);
		mGameManager.instance.tempScore = 0;
		mGameManager.instance.tempCoin = 0;
		mGameManager.instance.tempTimerCount = 0;
		mGameManager.instance.tempTimeSec = 0;

		mGameManager.timerCount =  (int)(float)mTimer;
		mGameManager.finalScore = (int)score + (int)coin;
		gameTimer.instance.loadingWindow.SetActive(true);
		Screen.orientation = ScreenOrientation.Portrait;
		yield return new WaitForSeconds(2f);
		SceneManager.LoadScene("gameover");
	}

	IEnumerator LoadGameOverTopiSakti()
	{
		yield return new WaitForSeconds(0.5f);

		// Carries the totals into the reloaded scene and clears replayBonus, so that round ends on
		// the result panel instead of replaying again.
		if(mGameManager.replayBonus)
		{
			mGameManager.instance.tempScore = (int)score;
			mGameManager.instance.tempCoin = (int)coin;
			mGameManager.instance.tempTimerCount = (int)(float)mTimer;
			
			gameTimer.instance.replayTime();
			
			mGameManager.replayBonus = false;
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}

		else
		{

			// Counts up into the second set of result texts with the same stepping as the shop.
			result.SetActive(true);
			this.resultJarak2.text = string.Empty;
			this.resultCoin2.text = string.Empty;
			this.resultScore2.text = string.Empty;
			
			yield return new WaitForSeconds(0.3f);
			int jarakAnimate = 0;
			
			if(!soundBtn.mute)
			{
				AudioManager.instance.SFX(AudioManager.instance.sfx_coin);
			}
			
			while(jarakAnimate < (int)score)
			{
				yield return new WaitForSeconds(0.05f);
				resultJarak2.text = string.Empty + jarakAnimate;
				jarakAnimate += Mathf.Max(1, (int)score / 10);
			}
			
			resultJarak2.text = string.Empty + (int)score;
			
			yield return new WaitForSeconds(0.3f);
			int coinAnimate = 0;
			
			if(!soundBtn.mute)
			{
				AudioManager.instance.SFX(AudioManager.instance.sfx_coin);
			}
			
			while(coinAnimate < (int)coin)
			{
				yield return new WaitForSeconds(0.05f);
				resultCoin2.text = string.Empty + coinAnimate;
				coinAnimate += Mathf.Max(1, (int)coin / 10);
			}
			
			resultCoin2.text = string.Empty + (int)coin;
			
			yield return new WaitForSeconds(0.3f);
			int scoreAnimate = 0;
			
			if(!soundBtn.mute)
			{
				AudioManager.instance.SFX(AudioManager.instance.sfx_coin);
			}
			
			while(scoreAnimate < ((int)score + (int)coin))
			{
				yield return new WaitForSeconds(0.05f);
				resultScore2.text = string.Empty + scoreAnimate;
				scoreAnimate += Mathf.Max(1, ((int)score + (int)coin) / 10);
			}
			
			resultScore2.text = string.Empty + ((int)score + (int)coin);
		}
	}
}
