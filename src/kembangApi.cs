/*
 * pindahPosisi moves the object to a random whole y from 2 to 7.
 */
using UnityEngine;

public class kembangApi : MonoBehaviour {
	public void pindahPosisi () {
		transform.position = new Vector3 (transform.position.x, Random.Range (2, 8), -1f);
	}
}
