/*
 * Same leapfrog for a 1125-unit piece at y 58 and z 153: a start at x 0 sets threshold 1125, and
 * reaching it moves the piece to 2250 and the threshold to 3375.
 */
using UnityEngine;

public class DrasariaScrollController1 : MonoBehaviour 
{
	public static DrasariaScrollController1 instance;

	public Transform cameraTransform;
    float spriteWidth;

	void Awake () 
	{
		instance = this;
	}

	void Start()
	{
        spriteWidth = transform.position.x + 1125;
	}

	void Update()
    {
        if (cameraTransform.position.x >= spriteWidth)
        {
            spriteWidth += 1125;
            transform.position = new Vector3(spriteWidth, 58, 153);
            spriteWidth += 1125;
        }
	}

	void OnBecameInvisible()
	{
	}
}
