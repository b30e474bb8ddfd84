/*
 * Leapfrogs a background piece along x in 190-unit steps: a start at x 0 gives threshold 190, and
 * once the camera reaches 190 the piece moves to 380 and the threshold to 570.
 */
using UnityEngine;

public class DrasariaScrollController : MonoBehaviour 
{
	public static DrasariaScrollController instance;

	public Transform cameraTransform;
    float spriteWidth;

	void Awake () 
	{
		instance = this;
	}

	void Start()
	{
        spriteWidth = transform.position.x + 190;
	}

	void Update () 
	{
        if (cameraTransform.position.x >= spriteWidth)
        {
            spriteWidth += 190;
            transform.position = new Vector3(spriteWidth, -8, 20);
            spriteWidth += 190;
        }
	}

	void OnBecameInvisible()
	{
	}
}
