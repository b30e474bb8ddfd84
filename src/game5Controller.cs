/*
 * Builds the board in Start so that no three equal blocks stand in a row or column, and restores
 * the score and timer that mGameManager keeps across a bonus replay. Update turns a hovered pair
 * into a swap coroutine when the two are orthogonal neighbours and no check is running; the
 * coroutine clears lines repeatedly until the board is stable, then looks for any remaining move.
 * Ending either opens the shop or, with topiSakti, goes straight to the game-over path, which
 * saves the score for a replay of the same scene or for the gameover scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Drives game 5: a board of blocks on whole coordinates from this object's position. Two
/// neighbouring blocks picked by hovering (Balok.select and Balok.moveTo) swap; lines of three or
/// more equal blocks explode and score, the blocks above fall and the board refills from the top;
/// a swap that makes no line is swapped back. The run ends when no swap can make a line.
/// </summary>
public class game5Controller : MonoBehaviour {
	public static game5Controller instance;
	/// <summary>
	/// InChecking blocks new swaps while a swap and its cascades are being resolved.
	/// </summary>
	public static bool InChecking;
	public static bool canUpdateScore;

	public GameObject[] balokPrefab;
	public int width = 6;
	public int height = 6;
	public GameObject shop;
	public GameObject timerManager;
	public Text scoreText;

	Balok[,] board;
	ObscuredInt score;
	ObscuredFloat mTimer;
	bool gameOver;
	bool start;

	void Start () {
		instance = this;
		mGameManager.gameNumber = 5;
		score = mGameManager.instance.tempScore;
		scoreText.text = score + string.Empty;
		mTimer = mGameManager.instance.tempTimerCount;

		board = new Balok[width, height];
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				int id;
				do {
					id = Random.Range (0, balokPrefab.Length);
				} while ((x > 1 && board [x - 1, y].ID == id && board [x - 2, y].ID == id) || (y > 1 && board [x, y - 1].ID == id && board [x, y - 2].ID == id));
				board [x, y] = Spawn (id, x, y);
			}
		}
		InChecking = false;
		canUpdateScore = true;
	}

	Balok Spawn (int id, int x, int y) {
		GameObject go = Instantiate (balokPrefab [id], transform.position + new Vector3 (x, y, 0), Quaternion.identity) as GameObject;
		go.transform.SetParent (transform);
		return go.GetComponent<Balok> ();
	}

	void Update () {
		if (gameOver || !mGameManager.canStartGame) {
			return;
		}
		// The run's time only counts after the first hovered pair.
		if (start) {
			mTimer += Time.deltaTime;
		}
		if (Balok.select && Balok.moveTo && !InChecking) {
			if (!start) {
				start = true;
				timerManager.GetComponent<gameTimer> ().startTimerCount ();
			}
			Vector2 a = Cell (Balok.select), b = Cell (Balok.moveTo);
			// Only cells at Manhattan distance 1 swap, e.g. (2,3) and (3,3); a diagonal such as
			// (2,3) and (3,4) gives 2 and is ignored, though the selection is still cleared.
			if (Mathf.Abs (a.x - b.x) + Mathf.Abs (a.y - b.y) == 1) {
				StartCoroutine (SwapAndCheck ((int)a.x, (int)a.y, (int)b.x, (int)b.y));
			}
			Balok.select.localScale = Vector3.one;
			Balok.moveTo.localScale = Vector3.one;
			Balok.select = null;
			Balok.moveTo = null;
		}
	}

	Vector2 Cell (Transform block) {
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				if (board [x, y] && board [x, y].transform == block) {
					return new Vector2 (x, y);
				}
			}
		}
		// (-9,-9) marks a block not on the board; paired with a cell on the board its distance
		// exceeds 1, so no swap starts.
		return new Vector2 (-9, -9);
	}

	void Swap (int ax, int ay, int bx, int by) {
		Balok a = board [ax, ay];
		board [ax, ay] = board [bx, by];
		board [bx, by] = a;
		// Both the array entries and the world positions are exchanged, so a second call with the
		// same cells restores the board.
		Vector3 pos = board [ax, ay].transform.position;
		board [ax, ay].transform.position = board [bx, by].transform.position;
		board [bx, by].transform.position = pos;
	}

	IEnumerator SwapAndCheck (int ax, int ay, int bx, int by) {
		InChecking = true;
		Swap (ax, ay, bx, by);
		yield return new WaitForSeconds (0.2f);

		List<Balok> line = Lines ();
		// A swap that forms no line is undone after the 0.2 s pause, and the score stays
		// unchanged.
		if (line.Count == 0) {
			Swap (ax, ay, bx, by);
		}
		while (line.Count > 0) {
			foreach (Balok balok in line) {
				balok.spawnLedak ();
				Destroy (balok.gameObject);
				// Each cleared block scores one point, so a line of three gives 3 and a cross of
				// five blocks gives 5.
				score += 1;
			}
			scoreText.text = score + string.Empty;
			Refill (line);
			yield return new WaitForSeconds (0.3f);
			line = Lines ();
		}
		InChecking = false;

		// The move check runs after every swap, including one that was undone.
		if (!HasMove ()) {
			EndRun ();
		}
	}

	/// <summary>Every block that stands in a row or column of three or more equal blocks.</summary>
	List<Balok> Lines () {
		List<Balok> found = new List<Balok> ();
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				int id = board [x, y].ID;
				// A block is counted as the middle of a run, so a run of four is found twice and
				// deduplicated below; the edge cells never serve as middles.
				if (x > 0 && x < width - 1 && board [x - 1, y].ID == id && board [x + 1, y].ID == id) {
					found.Add (board [x - 1, y]);
					found.Add (board [x, y]);
					found.Add (board [x + 1, y]);
				}
				if (y > 0 && y < height - 1 && board [x, y - 1].ID == id && board [x, y + 1].ID == id) {
					found.Add (board [x, y - 1]);
					found.Add (board [x, y]);
					found.Add (board [x, y + 1]);
				}
			}
		}
		// The HashSet removes blocks found by both a row and a column or by overlapping runs, so
		// each block is destroyed and scored once.
		return new List<Balok> (new HashSet<Balok> (found));
	}

	/// <summary>Drops the blocks above each cleared one and fills the top of each column with new blocks.</summary>
	void Refill (List<Balok> cleared) {
		for (int x = 0; x < width; x++) {
			// holes counts the cleared cells seen so far from the bottom; each surviving block is
			// stored holes rows lower and gets one GoDown call per hole, e.g. with y=1 and y=2
			// cleared, the block at y=3 moves to y=1 with two calls.
			int holes = 0;
			for (int y = 0; y < height; y++) {
				if (cleared.Contains (board [x, y])) {
					holes++;
				} else if (holes > 0) {
					board [x, y - holes] = board [x, y];
					for (int i = 0; i < holes; i++) {
						board [x, y - holes].GoDown ();
					}
				}
			}
			for (int i = 0; i < holes; i++) {
				// New blocks fill the top holes rows, each spawned holes rows above its target
				// cell with one GoDown call per hole; with 2 holes and a height of 6 they go to
				// y=4 and y=5, spawned at y=6 and y=7.
				int y = height - holes + i;
				board [x, y] = Spawn (Random.Range (0, balokPrefab.Length), x, y + holes);
				for (int k = 0; k < holes; k++) {
					board [x, y].GoDown ();
				}
			}
		}
	}

	bool HasMove () {
		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				if ((x < width - 1 && MakesLine (x, y, x + 1, y)) || (y < height - 1 && MakesLine (x, y, x, y + 1))) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Tries the swap only in the array, checks for a line, and puts both entries back; the
	/// transforms are never moved.
	/// </summary>
	bool MakesLine (int ax, int ay, int bx, int by) {
		Balok a = board [ax, ay];
		board [ax, ay] = board [bx, by];
		board [bx, by] = a;
		bool line = Lines ().Count > 0;
		board [bx, by] = board [ax, ay];
		board [ax, ay] = a;
		return line;
	}

	void EndRun () {
		canUpdateScore = false;
		// With topiSakti the shop is skipped.
		if (mGameManager.topiSakti) {
			GameOver ();
		} else {
			gameOver = true;
			gameTimer.instance.canUpdate = false;
			shop.SetActive (true);
		}
	}

	public void CloseShop () {
		if (!soundBtn.mute) {
			AudioManager.instance.SFX_Btn ();
		}
		shop.SetActive (false);
		GameOver ();
	}

	void GameOver () {
		gameOver = true;
		StartCoroutine (LoadGameOver ());
	}

	IEnumerator LoadGameOver () {
		gameTimer.instance.canUpdate = false;
		yield return new WaitForSeconds (1f);
		// A replay bonus reloads the same scene with the score and time saved in the temp fields,
		// which Start reads back; otherwise the temp fields are cleared and the results go to the
		// gameover scene.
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
