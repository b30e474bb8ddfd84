/*
 * Throws a food sprite upward from a right or left UI slot. FoodKanan and FoodKiri each enable one
 * random child and choose a sideways step. Update then moves the slot 5 units up per frame until y
 * reaches 100, hides it and its children, and puts it back at (35, 20) or (-35, 20).
 */
using UnityEngine;

public class QuadeRel_MrRensarenAnim : MonoBehaviour {

	public GameObject foodKanan;
	public GameObject foodKiri;

	private bool throwFoodKanan, throwFoodKiri;
	private float xDirectionKanan, xDirectionKiri;

	public void FoodKanan(){
		// Integer Range excludes the top, so the step is -1 to 2 per frame; FoodKiri uses -3 to 0.
		xDirectionKanan = Random.Range (-1,3);
		foodKanan.transform.GetChild (Random.Range(0,foodKanan.transform.childCount)).gameObject.SetActive (true);
		throwFoodKanan = true;
	}

	public void FoodKiri(){
		xDirectionKiri = Random.Range (-3,1);
		foodKiri.transform.GetChild (Random.Range(0,foodKiri.transform.childCount)).gameObject.SetActive (true);
		throwFoodKiri = true;
	}

	void Update () {
		if (throwFoodKanan) {
			// Moves per frame, not per second: from y 20 it takes 16 frames to reach 100.
			if (foodKanan.GetComponent<RectTransform> ().anchoredPosition.y < 100f) {
				foodKanan.SetActive (true);
				foodKanan.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (xDirectionKanan, 5);
			} else {
				throwFoodKanan = false;
				foodKanan.SetActive (false);
				for (int i = 0; i < foodKanan.transform.childCount; i++) {
					foodKanan.transform.GetChild (i).gameObject.SetActive (false);
				}
				foodKanan.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (35, 20);
			}
		}
		if (throwFoodKiri) {
			if (foodKiri.GetComponent<RectTransform> ().anchoredPosition.y < 100f) {
				foodKiri.SetActive (true);
				foodKiri.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (xDirectionKiri, 5);
			} else {
				throwFoodKiri = false;
				foodKiri.SetActive (false);
				for (int i = 0; i < foodKiri.transform.childCount; i++) {
					foodKiri.transform.GetChild (i).gameObject.SetActive (false);
				}
				foodKiri.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-35, 20);
			}
		}
	}
}
