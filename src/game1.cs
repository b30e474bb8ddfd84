/*
 * Awake picks a random stage from 0 to 2, keeping kembangApi only in stage 0 and bintang only in
 * stage 2.
 */
using UnityEngine;

public class game1 : MonoBehaviour {
	public static int stage;
	public GameObject kembangApi;
	public GameObject bintang;
	private void Awake () {
		stage = Random.Range (0, 3);
		if (stage > 0 && kembangApi)
			kembangApi.SetActive (false);
		if (stage != 2 && bintang)
			bintang.SetActive (false);
	}
}
