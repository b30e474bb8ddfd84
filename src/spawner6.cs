/*
 * Builds the downward stream of pickups and enemies and sends a shark toward the player every six
 * seconds. goSpawn places 50 objects from allObject in batches of 7 or 8, each 1 to 3 units below
 * the last, then sets spawnReady. reQue moves a recycled object to the next slot, so lastY only
 * ever decreases.
 */
using UnityEngine;
using System.Collections;

public class spawner6 : MonoBehaviour {

	public GameObject[] allObject;
	public GameObject shark;
	int theLength;
	public float delay;
	public int spawnNumber;
	Transform myTrans;
	public Transform player;

	float lastY;

	public static bool spawnReady;

	bool lastIsEnemy;
	int sampahCounter;

	// Use this for initialization
	void Start () {
		
		lastY = -5;

		spawnReady = false;

		theLength = allObject.Length;
		myTrans = transform;
		
		StartCoroutine (goSpawn());
		StartCoroutine(spawnShark());
	}
	
	IEnumerator goSpawn()
	{
		int count = 0;
		while(count < 50)
		{
			yield return new WaitForSeconds (delay);
			
			int ren = Random.Range(7, 9);
			for(int i = 0; i < ren; i++)
			{
				int rand = Random.Range(0, theLength);

				// Integer Random.Range excludes the top, so each step down is 1, 2 or 3 units.
				lastY = lastY - Random.Range(1, 4);

				// Indices above 6 count as enemies. No two enemies come in a row, and after five
				// non-enemy picks an enemy is forced, so allObject needs at least 8 entries.
				if(rand > 6)
				{
					if(lastIsEnemy)
					{
						rand = Random.Range(0, 6);
						lastIsEnemy = false;
					}
					else
					{
						lastIsEnemy = true;
					}
				}
				else
				{
					sampahCounter++;
					if(sampahCounter > 4)
					{
						rand = Random.Range(7, theLength);
						
						lastIsEnemy = true;
						sampahCounter = 0;
					}
				}

				// Random.Range(-1,1) gives -1 or 0, and Random.value adds 0 to 1, so x falls
				// between -1 and 1.
				GameObject go = Instantiate(allObject[rand], new Vector3(Random.Range(-1,1) + Random.value, lastY, -1), Quaternion.identity) as GameObject;
				go.transform.parent = transform;

				count++;
				yield return 0;
			}
		}

		spawnReady = true;

		yield return 0;
	}

	IEnumerator spawnShark ()
	{
		GameObject go = gameObject;
		while(go)
		{
			yield return new WaitForSeconds (6);
			
			if(mGameManager.canStartGame && player6.game6Start)
			{
				// ran is -1 or 0, and the shark appears 2 units above the player.
				int ran = Random.Range(-1,1);
				GameObject bawok = Instantiate(shark, new Vector3(ran, player.position.y +2,-1), Quaternion.identity) as GameObject;
			}
		}
	}
	public void reQue(Transform trans)
	{
		lastY = lastY - Random.Range(1, 4);
		
		trans.position = new Vector3(Random.Range(-1,1) + Random.value, lastY, -1);
	}
}
