/*
 * Scrolls the background texture and slides a child object left while the static scrollBG flag is
 * set. It also plays a sound through the gameplay singleton every 5 to 9 seconds. The delaySound
 * coroutine clears played after a random wait; LateUpdate then plays the sound and restarts the
 * wait.
 */
using UnityEngine;
using System.Collections;

public class BGoffset_ahok : MonoBehaviour {

	private float speed;
	private float pos;
	private Renderer ren;
	public Material[] allmaterial;
	bool played = true;

	public static bool scrollBG;
	public GameObject anak2;
	public float speedAnak;

	// Use this for initialization
	void Start () {
		speed = 0.1f;
		ren = GetComponent<Renderer>();

		int rand = Random.Range(0,2);
		ren.material = allmaterial[rand];

		StartCoroutine(delaySound());
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(!played)
		{			
			stickHeroGamePlay.instance.playOmTelolet();
			StartCoroutine(delaySound());
		}
		if(scrollBG)
		{
			pos += speed * Time.deltaTime;
			// Keeps the offset within 0..1; at speed 0.1 one full wrap takes about 10 seconds.
			if(pos > 1.0f)
			{
				pos = pos - 1.0f;
			}
			ren.material.mainTextureOffset = new Vector2 (pos, 0f);

			// The child moves left until x reaches -4, then jumps back to x 4, so it loops across.
			if(anak2.transform.localPosition.x > -4f)
			{
				anak2.transform.localPosition -= new Vector3(Time.deltaTime * speedAnak, 0f, 0f);
			}
			else
			{
				anak2.transform.localPosition = new Vector3(4f, -1.5f, 18f);
			}
		}
	}

	IEnumerator delaySound()
	{
		// Set before the wait so LateUpdate cannot restart the coroutine while it is pending.
		played = true;
		int rand = Random.Range(5,10);
		yield return new WaitForSeconds(rand);
		played = false;
	}
}
