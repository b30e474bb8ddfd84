/*
 * Drives the runner's character. Keyboard or button input starts slides and jumps, and trigger
 * contacts with obstacles, coins and the MrRensaren pickup decide hits, collection and game over.
 * Coroutines switch the run, slide and jump child poses of the player and, 0.3 s later, of the
 * friend. control, sliding, jumping and falling are the shared state: an action starts only while
 * control is true and no other action runs, and Sliding or JumpEnd restores control.
 * DrasariaGameController supplies play, gameOver and the two special-mode objects, and
 * DrasariaSoundController plays every sound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DrasariaPlayerController : MonoBehaviour
{
    public static DrasariaPlayerController instance;

    /// <summary>
    /// Read by Slide, Jump and the trigger checks to tell airborne contacts from grounded ones;
    /// this class only ever sets it to false.
    /// </summary>
    public bool jumping;
    public bool sliding;
    /// <summary>
    /// When true, Jump runs its second branch even without control, and that branch clears it
    /// again.
    /// </summary>
    public bool falling;
    /// <summary>
    /// Gate for new actions: false while sliding or jumping and after a fatal hit.
    /// </summary>
    public bool control;
    /// <summary>
    /// Set by an Obstacle3 hit; while true, Update sinks the player sprite.
    /// </summary>
    public bool holes;

    /// <summary>
    /// Current character's visual root, chosen by SetChar; its run, slide and jump children are
    /// toggled to show the pose.
    /// </summary>
    public GameObject player;
    public GameObject friend;
    public GameObject effectBerubah;
    public GameObject effectMrRensaren;
    public GameObject effectHit;

    public Transform spawnEffectBerubah;
    public Transform spawnEffectMrRensaren;
    public Transform spawnEffectHit;

    public Animation anim;
    public Animation animFriend;

    /// <summary>
    /// Seconds a slide lasts, used both by Sliding and by the friend's slide hold in
    /// WaitFriendSlide.
    /// </summary>
    public float slideTime;

    bool cek;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        instance = this;

        control = true;
        jumping = false;
        sliding = false;
        falling = false;

        holes = false;

        friend.SetActive(false);
        // The friend and its shadow stay hidden until a MrRensaren1 pickup shows them.
        transform.FindChild("Friend/Shadow").gameObject.SetActive(false);
    }

    public void SpawnEffect(GameObject prefab, Transform spawn)
    {
        Instantiate(prefab, spawn.position, Quaternion.identity);
    }

    public void SetChar(int index)
    {
        // Example: index 2 selects Player/Char/Char2; if no such child exists, FindChild returns
        // null and reading .gameObject throws.
        player = transform.FindChild("Player/Char/Char" + index).gameObject;
    }

    void Update()
    {
        // No input handling or sinking happens until the game manager allows the start.
        if (!mGameManager.canStartGame) return;

        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            // Keyboard calls pass null, which skips the button-press scaling in Slide and Jump.
            Slide(null);
        }

        if (Input.GetKeyDown(KeyCode.RightShift))
        {
            Jump(null);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            DrasariaGameController.instance.Drasaria();
        }

        if (holes)
        {
            // Lowers the sprite 50 local units per frame until y reaches -500: from 0 this takes
            // 10 frames, and at exactly -500 the check fails and the sinking stops.
            if (player.transform.localPosition.y > -500)
            {
                player.transform.localPosition -= new Vector3(0, 50, 0);
            }
        }
    }
    
    /// <summary>
    /// Called from the keyboard with null or from a UI button with that button; the button shrinks
    /// to 0.95 as press feedback and SlideUp restores it.
    /// </summary>
    public void Slide(GameObject obj)
    {
        if (obj != null)
        {
            obj.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
        }

        // Ignored mid-jump, mid-slide or after control is lost, so repeated presses do not stack
        // coroutines.
        if (control && !sliding && !jumping)
        {
            DrasariaSoundController.instance.StopRun();
            DrasariaSoundController.instance.Play(DrasariaSoundController.instance.slide);

            control = false;
            sliding = true;

            if (player != null)
            {
                player.transform.FindChild("run").gameObject.SetActive(false);
                player.transform.FindChild("slide").gameObject.SetActive(true);
            }

            // Both coroutines are started by name so that WaitFriendJump and WaitFriendSlide can
            // stop each other by the same string.
            StartCoroutine("Sliding");
            StartCoroutine("WaitFriendSlide");
        }
	}

	public void SlideUp(GameObject obj)
	{
        obj.transform.localScale = new Vector3(1, 1, 1);
	}

	IEnumerator Sliding()
	{
		yield return new WaitForSeconds (slideTime);

		control = true;
		sliding = false;

        // Poses are swapped back only while play is true, so a slide that ends after game over
        // keeps the slide pose; the run sound restarts either way.
        if (DrasariaGameController.instance.play)
        {
            if (player != null)
            {
                player.transform.FindChild("run").gameObject.SetActive(true);
                player.transform.FindChild("slide").gameObject.SetActive(false);
            }
        }

		DrasariaSoundController.instance.PlayRun ();
	}

	public void Jump(GameObject obj)
	{
        if (obj != null)
        {
            obj.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
        }

		// A normal jump needs control and neither action flag set.
		if (control && !jumping && !sliding)
		{
            DrasariaSoundController.instance.StopRun();
			DrasariaSoundController.instance.Play(DrasariaSoundController.instance.jump);

			StopCoroutine("JumpTime");

			control = false;

			if (anim != null)
			{
				anim.Play("JumpPlayerAnimation");
			}

            if (player != null)
            {
                player.transform.FindChild("run").gameObject.SetActive(false);
                player.transform.FindChild("jump").gameObject.SetActive(true);
            }

			StartCoroutine ("WaitFriendJump");
		}

		// Checked separately from the branch above: while falling, a jump starts even with control
		// false, and clearing falling lets this happen only once per fall.
		if (falling)
		{
            DrasariaSoundController.instance.StopRun();
			DrasariaSoundController.instance.Play(DrasariaSoundController.instance.jump);

			StopCoroutine("JumpTime");

			control = false;
			falling = false;

			if (anim != null)
			{
				anim.Play("JumpPlayerAnimation");
			}

            if (player != null)
            {
                player.transform.FindChild("run").gameObject.SetActive(false);
                player.transform.FindChild("jump").gameObject.SetActive(true);
            }

			StartCoroutine ("WaitFriendJump");
		}
	}
	
	public void JumpUp(GameObject obj)
	{
        obj.transform.localScale = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// Undoes what Jump and a fall changed; the run pose and run sound return only while play is
	/// true.
	/// </summary>
	public void JumpEnd()
	{
		control = true;
		jumping = false;
        falling = false;

        if (player != null)
        {
            if (DrasariaGameController.instance.play)
            {
                player.transform.FindChild("run").gameObject.SetActive(true);
                player.transform.FindChild("jump").gameObject.SetActive(false);
            }
        }

        if (DrasariaGameController.instance.play)
        {
            DrasariaSoundController.instance.PlayRun();
        }
	}

	void OnTriggerEnter(Collider other)
	{
		// Ground obstacles, Obstacle1 and the Obstacle3 hole, count only when the player is not
		// jumping.
		if ((other.tag == "Obstacle1" && jumping == false) || (other.tag == "Obstacle3" && jumping == false))
        {
            // With neither special active, the contact is fatal: control is dropped and gameOver
            // is set.
            if (!DrasariaGameController.instance.player1Special.activeSelf && !DrasariaGameController.instance.player2Special.activeSelf)
            {
                control = false;

                if (other.tag == "Obstacle1")
                {
                    DrasariaSoundController.instance.Play(DrasariaSoundController.instance.hit);
                    instance.SpawnEffect(instance.effectHit, instance.spawnEffectHit);
                }
                else
                {
                    // A hole makes Update sink the sprite each frame instead of spawning a hit
                    // effect.
                    holes = true;
                    DrasariaSoundController.instance.Play(DrasariaSoundController.instance.fall);
                }

                DrasariaGameController.instance.gameOver = true;
            }
            else
            {
                // Under player1Special, obstacles pass through with no effect.
                if (DrasariaGameController.instance.player1Special.activeSelf)
                {

                }
                else
                {
                    if (DrasariaGameController.instance.player2Special.activeSelf)
                    {
                        // Under player2Special, an Obstacle1 becomes a flying coin; an Obstacle3
                        // hole is neither converted nor fatal.
                        if (other.tag == "Obstacle1")
                        {
                            DrasariaSoundController.instance.Play(DrasariaSoundController.instance.coin);

                            GameObject objSpawn = Instantiate(DrasariaGameController.instance.coinSpecial, other.gameObject.transform.position, Quaternion.identity) as GameObject;
                            // Renamed so the spawned coin does not keep the '(Clone)' name that
                            // Instantiate adds.
                            objSpawn.name = "CoinSpecial";

                            objSpawn.transform.SetParent(DrasariaGameController.instance.coinImage.transform);
                            objSpawn.transform.GetComponent<DrasariaCoinFlyingController>().fly = true;

                            Destroy(other.gameObject);
                        }
                    }
                }
            }
		}

        // Obstacle2 counts whenever the player is not sliding, so jumping does not avoid it; only
        // a slide or a special mode does.
        if (other.tag == "Obstacle2" && sliding == false)
        {
            if (!DrasariaGameController.instance.player1Special.activeSelf && !DrasariaGameController.instance.player2Special.activeSelf)
            {
                control = false;
                DrasariaSoundController.instance.Play(DrasariaSoundController.instance.hit);
                instance.SpawnEffect(instance.effectHit, instance.spawnEffectHit);
                DrasariaGameController.instance.gameOver = true;
            }
            else
            {
                if (DrasariaGameController.instance.player1Special.activeSelf)
                {

                }
                else
                {
                    if (DrasariaGameController.instance.player2Special.activeSelf)
                    {
                        DrasariaSoundController.instance.Play(DrasariaSoundController.instance.coin);

                        GameObject objSpawn = Instantiate(DrasariaGameController.instance.coinSpecial, other.gameObject.transform.position, Quaternion.identity) as GameObject;
                        objSpawn.name = "CoinSpecial";

                        objSpawn.transform.SetParent(DrasariaGameController.instance.coinImage.transform);
                        objSpawn.transform.GetComponent<DrasariaCoinFlyingController>().fly = true;

                        Destroy(other.gameObject);
                    }
                }
            }
		}

        // Coin1 is collected only on the ground and Coin2 only in the air; both are ignored under
        // player1Special.
        if (other.tag == "Coin1" && jumping == false && !DrasariaGameController.instance.player1Special.activeSelf)
        {
            if (other.name == "CoinMrRensaren")
            {
                // A coin named CoinMrRensaren carries an extra child, Coin_, which is sent flying
                // as well.
                GameObject objSpawn = other.gameObject.transform.FindChild("Coin_").gameObject;
                objSpawn.transform.SetParent(DrasariaGameController.instance.coinImage.transform);
                objSpawn.transform.GetComponent<DrasariaCoinFlyingController>().fly = true;
            }

            DrasariaSoundController.instance.Play(DrasariaSoundController.instance.coin);

            // The child is reparented before Destroy because destroying a GameObject also destroys
            // its children.
            GameObject obj = other.gameObject.transform.FindChild("Coin").gameObject;
            obj.transform.SetParent(DrasariaGameController.instance.coinImage.transform);
            obj.transform.GetComponent<DrasariaCoinFlyingController>().fly = true;

            Destroy(other.gameObject);
		}

        if (other.tag == "Coin2" && jumping == true && !DrasariaGameController.instance.player1Special.activeSelf)
        {
            if (other.name == "CoinMrRensaren")
            {
                GameObject objSpawn = other.gameObject.transform.FindChild("Coin_").gameObject;
                objSpawn.transform.SetParent(DrasariaGameController.instance.coinImage.transform);
                objSpawn.transform.GetComponent<DrasariaCoinFlyingController>().fly = true;
            }

            DrasariaSoundController.instance.Play(DrasariaSoundController.instance.coin);

            GameObject obj = other.gameObject.transform.FindChild("Coin").gameObject;
            obj.transform.SetParent(DrasariaGameController.instance.coinImage.transform);
            obj.transform.GetComponent<DrasariaCoinFlyingController>().fly = true;

            Destroy(other.gameObject);
        }

        // Under player2Special, Coin2 is also collected on the ground, which suits the enlarged
        // Coin2 the spawner creates in that mode.
        if (other.tag == "Coin2" && jumping == false && DrasariaGameController.instance.player2Special.activeSelf)
        {
            DrasariaSoundController.instance.Play(DrasariaSoundController.instance.coin);

            GameObject obj = other.gameObject.transform.FindChild("Coin").gameObject;
            obj.transform.SetParent(DrasariaGameController.instance.coinImage.transform);
            obj.transform.GetComponent<DrasariaCoinFlyingController>().fly = true;

            Destroy(other.gameObject);
        }

        // Picking up MrRensaren1 on the ground shows the friend and turns on mrRensarenMode, which
        // the spawner reads to stream coins.
        if (other.tag == "MrRensaren1" && jumping == false)
        {
            instance.SpawnEffect(instance.effectMrRensaren, instance.spawnEffectMrRensaren);

            friend.SetActive(true);
            transform.FindChild("Friend/Shadow").gameObject.SetActive(true);

            DrasariaSoundController.instance.Play(DrasariaSoundController.instance.mrRensaren);

            DrasariaGameController.instance.mrRensarenMode = true;

            Destroy(other.gameObject);
        }
    }

    /// <summary>
    /// The friend copies a jump 0.3 s late: it resets to run, cancels a pending slide copy, waits,
    /// plays the jump, and returns to run near the end of the clip.
    /// </summary>
    IEnumerator WaitFriendJump()
    {
        if (friend != null)
        {
            friend.transform.FindChild("MrRensaren/run").gameObject.SetActive(true);
            friend.transform.FindChild("MrRensaren/slide").gameObject.SetActive(false);
            friend.transform.FindChild("MrRensaren/jump").gameObject.SetActive(false);
        }

        StopCoroutine("WaitFriendSlide");

        yield return new WaitForSeconds(0.3f);

        if (friend != null)
        {
            friend.transform.FindChild("MrRensaren/run").gameObject.SetActive(false);
            friend.transform.FindChild("MrRensaren/jump").gameObject.SetActive(true);
        }

        animFriend.Play("JumpFriendAnimation");

        // Waits 0.2 s less than the default clip's length; for example, a 1.0 s clip gives a 0.8 s
        // wait.
        yield return new WaitForSeconds(animFriend.clip.length - 0.2f);
        
        if (friend != null)
        {
            friend.transform.FindChild("MrRensaren/run").gameObject.SetActive(true);
            friend.transform.FindChild("MrRensaren/jump").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Slide counterpart: after the same 0.3 s lag, the friend holds the slide pose for slideTime,
    /// matching the player's slide length.
    /// </summary>
    IEnumerator WaitFriendSlide()
    {
        if (friend != null)
        {
            friend.transform.FindChild("MrRensaren/run").gameObject.SetActive(true);
            friend.transform.FindChild("MrRensaren/jump").gameObject.SetActive(false);
            friend.transform.FindChild("MrRensaren/slide").gameObject.SetActive(false);
        }

        StopCoroutine("WaitFriendJump");

        yield return new WaitForSeconds(0.3f);

        if (friend != null)
        {
            friend.transform.FindChild("MrRensaren/run").gameObject.SetActive(false);
            friend.transform.FindChild("MrRensaren/slide").gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(slideTime);

        if (friend != null)
        {
            friend.transform.FindChild("MrRensaren/run").gameObject.SetActive(true);
            friend.transform.FindChild("MrRensaren/slide").gameObject.SetActive(false);
        }
    }
}
