using UnityEngine;

public class camGame6 : MonoBehaviour {
	public Transform player;
	Transform camTrans;
	Vector3 velocity = Vector3.zero;
	public float dampTime = 0.1f;

	void Start () {
		camTrans = transform;
	}

	public void camUpdate () {
		if (player) {
			// Follows only downward on y, keeping the camera one unit below the sinking player.
			Vector3 to = new Vector3 (camTrans.position.x, player.position.y - 1f, -10f);
			if (to.y >= camTrans.position.y)
				return;
			camTrans.position = Vector3.SmoothDamp (camTrans.position, to, ref velocity, dampTime);
		}
	}
}
