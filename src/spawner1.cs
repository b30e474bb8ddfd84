/*
 * Places platforms in batches of five each time the static boom flag is set, as player1 does on
 * each jump, continuing right of the last one placed.
 */
using UnityEngine;

public class spawner1 : MonoBehaviour {

	public GameObject pipe;
	Vector2 lastposition;
	int y;
	public static bool boom;
	// Use this for initialization
	void Start () {
		lastposition = new Vector2 (-2, 0);

		boom = true;
	}

	// Update is called once per frame
	void Update () {
		if (boom)
			spawn ();
	}

	void spawn () {
		boom = false;
		// Each step moves 3 to 5 units right and picks y from -5 to -2; from the starting x of -2,
		// the first platform lands at x 1 to 3.
		lastposition = new Vector2 (lastposition.x + xPos (), rand ());
		Instantiate (pipe, lastposition, Quaternion.identity);
		lastposition = new Vector2 (lastposition.x + xPos (), rand ());
		Instantiate (pipe, lastposition, Quaternion.identity);
		lastposition = new Vector2 (lastposition.x + xPos (), rand ());
		Instantiate (pipe, lastposition, Quaternion.identity);
		lastposition = new Vector2 (lastposition.x + xPos (), rand ());
		Instantiate (pipe, lastposition, Quaternion.identity);
		lastposition = new Vector2 (lastposition.x + xPos (), rand ());
		Instantiate (pipe, lastposition, Quaternion.identity);
	}
	int xPos () {
		return Random.Range (3, 6);
	}

	int rand () {
		y = Random.Range (-5, -1);
		return y;
	}
}
