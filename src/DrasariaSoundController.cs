/*
 * Sound player reached through the static instance. One-shot effects go through this object's
 * AudioSource, so they can overlap. Footsteps use the separate AudioSource on the child RunStep,
 * so StopRun stops them without cutting the effects.
 */
using UnityEngine;

public class DrasariaSoundController : MonoBehaviour 
{
    public static DrasariaSoundController instance;

    public AudioClip button;
    public AudioClip run;
    public AudioClip jump;
    public AudioClip slide;
    public AudioClip coin;
    public AudioClip mrRensaren;
    public AudioClip hit;
    public AudioClip over;
    public AudioClip fall;
    public AudioClip henshin;

    void Awake()
    {
        instance = this;
    }

    public void Play(AudioClip clip)
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }

    public void PlayRun()
    {
        transform.FindChild("RunStep").GetComponent<AudioSource>().Play();
    }

    public void StopRun()
    {
        transform.FindChild("RunStep").GetComponent<AudioSource>().Stop();
    }
}
