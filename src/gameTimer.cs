/*
 * Prepares a level and drives its elapsed-time display. Start shows the loading window and, on
 * level 7, fetches ktpCount from the server. It restores saved seconds when continuing with
 * topiSakti outside a replay bonus, then sets mGameManager.canStartGame and starts the level.
 * startTimerCount adds one second at a time while canUpdate is true, and replayTime copies the
 * count back into mGameManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class gameTimer : MonoBehaviour {

	public static gameTimer instance;

	public Text timeText;
	public GameObject loadingWindow;
	public GameObject loading;

	public int timeinSec;
	public bool canUpdate = true;

	void Awake()
	{
		instance = this;
		// Cleared as early as Awake so that other objects wait until the data below has loaded.
		mGameManager.canStartGame = false;
	}

	// Use this for initialization
	IEnumerator Start () {

		mGameManager.canStartGame = false;
		loadingWindow.SetActive(true);
		loading.SetActive(true);
		
		//getting stick heroes data
		if(mGameManager.lvlnum == 7)
		{
			if(mGameManager.topiSakti)
			{
			string myUrl_1 =  "" + mGameManager.server + "get_ktp.php?" + "email=" + WWW.EscapeURL(emailManager.mEmail);
			WWW ceckEmail = new WWW(myUrl_1);
			yield return ceckEmail;
			
			// A response that is not an integer leaves ktpCount at 0.
			int.TryParse(ceckEmail.text, out stickHeroGamePlay.ktpCount);

				if(!mGameManager.replayBonus)
				{
					// Outside a replay bonus, the score carried in tempScore is added on top of
					// the server count.
					stickHeroGamePlay.ktpCount = stickHeroGamePlay.ktpCount + mGameManager.instance.tempScore;
				}
			}
			else
			{
				string myUrl_1 =  "" + mGameManager.server + "get_ktp.php?" + "email=" + WWW.EscapeURL(emailManager.mEmail);
				WWW ceckEmail = new WWW(myUrl_1);
				yield return ceckEmail;
				
				int.TryParse(ceckEmail.text, out stickHeroGamePlay.ktpCount);
			}
		}

		//getting time data
		Debug.Log("try to get timer data");
		timeinSec = 0;

		if(mGameManager.topiSakti && !mGameManager.replayBonus)
		{
			timeinSec = mGameManager.instance.tempTimeSec;
		}
		
		mGameManager.canStartGame = true;
		loadingWindow.SetActive(false);
		loading.SetActive(false);

		timeParse(timeinSec);
		
		if(mGameManager.lvlnum == 8)
		{
			//Pra game controller
			DrasariaGameController.instance.StartChoose();
		}
		else if(mGameManager.lvlnum == 9)
		{

		}
		else
		{
			AudioManager.instance.SFX(AudioManager.instance.sfx_gamestart);
		}
	}

	// hh:mm:ss format
	void timeParse(int counter)
	{
		if(counter < 0)
		{
			return;
		}

		// For 3725 seconds this gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05. Hours
		// above 99 print with more digits.
		int hours = counter / 3600;
		int minutes = (counter % 3600) / 60;
		int seconds = (counter % 3600) % 60;

		timeText.text = "" + hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
	}

	public void startTimerCount()
	{
		StartCoroutine (timerCounter());
	}

	IEnumerator timerCounter()
	{
		// The loop ends when the GameObject is destroyed; canUpdate only pauses the counting.
		while(gameObject)
		{
			yield return new WaitForSeconds(1f);
			if (canUpdate)
			{
				timeinSec += 1;
				timeParse(timeinSec);
			}
		}
	}

	public void replayTime()
	{
		mGameManager.instance.tempTimeSec = timeinSec;
	}
}
