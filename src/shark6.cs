/*
 * Makes a shark chase the player6 object while any camera sees it. Each frame it turns to face the
 * player and moves toward it at speed units per second. It clears its physics velocity when it
 * becomes visible and destroys itself as soon as it becomes invisible.
 */
using UnityEngine;

public class shark6 : MonoBehaviour {

	Rigidbody2D myRig;
	Transform myTrans;
	Transform player;

	public float speed;

	bool meVisible;

	// Use this for initialization
	void Start () {
		
		meVisible = false;

		myRig = GetComponent<Rigidbody2D>();
		myTrans = transform;

		// An object named player6 must exist when the shark starts.
		player = GameObject.Find("player6").transform;
	}

	void OnBecameVisible()
    {
      meVisible = true;
      GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    void OnBecameInvisible()
    {
     	meVisible = false;
      	Destroy(gameObject);
    }
	
	// Update is called once per frame
	void Update () {

		if(meVisible)
		{
			lookAtPlayer();
			chasePlayer();
		}
		
	}

	void chasePlayer()
	{
		if(player)
		{
			myTrans.position =  Vector3.MoveTowards(myTrans.position, player.position, Time.deltaTime * speed);
		}
	}

	void lookAtPlayer()
	{
		if(player)
		{
		    Vector3 storeEulerAngle = player.position - myTrans.position;
		    float angle = Mathf.Atan2(storeEulerAngle.y, storeEulerAngle.x) * Mathf.Rad2Deg;
		    myTrans.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		    
		    // When the player is to the left, the rotation passes 90 degrees, and the -1 Y scale
		    // keeps the sprite upright.
		    if(player.position.x < myTrans.position.x)
		    {
		    	myTrans.localScale = new Vector3(1,-1,1);
		    }
		    else
		    {
		    	myTrans.localScale = new Vector3(1,1,1);
		    }
		}
	}
}
