/*
 * Ends one arcade round: it spends a life, turns the round's score into tickets, and adds them to
 * the running total kept in the static arcadeEmailManager fields. Start does all of this once,
 * fills the score, life and ticket labels, then activates one of three panels: play again while
 * lives remain, a prize panel when lives are gone and the total has reached 500, otherwise game
 * over. countTicket uses a separate score table for each value of mGameManager.gameNumber. The
 * three public handlers clear the shared arcade state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class arcadeGameOver : MonoBehaviour {

	public GameObject mainLagi;
	public GameObject gameOver;
	public GameObject dapatHadiah;

	public Image hadiahImage;
	public Sprite[] allSprite;


	public Text totalTiketText1;
	public Text totalTiketText2;
	public Text totalTiketText3;
	public Text tiketText;
	public Text nyawaText;
	public Text scoreText;
	/// <summary>
	/// Holds only this round's tickets, separate from the running total, so both can be shown.
	/// </summary>
	private int tempTiket;



	public AudioClip clap;

	void Start () {
		// The life is spent before any check, so a session that enters with 1 life drops to 0 here
		// and goes straight to the prize or game-over branch.
		arcadeEmailManager.arcadeNyawa = arcadeEmailManager.arcadeNyawa - 1;

		// Tickets are added to the total before the prize check below, so this round counts toward
		// the 500 threshold; for example, 480 earlier plus 40 now gives 520.
		tempTiket = countTicket (arcadeEmailManager.arcadeScore);
		arcadeEmailManager.arcadeTiket = arcadeEmailManager.arcadeTiket + tempTiket;

		scoreText.text = "" + arcadeEmailManager.arcadeScore;
		nyawaText.text = "" + arcadeEmailManager.arcadeNyawa;
		tiketText.text = "" + tempTiket;
		totalTiketText1.text = "" + arcadeEmailManager.arcadeTiket;
		totalTiketText2.text = "" + arcadeEmailManager.arcadeTiket;
		totalTiketText3.text = "" + arcadeEmailManager.arcadeTiket;

		if (arcadeEmailManager.arcadeNyawa > 0) {
			mainLagi.SetActive (true);
		} else if (arcadeEmailManager.arcadeNyawa <= 0) {
			if (arcadeEmailManager.arcadeTiket >= 500) {
				dapatHadiah.SetActive (true);

				if (clap) {
					AudioSource.PlayClipAtPoint (clap, Vector2.zero);
				}

				// Prize tiers are 500–699 for the first sprite, 700–899 for the second and 900 and
				// up for the third, so allSprite needs at least three entries; a total of 520
				// picks index 0.
				if (arcadeEmailManager.arcadeTiket >= 500 && arcadeEmailManager.arcadeTiket < 700) {
					hadiahImage.sprite = allSprite [0];
				} else if (arcadeEmailManager.arcadeTiket >= 700 && arcadeEmailManager.arcadeTiket < 900) {
					hadiahImage.sprite = allSprite [1];
				} else if (arcadeEmailManager.arcadeTiket >= 900) {
					hadiahImage.sprite = allSprite [2];
				}


			} else {
				gameOver.SetActive (true);
			}

		}
	}

	/// <summary>
	/// Maps a score to a ticket reward through bands that rise with the score. Any score below a
	/// game's first cut-off, negatives included, gives 5, and scores past the top band give 100.
	/// </summary>
	int countTicket(int tempscore)
	{

		// Game 1 uses bands three points wide: a score of 15 falls in 13–15 and earns 40, and any
		// score of 28 or more earns 100.
		if (mGameManager.gameNumber == 1) {

			if (tempscore < 4) {
				return 5;
			} else if (tempscore >= 4 && tempscore < 7) {
				return 15;
			} else if (tempscore >= 7 && tempscore < 10) {
				return 20;
			} else if (tempscore >= 10 && tempscore < 13) {
				return 25;
			} else if (tempscore >= 13 && tempscore < 16) {
				return 40;
			} else if (tempscore >= 16 && tempscore < 19) {
				return 60;
			} else if (tempscore >= 19 && tempscore < 22) {
				return 70;
			} else if (tempscore >= 22 && tempscore < 25) {
				return 80;
			} else if (tempscore >= 25 && tempscore < 28) {
				return 90;
			} else {
				return 100;
			}

		} else if (mGameManager.gameNumber == 2) {
			
			if (tempscore < 7) {
				return 5;
			} else if (tempscore >= 7 && tempscore < 13) {
				return 15;
			} else if (tempscore >= 13 && tempscore < 19) {
				return 20;
			} else if (tempscore >= 19 && tempscore < 25) {
				return 25;
			} else if (tempscore >= 25 && tempscore < 31) {
				return 30;
			} else if (tempscore >= 31 && tempscore < 37) {
				return 40;
			} else if (tempscore >= 37 && tempscore < 43) {
				return 60;
			} else if (tempscore >= 43 && tempscore < 49) {
				return 70;
			} else if (tempscore >= 49 && tempscore < 55) {
				return 80;
			} else if (tempscore >= 55 && tempscore < 61) {
				return 90;
			} else {
				return 100;
			}

		} else if (mGameManager.gameNumber == 3) {

			if (tempscore < 5) {
				return 5;
			} else if (tempscore >= 5 && tempscore < 11) {
				return 10;
			} else if (tempscore >= 11 && tempscore < 16) {
				return 15;
			} else if (tempscore >= 16 && tempscore < 21) {
				return 20;
			} else if (tempscore >= 21 && tempscore < 26) {
				return 25;
			} else if (tempscore >= 26 && tempscore < 31) {
				return 40;
			} else if (tempscore >= 31 && tempscore < 36) {
				return 60;
			} else if (tempscore >= 36 && tempscore < 41) {
				return 70;
			} else if (tempscore >= 41 && tempscore < 46) {
				return 80;
			} else if (tempscore >= 46 && tempscore < 51) {
				return 90;
			} else {
				return 100;
			}

		} else if (mGameManager.gameNumber == 4) {

			if (tempscore < 6) {
				return 5;
			} else if (tempscore >= 6 && tempscore < 11) {
				return 10;
			} else if (tempscore >= 11 && tempscore < 16) {
				return 15;
			} else if (tempscore >= 16 && tempscore < 21) {
				return 20;
			} else if (tempscore >= 21 && tempscore < 26) {
				return 25;
			} else if (tempscore >= 26 && tempscore < 31) {
				return 40;
			} else if (tempscore >= 31 && tempscore < 36) {
				return 60;
			} else if (tempscore >= 36 && tempscore < 41) {
				return 70;
			} else if (tempscore >= 41 && tempscore < 46) {
				return 80;
			} else if (tempscore >= 46 && tempscore < 50) {
				return 90;
			} else {
				return 100;
			}

		} else if (mGameManager.gameNumber == 5) {

			// Game 5 works on a much larger score scale with uneven bands; for example, 350 falls
			// in 301–350 and earns 30.
			if (tempscore < 51) {
				return 5;
			} else if (tempscore >= 51 && tempscore < 101) {
				return 15;
			} else if (tempscore >= 101 && tempscore < 201) {
				return 20;
			} else if (tempscore >= 201 && tempscore < 301) {
				return 25;
			} else if (tempscore >= 301 && tempscore < 351) {
				return 30;
			} else if (tempscore >= 351 && tempscore < 381) {
				return 40;
			} else if (tempscore >= 381 && tempscore < 421) {
				return 60;
			} else if (tempscore >= 421 && tempscore < 461) {
				return 70;
			} else if (tempscore >= 461 && tempscore < 521) {
				return 80;
			} else if (tempscore >= 521 && tempscore < 601) {
				return 90;
			} else {
				return 100;
			}

		} else if (mGameManager.gameNumber == 6) {

			if (tempscore < 4) {
				return 5;
			} else if (tempscore >= 4 && tempscore < 7) {
				return 10;
			} else if (tempscore >= 7 && tempscore < 10) {
				return 15;
			} else if (tempscore >= 10 && tempscore < 13) {
				return 20;
			} else if (tempscore >= 13 && tempscore < 16) {
				return 25;
			} else if (tempscore >= 16 && tempscore < 21) {
				return 40;
			} else if (tempscore >= 21 && tempscore < 26) {
				return 60;
			} else if (tempscore >= 26 && tempscore < 32) {
				return 70;
			} else if (tempscore >= 32 && tempscore < 39) {
				return 80;
			} else if (tempscore >= 39 && tempscore < 45) {
				return 90;
			} else {
				return 100;
			}

		}


		// A game number outside 1 to 6 earns no tickets, so the round still costs a life but adds
		// nothing to the total.
		return 0;

	}
		

	/// <summary>
	/// Clears the email, lives, score and tickets in the shared static state; the two methods below
	/// do the same.
	/// </summary>
	public void okClick()
	{
		arcadeEmailManager.arcadeEmail = string.Empty;
		arcadeEmailManager.arcadeNyawa = 0;
		arcadeEmailManager.arcadeScore = 0;
		arcadeEmailManager.arcadeTiket = 0;
	}


	public void backToarcadeMenu()
	{
		arcadeEmailManager.arcadeEmail = string.Empty;
		arcadeEmailManager.arcadeNyawa = 0;
		arcadeEmailManager.arcadeScore = 0;
		arcadeEmailManager.arcadeTiket = 0;
	}

	public void backToLoginMenu()
	{
		arcadeEmailManager.arcadeEmail = string.Empty;
		arcadeEmailManager.arcadeNyawa = 0;
		arcadeEmailManager.arcadeScore = 0;
		arcadeEmailManager.arcadeTiket = 0;
	}

}
