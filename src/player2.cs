/*
 * Runs game two's tap-to-jump player: each tap on the player, once the delay cooldown has run out,
 * launches it upward with a random sideways speed and scores a point. Side walls at x ±3.5 push it
 * back toward the middle. Start restores the score and timer carried in mGameManager, and leaving
 * the camera's view ends the run or opens the shop first. LoadGameOver then reloads for a bonus
 * replay or loads the gameover scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class player2 : MonoBehaviour {
	public static player2 instance;
	public AudioClip jumpSFX;
	public AudioClip gameoverSFX;
	public GameObject mBuletan;
	bool firstUpdate;
	private Rigidbody2D myRig;
	public GameObject shop;
	public int jumpF;
	public int midleJumpF;
	public int maxJumpF;
	/// <summary>
	/// Seconds left before another tap is accepted; delayTime keeps the configured value so jump
	/// can refill it.
	/// </summary>
	public float delay;
	/// <summary>
	/// Gravity scale set when the first jump starts the run; later taps raise this value toward 6.
	/// </summary>
	public float grav;
	public Text scoreText;
	cam2 camScript;
	public Transform camTrans;
	public GameObject timerManager;
	Transform myTrans;
	ObscuredInt score;
	float delayTime;
	bool gameOver;
	bool start;
	public GameObject touchObj;
	private ObscuredFloat mTimer;

	public GameObject rebornPanel;
	private bool reborn;
	private float lastY = -50f;

	private void Start () {
		instance = this;
		firstUpdate = true;

		start = false;
		gameOver = false;

		ObscuredCheatingDetector.StartDetection (onCheaterDetected);

		myRig = GetComponent<Rigidbody2D> ();
		camScript = camTrans.GetComponent<cam2> ();
		myTrans = transform;

		mGameManager.gameNumber = 2;
		delayTime = delay;

		score = mGameManager.instance.tempScore;
		scoreText.text = score + string.Empty;

		mTimer = mGameManager.instance.tempTimerCount;

		if (mGameManager.topiSakti) {
			if (!mGameManager.replayBonus) {
				reborn = true;
				rebornPanel.SetActive (true);

				rebornPanel.GetComponent<Animation> ().Play ();
				StartCoroutine ("WaitReborn");
			} else {
				reborn = false;
			}
		}
	}

	IEnumerator WaitReborn () {
		yield return new WaitForSeconds (1f);
		rebornPanel.SetActive (false);
		reborn = false;
	}

	void onCheaterDetected () {
		Application.Quit ();
	}

	/// <summary>
	/// Leaving the view is the fail condition; the gameOver check keeps the end-of-run steps from
	/// repeating.
	/// </summary>
	void OnBecameInvisible () {
		if (!soundBtn.mute)
			AudioSource.PlayClipAtPoint (gameoverSFX, Vector2.zero);
		if (gameOver) {
			return;
		}
		if (mGameManager.topiSakti) {
			GameOver ();
		} else {
			gameOver = true;
			gameTimer.instance.canUpdate = false;
			shop.SetActive (true);
		}
	}

	public void CloseShop () {
		if (!soundBtn.mute) AudioManager.instance.SFX_Btn ();
		shop.SetActive (false);
		GameOver ();
	}

	IEnumerator plusScore () {
		while (!gameOver) {
			yield return new WaitForSeconds (1f);
			score++;
			scoreText.text = score + string.Empty;
		}
	}

	private void Update () {

		if (!mGameManager.canStartGame) {
			return;
		}

		if (gameOver) {
			return;
		}

		if (firstUpdate) {
			firstUpdate = false;
		}
		// The camera follows only once the player is at least one unit above its centre.
		if (myTrans.position.y >= camTrans.position.y + 1f && camScript) {
			camScript.camUpdate ();
		}

		if (start)
			mTimer += Time.deltaTime;
		
		if (delay > 0)
			delay -= Time.deltaTime;
		
		// Past either wall the sprite turns to face inward and horizontal speed becomes 5 to 10
		// units inward, keeping vertical speed.
		if (myTrans.position.x < -3.5f) {
			myTrans.localScale = new Vector3 (-1, 1, 1);
			myRig.velocity = new Vector2 (randWallForce (), myRig.velocity.y);
		} else if (myTrans.position.x > 3.5f) {
			myTrans.localScale = new Vector3 (1, 1, 1);
			myRig.velocity = new Vector2 (-randWallForce (), myRig.velocity.y);
		}
		if (Input.GetKeyDown (KeyCode.Space) && delay <=0) {
		}
	}

	/// <summary>
	/// Fires for clicks or taps on this object's collider; taps are ignored during the cooldown and
	/// while reborn is set.
	/// </summary>
	private void OnMouseDown () {
		if (delay <= 0 && !reborn) {
			jump ();
			mBuletan.SetActive (true);
			if (grav <= 6)grav += Time.deltaTime;
		}
	}

	private void jump () {
		if (!start && !reborn) {
			start = true;
			touchObj.SetActive (false);
			myRig.gravityScale = grav;
			timerManager.GetComponent<gameTimer> ().startTimerCount ();
		}
		delay = delayTime; 
		int extraForce = RandX ();
		if (extraForce < 0) {
			base.transform.localScale = new Vector3 (1, 1, 1);
		} else if (extraForce > 0) {
			base.transform.localScale = new Vector3 (-1, 1, 1);
		}
		myRig.velocity = Vector2.zero;
		// Velocity is replaced outright, so every jump rises at jumpF however fast the player was
		// falling.
		myRig.velocity = new Vector2 (extraForce, jumpF);
		tambahScore ();
		if (!soundBtn.mute)
			AudioSource.PlayClipAtPoint (jumpSFX, Vector2.zero);
	}

	int randJump () {
		int r = Random.Range (0, 3);
		if (r == 0)
			return jumpF;
		else if (r == 1)
			return midleJumpF;
		else
			return maxJumpF;
	}

	int randWallForce () {
		return Random.Range (5, 11);
	}

	private void GameOver () {
		gameOver = true;
		// A negative score is clamped to zero before the results are stored.
		if ((int)score < 0) {
			score = 0;
		}
		StartCoroutine (LoadGameOver ());
	}

	IEnumerator LoadGameOver () {
		gameTimer.instance.canUpdate = false;
		yield return new WaitForSeconds (1f);
		if (mGameManager.replayBonus) {
			mGameManager.instance.tempScore = score;
			mGameManager.instance.tempTimerCount = (int)mTimer;

			gameTimer.instance.replayTime ();
			mGameManager.replayBonus = false;
			SceneManager.LoadScene (SceneManager.GetActiveScene().name);
		} else {
			mGameManager.instance.tempScore = 0;
			mGameManager.instance.tempTimerCount = 0;
			mGameManager.instance.tempTimeSec = 0;
			mGameManager.finalScore = score;
			mGameManager.timerCount = (int)mTimer;
			SceneManager.LoadScene ("gameover");
		}
	}

	int RandX () {
		// Random.Range(-3, 4) yields -3 to 3: -3 and -2 give -8, 2 and 3 give 8, and -1, 0 or 1
		// pass through, so a strong kick comes two times in seven each way.
		int r = Random.Range (-3, 4);
		if (r < -1)
			return -(8);
		else if (r > 1)
			return (8);
		else
			return r;
	}

	private void tambahScore () {
		score++;
		scoreText.text = score + string.Empty;
	}
}
