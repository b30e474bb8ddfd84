/*
 * Spins a prize wheel once per loaded instance. rotateWhell picks a random item and turn count,
 * and reports the prize to hartaManager.claim before any animation. SpinTheWheel then eases the
 * rotation along a randomly chosen curve. When the wheel stops, it refreshes user data, plays the
 * coin, nyawa or tiket animation for the prize value, and restarts the 10800-second fortune
 * countdown. Nothing here sets canspin back to true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class SpinWheel : MonoBehaviour {

	public List<int> prize;
	public List<AnimationCurve> animationCurves;
	private bool spinning;
	private float anglePerItem;
	private int randomTime;
	private int itemNumber;
	private bool canspin = true;
	public Button fortune_btn;
	public GameObject nyawa,tiket,coin;

	// Use this for initialization
	void Start () {
		spinning = false;
		// Integer division: 12 prizes give 30 degrees per item.
		anglePerItem = 360 / prize.Count;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator SpinTheWheel(float time, float maxAngle)
	{
		spinning = true;
		AudioManager.instance.SFX(AudioManager.instance.sfx_free);
		float timer = 0.0f;
		float startAngle = transform.eulerAngles.z;
		// Turns the absolute target into a delta from the current angle, so the wheel ends exactly
		// at maxAngle.
		maxAngle = maxAngle - startAngle;
		int animationCurveNumber = Random.Range(0,animationCurves.Count);
		Debug.Log("Animation Curve No. : "+animationCurveNumber);

		while (timer < time){
			float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
			transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
			timer += Time.deltaTime;
			yield return 0;
		}

		

		// Snaps to the end angle, because the loop exits before timer/time reaches 1.
		transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
		spinning = false;
		AudioManager.instance.SFX(AudioManager.instance.sfx_win);
		hartaManager.instance.getUserData();
		
		// Prize values 1 and 7 play the coin animation, values 2, 5, 8 and 11 play nyawa, and
		// every other value plays tiket.
		if(prize[itemNumber] == 1 || prize[itemNumber] == 7){
			coin.GetComponent<Animation>().Play();
		}else if(prize[itemNumber] == 2 || prize[itemNumber] == 5 || prize[itemNumber] == 8 || prize[itemNumber] == 11){
			nyawa.GetComponent<Animation>().Play();
		}else{
			tiket.GetComponent<Animation>().Play();
		}
		hartaManager.instance.timer = 10800;
		hartaManager.instance.countdown.SetActive(true);
		Debug.Log ("Prize: "+prize[itemNumber]);
	}

	public void rotateWhell(){

		if(!spinning && canspin){
			canspin = false;
			fortune_btn.GetComponent<Image>().color = Color.grey;
			// The integer overload excludes its upper bound, so this yields 3 or 4 full turns, and
			// the same number is the spin time in seconds.
			randomTime = Random.Range(3,5);
			itemNumber = Random.Range(0,prize.Count);

			// Example: 3 turns, item 2 and 30 degrees per item give 1140 degrees, so the wheel
			// comes to rest at 60.
			float maxAngle = 360 * randomTime + (itemNumber * anglePerItem);
			hartaManager.instance.claim(prize[itemNumber]);
			
			StartCoroutine(SpinTheWheel(1 * randomTime,maxAngle));
		}
	}

	public void closePanel(){
		SceneManager.LoadScene("hartascene");
	}
}
