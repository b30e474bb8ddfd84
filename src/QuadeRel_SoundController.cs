/*
 * Singleton that plays any given clip as a one-shot on its attached AudioSource.
 */
using UnityEngine;

public class QuadeRel_SoundController : MonoBehaviour {
	public static QuadeRel_SoundController instance;

	public AudioClip point;
	public AudioClip hit;
	public AudioClip special;

	void Awake(){
		instance = this;
	}

	public void PlaySound(AudioClip clip){
		GetComponent<AudioSource> ().PlayOneShot (clip);
	}
}
