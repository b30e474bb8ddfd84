/*
 * Lays out spawnNumber terrain pieces to the right, one per frame, as children of this object.
 * Each piece is 6 or 7 units past the previous one, at height -1, 0 or 1. reQue places an existing
 * piece in the next slot after the last one.
 */
using UnityEngine;
using System.Collections;

public class spawner3 : MonoBehaviour {

	public GameObject[] terrain;
	public int spawnNumber;

	public int lastX;

	// Use this for initialization
	void Start () {
		lastX = 10;
		StartCoroutine ("spawn");
	}

	IEnumerator spawn()
	{
		int count = 0;
		while(count < spawnNumber)
		{
			// Integer Range excludes 8, so the step is 6 or 7.
			lastX += Random.Range (6, 8);
			// Only prefabs 0 and 1 of terrain are picked.
			GameObject obj = Instantiate (terrain [Random.Range (0, 2)], 
				new Vector3 (lastX, rand (), 0), Quaternion.identity) as GameObject;
			obj.transform.parent = transform;
			count++;
		
			yield return 0;
		}

		Debug.Log ("kelar spawn");
	}

	int rand()
	{
		return Random.Range (-1, 2);
	}

	public void reQue(Transform trans)
	{
		lastX += Random.Range (6, 8);
		trans.position = new Vector3 (lastX, rand (), 0);
	}
}
