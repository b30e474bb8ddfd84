/*
 * Runs game one's charge-and-jump player: holding a touch or Space swings a power value up and
 * down, and releasing applies it as a jump force. Each landing on a new platform scores a point.
 * Start restores the score and timer carried in mGameManager, and Update reads input until
 * gameOver is set. Enemy contact either ends the run or opens the shop first, and LoadGameOver
 * either reloads for a bonus replay or loads the gameover scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

public class player1 : MonoBehaviour {
	public static player1 instance;
	private float speedForce = 1300f;
	public AudioClip jumpSFX;
	public AudioClip scoreSFX;
	public AudioClip gameoverSFX;
	private bool firstUpdate;
	public Transform left;
	public Transform middle;
	public Transform right;

	public GameObject bar;
	public GameObject allBar;
	public GameObject timerManager;
	public GameObject shop;
	public Text scoretext;
	public int maxForce;
	private int barDiv;
	public bool canjump;
	private bool gameOver;
	/// <summary>
	/// The platform last landed on; landing on it again restores jumping without scoring.
	/// </summary>
	private Transform lastTrans;
	private Transform myTrans;
	private bool max;
	/// <summary>
	/// Charged force applied upward in release; powerY, set to one fifth of it, is applied
	/// rightward.
	/// </summary>
	public int powerx;
	public int powerY;
	private ObscuredInt score;
	private Animator anim;
	private Rigidbody2D myRig;
	private bool start;
	public GameObject rebornPanel;
	/// <summary>
	/// While true, the first tap or Space press cannot start the run; WaitReborn clears it after
	/// one second.
	/// </summary>
	private bool reborn;
	public GameObject touchObj;
	private ObscuredFloat mTimer;

	private void Start () {
		instance = this;
		canjump = false;
		firstUpdate = true;
		start = false;
		max = false;
		// Registers a callback that quits the application when the detector reports tampered
		// obscured values.
		ObscuredCheatingDetector.StartDetection (onCheaterDetected);

		myTrans = transform;
		myRig = GetComponent<Rigidbody2D> ();
		powerx = powerY = 0;
		allBar.SetActive (false);
		anim = GetComponent<Animator> ();
		mGameManager.gameNumber = 1;
		barDiv = maxForce / 10;
		// Starts one below the carried score; each landing on a new platform adds one through
		// tambahScore.
		score = mGameManager.instance.tempScore -1;
		scoretext.text = score + string.Empty;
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
		mTimer = mGameManager.instance.tempTimerCount;
	}
	IEnumerator WaitReborn () {
		yield return new WaitForSeconds (1f);
		rebornPanel.SetActive (false);
		reborn = false;
	}
	void onCheaterDetected () {
		Application.Quit ();
	}

	IEnumerator waitForReady () {
		while (!mGameManager.canStartGame) {
			yield return 0;
		}
	}

	public void CloseShop () {
		if (!soundBtn.mute) AudioManager.instance.SFX_Btn ();
		shop.SetActive (false);
		GameOver ();
	}

	private void tambahScore () {
		score++;
		scoretext.text = score + string.Empty;
		if (!soundBtn.mute)
			AudioSource.PlayClipAtPoint (scoreSFX, Vector2.zero);
	}

	private void Update () {
		if (gameOver)
			return;
		
		if (!mGameManager.canStartGame) {
			return;
		}

		// While the touch prompt is shown, the first mouse-button release hides it, starts the
		// timer and allows the first charge.
		if (touchObj.activeSelf) {
			if (Input.GetMouseButtonUp (0)) {
				touchObj.SetActive (false);
				timerManager.GetComponent<gameTimer> ().startTimerCount ();
				canjump = true;
			}
		} else {
			if (firstUpdate) {
				firstUpdate = false;
			}

			if (start)
				mTimer += Time.deltaTime;

			// Touch input: Began marks the run started and re-checks grounding, Stationary
			// charges, and Ended releases the jump.
			if (Input.touchCount <= 0) {
			} else {
				Touch t = Input.GetTouch (0);
				if (t.phase == TouchPhase.Began) {
					if (!start && !reborn) {
						start = true;
					}
					if (cekGrounded ())
						canjump = true;
				}
				if (t.phase == TouchPhase.Stationary) {
					if (!start) {
						start = true;
						timerManager.GetComponent<gameTimer> ().startTimerCount ();
					}
					if (canjump)
						Charge ();
				}
				if (t.phase == TouchPhase.Ended && canjump) {
					release ();
				}
			}

			if (Input.GetKey (KeyCode.Space) && canjump) {
				if (!start && !reborn) {
					start = true;
					touchObj.SetActive (false);
					timerManager.GetComponent<gameTimer> ().startTimerCount ();
				}
				Charge ();
			}
			if (Input.GetKeyUp (KeyCode.Space) && canjump)
				release ();
		}
	}

	/// <summary>
	/// Clearing canjump blocks another jump until a landing, and setting spawner1.boom makes the
	/// spawner add the next batch of platforms.
	/// </summary>
	private void release () {
		canjump = false;
		spawner1.boom = true;
		//player moving
		if (powerx < 800) {
			powerx = 800;
			powerY = powerx / 5;
		}
		myRig.AddForce (Vector2.up * powerx);
		myRig.AddForce (Vector2.right * powerY);
		powerx = powerY = 0;
		anim.SetBool ("charging", false);
		powerx = powerY = 0;
		bar.transform.localScale = new Vector3 (powerx / barDiv, 1f, 1f);
		allBar.SetActive (false);

		//audio
		if (!soundBtn.mute)
			AudioSource.PlayClipAtPoint (jumpSFX, Vector2.zero);
	}

	/// <summary>
	/// Runs every frame while input is held: powerx climbs by speedForce * deltaTime, about 21 per
	/// frame at 60 fps, to maxForce, then falls back to 0, so release timing picks the force.
	/// </summary>
	private void Charge () {
		allBar.SetActive (true);
		// Bar width is powerx * 2 / maxForce, so a full charge shows scale 2 and a half charge
		// scale 1.
		bar.transform.localScale = new Vector3 (powerx*2f/maxForce, 1f, 1f);
		anim.SetBool ("landing", false);
		anim.SetBool ("charging", true);
		if (!max) {
			powerx += (int)(speedForce * Time.deltaTime);
			if (powerx > maxForce) {
				max = true;
				powerx = maxForce;
			}
		} else {
			powerx -= (int)(speedForce * Time.deltaTime);
			if (powerx < 0) {
				max = false;
				powerx = 0;
			}
		}
		powerY = powerx / 5;
	}

	/// <summary>
	/// An enemy trigger with topiSakti ends the run now; otherwise play stops, the timer freezes
	/// and the shop opens until CloseShop finishes the run.
	/// </summary>
	private void OnTriggerEnter2D (Collider2D coll) {
		if (coll.gameObject.CompareTag ("enemy")) {
			if (!soundBtn.mute)
				AudioSource.PlayClipAtPoint (gameoverSFX, Vector2.zero);
			if (mGameManager.topiSakti) {
				GameOver ();
			} else {
				gameOver = true;
				gameTimer.instance.canUpdate = false;
				shop.SetActive (true);
			}
		}

	}

	private void OnCollisionEnter2D (Collision2D coll) {
		if (gameOver) {
			return;
		}
		
		// Landing again on the same platform readies the next jump but adds no score.
		if (lastTrans != null && coll.transform == lastTrans) {
			if (cekGrounded ()) {
				lastTrans = coll.transform;
				anim.SetBool ("landing", true);
				canjump = true;
				GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			}
			return;
		}

		if (cekGrounded ()) {

			lastTrans = coll.transform;
			anim.SetBool ("landing", true);
			canjump = true;
			tambahScore ();
			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		} 

		if (coll.gameObject.CompareTag ("enemy")) {
			if (mGameManager.topiSakti) {
				GameOver ();
			} else {
				GameOver ();

			}
		}
	}

	/// <summary>
	/// Grounded when any of three lines from the body to the left, middle or right probe points
	/// crosses a collider on the Ground layer.
	/// </summary>
	private bool cekGrounded () {
		if (Physics2D.Linecast (myTrans.position, left.position, 1 << LayerMask.NameToLayer ("Ground")))
			return true;
		if (Physics2D.Linecast (myTrans.position, middle.position, 1 << LayerMask.NameToLayer ("Ground")))
			return true;
		if (Physics2D.Linecast (myTrans.position, right.position, 1 << LayerMask.NameToLayer ("Ground")))
			return true;
		return false;
	}

	private void GameOver () {
		gameOver = true;
		StartCoroutine (LoadGameOver ());
	}

	/// <summary>
	/// After a one-second pause with the timer frozen, a pending bonus replay stores score and
	/// seconds, clears the flag and reloads this scene, so the next game over takes the other
	/// branch; otherwise the carried values are zeroed and the results go to the gameover scene.
	/// </summary>
	IEnumerator LoadGameOver () {
		gameTimer.instance.canUpdate = false;
		yield return new WaitForSeconds (1f);
		if (mGameManager.replayBonus) {
			mGameManager.instance.tempScore = score;
			mGameManager.instance.tempTimerCount = (int)mTimer;
			gameTimer.instance.replayTime ();
			mGameManager.replayBonus = false;
			SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
		} else {
			mGameManager.instance.tempScore = 0;
			mGameManager.instance.tempTimerCount = 0;
			mGameManager.instance.tempTimeSec = 0;
			mGameManager.timerCount = (int)mTimer;
			mGameManager.finalScore = score;
			SceneManager.LoadScene ("gameover");
		}
	}
}
