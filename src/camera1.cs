/*
 * Follows the player sideways, aiming 2.5 units ahead of it at the camera's own height and z of
 * -10, easing there with SmoothDamp over about 0.1 seconds.
 */
using UnityEngine;

public class camera1 : MonoBehaviour {

    public Transform	player;
	
	private Transform myTrans;
	float smooth = 1.0f;
	
	
	void Start () {
		myTrans = transform;
	}

    Vector3 velocity = Vector3.zero;
    float dampTime = 0.1f;
	
	void LateUpdate () {
        if (player)
        {
            Vector3 _target = new Vector3(player.position.x + 2.5f, myTrans.position.y, -10f);
            // Within 0.2 units of the target the camera holds still; the Vector2 conversion
            // measures this distance in x and y only.
            if (Vector2.Distance(myTrans.position, _target) < 0.2f)
            {
                return;
            }
            myTrans.position = Vector3.SmoothDamp(myTrans.position, _target, ref velocity, dampTime);
        }
	}
}
