/*
 * After chasePlayer is called, eases the camera to 2 units right of the player while keeping its
 * height and z at -10. It stops chasing once within 0.1 units.
 */
using UnityEngine;

public class stickCamera : MonoBehaviour {

	public Transform player;
	private Transform myTrans;
	
	private Vector3 velocity = Vector3.zero;
	private float dampTime = 0.3f;
	private Vector3 destination;
	private bool chPlayer;

	// Use this for initialization
	void Start () {
		chPlayer = false;
		myTrans = transform;
	}
	
	public void chasePlayer()
	{
		chPlayer = true;
	}

	// Update is called once per frame
	void Update () {
		if(chPlayer == false){
			return;
		}
		destination.x = player.position.x + 2.0f;
		destination.y = transform.position.y;
		destination.z = -10;
		myTrans.position = Vector3.SmoothDamp(myTrans.position, destination, ref velocity, dampTime);
		// A Vector2 distance ignores z, so only x and y need to settle.
		if(Vector2.Distance(myTrans.position, destination) < 0.1f)
		{
			chPlayer = false;
		}
	}
}
