/*
 * Shows a small arithmetic question, either addition or subtraction picked at random, and checks
 * the typed answer. On the first correct answer it logs the event to the server, and the same
 * button then closes the panel. quizIsOpen tracks whether the panel is up and benar tracks whether
 * it has been answered; showQuiz resets both each time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class QuizManager : MonoBehaviour {

	public static QuizManager instance;

	public bool quizIsOpen;

	ObscuredBool perkalian;
	ObscuredBool penjumlahan;
	ObscuredBool pengurangan;

	ObscuredInt variable1;
	ObscuredInt variable2;

	ObscuredInt answer;

	public InputField answerField;

	public Text variable1_text;
	public Text variable2_text;
	public Text notif_text;
	public Text selamat_text;
	public Text tanda_baca_text;
	public Text btn_text;

	public GameObject soal;
	public GameObject panel;

	ObscuredBool benar;

	// Use this for initialization

	void Awake(){
		// Only the first instance to awaken registers; later copies leave instance unchanged.
		if(!instance){
			instance = this;
			quizIsOpen = false;
		}
	}

	public void showQuiz(){
		quizIsOpen = true;

		perkalian = false;
		penjumlahan = false;
		pengurangan = false;

		variable1 = 0;
		variable2 = 0;
		answer = 0;

		notif_text.text = string.Empty;
		selamat_text.text = string.Empty;
		answerField.text = string.Empty;

		benar = false;

		// The integer Range excludes its maximum, so op is 0 or 1, each about half the time.
		int op = Random.Range(0, 2);
		if(op==0){
			pengurangan = false;
			penjumlahan = true;
			tanda_baca_text.text = "+";
		}else{
			pengurangan = true;
			penjumlahan = false;
			tanda_baca_text.text = "-";
		}

		// variable1 is 0 to 29 and variable2 is 0 to 19.
		variable1 = Random.Range(0, 30);
		variable2 = Random.Range(0, 20);

		if(pengurangan){
			// Keeps subtraction non-negative. For example, 5 - 12 becomes variable1 = 12 + r with
			// r in 1..9, so the answer is 1 to 9.
			if(variable1 < variable2){
				variable1 = variable2 + Random.Range(1, 10);
			}
		}

		variable1_text.text = string.Empty + variable1;
		variable2_text.text = string.Empty + variable2;

		btn_text.text = "JAWAB";

		if(penjumlahan){
			answer = variable1 + variable2;
		}else if(pengurangan){
			answer = variable1 - variable2;
		}

		soal.SetActive(true);

		panel.SetActive(true);
	}


	public void checkAnswer(){
		if(!benar){
			string tempstr = answerField.text.ToString();
			int tempInt;
			// Non-numeric input fails TryParse and counts as a wrong answer instead of throwing.
			bool isNumber = int.TryParse(tempstr, out tempInt);

			if(isNumber && tempInt == answer){
				notif_text.text = string.Empty;
				btn_text.text = "OK";

				soal.SetActive(false);
				selamat_text.text = "HORE BENAR! AYO LANJUT NEPOK LAGI";
				benar = true;
				StartCoroutine(quiz_log());
			}else{
				notif_text.text = "Opps.. Jawaban kamu salah";
			}
		}else if(benar){
			quizIsOpen = false;
			panel.SetActive(false);
		}
	}

	IEnumerator quiz_log(){
		// The response of this log request is not read.
		string url = (string)mGameManager.server + "insert_tepokan_quiz_log.php?user_id="+(string)emailManager.mUserID;
		WWW myWWW = new WWW(url);
		yield return myWWW;
	}
}
