/*
 * Plays a scroll sound when the attached scrollbar's value changes, at most once per second.
 * ListenerMethod clears canPlay and coolDown sets it back after one second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class scrollDetection : MonoBehaviour
{
	public Scrollbar mScroll;

	public AudioClip scrollSfx;
	private bool canPlay;

	private void Start()
	{
		canPlay = true;
		mScroll.onValueChanged.AddListener(ListenerMethod);
	}

	public void ListenerMethod(float value)
	{
		if (canPlay)
		{
			canPlay = false;
			// The one-second cooldown starts even when the sound is muted or no clip is assigned.
			if (!soundBtn.mute && (bool)scrollSfx)
			{
				AudioSource.PlayClipAtPoint(scrollSfx, Vector2.zero);
			}
			StartCoroutine(coolDown());
		}
	}

	private IEnumerator coolDown()
	{
		yield return new WaitForSeconds(1f);
		canPlay = true;
	}
}
