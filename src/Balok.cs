/*
 * Tile block for a pick-two mini-game. Hovering a block stores it in the shared static select, a
 * second distinct block goes in moveTo, and a further hover clears both; game5Controller flags
 * decide whether hovering counts. Blocks can also drop one unit over ten frames and spawn a ledak
 * object at their position.
 */
using UnityEngine;
using System.Collections;

public class Balok : MonoBehaviour {

	public int ID;
	/// <summary>
	/// Static, so every block shares one select and moveTo pair.
	/// </summary>
	public static Transform select;
	public static Transform moveTo;
	public GameObject ledak;

	Transform myTrans;
	Vector3 endPos;

	// Use this for initialization
	void Start () {
		myTrans = transform;
	}
	
	Vector2 roundVec2(Vector2 v)
	{
		return new Vector2(Mathf.Round(v.x), Mathf.Round(v.y));
	}

	public void spawnLedak()
	{
		if(myTrans)
		{
			// The depth is fixed at -5 instead of the block's own z.
			Instantiate(ledak, new Vector3(myTrans.position.x, myTrans.position.y, -5), Quaternion.identity);
		}
	}

	public void GoDown()
	{
		// down moves 0.1 ten times, so the block ends one unit lower, at this endPos.
		endPos = new Vector3(transform.position.x, transform.position.y - 1, transform.position.z);
		StartCoroutine("down");
	}

	IEnumerator Delay()
	{
		yield return new WaitForSeconds(0.5f);
		StartCoroutine("down");
	}

	IEnumerator down()
	{
		// Moves ten fixed steps, one per frame, so the drop lasts ten frames at any frame rate.
		for(int i=0;i<10;i++)
		{
			transform.position -= new Vector3(0, 0.1f, 0);
			yield return null;
		}
	}
	
	void OnMouseEnter()
	{
		if(!game5Controller.InChecking && game5Controller.canUpdateScore)
		{
			transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			// Rounds x and y to whole units. Assigning a Vector2 also sets z to 0.
			transform.position = roundVec2(transform.position);
			if(!select)
			{
				select = transform;
			}else if(select != transform && !moveTo)
			{
				moveTo = transform;
			}else
			{
				moveTo = null;
				select = null;
			}
		}
	}
	
	IEnumerator animateMe()
	{
		float flag = 0.1f;
		while(gameObject)
		{
			myTrans.localScale -= new Vector3(0, 0.1f, 0);
			yield return new WaitForSeconds(0.3f);
			if(flag <= 0)
			{
				flag = 0.1f;
			}else
			{
				flag = -0.1f;
			}
		}
	}
	
	void OnMouseExit()
	{
		transform.localScale = new Vector3(1f, 1f, 1f);
	}
	
	void OnMouseUp()
	{
		transform.localScale = new Vector3(1f, 1f, 1f);
	}
}
