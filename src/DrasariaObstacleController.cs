/*
 * Moves each spawned obstacle or coin left by speedGame per second of play and destroys it once
 * its local x reaches -250 or below. In Start, any object except the Obstacle1 and Obstacle2
 * clones keeps its coinMrRensaren child only during mrRensarenMode, when it is renamed; otherwise
 * that child is destroyed. The first object spawned after firstSpawn is set is removed.
 */
using UnityEngine;

public class DrasariaObstacleController : MonoBehaviour 
{
	public static DrasariaObstacleController instance;

	private float posX;
	private Vector3 startPosition;

	public GameObject coinMrRensaren;

	private void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{	
		startPosition = transform.position;
		
		if(gameObject.name != "Obstacle1(Clone)" && gameObject.name != "Obstacle2(Clone)")
		{
			if(DrasariaGameController.instance.mrRensarenMode)
			{
				gameObject.name = "CoinMrRensaren";
			}
			
			else
			{
				Destroy(coinMrRensaren);
				coinMrRensaren = null;
			}
		}
		
		if(DrasariaSpawnerController.instance.firstSpawn)
		{
			DrasariaSpawnerController.instance.firstSpawn = false;
			Destroy(gameObject);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if(DrasariaGameController.instance.player2Special.activeSelf) 
		{
			// Only a scale of exactly 1.3 is enlarged to 2.2, so each coin grows once while
			// player2's form is active and is not shrunk back here.
			if (transform.localScale.x == 1.3f) 
			{
				if(gameObject.name == "Coin1") 
				{
					transform.localScale = new Vector3(2.2f,2.2f,2.2f);
				} 
				
				else if (gameObject.name == "Coin2") 
				{
					transform.localScale = new Vector3(2.2f,2.2f,2.2f);
					transform.FindChild("Coin/Coin").transform.localPosition = new Vector3(0,300,1);
				}
			}
		}
		
		if (transform.localPosition.x > -250)
		{
			//scroll obstacle layer with camera layer 
			float speed = DrasariaGameController.instance.speedGame * Time.deltaTime;
			transform.position = transform.position - new Vector3(speed, 0, 0);
		}
		
		else
		{
			Destroy(gameObject);
		}
	}
}
