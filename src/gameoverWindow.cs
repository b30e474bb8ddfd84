/*
 * Runs the game-over screen: it reads the finished run from mGameManager, fetches the player's
 * stored values from the server, adds this run's coin, tiket-tepok and exp bonuses, posts the new
 * totals, and then animates the results or offers a hike panel or a rewarded video. Start picks
 * the path: duel and revange runs wait for CloseSelesaiDuel to post their result first, and every
 * other run goes straight to updateUserData. updateUserData fills the shared fields score,
 * lastExp, bonusCoin, bonusTiketTepok, bonusExp and nyawaFlag, and the later coroutines read them.
 * It must finish before scoreTextAnimate, because SetLevel reads lastExp and bonusExp. The
 * doubling methods change bonusCoin and bonusTiketTepok in place, and the doubleCoin and
 * doubleTiketTepok flags stop each bonus from doubling twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Needs a SpriteRenderer and a videoGameOver component on the same GameObject, because several
/// methods fetch both with GetComponent and swap the sprite to show the zero-score, normal and
/// no-lives states.
/// </summary>
public class gameoverWindow : MonoBehaviour
{
		/// <summary>
		/// Set in Awake, so if more than one of these objects wakes, the last one is the one
		/// stored.
		/// </summary>
		public static gameoverWindow instance;
		public GameObject allMediaBtn;
		public GameObject loadingWindow;
		public GameObject canvas;
		public GameObject canvasTutorial;
		public GameObject nyawaHabisNotif;
		public GameObject videoPanel1;
		public GameObject hikePanel;
		public GameObject selesaiDuel;
		public GameObject penghalang;
		public GameObject logo;
		public GameObject rewardPanel;
		public GameObject infiniteObj;
		public GameObject nyawaNol;
		public GameObject infoKacamataSakti;
		public GameObject duelBtn;
		public GameObject star1;
		public GameObject star2;
		public GameObject block;
		public GameObject bajusakti;
		public GameObject expParent;
		public GameObject expBar;
		public GameObject expBarTutorial;
		public Text lvlText;
		public Text lvlTextTutorial;
		public Text expText;
		public Text expTextTutorial;
		public Sprite[] allSpr;
		public Sprite[] allLogospr;
		public Sprite[] rewardSpr;
		/// <summary>
		/// Coins earned by this run. updateUserData fills it from countCoin, multipleCoinText
		/// doubles it, and the obscured type hides the value in memory from editing tools.
		/// </summary>
		public ObscuredInt bonusCoin = 0;
		/// <summary>
		/// Tiket-tepok earned by this run. updateUserData fills it from countTicket,
		/// multipleTiketTepokText doubles it, and setTiketTepokText adds 5 per call.
		/// </summary>
		public ObscuredInt bonusTiketTepok = 0;
		/// <summary>
		/// The player's total exp from the server before this run, parsed from user_exp. SetLevel
		/// turns it into a level and a position inside that level.
		/// </summary>
		public ObscuredInt lastExp = 0;
		/// <summary>
		/// Exp earned by this run. It is posted as a delta in the exp field and added on top of
		/// lastExp by AnimateExp. It stays 0 when the score is not positive.
		/// </summary>
		public ObscuredInt bonusExp = 0;
		public Text scoreText;
		public Text hScoreText;
		public Text bonusCoinText;
		public Text bonusTiketTepokText;
		public Text scoreTextTutorial;
		public Text bonusCoinTextTutorial;
		public Text bonusTiketTepokTextTutorial;
		/// <summary>
		/// Copied from mGameManager.gameNumber in Start and used for the PlayerPrefs key, the logo
		/// sprite index and the gamenum form field. The count functions read
		/// mGameManager.gameNumber directly instead.
		/// </summary>
		private int gameNum;
		/// <summary>
		/// The server's daily video limit from getLimit. It falls back to 0 when the response is
		/// not an integer, and 0 makes getMyView skip the video panel.
		/// </summary>
		private int limitView;
		/// <summary>
		/// How many videos the server says this player has watched, from getMyView. It is compared
		/// against limitView.
		/// </summary>
		private int myView;
		/// <summary>
		/// Copied from mGameManager.finalScore in Start. Every branch on zero versus positive score
		/// reads this field.
		/// </summary>
		private ObscuredInt score;
		/// <summary>
		/// The nyawa value the server returned, taken before this run subtracts one. It gates the
		/// automatic doubling and is shown in vid1Text when the video limit has not been reached.
		/// </summary>
		public int nyawaFlag;
		private ObscuredInt mTimerCount;
		private ObscuredInt firstTiketTepok;
		/// <summary>
		/// Static so other scripts can read it without an instance. Start resets it to 0, and it
		/// gets a value only in the waktuSakti branch when the score is positive.
		/// </summary>
		public static int mTicketTepok = 0;

		/// <summary>
		/// One-shot guards read by multipleCoinText and multipleTiketTepokText, so that each bonus
		/// is doubled and sent to the server at most once per screen instance.
		/// </summary>
		private bool doubleCoin = false;
		private bool doubleTiketTepok = false;

		public Text vid1Text;

		/// <summary>
		/// True while the rewarded-video offer is up. bonusTiketTepokAnimate reads it to stay
		/// silent, and the hike path sets it to false.
		/// </summary>
		public bool watchVideo;

		/// <summary>
		/// Stores the singleton before any Start runs, so other scripts' Start methods can already
		/// reach this screen.
		/// </summary>
		void Awake()
		{
				instance = this;
				mAdMobManager.instance.banner.Show ();
		}

		/// <summary>
		/// Records the finished run, then routes to the duel popup, the home scene or the normal
		/// result flow, depending on gameNum and the duel flags.
		/// </summary>
		void Start ()
		{
				bonusTiketTepokText.text = string.Empty;
				mGameManager.instance.UpdateMission("game");
				// When topiSakti is active, replayBonus is set so the next run can use it.
				if (mGameManager.topiSakti) {
						mGameManager.replayBonus = true;
				}

				// Registers onCheaterDetected, so that any tampering with the obscured values
				// below quits the application.
				ObscuredCheatingDetector.StartDetection (onCheaterDetected);

				// The run's values are copied into local fields first, and timerCount is cleared
				// so the next run does not inherit this run's timer.
				score = mGameManager.finalScore;
				gameNum = mGameManager.gameNumber;
				mTimerCount = mGameManager.timerCount;
				mGameManager.timerCount = 0;
		
				// Keeps a per-game play counter in PlayerPrefs under "game_" plus gameNum. For
				// example, if "game_3" holds 4, it becomes 5 after this run.
				int gameCount = 0;
				if(PlayerPrefs.HasKey("game_"+gameNum)){
						gameCount = PlayerPrefs.GetInt("game_"+gameNum);
				}
				// Game 7 does not increment the counter. It overwrites it with mGameManager.ktp
				// and clears ktp, so with ktp at 12 the key "game_7" becomes 12 whatever it held
				// before.
				if(gameNum == 7){
						gameCount = mGameManager.ktp;
						mGameManager.ktp = 0;
				}else{
						gameCount++;
				}
				PlayerPrefs.SetInt("game_"+gameNum, gameCount);
				// Saves straight away so the counter survives even if the app closes before
				// Unity's own save.
				PlayerPrefs.Save();

				// allLogospr needs at least gameNum + 1 entries, because the game number is used
				// directly as the index.
				logo.GetComponent<SpriteRenderer> ().sprite = allLogospr [gameNum];
		
				mTicketTepok = 0;

				// Game number 0 has no result screen, so the player is sent straight back to the
				// home scene.
				if(gameNum != 0){
						// Duel and revange runs only show the selesaiDuel popup here. Setting
						// popupname lets Back route the back button to this popup, and the result
						// is posted later by CloseSelesaiDuel.
						if(emailManager.isDuel){
								Back.instance.popup = true;
								Back.instance.popupname = "selesaiduel";
								canvas.SetActive(true);
								allMediaBtn.SetActive(false);
								selesaiDuel.SetActive(true);
								if(!soundBtn.mute){
										AudioManager.instance.BGMStop();
										AudioManager.instance.SFX(AudioManager.instance.sfx_duel);
								}
						}else if(emailManager.isRevange){
								Back.instance.popup = true;
								Back.instance.popupname = "selesaiduel";
								canvas.SetActive(true);
								allMediaBtn.SetActive(false);
								selesaiDuel.SetActive(true);
								if(!soundBtn.mute){
										AudioManager.instance.BGMStop();
										AudioManager.instance.SFX(AudioManager.instance.sfx_duel);
								}
						}else{
								// Normal runs keep the canvas hidden behind the loading window
								// until the server update in goUpdate or goUpdate2 reports
								// success.
								loadingWindow.SetActive(true);
								canvas.SetActive(false);
								if (score <= 0) {
										scoreZero ();
								} else {
										scoreNormal ();
								}
								StartCoroutine (updateUserData ());
						}
				}else{
						SceneManager.LoadScene("homescene");
				}
		}

		/// <summary>
		/// Handler for closing the duel-finished popup. It restarts the background music that Start
		/// stopped, then posts the duel or revange result. If both flags are set, or neither, no
		/// coroutine starts and the loading window stays up.
		/// </summary>
		public void CloseSelesaiDuel(){
				AudioManager.instance.BGMPlay();
				if(!soundBtn.mute){
						AudioManager.instance.SFX_Btn();
				}
				selesaiDuel.SetActive (false);
				canvas.SetActive (false);
				loadingWindow.SetActive (true);
				if(emailManager.isDuel && !emailManager.isRevange){
						// Coroutines started by name take at most one argument, which is why
						// UpdateRevange receives lawanId as its only parameter.
						StartCoroutine("UpdateDuel");
				}else if(emailManager.isRevange && !emailManager.isDuel){
						StartCoroutine("UpdateRevange", emailManager.lawanId);
				}
		}

		/// <summary>
		/// Posts the duel score with an MD5 of the user id plus a fixed key as the secure field. On
		/// success it continues into the normal result flow; on a network error it shows the popup
		/// again so closing it retries the post.
		/// </summary>
		IEnumerator UpdateDuel ()
		{
				ObscuredString myKey = "YOUR_SECURE_KEY";
				ObscuredString secure = mHashManager.Md5Sum (emailManager.mUserID + myKey);
				
				ObscuredString myUrl = mGameManager.server + "update_pvp_duel.php";
				WWWForm form = new WWWForm ();
				form.AddField ("pvp_id", emailManager.pvpId);
				form.AddField ("user_id", emailManager.mUserID);
				form.AddField ("score", mGameManager.finalScore);
				form.AddField ("secure", secure);
				WWW myWWW = new WWW (myUrl, form);
				yield return myWWW;
		
				if (myWWW.error == null) {
						// The duel state is cleared only after the server accepts the score, so a
						// failed post keeps pvpId available for the retry.
						emailManager.isDuel = false;
						emailManager.pvpId = string.Empty;

						loadingWindow.SetActive (true);
						if (score <= 0) {
								scoreZero ();
						} else {
								scoreNormal ();
						}
						StartCoroutine (updateUserData ());
				} else {
						loadingWindow.SetActive (false);
						canvas.SetActive (true);
						selesaiDuel.SetActive (true);
				}
		}

		/// <summary>
		/// Posts a revange challenge back to the opponent with status Waiting and the opponent's
		/// score as 0, signed with an MD5 of email, user id and lawanId.
		/// </summary>
		IEnumerator UpdateRevange( string lawanId)
		{
				string status = "Waiting";
				int lawan_score = 0;
				ObscuredString secure = mHashManager.Md5Sum (emailManager.mEmail + emailManager.mUserID + lawanId);
				ObscuredString myUrl = mGameManager.server + "update_pvp.php";

				WWWForm form = new WWWForm ();
				form.AddField ("email", emailManager.mEmail);
				form.AddField ("status", status);
				form.AddField ("sender", emailManager.mUserID);
				form.AddField ("recipient", lawanId);
				form.AddField ("sender_score", mGameManager.finalScore);
				form.AddField ("recipient_score", lawan_score);
				form.AddField ("gamenum", gameNum);
				form.AddField ("secure", secure);
				WWW myWWW = new WWW (myUrl, form);
				yield return myWWW;
		
				print (myWWW.text);
				if (myWWW.error == null) {
						// Splits the reply on commas, because the second field holds the
						// opponent's lawanOneSignalId and the reply needs at least two fields. The
						// expression ","[0] is the char ','.
						string[] lines = myWWW.text.Split (","[0]);
						string myName = emailManager.mUserName;
						string lawanOneSignalId = lines [1];

						// A lawanOneSignalId of "0" means there is no push target, so the push
						// request is skipped. Both branches then run the same result flow.
						if (lawanOneSignalId != "0") {
								string urlPush = mGameManager.server + "push_android.php";
				
								WWWForm formPush = new WWWForm ();
								formPush.AddField ("username", emailManager.mUserName);
								formPush.AddField ("onesignalID", lawanOneSignalId);

								// The push request's reply is not checked, so the result flow
								// continues even if the push fails.
								WWW wwwPush = new WWW (urlPush, formPush);
								yield return wwwPush;
				
								// Clearing isRevange and lawanId stops a later game over from
								// being treated as another revange run.
								emailManager.isRevange = false;
								emailManager.lawanId = string.Empty;
								loadingWindow.SetActive (true);
								canvas.SetActive (false);
								if (score <= 0) {
										scoreZero ();
								} else {
										scoreNormal ();
								}
								StartCoroutine (updateUserData ());
						} else {
								print ("notif not send");

								emailManager.isRevange = false;
								emailManager.lawanId = string.Empty;
								loadingWindow.SetActive (true);
								canvas.SetActive (false);
								if (score <= 0) {
										scoreZero ();
								} else {
										scoreNormal ();
								}
								StartCoroutine (updateUserData ());
						}
				} else {
						loadingWindow.SetActive (false);
						canvas.SetActive (true);
						selesaiDuel.SetActive (true);
				}
		}

		/// <summary>
		/// Detection callback registered in Start. It ends the app as soon as an obscured value is
		/// found changed outside the program.
		/// </summary>
		void onCheaterDetected()
		{
				Application.Quit ();
		}

		/// <summary>
		/// Zero-score layout. The duel button is both grayed and has its Button component disabled,
		/// so it looks inactive and ignores clicks, and its Effect child is hidden too.
		/// </summary>
		public void scoreZero()
		{
				GetComponent<SpriteRenderer> ().sprite = allSpr [0];
				expParent.SetActive (false);
				infoKacamataSakti.SetActive (false);
				duelBtn.GetComponent<Image> ().color = Color.gray;
				duelBtn.GetComponent<Button> ().enabled = false;
				duelBtn.transform.FindChild ("Effect").gameObject.SetActive (false);
				bonusCoinText.text = string.Empty;
				bonusTiketTepokText.text = string.Empty;
		}

		/// <summary>
		/// Positive-score layout. It uses sprite index 1 and shows the media buttons, and the
		/// bajusakti marker appears only while mGameManager.bajuSakti is set.
		/// </summary>
		public void scoreNormal()
		{
				if (mGameManager.bajuSakti) {
						bajusakti.SetActive (true);
				}
				GetComponent<SpriteRenderer> ().sprite = allSpr [1];
				allMediaBtn.SetActive (true);
		}

		/// <summary>
		/// Fetches the player's stored values, works out this run's bonuses and the new nyawa, and
		/// hands the totals to goUpdate or goUpdate2, depending on whether waktuSakti is active.
		/// </summary>
		IEnumerator updateUserData ()
		{
				Debug.Log ("start get user data");

				// With kacamataSakti owned, the info panel swaps its purchase prompt and buy
				// button for the second info text.
				if (mGameManager.kacamataSakti) {
						infoKacamataSakti.transform.FindChild ("info1").gameObject.SetActive (false);
						infoKacamataSakti.transform.FindChild ("beliBtn").gameObject.SetActive (false);
						infoKacamataSakti.transform.FindChild ("info2").gameObject.SetActive (true);
				}

				loadingWindow.SetActive (true);

				// The request is signed with an MD5 of the email followed by a fixed key.
				ObscuredString myKey = "YOUR_SECURE_KEY";
				ObscuredString secure = mHashManager.Md5Sum (emailManager.mEmail + myKey);
				ObscuredString myUrl = mGameManager.server + "get_user_data.php";
		
				WWWForm form = new WWWForm ();
				form.AddField ("email", emailManager.mEmail);
				form.AddField ("secure", secure);
				WWW myWWW = new WWW (myUrl, form);
				yield return myWWW;
		
				// Concatenating with an empty string turns a null text into an empty string before
				// it is parsed.
				String responseString = "" + myWWW.text;
				Boomlagoon.JSON.JSONObject jobject = Boomlagoon.JSON.JSONObject.Parse (responseString);
				// A network error or an unparseable reply shows the canvas and stops, without
				// posting any update.
				if (myWWW.error != null || jobject == null) {
						loadingWindow.SetActive (false);
						canvas.SetActive (true);
						yield break;
				}

				string coinS = jobject.GetString ("user_ticket");
				string tiketTepokS = jobject.GetString ("user_tepokan_ticket");
				string expS = jobject.GetString ("user_exp");
				string hscoreS = jobject.GetString ("user_bestscore_game" + gameNum);
				string nyawaS = jobject.GetString ("user_live");

				// int.Parse throws on a missing or non-numeric field, and that ends this coroutine
				// before any update is posted.
				ObscuredInt coin = int.Parse (coinS);
				ObscuredInt tiketTepok = int.Parse (tiketTepokS);
				lastExp = int.Parse (expS);
				ObscuredInt hscore = int.Parse (hscoreS);
				ObscuredInt nyawa = int.Parse (nyawaS);
				// nyawaFlag keeps the value before the decrement below, so the doubling checks use
				// the nyawa the player had when the run ended.
				nyawaFlag = nyawa;

				// While waktuSakti is active, the run costs no nyawa. Bonuses are still paid for a
				// positive score, and the totals go to goUpdate2.
				if (mGameManager.waktuSakti) {
						Debug.Log ("waktu sakti masi tersisa");

						if (score > 0) {
								bonusCoin = countCoin (score);
								bonusTiketTepok = countTicket (score);
								bonusExp = countExp (score);

								// A player at mLvl 40 gets no exp from the run, although coins and
								// tiket-tepok are still added.
								if(emailManager.mLvl == 40){
										bonusExp = 0;
								}

								coin = coin + bonusCoin;
								tiketTepok = tiketTepok + bonusTiketTepok;
				
								firstTiketTepok = tiketTepok;
								// Only this branch publishes the bonus through the static
								// mTicketTepok, so the other branch leaves it at the 0 set in
								// Start.
								mTicketTepok = bonusTiketTepok;
						} else if (score <= 0) {
								allMediaBtn.SetActive (false);
								logo.SetActive (false);
						}

						// The posted score is the higher of the stored best and this run. For
						// example, a best of 40 and a run of 52 posts 52.
						if (score > hscore) {
								hscore = score;
						}
			
						mulaiUpdate2 (nyawa, coin, tiketTepok, hscore);

				} else {
						Debug.Log ("gak ad waktu sakti");

						// Without waktuSakti, bonuses are computed only when the player still had
						// nyawa and scored. Otherwise the bonus fields keep their initial 0, so
						// the additions below change nothing.
						if (nyawa > 0) {
								Debug.Log ("masi ada nyawa");

								if (score > 0) {
										bonusCoin = countCoin (score);
										bonusTiketTepok = countTicket (score);
										bonusExp = countExp (score);
								}
				
								coin = coin + bonusCoin;
								tiketTepok = tiketTepok + bonusTiketTepok;
				
								firstTiketTepok = tiketTepok;
						} else if (nyawa <= 0) {
								GetComponent<SpriteRenderer> ().sprite = allSpr [2];
								expParent.SetActive (false);
								allMediaBtn.SetActive (false);
								logo.SetActive (false);
								infoKacamataSakti.SetActive (false);
								duelBtn.GetComponent<Image> ().color = Color.gray;
								duelBtn.GetComponent<Button> ().enabled = false;
								duelBtn.transform.FindChild ("Effect").gameObject.SetActive (false);
								bonusCoinText.text = string.Empty;
								bonusTiketTepokText.text = string.Empty;
								nyawaNol.SetActive (true);
						}
			
						// Only a positive score uses up one nyawa, and the result never goes below
						// 0. For example, nyawa 1 with score 12 becomes 0, while nyawa 0 stays 0.
						if (score > 0) {
								nyawa = nyawa - 1;
								if (nyawa <= 0) {
										nyawa = 0;
								}
						} else {
								allMediaBtn.SetActive (false);
								logo.SetActive (false);
						}
			
						if (score > hscore) {
								hscore = score;
						}
			
						mulaiUpdate1 (nyawa, coin, tiketTepok, hscore);
				}

				// The best score is shown at once, before the server has confirmed the update.
				hScoreText.text = "" + hscore;
		
				if (mGameManager.waktuSakti) {
						infiniteObj.SetActive (true);
				}
				// A positive score is left for scoreTextAnimate to count up. A zero score shows 0
				// right away and raises the no-nyawa notice.
				if (score > 0) {

				} else {
						scoreText.text = "" + 0;
						nyawaNol.SetActive (true);
				}

				// PlayerPrefs.GetInt returns 0 for a missing key, so a player with no
				// tutorial_flow saved still counts as in the tutorial and keeps canvasTutorial
				// visible.
				if (PlayerPrefs.GetInt ("tutorial_flow") < TutorialController1.instance.tutorial.Length) {

				} else {
						canvasTutorial.SetActive (false);
				}
		}

		/// <summary>
		/// Turns the total lastExp into a level, the exp inside that level and that level's span,
		/// using baseExp as cumulative thresholds. It fills both the normal and the tutorial bar
		/// before starting the animation.
		/// </summary>
		void SetLevel()
		{
				print ("exp: " + lastExp);
				int currLvl = 0;
				int currExp = 0;
				int nextExp = 0;

				// Uses the table only when the stored level is below the table size and the exp is
				// not past the last threshold. Otherwise the player is treated as max level.
				if (emailManager.mLvl < emailManager.instance.baseExp.Count && lastExp <= emailManager.instance.baseExp [emailManager.instance.baseExp.Count - 1]) {
						int i = 1;
						// Counts how many thresholds from index 1 onward the exp exceeds in a row.
						// For example, with baseExp starting 0, 100, 250, 450 and lastExp 300, it
						// passes 100 and 250 and stops at 450, so currLvl is 2.
						while (lastExp > emailManager.instance.baseExp [i]) {
								if (i < emailManager.instance.baseExp.Count) {
										if (lastExp > emailManager.instance.baseExp [i]) {
												currLvl += 1;
										}
										i += 1;
								} else {
										break;
								}
						}

						// Continuing the example, currExp is 300 - 250 = 50 and nextExp is 450 -
						// 250 = 200, so the bar reads 50/200.
						currExp = lastExp - emailManager.instance.baseExp [currLvl];
						nextExp = emailManager.instance.baseExp [currLvl + 1] - emailManager.instance.baseExp [currLvl];

						// Below 100 exp the player is shown as level 1 with the raw exp, while
						// nextExp keeps the span computed for currLvl 0.
						if (lastExp < 100) {
								currExp = lastExp;
								currLvl = 1;
						}
				} else {
						currLvl = emailManager.instance.baseExp.Count;
				}

				print ("LEVEL AWAL: " + currLvl);
				// At max level both values equal the last threshold, so the ratio is 1 and the bar
				// is drawn full.
				if (currLvl == emailManager.instance.baseExp.Count) {
						currExp = emailManager.instance.baseExp [currLvl - 1];
						nextExp = emailManager.instance.baseExp [currLvl - 1];
				}

				// The bar's x position is the filled fraction of a 1000-unit track. For 50/200
				// that is 250.
				float posXBar = ((float)currExp / (float)nextExp) * 1000f;

				expBar.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (posXBar, 0f);
				expBarTutorial.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (posXBar, 0f);
				lvlText.text = "" + currLvl;
				lvlTextTutorial.text = "" + currLvl;
				expText.text = "EXP : " + currExp + "/" + nextExp;
				expTextTutorial.text = "EXP : " + currExp + "/" + nextExp;

				StartCoroutine (AnimateExp (currLvl, currExp, nextExp));
		}

		/// <summary>
		/// Counts the exp display up by one point every 0.01 seconds, from currExp to currExp +
		/// bonusExp. Whenever the count reaches the level span, it rolls over into the next level
		/// and carries the remainder.
		/// </summary>
		IEnumerator AnimateExp(int lvl, int currExp, int nextExp)
		{
				int begin = currExp;
				int tick = currExp + bonusExp;

				while (begin < tick) {
						yield return new WaitForSeconds (0.01f);
						// For example, at 180/200 with bonusExp 35 the target is 215. The count
						// runs up to 200, then the level rises, the target drops to 15 and
						// counting restarts from 0 against the new level's span.
						if (begin < nextExp) {
								expText.text = "EXP : " + begin + "/" + nextExp;
								float posXBar = ((float)begin / (float)nextExp) * 1000f;
								expBar.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (posXBar, 0f);
								begin += 1;
						} else {
								lvl += 1;
								// Rolling over stops at lvlcap. At the cap the last values are
								// drawn and the loop ends, even if bonus exp is left.
								if (lvl < emailManager.instance.lvlcap) {
										begin = 0;
										tick = tick - nextExp;
										// The new span is the gap between the current and previous
										// cumulative thresholds, so baseExp needs an entry at
										// index lvl.
										nextExp = emailManager.instance.baseExp [lvl] - emailManager.instance.baseExp [lvl - 1];

										lvlText.text = "" + lvl;
										expText.text = "EXP : " + begin + "/" + nextExp;
										float posXBar = ((float)begin / (float)nextExp) * 1000f;

										expBar.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (posXBar, 0f);
								} else {
										lvlText.text = "" + lvl;
										expText.text = "EXP : " + begin + "/" + nextExp;
										float posXBar = ((float)begin / (float)nextExp) * 1000f;

										expBar.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (posXBar, 0f);
										break;
								}
						}
				}

				print ("LEVEL AKHIR: " + lvl);
		}

		/// <summary>
		/// Starts the exp animation, then counts the score display up to sco in steps every 0.05
		/// seconds. Game 5 uses steps of 30, game 8 uses 30 below 300 and 90 from 300, and every
		/// other game uses 3.
		/// </summary>
		IEnumerator scoreTextAnimate(int sco)
		{
				SetLevel ();

				int sc = 0;
				int plusTemp;

				if (mGameManager.gameNumber == 5) {
						plusTemp = 30;
				}else if(mGameManager.gameNumber == 8){
						if(sco < 300){
								plusTemp = 30;
						}else{
								plusTemp = 90;
						}
				} else {
						plusTemp = 3;
				}

				// For example, a score of 100 in game 1 shows 0, 3, ..., 99 over 34 ticks, about
				// 1.7 seconds.
				while (sc < sco) {
						yield return new WaitForSeconds (0.05f);
						scoreText.text = "" + sc;
						sc = sc + plusTemp;
				}

				// Setting the exact value afterwards covers the last step, which can skip past
				// sco, and the tutorial copy is updated only here at the end.
				scoreText.text = "" + sco;
				scoreTextTutorial.text = "" + sco;
		}

		/// <summary>
		/// Counts the coin display up by one every 0.05 seconds. Afterwards, if kacamataSakti is
		/// owned, the score is positive and the player had nyawa, it waits one second and doubles
		/// the bonus through multipleCoinText.
		/// </summary>
		IEnumerator bonusCoinAnimate(int tick)
		{
				int ti = 0;
		
				while (ti < tick) {
						yield return new WaitForSeconds (0.05f);
						bonusCoinText.text = "" + ti;
						ti = ti + 1;
				}

				bonusCoinText.text = "" + tick;
				bonusCoinTextTutorial.text = "" + tick;

				if (ti >= tick) {
						if (mGameManager.kacamataSakti) {
								if (score > 0) {
										if (nyawaFlag > 0) {
												yield return new WaitForSeconds (1f);
												multipleCoinText ();
										}
								}
						}
				}

				// A zero bonus leaves the text empty instead of showing 0.
				if (tick == 0) {
						bonusCoinText.text = string.Empty;
				}
		}

		/// <summary>
		/// Same pattern for tiket-tepok, but in steps of 10. For example, a bonus of 25 shows 0,
		/// 10, 20 and then 25. The coin sound is skipped while the video offer is up.
		/// </summary>
		IEnumerator bonusTiketTepokAnimate(int tick)
		{
				int ti = 0;

				if (!watchVideo) {
						if (!soundBtn.mute) {
								AudioManager.instance.SFX (AudioManager.instance.sfx_coin);
						}
				}
		
				while (ti < tick) {
						yield return new WaitForSeconds (0.05f);
						bonusTiketTepokText.text = "" + ti;
						ti = ti + 10;
				}
		
				bonusTiketTepokText.text = "" + tick;
				bonusTiketTepokTextTutorial.text = "" + tick;
		
				if (ti >= tick) {
						if (mGameManager.kacamataSakti) {
								if (score > 0) {
										if (nyawaFlag > 0) {
												yield return new WaitForSeconds (1f);
												multipleTiketTepokText ();
										}
								}
						}
				}

				if (tick == 0) {
						bonusTiketTepokText.text = string.Empty;
				}
		}

		/// <summary>
		/// Public entry points that replay the three count-ups from zero with the current field
		/// values. Because those values may already be doubled, a replay shows the doubled amount.
		/// </summary>
		public void goReanimateScore()
		{
				StartCoroutine (reanimateScore ());
		}

		public void goReanimateCoin()
		{
				StartCoroutine (reanimateCoin ());
		}

		public void goReanimateTiketTepok()
		{
				StartCoroutine (reanimateTiketTepok ());
		}

		/// <summary>
		/// Replays the score count with the same step rules as scoreTextAnimate, and calls SetLevel
		/// again so the exp bar animation starts over as well. Unlike scoreTextAnimate, it leaves
		/// the tutorial text alone.
		/// </summary>
		IEnumerator reanimateScore()
		{
				SetLevel ();

				int begin = 0;
				int tick = score;
				int plusTemp;

				if (mGameManager.gameNumber == 5) {
						plusTemp = 30;
				}else if (mGameManager.gameNumber == 8) {
						if(tick < 300){
								plusTemp = 30;
						}else{
								plusTemp = 90;
						}
				}else {
						plusTemp = 3;
				}
		
				while (begin < tick) {
						yield return new WaitForSeconds (0.05f);
						scoreText.text = "" + begin;
						begin = begin + plusTemp;
				}

				scoreText.text = "" + tick;

				if (tick == 0) {
						scoreText.text = "" + 0;
				}
		}

		/// <summary>
		/// Replays the coin count from bonusCoin. The automatic doubling at the end does nothing
		/// once doubleCoin is set, so a replay never doubles twice.
		/// </summary>
		IEnumerator reanimateCoin()
		{
				int begin = 0;
				int tick = bonusCoin;
		
				while (begin < tick) {
						yield return new WaitForSeconds (0.05f);
						bonusCoinText.text = "" + begin;
						begin = begin + 1;
				}
		
				bonusCoinText.text = "" + tick;
		
				if (begin >= tick) {
						if (mGameManager.kacamataSakti) {
								if (score > 0) {
										if (nyawaFlag > 0) {
												yield return new WaitForSeconds (1f);
												multipleCoinText ();
										}
								}
						}
				}

				if (tick == 0) {
						bonusCoinText.text = string.Empty;
				}
		}

		/// <summary>
		/// Replays the tiket-tepok count. Unlike bonusTiketTepokAnimate, it plays the coin sound
		/// whenever the bonus is positive, whether or not the video offer was shown.
		/// </summary>
		IEnumerator reanimateTiketTepok()
		{
				int begin = 0;
				int tick = bonusTiketTepok;

				if (tick > 0) {
						if (!soundBtn.mute) {
								AudioManager.instance.SFX (AudioManager.instance.sfx_coin);
						}
				}
		
				while (begin < tick) {
						yield return new WaitForSeconds (0.05f);
						bonusTiketTepokText.text = "" + begin;
						begin = begin + 10;
				}
		
				bonusTiketTepokText.text = "" + tick;
		
				if (begin >= tick) {
						if (mGameManager.kacamataSakti) {
								if (score > 0) {
										if (nyawaFlag > 0) {
												yield return new WaitForSeconds (1f);
												multipleTiketTepokText ();
										}
								}
						}
				}

				if (tick == 0) {
						bonusTiketTepokText.text = string.Empty;
				}
		}

		/// <summary>
		/// Adds 5 to the tiket-tepok bonus and animates from the old value to the new one. There is
		/// no guard and no server call here, so each call adds another 5 on screen only.
		/// </summary>
		public void setTiketTepokText()
		{
				ObscuredInt begin = bonusTiketTepok;
				bonusTiketTepok = bonusTiketTepok + 5;
				StartCoroutine (bonusTiketTepokAnimate2 (bonusTiketTepok, begin));
		}

		/// <summary>
		/// Doubles the coin bonus once, then sends the extra amount and animates the display
		/// upward. bonusCoin must be updated before dobleCoin starts, because dobleCoin posts half
		/// of the new value.
		/// </summary>
		public void multipleCoinText()
		{
				if(!doubleCoin){
						doubleCoin = true;
						ObscuredInt begin = bonusCoin;
						// For example, a bonus of 3 becomes 6, and dobleCoin then posts 6 / 2 = 3
						// as the extra coins.
						ObscuredInt tick = bonusCoin * 2;
						bonusCoin = tick;
						StartCoroutine (dobleCoin ());
						StartCoroutine (bonusCoinAnimate2 (tick, begin));
				}
		}

		/// <summary>
		/// The tiket-tepok counterpart of multipleCoinText. It also plays the x2 sound and shows
		/// both star objects, and it guards with its own flag so coin and tiket-tepok can each be
		/// doubled once.
		/// </summary>
		public void multipleTiketTepokText()
		{
				if (!doubleTiketTepok) {
						doubleTiketTepok = true;

						if (!soundBtn.mute) {
								AudioManager.instance.SFX (AudioManager.instance.sfx_tiketx2);						
						}
						star1.SetActive (true);
						star2.SetActive (true);

						ObscuredInt begin = bonusTiketTepok;
						ObscuredInt tick = bonusTiketTepok * 2;
						bonusTiketTepok = tick;
						StartCoroutine (dobleTiketTepok ());
						StartCoroutine (bonusTiketTepokAnimate2 (tick, begin));
				}
		}
	

		/// <summary>
		/// Counts the coin text from begin to tick in steps of one, used after a doubling or an
		/// addition so the display grows from the old value.
		/// </summary>
		IEnumerator bonusCoinAnimate2(int tick, int begin)
		{
				while (begin < tick) {
						yield return new WaitForSeconds (0.05f);
						bonusCoinText.text = "" + begin;
						begin = begin + 1;
				}
		
				bonusCoinText.text = "" + tick;

				if (tick == 0) {
						bonusCoinText.text = string.Empty;
				}
		}

		/// <summary>
		/// Counts the tiket-tepok text from begin to tick in steps of 10. Unlike
		/// bonusTiketTepokAnimate, it plays the coin sound regardless of watchVideo.
		/// </summary>
		IEnumerator bonusTiketTepokAnimate2(int tick, int begin)
		{
				if (!soundBtn.mute) {
						AudioManager.instance.SFX (AudioManager.instance.sfx_coin);
				}
		
				while (begin < tick) {
						yield return new WaitForSeconds (0.05f);
						bonusTiketTepokText.text = "" + begin;
						begin = begin + 10;
				}
		
				bonusTiketTepokText.text = "" + tick;

				if (tick == 0) {
						bonusTiketTepokText.text = string.Empty;
				}
		}

		/// <summary>
		/// Posts the extra coins from a doubling, which is half of the already-doubled bonusCoin
		/// and exact because the doubled value is even. The secure field is an MD5 of the email
		/// followed by that number in decimal. The reply is not checked.
		/// </summary>
		IEnumerator dobleCoin()
		{
				string myUrl = mGameManager.server + "update_coin.php";
				ObscuredString secure = mHashManager.Md5Sum (emailManager.mEmail + (bonusCoin / 2));
				WWWForm form = new WWWForm ();
				form.AddField ("email", emailManager.mEmail);
				form.AddField ("coin", bonusCoin / 2);
				form.AddField ("secure", secure);
				WWW myWWW = new WWW (myUrl, form);
				yield return myWWW;

		}

		/// <summary>
		/// Same as dobleCoin for tiket-tepok, posting half of the doubled bonusTiketTepok to its
		/// own endpoint without checking the reply.
		/// </summary>
		IEnumerator dobleTiketTepok()
		{
				string myUrl = mGameManager.server + "update_tiket_tepok.php";
				ObscuredString secure = mHashManager.Md5Sum (emailManager.mEmail + (bonusTiketTepok / 2));
				WWWForm form = new WWWForm ();
				form.AddField ("email", emailManager.mEmail);
				form.AddField ("tiket", bonusTiketTepok / 2);
				form.AddField ("secure", secure);
				WWW myWWW = new WWW (myUrl, form);
				yield return myWWW;
		}

		/// <summary>
		/// Public wrapper used by updateUserData for the path without waktuSakti.
		/// </summary>
		public void mulaiUpdate1(ObscuredInt mNyawa, ObscuredInt mCoin, ObscuredInt mTiket, ObscuredInt mScore)
		{
				StartCoroutine (goUpdate (mNyawa, mCoin, mTiket, mScore));
		}
	
		/// <summary>
		/// Posts the run's results: the nyawa after the decrement, the coin and tiket totals with
		/// the bonuses included, bonusExp as a delta, the best score, the game number, and
		/// finalScore as ktp. Only a reply of exactly "success" continues; any other reply,
		/// including a failed request, sends the player home.
		/// </summary>
		IEnumerator goUpdate(ObscuredInt mNyawa, ObscuredInt mCoin, ObscuredInt mTiket, ObscuredInt mScore)
		{
				Debug.Log ("start update user data1");
				print ("NYAWA: " + mNyawa);
				print ("TIKET: " + mTiket);
				loadingWindow.SetActive (true);
		
				ObscuredString now = getDate ();
				ObscuredString key = "YOUR_UPDATE_KEY";
				// The signature hashes the email, the send time from getDate and a fixed key, and
				// the same time is also posted as now.
				ObscuredString secure = mHashManager.Md5Sum (emailManager.mEmail + now + key);
				ObscuredString myUrl = mGameManager.server + "update_user_data1_3.php";
				
				WWWForm form = new WWWForm ();
				form.AddField ("email", emailManager.mEmail);
				form.AddField ("nyawa", mNyawa);
				form.AddField ("now", now);
				form.AddField ("coin", mCoin);
				form.AddField ("tiket", mTiket);
				form.AddField ("exp", bonusExp);
				form.AddField ("score", mScore);
				form.AddField ("gamenum", gameNum);
				form.AddField ("secure", secure);
				form.AddField ("ktp", mGameManager.finalScore);
				WWW myWWW = new WWW (myUrl, form);
				yield return myWWW;
		
				if (myWWW.text == "success") {					
						// During the tutorial the results are always shown and animated straight
						// away, and control passes to TutorialController1.ScoreTutorial, with no
						// hike panel or video offer.
						if (PlayerPrefs.GetInt ("tutorial_flow") < TutorialController1.instance.tutorial.Length) {
								loadingWindow.SetActive (false);
								canvas.SetActive (true);
								StartCoroutine (scoreTextAnimate (score));
								StartCoroutine (bonusCoinAnimate (bonusCoin));
								StartCoroutine (bonusTiketTepokAnimate (bonusTiketTepok));

								TutorialController1.instance.panel.color = new Color (0f, 0f, 0f, 0f);
								TutorialController1.instance.ScoreTutorial ();
						} else {
								// With gameoverAds on, every game over counts up. On the third,
								// when showHike is set and adsIconUrl is not empty, the counter
								// resets and the hike panel is offered.
								if (HikeManager.instance.gameoverAds) {
										HikeManager.instance.hikeGameoverCount++;
										if (HikeManager.instance.showHike && HikeManager.instance.adsIconUrl.Length > 0 && HikeManager.instance.hikeGameoverCount >= 3) {
												HikeManager.instance.hikeGameoverCount = 0;
												// The hike panel needs a description in
												// adsDescription[0]. Showing it clears showHike, and
												// the next game over sets showHike back to true, so
												// the panel shows at most once in any two qualifying
												// game overs.
												if (HikeManager.instance.adsDescription [0] != string.Empty) {
														HikeManager.instance.showHike = false;
														loadingWindow.SetActive (false);
														block.SetActive (false);
														canvas.SetActive (true);

														watchVideo = false;
														Back.instance.popup = true;
														Back.instance.popupname = "hikegameover";
														hikePanel.SetActive (true);
														GameOverAdsManager.instance.openPanel ();
												} else {
														HikeManager.instance.showHike = true;
					
														// The video offer needs a loaded Unity Ads placement
														// named "video" and videoCount below videoLimit. On
														// this path the count-ups are not started here and
														// the loading window stays up until getMyView
														// finishes.
														if (Advertisement.IsReady ("video") && mGameManager.instance.videoCount < mGameManager.instance.videoLimit) {
																canvas.SetActive (true);
																block.SetActive (true);
																setNotifWindowOn ();
																watchVideo = true;
														} else {
																loadingWindow.SetActive (false);
																canvas.SetActive (true);
																StartCoroutine (scoreTextAnimate (score));
																StartCoroutine (bonusCoinAnimate (bonusCoin));
																StartCoroutine (bonusTiketTepokAnimate (bonusTiketTepok));
														}
												}
										} else {
												HikeManager.instance.showHike = true;

												if (Advertisement.IsReady ("video") && mGameManager.instance.videoCount < mGameManager.instance.videoLimit) {
														canvas.SetActive (true);
														block.SetActive (true);
														setNotifWindowOn ();
														watchVideo = true;
												} else {
														loadingWindow.SetActive (false);
														canvas.SetActive (true);
														StartCoroutine (scoreTextAnimate (score));
														StartCoroutine (bonusCoinAnimate (bonusCoin));
														StartCoroutine (bonusTiketTepokAnimate (bonusTiketTepok));
												}
										}
								} else {
										if (Advertisement.IsReady ("video") && mGameManager.instance.videoCount < mGameManager.instance.videoLimit) {
												canvas.SetActive (true);
												block.SetActive (true);
												setNotifWindowOn ();
												watchVideo = true;
										} else {
												loadingWindow.SetActive (false);
												canvas.SetActive (true);
												StartCoroutine (scoreTextAnimate (score));
												StartCoroutine (bonusCoinAnimate (bonusCoin));
												StartCoroutine (bonusTiketTepokAnimate (bonusTiketTepok));
										}
								}
						}
				} else {
						SceneManager.LoadScene ("homescene");
				}
				Debug.Log (""+myWWW.text);
		}

		/// <summary>
		/// Public wrapper used by updateUserData while waktuSakti is active.
		/// </summary>
		public void mulaiUpdate2(ObscuredInt mNyawa, ObscuredInt mCoin, ObscuredInt mTiket, ObscuredInt mScore)
		{
				StartCoroutine (goUpdate2 (mNyawa, mCoin, mTiket, mScore));
		}
	
		/// <summary>
		/// Same flow as goUpdate but posts to the second endpoint, and the hike check tests
		/// adsClickUrl where goUpdate tests adsIconUrl.
		/// </summary>
		IEnumerator goUpdate2(ObscuredInt mNyawa, ObscuredInt mCoin, ObscuredInt mTiket, ObscuredInt mScore)
		{
				Debug.Log ("start update user data2");
				print ("TIKET: " + mTiket);
				loadingWindow.SetActive (true);
				
				ObscuredString now = getDate ();
				ObscuredString key = "YOUR_UPDATE_KEY";
				ObscuredString secure = mHashManager.Md5Sum (emailManager.mEmail + now + key);
				ObscuredString myUrl = mGameManager.server + "update_user_data2_3.php";
				
				WWWForm form = new WWWForm ();
				form.AddField ("email", emailManager.mEmail);
				form.AddField ("nyawa", mNyawa);
				form.AddField ("now", now);
				form.AddField ("coin", mCoin);
				form.AddField ("tiket", mTiket);
				form.AddField ("exp", bonusExp);
				form.AddField ("score", mScore);
				form.AddField ("gamenum", gameNum);
				form.AddField ("secure", secure);
				form.AddField ("ktp", mGameManager.finalScore);
				WWW myWWW = new WWW (myUrl, form);
				yield return myWWW;

				if (myWWW.text == "success") {					
						if (PlayerPrefs.GetInt ("tutorial_flow") < TutorialController1.instance.tutorial.Length) {
								loadingWindow.SetActive (false);
								canvas.SetActive (true);
								StartCoroutine (scoreTextAnimate (score));
								StartCoroutine (bonusCoinAnimate (bonusCoin));
								StartCoroutine (bonusTiketTepokAnimate (bonusTiketTepok));

								TutorialController1.instance.panel.color = new Color (0f, 0f, 0f, 0f);
								TutorialController1.instance.ScoreTutorial ();
						} else {
								if (HikeManager.instance.gameoverAds) {
										HikeManager.instance.hikeGameoverCount++;
										if (HikeManager.instance.showHike && HikeManager.instance.adsClickUrl.Length > 0 && HikeManager.instance.hikeGameoverCount >= 3) {
												HikeManager.instance.hikeGameoverCount = 0;
												if (HikeManager.instance.adsDescription [0] != string.Empty) {
														HikeManager.instance.showHike = false;
														loadingWindow.SetActive (false);
														block.SetActive (false);
														canvas.SetActive (true);

														watchVideo = false;
														Back.instance.popup = true;
														Back.instance.popupname = "hikegameover";
														hikePanel.SetActive (true);
														GameOverAdsManager.instance.openPanel ();
												} else {
														HikeManager.instance.showHike = true;

														if (Advertisement.IsReady ("video") && mGameManager.instance.videoCount < mGameManager.instance.videoLimit) {
																canvas.SetActive (true);
																block.SetActive (true);
																setNotifWindowOn ();
																watchVideo = true;
														} else {
																loadingWindow.SetActive (false);
																canvas.SetActive (true);
																StartCoroutine (scoreTextAnimate (score));
																StartCoroutine (bonusCoinAnimate (bonusCoin));
																StartCoroutine (bonusTiketTepokAnimate (bonusTiketTepok));
														}
												}
										} else {
												HikeManager.instance.showHike = true;

												if (Advertisement.IsReady ("video") && mGameManager.instance.videoCount < mGameManager.instance.videoLimit) {
														canvas.SetActive (true);
														block.SetActive (true);
														setNotifWindowOn ();
														watchVideo = true;
												} else {
														loadingWindow.SetActive (false);
														canvas.SetActive (true);
														StartCoroutine (scoreTextAnimate (score));
														StartCoroutine (bonusCoinAnimate (bonusCoin));
														StartCoroutine (bonusTiketTepokAnimate (bonusTiketTepok));
												}
										}
								} else {
										if (Advertisement.IsReady ("video") && mGameManager.instance.videoCount < mGameManager.instance.videoLimit) {
												canvas.SetActive (true);
												block.SetActive (true);
												setNotifWindowOn ();
												watchVideo = true;
										} else {
												loadingWindow.SetActive (false);
												canvas.SetActive (true);
												StartCoroutine (scoreTextAnimate (score));
												StartCoroutine (bonusCoinAnimate (bonusCoin));
												StartCoroutine (bonusTiketTepokAnimate (bonusTiketTepok));
										}
								}
						}
				} else {
						SceneManager.LoadScene ("homescene");
				}
				Debug.Log (""+myWWW.text);
		}

		/// <summary>
		/// Plays the button sound, then starts the chain that reads the video limit and the
		/// player's view count before opening the video panel.
		/// </summary>
		void setNotifWindowOn()
		{
				if (!soundBtn.mute) {
						AudioManager.instance.SFX_Btn ();
				}
					
				StartCoroutine (getLimit ());
		}

		/// <summary>
		/// Reads the video limit with a plain GET. An empty or non-numeric reply makes int.Parse
		/// throw, and the catch turns that into a limit of 0.
		/// </summary>
		IEnumerator getLimit()
		{
				Debug.Log ("try get limit");

				string myUrl = mGameManager.server + "get_vid_limit.php";
				WWW myWWW = new WWW (myUrl);
				yield return myWWW;
		
				string responseString = myWWW.text.ToString ();
				try {
						limitView = int.Parse (responseString);	
				} catch {
						limitView = 0;
				}
		
				getView ();
		}

		void getView()
		{
				StartCoroutine (getMyView ());
		}

		/// <summary>
		/// Opens the video panel only when a positive limit came back. At or above the limit the
		/// panel is set to limit mode and shows myView; below it shows nyawaFlag. Either way the
		/// loading window hides and the canvas shows at the end.
		/// </summary>
		IEnumerator getMyView()
		{
				Debug.Log ("try get view");

				if (limitView > 0) {

						string myUrl = mGameManager.server + "get_user_vid.php";
						WWWForm form = new WWWForm ();
						form.AddField ("email", emailManager.mEmail);
						WWW myWWW = new WWW (myUrl, form);
						yield return myWWW;
			
						string responseString = myWWW.text.ToString ();
						try {
								myView = int.Parse (responseString);
						} catch {
								myView = 0;
						}

						// For example, with limitView 5 and myView 5, the videoGameOver component
						// gets limit = true before SetSprite, so the panel shows its limit state.
						if (myView >= limitView) {
								Back.instance.popup = true;
								Back.instance.popupname = "videogameover";
								videoPanel1.SetActive (true);
								GetComponent<videoGameOver> ().limit = true;
								GetComponent<videoGameOver> ().SetSprite ();
								vid1Text.text = "" + myView;
						} else {
								Back.instance.popup = true;
								Back.instance.popupname = "videogameover";
								videoPanel1.SetActive (true);
								GetComponent<videoGameOver> ().limit = false;
								GetComponent<videoGameOver> ().SetSprite ();
								vid1Text.text = "" + nyawaFlag;
						}
				}
				loadingWindow.SetActive (false);
				canvas.SetActive (true);
		}

		/// <summary>
		/// Maps a score to a tiket-tepok bonus with a step table for each mGameManager.gameNumber.
		/// Each threshold is an exclusive upper bound, so in game 3 a score of 27 falls under &lt;
		/// 31 and earns 40. Game numbers outside 1 to 9 earn 0.
		/// </summary>
		int countTicket (int tempscore)
		{
				if (mGameManager.gameNumber == 1) {
						if (tempscore < 2) {
								return 1;
						} else if (tempscore < 4) {
								return 5;
						} else if (tempscore < 7) {
								return 15;
						} else if (tempscore < 10) {
								return 20;
						} else if (tempscore < 13) {
								return 25;
						} else if (tempscore < 16) {
								return 40;
						} else if (tempscore < 19) {
								return 60;
						} else if (tempscore < 22) {
								return 70;
						} else if (tempscore < 25) {
								return 80;
						} else if (tempscore < 28) {
								return 90;
						} else if (tempscore < 31) {
								return 100;
						} else if (tempscore < 34) {
								return 115;
						} else if (tempscore < 37) {
								return 130;
						} else if (tempscore < 40) {
								return 145;
						} else if (tempscore < 43) {
								return 160;
						} else {
								return 180;
						}
				} else if (mGameManager.gameNumber == 2) {
						if (tempscore < 3) {
								return 1;
						} else if (tempscore < 7) {
								return 5;
						} else if (tempscore < 13) {
								return 15;
						} else if (tempscore < 19) {
								return 20;
						} else if (tempscore < 25) {
								return 25;
						} else if (tempscore < 31) {
								return 30;
						} else if (tempscore < 37) {
								return 40;
						} else if (tempscore < 43) {
								return 60;
						} else if (tempscore < 49) {
								return 70;
						} else if (tempscore < 55) {
								return 80;
						} else if (tempscore < 61) {
								return 90;
						} else if (tempscore < 67) {
								return 100;
						} else if (tempscore < 73) {
								return 115;
						} else if (tempscore < 79) {
								return 130;
						} else if (tempscore < 85) {
								return 145;
						} else if (tempscore < 91) {
								return 160;
						} else {
								return 180;
						}
				} else if (mGameManager.gameNumber == 3) {
						if (tempscore < 3) {
								return 1;
						} else if (tempscore < 6) {
								return 5;
						} else if (tempscore < 11) {
								return 10;
						} else if (tempscore < 16) {
								return 15;
						} else if (tempscore < 21) {
								return 20;
						} else if (tempscore < 26) {
								return 25;
						} else if (tempscore < 31) {
								return 40;
						} else if (tempscore < 36) {
								return 60;
						} else if (tempscore < 41) {
								return 70;
						} else if (tempscore < 46) {
								return 80;
						} else if (tempscore < 51) {
								return 90;
						} else if (tempscore < 56) {
								return 100;
						} else if (tempscore < 61) {
								return 115;
						} else if (tempscore < 66) {
								return 130;
						} else if (tempscore < 71) {
								return 145;
						} else if (tempscore < 76) {
								return 160;
						} else {
								return 180;
						}
				} else if (mGameManager.gameNumber == 4) {
						if (tempscore < 5) {
								return 1;
						} else if (tempscore < 10) {
								return 5;
						} else if (tempscore < 15) {
								return 10;
						} else if (tempscore < 20) {
								return 15;
						} else if (tempscore < 25) {
								return 20;
						} else if (tempscore < 30) {
								return 25;
						} else if (tempscore < 35) {
								return 40;
						} else if (tempscore < 40) {
								return 60;
						} else if (tempscore < 45) {
								return 70;
						} else if (tempscore < 50) {
								return 80;
						} else if (tempscore < 55) {
								return 90;
						} else if (tempscore < 60) {
								return 100;
						} else if (tempscore < 70) {
								return 115;
						} else if (tempscore < 80) {
								return 130;
						} else if (tempscore < 90) {
								return 145;
						} else if (tempscore < 100) {
								return 160;
						} else {
								return 180;
						}
				} else if (mGameManager.gameNumber == 5) {
						if (tempscore < 20) {
								return 1;
						} else if (tempscore < 51) {
								return 5;
						} else if (tempscore < 101) {
								return 15;
						} else if (tempscore < 201) {
								return 20;
						} else if (tempscore < 301) {
								return 25;
						} else if (tempscore < 351) {
								return 30;
						} else if (tempscore < 381) {
								return 40;
						} else if (tempscore < 421) {
								return 60;
						} else if (tempscore < 461) {
								return 70;
						} else if (tempscore < 521) {
								return 80;
						} else if (tempscore < 601) {
								return 90;
						} else if (tempscore < 700) {
								return 100;
						} else if (tempscore < 810) {
								return 115;
						} else if (tempscore < 920) {
								return 130;
						} else if (tempscore < 1040) {
								return 145;
						} else if (tempscore < 1100) {
								return 160;
						} else {
								return 180;
						}
				} else if (mGameManager.gameNumber == 6) {
						if (tempscore < 3) {
								return 1;
						} else if (tempscore < 6) {
								return 5;
						} else if (tempscore < 10) {
								return 10;
						} else if (tempscore < 15) {
								return 15;
						} else if (tempscore < 20) {
								return 20;
						} else if (tempscore < 25) {
								return 25;
						} else if (tempscore < 30) {
								return 40;
						} else if (tempscore < 40) {
								return 60;
						} else if (tempscore < 50) {
								return 70;
						} else if (tempscore < 60) {
								return 80;
						} else if (tempscore < 75) {
								return 90;
						} else if (tempscore < 90) {
								return 100;
						} else if (tempscore < 105) {
								return 115;
						} else if (tempscore < 120) {
								return 130;
						} else if (tempscore < 140) {
								return 145;
						} else if (tempscore < 160) {
								return 160;
						} else {
								return 180;
						}
				} else if (mGameManager.gameNumber == 7) {
						if (tempscore < 2) {
								return 1;
						} else if (tempscore < 5) {
								return 5;
						} else if (tempscore < 7) {
								return 10;
						} else if (tempscore < 10) {
								return 15;
						} else if (tempscore < 13) {
								return 20;
						} else if (tempscore < 16) {
								return 25;
						} else if (tempscore < 21) {
								return 40;
						} else if (tempscore < 26) {
								return 60;
						} else if (tempscore < 32) {
								return 70;
						} else if (tempscore < 39) {
								return 80;
						} else if (tempscore < 45) {
								return 90;
						} else if (tempscore < 67) {
								return 100;
						} else if (tempscore < 80) {
								return 115;
						} else if (tempscore < 100) {
								return 130;
						} else if (tempscore < 120) {
								return 145;
						} else if (tempscore < 145) {
								return 160;
						} else {
								return 180;
						}
				} else if (mGameManager.gameNumber == 8) {
						// Game 8 uses a much larger score scale and tops out at 200 instead of
						// 180. For example, a score of 2500 fails < 2500 and earns 100.
						if (tempscore < 100) {
								return 1;
						} else if (tempscore < 300) {
								return 5;
						} else if (tempscore < 500) {
								return 10;
						} else if (tempscore < 700) {
								return 15;
						} else if (tempscore < 900) {
								return 20;
						} else if (tempscore < 1100) {
								return 25;
						} else if (tempscore < 1300) {
								return 30;
						} else if (tempscore < 1600) {
								return 40;
						} else if (tempscore < 1900) {
								return 50;
						} else if (tempscore < 2200) {
								return 60;
						} else if (tempscore < 2500) {
								return 80;
						} else if (tempscore < 3000) {
								return 100;
						} else if (tempscore < 3500) {
								return 120;
						} else if (tempscore < 4000) {
								return 140;
						} else if (tempscore < 4500) {
								return 160;
						} else if (tempscore < 5000) {
								return 180;
						} else {
								return 200;
						}
				} else if (mGameManager.gameNumber == 9) {
						if (tempscore < 5) {
								return 1;
						} else if (tempscore < 10) {
								return 5;
						} else if (tempscore < 20) {
								return 10;
						} else if (tempscore < 30) {
								return 15;
						} else if (tempscore < 40) {
								return 20;
						} else if (tempscore < 55) {
								return 25;
						} else if (tempscore < 65) {
								return 40;
						} else if (tempscore < 75) {
								return 60;
						} else if (tempscore < 90) {
								return 70;
						} else if (tempscore < 105) {
								return 80;
						} else if (tempscore < 120) {
								return 90;
						} else if (tempscore < 140) {
								return 100;
						} else if (tempscore < 160) {
								return 115;
						} else if (tempscore < 180) {
								return 130;
						} else if (tempscore < 210) {
								return 145;
						} else if (tempscore < 230) {
								return 160;
						} else {
								return 180;
						}
				}

				return 0;
		}

		/// <summary>
		/// Maps a score to a coin bonus from 1 to 5 for each game, using exclusive upper bounds.
		/// For example, game 8 with a score of 2500 earns 3. Game numbers outside 1 to 9 earn 0.
		/// </summary>
		int countCoin (int tempscore)
		{
				// Game 1 keeps a full bucket list even where neighbouring buckets pay the same, so
				// a score of 8 and a score of 14 both earn 3.
				if (mGameManager.gameNumber == 1) {
						if (tempscore < 2) {
								return 1;
						} else if (tempscore < 4) {
								return 2;
						} else if (tempscore < 7) {
								return 2;
						} else if (tempscore < 10) {
								return 3;
						} else if (tempscore < 13) {
								return 3;
						} else if (tempscore < 16) {
								return 3;
						} else if (tempscore < 19) {
								return 4;
						} else if (tempscore < 22) {
								return 4;
						} else if (tempscore < 25) {
								return 4;
						} else if (tempscore < 28) {
								return 4;
						} else if (tempscore < 31) {
								return 5;
						} else if (tempscore < 34) {
								return 5;
						} else if (tempscore < 37) {
								return 5;
						} else if (tempscore < 40) {
								return 5;
						} else {
								return 5;
						}
				} else if (mGameManager.gameNumber == 2) {
						if (tempscore < 3) {
								return 1;
						} else if (tempscore < 13) {
								return 2;
						} else if (tempscore < 31) {
								return 3;
						} else if (tempscore < 55) {
								return 4;
						} else {
								return 5;
						}
				} else if (mGameManager.gameNumber == 3) {
						if (tempscore < 3) {
								return 1;
						} else if (tempscore < 11) {
								return 2;
						} else if (tempscore < 26) {
								return 3;
						} else if (tempscore < 46) {
								return 4;
						} else {
								return 5;
						}
				} else if (mGameManager.gameNumber == 4) {
						if (tempscore < 5) {
								return 1;
						} else if (tempscore < 15) {
								return 2;
						} else if (tempscore < 30) {
								return 3;
						} else if (tempscore < 50) {
								return 4;
						} else {
								return 5;
						}
				} else if (mGameManager.gameNumber == 5) {
						if (tempscore < 20) {
								return 1;
						} else if (tempscore < 101) {
								return 2;
						} else if (tempscore < 351) {
								return 3;
						} else if (tempscore < 521) {
								return 4;
						} else {
								return 5;
						}
				} else if (mGameManager.gameNumber == 6) {
						if (tempscore < 3) {
								return 1;
						} else if (tempscore < 10) {
								return 2;
						} else if (tempscore < 25) {
								return 3;
						} else if (tempscore < 60) {
								return 4;
						} else {
								return 5;
						}
				} else if (mGameManager.gameNumber == 7) {
						if (tempscore < 2) {
								return 1;
						} else if (tempscore < 7) {
								return 2;
						} else if (tempscore < 16) {
								return 3;
						} else if (tempscore < 39) {
								return 4;
						} else {
								return 5;
						}
				} else if (mGameManager.gameNumber == 8) {
						if (tempscore < 500) {
								return 1;
						} else if (tempscore < 1000) {
								return 2;
						} else if (tempscore < 3000) {
								return 3;
						} else if (tempscore < 6000) {
								return 4;
						} else {
								return 5;
						}
				} else if (mGameManager.gameNumber == 9) {
						if (tempscore < 5) {
								return 1;
						} else if (tempscore < 20) {
								return 2;
						} else if (tempscore < 55) {
								return 3;
						} else if (tempscore < 105) {
								return 4;
						} else {
								return 5;
						}
				}

				return 0;
		}

		/// <summary>
		/// Maps a score to an exp bonus from 10 to 100 for each game, using exclusive upper bounds.
		/// For example, game 5 with a score of 400 falls under &lt; 421 and earns 45. Game numbers
		/// outside 1 to 9 earn 0.
		/// </summary>
		int countExp (int tempscore)
		{
				if (mGameManager.gameNumber == 1) {
						if (tempscore < 2) {
								return 10;
						} else if (tempscore < 4) {
								return 15;
						} else if (tempscore < 7) {
								return 20;
						} else if (tempscore < 10) {
								return 25;
						} else if (tempscore < 13) {
								return 30;
						} else if (tempscore < 16) {
								return 35;
						} else if (tempscore < 19) {
								return 40;
						} else if (tempscore < 22) {
								return 45;
						} else if (tempscore < 25) {
								return 50;
						} else if (tempscore < 28) {
								return 55;
						} else if (tempscore < 31) {
								return 60;
						} else if (tempscore < 34) {
								return 65;
						} else if (tempscore < 37) {
								return 70;
						} else if (tempscore < 40) {
								return 80;
						} else if (tempscore < 43) {
								return 90;
						} else {
								return 100;
						}
				} else if (mGameManager.gameNumber == 2) {
						if (tempscore < 3) {
								return 10;
						} else if (tempscore < 7) {
								return 15;
						} else if (tempscore < 13) {
								return 20;
						} else if (tempscore < 19) {
								return 25;
						} else if (tempscore < 25) {
								return 30;
						} else if (tempscore < 31) {
								return 35;
						} else if (tempscore < 37) {
								return 40;
						} else if (tempscore < 43) {
								return 45;
						} else if (tempscore < 49) {
								return 50;
						} else if (tempscore < 55) {
								return 55;
						} else if (tempscore < 61) {
								return 60;
						} else if (tempscore < 67) {
								return 65;
						} else if (tempscore < 73) {
								return 70;
						} else if (tempscore < 79) {
								return 75;
						} else if (tempscore < 85) {
								return 80;
						} else if (tempscore < 91) {
								return 90;
						} else {
								return 100;
						}
				} else if (mGameManager.gameNumber == 3) {
						if (tempscore < 3) {
								return 10;
						} else if (tempscore < 6) {
								return 15;
						} else if (tempscore < 11) {
								return 20;
						} else if (tempscore < 16) {
								return 25;
						} else if (tempscore < 21) {
								return 30;
						} else if (tempscore < 26) {
								return 35;
						} else if (tempscore < 31) {
								return 40;
						} else if (tempscore < 36) {
								return 45;
						} else if (tempscore < 41) {
								return 50;
						} else if (tempscore < 46) {
								return 55;
						} else if (tempscore < 51) {
								return 60;
						} else if (tempscore < 56) {
								return 65;
						} else if (tempscore < 61) {
								return 70;
						} else if (tempscore < 66) {
								return 75;
						} else if (tempscore < 71) {
								return 80;
						} else if (tempscore < 76) {
								return 90;
						} else {
								return 100;
						}
				} else if (mGameManager.gameNumber == 4) {
						if (tempscore < 5) {
								return 10;
						} else if (tempscore < 10) {
								return 15;
						} else if (tempscore < 15) {
								return 20;
						} else if (tempscore < 20) {
								return 25;
						} else if (tempscore < 25) {
								return 30;
						} else if (tempscore < 30) {
								return 35;
						} else if (tempscore < 35) {
								return 40;
						} else if (tempscore < 40) {
								return 45;
						} else if (tempscore < 45) {
								return 50;
						} else if (tempscore < 50) {
								return 55;
						} else if (tempscore < 55) {
								return 60;
						} else if (tempscore < 60) {
								return 65;
						} else if (tempscore < 70) {
								return 70;
						} else if (tempscore < 80) {
								return 75;
						} else if (tempscore < 90) {
								return 80;
						} else if (tempscore < 100) {
								return 90;
						} else {
								return 100;
						}
				} else if (mGameManager.gameNumber == 5) {
						if (tempscore < 20) {
								return 10;
						} else if (tempscore < 51) {
								return 15;
						} else if (tempscore < 101) {
								return 20;
						} else if (tempscore < 201) {
								return 25;
						} else if (tempscore < 301) {
								return 30;
						} else if (tempscore < 351) {
								return 35;
						} else if (tempscore < 381) {
								return 40;
						} else if (tempscore < 421) {
								return 45;
						} else if (tempscore < 461) {
								return 50;
						} else if (tempscore < 521) {
								return 55;
						} else if (tempscore < 601) {
								return 60;
						} else if (tempscore < 700) {
								return 65;
						} else if (tempscore < 810) {
								return 70;
						} else if (tempscore < 920) {
								return 75;
						} else if (tempscore < 1040) {
								return 80;
						} else if (tempscore < 1100) {
								return 90;
						} else {
								return 100;
						}
				} else if (mGameManager.gameNumber == 6) {
						if (tempscore < 3) {
								return 10;
						} else if (tempscore < 6) {
								return 15;
						} else if (tempscore < 10) {
								return 20;
						} else if (tempscore < 15) {
								return 25;
						} else if (tempscore < 20) {
								return 30;
						} else if (tempscore < 25) {
								return 35;
						} else if (tempscore < 30) {
								return 40;
						} else if (tempscore < 40) {
								return 45;
						} else if (tempscore < 50) {
								return 50;
						} else if (tempscore < 60) {
								return 55;
						} else if (tempscore < 75) {
								return 60;
						} else if (tempscore < 90) {
								return 65;
						} else if (tempscore < 105) {
								return 70;
						} else if (tempscore < 120) {
								return 75;
						} else if (tempscore < 140) {
								return 80;
						} else if (tempscore < 160) {
								return 90;
						} else {
								return 100;
						}
				} else if (mGameManager.gameNumber == 7) {
						if (tempscore < 2) {
								return 10;
						} else if (tempscore < 5) {
								return 15;
						} else if (tempscore < 7) {
								return 20;
						} else if (tempscore < 10) {
								return 25;
						} else if (tempscore < 13) {
								return 30;
						} else if (tempscore < 16) {
								return 35;
						} else if (tempscore < 21) {
								return 40;
						} else if (tempscore < 26) {
								return 45;
						} else if (tempscore < 32) {
								return 50;
						} else if (tempscore < 39) {
								return 55;
						} else if (tempscore < 45) {
								return 60;
						} else if (tempscore < 67) {
								return 65;
						} else if (tempscore < 80) {
								return 70;
						} else if (tempscore < 100) {
								return 75;
						} else if (tempscore < 120) {
								return 80;
						} else if (tempscore < 145) {
								return 90;
						} else {
								return 100;
						}
				} else if (mGameManager.gameNumber == 8) {
						if (tempscore < 100) {
								return 10;
						} else if (tempscore < 300) {
								return 15;
						} else if (tempscore < 500) {
								return 20;
						} else if (tempscore < 700) {
								return 25;
						} else if (tempscore < 900) {
								return 30;
						} else if (tempscore < 1100) {
								return 35;
						} else if (tempscore < 1300) {
								return 40;
						} else if (tempscore < 1600) {
								return 45;
						} else if (tempscore < 1900) {
								return 50;
						} else if (tempscore < 2200) {
								return 55;
						} else if (tempscore < 2500) {
								return 60;
						} else if (tempscore < 3000) {
								return 65;
						} else if (tempscore < 3500) {
								return 70;
						} else if (tempscore < 4000) {
								return 75;
						} else if (tempscore < 4500) {
								return 80;
						} else if (tempscore < 5000) {
								return 90;
						} else {
								return 100;
						}
				} else if (mGameManager.gameNumber == 9) {
						if (tempscore < 5) {
								return 10;
						} else if (tempscore < 10) {
								return 15;
						} else if (tempscore < 20) {
								return 20;
						} else if (tempscore < 30) {
								return 25;
						} else if (tempscore < 40) {
								return 30;
						} else if (tempscore < 55) {
								return 35;
						} else if (tempscore < 65) {
								return 40;
						} else if (tempscore < 75) {
								return 45;
						} else if (tempscore < 90) {
								return 50;
						} else if (tempscore < 105) {
								return 55;
						} else if (tempscore < 120) {
								return 60;
						} else if (tempscore < 140) {
								return 65;
						} else if (tempscore < 160) {
								return 70;
						} else if (tempscore < 180) {
								return 75;
						} else if (tempscore < 210) {
								return 80;
						} else if (tempscore < 230) {
								return 90;
						} else {
								return 100;
						}
				}
				
				return 0;
		}

		/// <summary>
		/// Formats the local time as 14 digits in 24-hour form. goUpdate and goUpdate2 post it and
		/// include it in the hash, so each update's signature depends on when it was sent.
		/// </summary>
		string getDate ()
		{
				return DateTime.Now.ToString ("yyyyMMddHHmmss");
		}

	
}
