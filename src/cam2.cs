/*
 * Eases the camera vertically toward one unit above the player, keeping its x and a z of -10;
 * player2 calls camUpdate, which skips moves under 0.2 units.
 */
using UnityEngine;

public class cam2 : MonoBehaviour {
	public Transform player;
	Transform camTrans;
	Vector3 velocity = Vector3.zero;
	public float dampTime;

	// Use this for initialization
	void Start () {
		camTrans = transform;
	}
	
	public void camUpdate () {
		if (player) {
			Vector3 to = new Vector3(camTrans.position.x, player.position.y+1f, -10f);
			if (Vector2.Distance (camTrans.position, to) < 0.2f)
				return;
			camTrans.position = Vector3.SmoothDamp(camTrans.position, to, ref velocity, dampTime);		
		}
	}
}
