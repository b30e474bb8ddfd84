/*
 * Eases the camera horizontally to 2.5 units ahead of the player, holding its y and a z of -10,
 * with 0.1 damp time; camUpdate skips gaps under 0.2.
 */
using UnityEngine;

public class cam3 : MonoBehaviour {
	public Transform player;

	Transform camTrans;
	float smooth = 1.0f;
	Vector3 velocity = Vector3.zero;
	float dampTime = 0.1f;
	// Use this for initialization
	void Start () {
		camTrans = transform;
	}

	public void camUpdate () {
		if (player) {
			Vector3 to = new Vector3 (player.position.x + 2.5f, camTrans.position.y, -10f);
			if (Vector2.Distance (camTrans.position, to) < 0.2f)
				return;
			camTrans.position = Vector3.SmoothDamp (camTrans.position, to, ref velocity, dampTime);
		}
	}
}
