/*
 * Shows the leaderboard for the current game. Start picks the logo from allSpr, where gameNumber 1
 * maps to index 0, then fetches "name#score" lines that fill up to ten pairs of labels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text.RegularExpressions;


public class leaderBoardData : MonoBehaviour {
	private int gameNum;
	public Text[] nameText= new Text[10];
	public Text[] scoreText= new Text[10];

	public Sprite[] allSpr;
	public GameObject logo;

	void Start () {
		gameNum = mGameManager.gameNumber;
		logo.GetComponent<SpriteRenderer>().sprite = allSpr[gameNum-1];
		StartCoroutine (getLeaderBoardData ());
	}
	
	IEnumerator getLeaderBoardData(){
		string myUrl = mGameManager.server + "get_leaderboard.php?game="+gameNum;
		WWW myWWW = new WWW(myUrl);
		yield return myWWW;
		// Splitting on a newline and any following whitespace leaves an empty final piece after
		// the last line break, which the Length-1 bound skips. Each other line needs a "#", and at
		// most ten lines fit the label arrays.
		string[] result = Regex.Split(myWWW.text, "\n\\s*");
		string[] names=new string[20];
		string[] scores=new string[20];

		for (int i=0;i<result.Length -1;i++){
			string[] theSplit = result[i].Split('#');
			names[i] = theSplit[0];
			scores [i] = theSplit [1];
			nameText[i].text = names [i];
			scoreText[i].text = scores[i];
		}
		
	}
}
