/*
 * Spawns enemies at x -5 or 5 on rows between -3 and 1 every delay seconds. Spawning happens only
 * while mGameManager.canStartGame and player4.game4Start are both set.
 */
using UnityEngine;
using System.Collections;

public class spawner4 : MonoBehaviour {

	public GameObject[] allEnemy;
	public float delay;
	public float delayPerObj;
	public Vector3 mVect;

	// Use this for initialization
	void Start () {
		StartCoroutine("goSpawn");
	}

	IEnumerator goSpawn()
	{
		while(gameObject)
		{
			if(mGameManager.canStartGame && player4.game4Start)
			{
				// Checks rows -3, -1, 0 and 1, each with a 1 in 3 chance, plus an extra 3 in 4
				// rejection on row -3. A spawn skips the next row: from -3 the loop goes to 0,
				// from -1 to 1, and from 0 it ends.
				for(int i=-3;i<2;i++)
				{
					if(i == -2)continue;
					
					int ran = Random.Range(0, 3);
					if(ran == 0)
					{
						if(i == -3)
						{
							int rm = Random.Range(0, 4);
							if(rm < 3)continue;
						}
						
						int ran2 = Random.Range (0, 2);
						mVect = new Vector3 (0, 0, 0);
						if (ran2 == 0) {
							mVect = new Vector3 (-5, i, 0);
						} else {
							mVect = new Vector3 (5, i, 0);
						}
						// Picks one of the first three enemy prefabs.
						Instantiate (allEnemy [Random.Range (0, 3)], mVect, Quaternion.identity);
						
						if(i == -3)i+=1;
						
						i+=1;
					}
				}
			}
			yield return new WaitForSeconds(delay);
		}
	}

	IEnumerator newSpawn()
	{
		while(gameObject)
		{
			for(int i=-3;i<2;i++)
			{
				if(i == -2)continue;
				
			}
			yield return new WaitForSeconds(delay);
		}
	}

	/// <summary>
	/// Same row pick without the extra row -3 check, waiting delayPerObj after each spawn. Here a
	/// spawn on -3 continues to row -1.
	/// </summary>
	IEnumerator startSpawn()
	{
		for(int i=-3;i<2;i++)
		{
			if(i == -2)continue;
			
			int ran = Random.Range(0, 3);
			if(ran == 0)
			{
				int ran2 = Random.Range(0, 2);
				
					if (ran2 == 0)
				{
					mVect = new Vector3 (-5, i, 0);
				} else
				{
					mVect = new Vector3 (5, i, 0);
				}
				Instantiate (allEnemy [Random.Range (0, 3)], mVect, Quaternion.identity);
				
				i+=1;
				
				yield return new WaitForSeconds (delayPerObj);
			}
		}
	}
}
