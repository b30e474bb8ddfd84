/*
 * Runs in FixedUpdate while play is true and advances two timers scaled by count. The obstacle
 * timer fires an obstacle every timeRelease, a gap re-rolled between trMin and trMax, and the coin
 * timer fires one coin at half that gap. In mrRensarenMode, that single coin is replaced by a
 * stream of coins in the middle of each gap. SpawningObstacle mixes ground obstacles with
 * obstacle2, which appears only from score 200, and uses two counters to force a change of kind
 * after three. SpawningCoin sometimes spawns the MrRensaren pickup instead.
 */
using UnityEngine;

public class DrasariaSpawnerController : MonoBehaviour 
{
	public static DrasariaSpawnerController instance;

	public GameObject obstacle1;
    public GameObject obstacle2;
    public GameObject obstacle3;
    public GameObject coin1;
	public GameObject coin2;
    public GameObject mrRensaren1;
    public GameObject mrRensaren2;

	/// <summary>
	/// Time since the last obstacle, scaled by count; compared with timeRelease.
	/// </summary>
	public float spawnObstacleTime;
	public float spawnCoinTime;
	public float mrRensarenTime;
	/// <summary>
	/// Speed factor multiplying every timer step; at 0 nothing ever spawns.
	/// </summary>
	public float count;
	/// <summary>
	/// Current obstacle gap; it starts at 1 and is re-rolled after each obstacle.
	/// </summary>
	public float timeRelease;

	public float trMin;
	public float trMax;

    public bool spawningObstacle;
    public bool spawningCoin;
    public bool spawningMrRensaren;

    public bool firstSpawn = true;

    /// <summary>
    /// Ground obstacles spawned since the last reset; reaching 3 forces the other kind when rand is
    /// 1.
    /// </summary>
    private int obstacle1Count;
    /// <summary>
    /// obstacle2 spawns since the last reset; reaching 3 forces a ground obstacle when rand is 0.
    /// </summary>
    private int obstacle2Count;

	void Awake () 
	{
		instance = this;
        spawningObstacle = false;
        spawnObstacleTime = 0;
        spawningCoin = false;
        spawnCoinTime = 0;
        spawningMrRensaren = false;
        mrRensarenTime = 0;
        timeRelease = 1f;
	}

	void Start()
	{
		// Start sets the re-roll range, so it replaces any values given in the Inspector.
		trMin = 0.7f;
		trMax = 1.5f;
	}

	void FixedUpdate()
    {
        if (!mGameManager.canStartGame) return;

        if (DrasariaGameController.instance.play)
		{
			if (!spawningObstacle)
            {
				// Time.deltaTime inside FixedUpdate returns the fixed step, so the spawn rate does
				// not depend on frame rate.
				spawnObstacleTime += count * Time.deltaTime;

                if (DrasariaGameController.instance.mrRensarenMode)
                {
                    // Coins stream only from 0.2 after one obstacle to 0.2 before the next; for
                    // example, timeRelease 1.0 gives a window of 0.2 to 0.8 with a coin every 0.1,
                    // about six coins.
                    if(spawnObstacleTime > 0.2f && spawnObstacleTime < timeRelease - 0.2f)
                    {
                        mrRensarenTime += count * Time.deltaTime;

                        if (mrRensarenTime >= 0.1f)
                        {
                            mrRensarenTime = 0;

                            SpawningCoin();
                        }
                    }
                }
			}

            // The obstacle takes priority, and clearing spawningCoin lets the next gap spawn its
            // coin.
            if (spawnObstacleTime >= timeRelease)
            {
                spawnObstacleTime = 0;

                spawningObstacle = true;
                spawningCoin = false;

                SpawnTime ();
            }
            else if (!spawningCoin)
            {
                spawnCoinTime += count * Time.deltaTime;

                // Example: with timeRelease 1.0 the coin fires once the coin timer reaches 0.5;
                // spawningCoin then stays true until the next obstacle, so each gap gets one coin.
                if (spawnCoinTime >= timeRelease / 2)
                {
                    spawnCoinTime = 0;

                    // In mrRensarenMode the timer still resets, but the stream above replaces this
                    // coin.
                    if (!DrasariaGameController.instance.mrRensarenMode)
                    {
                        spawningCoin = true;
                        SpawnTime();
                    }
                }
            }
		}
	}

	/// <summary>
	/// Acts on the flag the caller just set: spawningObstacle is cleared here, while spawningCoin
	/// is left for FixedUpdate to clear at the next obstacle.
	/// </summary>
	void SpawnTime()
	{
		if (spawningObstacle)
		{
			SpawningObstacle ();

            // Float Random.Range, so with trMin 0.7 and trMax 1.5 the next gap can be any value in
            // that span.
            timeRelease = Random.Range(trMin, trMax);

            spawningObstacle = false;
		}
        
		if (spawningCoin)
		{
			SpawningCoin ();
		}
	}

	public void SpawningObstacle()
    {
        // Integer Random.Range excludes its upper bound, so rand is 0 or 1 with equal odds, and
        // Random.Range(0, 3) below picks obstacle3 one time in three.
        int rand = Random.Range(0, 2);

        if (rand == 0)
        {
            if(obstacle2Count >= 3)
            {
                obstacle2Count = 0;

                int r = Random.Range(0, 3);

                if (r == 0)
                {
                    Instantiate(obstacle3, transform.position, Quaternion.identity);
                }
                else
                {
                    Instantiate(obstacle1, transform.position, Quaternion.identity);
                }

                obstacle1Count++;

                // Half the time a Coin2 is placed with the ground obstacle; under player2Special
                // it is scaled to 2.2 and its inner coin is raised.
                if (Random.Range(0, 2) > 0)
                {
                    GameObject obj = Instantiate(coin2, transform.position, Quaternion.identity) as GameObject;

                    if (DrasariaGameController.instance.player2Special.activeSelf)
                    {
                        obj.transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
                        obj.transform.FindChild("Coin/Coin").transform.localPosition = new Vector3(0, 400, 1);
                    }

                    // Renamed so the trigger checks see Coin2 rather than the '(Clone)' name that
                    // Instantiate adds.
                    obj.name = "Coin2";
                }
            }
            else
            {
                // Below score 200, obstacle2 never appears.
                if (DrasariaGameController.instance.score < 200)
                {
                    int r = Random.Range(0, 3);

                    if (r == 0)
                    {
                        Instantiate(obstacle3, transform.position, Quaternion.identity);
                    }
                    else
                    {
                        Instantiate(obstacle1, transform.position, Quaternion.identity);
                    }

                    obstacle1Count = 0;
                }
                else
                {
                    Instantiate(obstacle2, transform.position, Quaternion.identity);

                    obstacle2Count++;
                }
            }
		}
        else
        {
            if (obstacle1Count >= 3)
            {
                obstacle1Count = 0;

                if (DrasariaGameController.instance.score < 200)
                {
                    int r = Random.Range(0, 3);

                    if (r == 0)
                    {
                        Instantiate(obstacle3, transform.position, Quaternion.identity);
                    }
                    else
                    {
                        Instantiate(obstacle1, transform.position, Quaternion.identity);
                    }
                }
                else
                {
                    Instantiate(obstacle2, transform.position, Quaternion.identity);

                    obstacle2Count++;
                }
            }
            else
            {
                int r = Random.Range(0, 3);

                if (r == 0)
                {
                    Instantiate(obstacle3, transform.position, Quaternion.identity);
                }
                else
                {
                    Instantiate(obstacle1, transform.position, Quaternion.identity);
                }


                obstacle1Count++;

                if (Random.Range(0, 2) > 0)
                {
                    GameObject obj = Instantiate(coin2, transform.position, Quaternion.identity) as GameObject;

                    if (DrasariaGameController.instance.player2Special.activeSelf)
                    {
                        obj.transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
                        obj.transform.FindChild("Coin/Coin").transform.localPosition = new Vector3(0, 300, 1);
                    }

                    obj.name = "Coin2";
                }
            }
        }
	}

	/// <summary>
	/// One call in ten, while spawningMrRensaren is false and neither mode is on, spawns the
	/// MrRensaren pickup instead of a coin; the flag then blocks further pickups for as long as it
	/// stays true.
	/// </summary>
	public void SpawningCoin()
	{
        int rand = Random.Range(0, 10);

        if (rand == 0 && !spawningMrRensaren && !DrasariaGameController.instance.mrRensarenMode && !DrasariaGameController.instance.drasariaMode)
        {
            Instantiate(mrRensaren1, transform.position, Quaternion.identity);
            spawningMrRensaren = true;
        }
        else
        {
            GameObject obj = Instantiate(coin1, transform.position, Quaternion.identity) as GameObject;

            if (DrasariaGameController.instance.player2Special.activeSelf)
            {
                obj.transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
            }

            obj.name = "Coin1";
        }
	}
}
