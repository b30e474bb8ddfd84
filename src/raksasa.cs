/*
 * Enemy with five health points. Each weapon trigger removes one, then invisTime seconds of
 * immunity follow with the damaged animation, and the bar shrinks by a fifth. At zero it plays
 * death and calls RaksasaDeath on the Player4 object.
 */
using UnityEngine;
using System.Collections;

public class raksasa : MonoBehaviour {

	public Transform barDarah;
	public int invisTime;
	bool invis;

	public int darah;

	Animator anim;

	// Use this for initialization
	void Start () {
		invis = false;

		darah = 5;
		anim = GetComponent<Animator> ();

		// Integer division; with darah 5 it gives 1, a full bar.
		barDarah.localScale = new Vector3 (darah/5, 1, 1);
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		Debug.Log ("hit");
		if(coll.gameObject.tag == "weapon")
		{
			kuranginDarah ();
		}
	}

	void kuranginDarah()
	{
		// Hits after death do nothing, so RaksasaDeath runs once.
		if (darah <= 0)
			return;
		
		if(!invis)
		{
			invis = true;
			darah--;

			if(darah <= 0)
			{
				GameObject.Find("Player4").GetComponent<player4>().RaksasaDeath();
				anim.SetBool("death", true);
			}else
			{
				// Float division here; darah 3 gives 0.6.
				barDarah.localScale = new Vector3 (darah/5f, 1, 1);
				StartCoroutine ("setInvis");
			}
		}
	}

	public void disableMe()
	{
		Destroy (gameObject);
	}

	IEnumerator setInvis()
	{
		anim.SetBool ("damaged", true);
		yield return new WaitForSeconds (invisTime);
		invis = false;
		anim.SetBool ("damaged", false);
	}
}
