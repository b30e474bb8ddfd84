/*
 * Walks the hero right while it stands on ground, and stops when the ground under it ends. move
 * starts the walk and the background scrolling. Each frame, LateUpdate moves the hero. When ground
 * is lost, it asks the active stick whether the crossing succeeded. If so, the camera chases the
 * player, input is re-enabled and the next ground spawns; otherwise the game is over. Touching a
 * poin trigger adds score through the gameplay script and destroys the poin's parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class heroMovement_ahok : MonoBehaviour {

	public int speed;
	private bool moving;
	public Transform groundChecker1;
	public Transform groundChecker2;
	private Transform myTrans;
	public Transform GamePlay;
	private stickHeroGamePlay theScript;
	public GameObject cam;
	private stickCamera camScript;
	public Text scoreText;
	public AudioClip poinSfx;
	private int score = 0;

	/// <summary>
	/// Shared with other scripts; LateUpdate reads the checker child of activeStick.
	/// </summary>
	public static Transform activeStick;
	public static Transform nextGround;


	// Use this for initialization
	void Start () {
		myTrans = transform;
		moving = false;
		if(GamePlay){
			theScript = GamePlay.GetComponent<stickHeroGamePlay>();
		}
		if(cam){
			camScript = cam.GetComponent<stickCamera>();
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.CompareTag("poin")){
					theScript.addScore();
					Debug.Log("Score : " + score);
					Destroy(col.transform.parent.gameObject);
					stickHeroGamePlay.instance.TELOLET();
					
		}
	}

	public int getScore()
	{
	    return score;
	}
   
	public void move()
	{
		BGoffset_ahok.scrollBG = true;
		moving = true;
	}

	void LateUpdate () {
		
		if(stickHeroGamePlay.survive == false)
		{
			return;
		}
		if(moving == false)
		{
			return;
		}
		
		if(moving)
		{
			if(!groundCheck())
			{
				if(stickHeroGamePlay.survive)
				{
					Debug.Log("stop");
					BGoffset_ahok.scrollBG = false;
					moving = false;
					// Runs only on the frame the ground ends, because moving is cleared just
					// above.
					if(activeStick.FindChild("checker").GetComponent<stick_ahok>().check())
					{
						camScript.chasePlayer();
						stickHeroGamePlay.stop = true;
						stickHeroGamePlay.canInput = true;
						theScript.setSpawnEnable();
					
						if(theScript.getStickSurvive())
						{
							if(stickHeroGamePlay.stop)
							{									
								theScript.spawnGround();
							}								
						}
						
						else
						{
							stickHeroGamePlay.survive = false;
							theScript.checkGameOver();
							Debug.Log("jatuh");
						}
					}
				}
				else
				{						
					Debug.Log("Game Over");
				}
			}
		}
		else 
		{
			return;
		}
		
		
		// This also runs on the frame moving is cleared, so the hero takes one last step.
		myTrans.Translate(Vector2.right * speed * Time.deltaTime);
	}
	

	bool groundCheck()
	{
		// True if the segment between the two checkers crosses any collider on the Ground layer.
		bool val = Physics2D.Linecast(groundChecker1.position, groundChecker2.position, 1 << LayerMask.NameToLayer("Ground"));

	    if (val) return true;
		else return false;
	}

	bool walkOnStick()
	{
		return false;
	}

}
