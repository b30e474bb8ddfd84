/*
 * Records at start the world x-range its 2D collider covers; for example, a center of 3 and a
 * width of 2 give 2 to 4.
 */
using UnityEngine;

public class ground_ahok : MonoBehaviour {

	private float minPos;
	private float maxPos;

	// Use this for initialization
	void Start () {
		Collider2D col = gameObject.GetComponent<Collider2D>();
		float colSizeX = col.bounds.size.x;
		colSizeX = colSizeX/2.0f;

		float posx = transform.position.x;

		minPos = posx - colSizeX;
		maxPos = posx + colSizeX;
	}

	public float getminPos(){
		return minPos;
	}

	public float getmaxPos()
	{
		return maxPos;
	}
}
