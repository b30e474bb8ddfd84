/*
 * Plays per-scene background music and one-shot sound effects through a single AudioSource on an
 * object that survives scene loads. Awake publishes the component as a static instance, so other
 * scripts reach its SFX and BGM methods through AudioManager.instance. Start picks music for the
 * first scene, and OnLevelWasLoaded repeats the choice after each later load, mapping scene names
 * to slots of allAudio. While soundBtn.mute is set, music selection is skipped and the previous
 * clip and play state are left as they were.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so it stays null until an AudioManager has woken; a later AudioManager
	/// overwrites it.
	/// </summary>
	public static AudioManager instance;

	public AudioClip sfx_btn;
	public AudioClip sfx_gameover;
	public AudioClip sfx_coin,sfx_tiketx2,sfx_free;
	public AudioClip sfx_win;
	public AudioClip sfx_draw;
	public AudioClip sfx_lose,sfx_duel;
	public AudioClip sfx_gamestart;
	public AudioClip telolet_sfx;
	/// <summary>
	/// Slots are chosen by scene name: 0 for homescene and any unlisted scene, 1 to 7 for game1 to
	/// game7, and 8 shared by tantangscene and historyscene. It therefore needs at least nine
	/// entries.
	/// </summary>
	public AudioClip[] allAudio;

	/// <summary>
	/// Fetched in Start and refetched in OnLevelWasLoaded if missing; the SFX and BGM methods use
	/// it without a null check.
	/// </summary>
	private AudioSource audio;
	string lvlName;

	void Awake(){
		instance = this;
		DontDestroyOnLoad (this);
	}

	void Start () {
		audio = GetComponent <AudioSource>();
		lvlName = SceneManager.GetActiveScene ().name;

		if (!audio) {
			audio = GetComponent <AudioSource>();
		}

		if (lvlName == "homescene") {

			if (!soundBtn.mute) {
				audio.clip = allAudio[0];
				audio.Play ();
			}

		} else if (lvlName == "game1") {

			if (!soundBtn.mute) {
				audio.clip = allAudio[1];
				audio.Play ();
			}

		} else if (lvlName == "game2") {
			
			if (!soundBtn.mute) {
				audio.clip = allAudio [2];
				audio.Play ();
			}

		} else if (lvlName == "game3") {
			
			if (!soundBtn.mute) {
				audio.clip = allAudio [3];
				audio.Play ();
			}

		} else if (lvlName == "game4") {
			
			if (!soundBtn.mute) {
				audio.clip = allAudio [4];
				audio.Play ();
			}

		} else if (lvlName == "game5") {
			
			if (!soundBtn.mute) {
				audio.clip = allAudio [5];
				audio.Play ();
			}

		} else if (lvlName == "game6") {
			
			if (!soundBtn.mute) {
				audio.clip = allAudio [6];
				audio.Play ();
			}

		} else if (lvlName == "game7") {
			
			if (!soundBtn.mute) {
				audio.clip = allAudio [7];
				audio.Play ();
			}

		}  
		else if (lvlName == "game8") {

			// For game8 and game9 the music is stopped rather than swapped, but only when sound is
			// not muted.
			if (!soundBtn.mute) {
				audio.Stop ();
			}

		}  
		else if (lvlName == "game9") {
			
			if (!soundBtn.mute) {
				audio.Stop ();
			}

		}  
		else if (lvlName == "tantangscene") {

			if (!soundBtn.mute) {
				audio.clip = allAudio [8];
				audio.Play ();
			}

		}  
		else if (lvlName == "historyscene") {
			
			if (!soundBtn.mute) {
				audio.clip = allAudio [8];
				audio.Play ();
			}

		}
		else if (lvlName == "splashscene") {

			// Only splashscene stops the music regardless of the mute flag. OnLevelWasLoaded has
			// no splashscene branch, so a later load of that scene falls through to the slot 0
			// clip.
			audio.Stop ();
		}
		else {

			// Any other scene name falls back to the home music in slot 0.
			if (!soundBtn.mute) {
				audio.clip = allAudio[0];
				audio.Play ();
			}

		}
	}

	public void SFX_Btn (){
		audio.PlayOneShot (sfx_btn);
	}

	/// <summary>
	/// PlayOneShot layers the clip over the current music without replacing audio.clip, so the
	/// background track keeps playing.
	/// </summary>
	public void SFX (AudioClip sfx){
		audio.PlayOneShot (sfx);
	}

	public void Stop (){
		audio.Stop ();
	}

	/// <summary>
	/// Resumes the music only when the active scene is homescene, whereas BGMPlay resumes it in any
	/// scene.
	/// </summary>
	public void Play (){
		if (SceneManager.GetActiveScene ().name == "homescene") {
			audio.Play ();
		}
	}

	public void BGMStop(){
		audio.Stop ();
	}

	public void BGMPlay(){
		audio.Play ();
	}

	/// <summary>
	/// Unity calls this after each scene load. Because the object persists and its Start has
	/// already run, this is where the music is chosen again.
	/// </summary>
	void OnLevelWasLoaded (int level) {
		lvlName = SceneManager.GetActiveScene ().name;

		if (!audio) {
			audio = GetComponent <AudioSource>();
		}

		if (lvlName == "homescene") {

			if (!soundBtn.mute) {
				audio.clip = allAudio[0];
				audio.Play ();
			}

		} else if (lvlName == "game1") {

			if (!soundBtn.mute) {
				audio.clip = allAudio[1];
				audio.Play ();
			}

		} else if (lvlName == "game2") {

			if (!soundBtn.mute) {
				audio.clip = allAudio [2];
				audio.Play ();
			}

		} else if (lvlName == "game3") {

			if (!soundBtn.mute) {
				audio.clip = allAudio [3];
				audio.Play ();
			}

		} else if (lvlName == "game4") {

			if (!soundBtn.mute) {
				audio.clip = allAudio [4];
				audio.Play ();
			}

		} else if (lvlName == "game5") {

			if (!soundBtn.mute) {
				audio.clip = allAudio [5];
				audio.Play ();
			}

		} else if (lvlName == "game6") {

			if (!soundBtn.mute) {
				audio.clip = allAudio [6];
				audio.Play ();
			}

		} else if (lvlName == "game7") {

			if (!soundBtn.mute) {
				audio.clip = allAudio [7];
				audio.Play ();
			}

		} 
		else if (lvlName == "game8") {

			if (!soundBtn.mute) {
				audio.Stop ();
			}

		}  
		else if (lvlName == "game9") {

			if (!soundBtn.mute) {
				audio.Stop ();
			}

		} 
		else if (lvlName == "tantangscene") {

			if (!soundBtn.mute) {
				audio.clip = allAudio [8];
				audio.Play ();
			}

		}  
		else if (lvlName == "historyscene") {

			if (!soundBtn.mute) {
				audio.clip = allAudio [8];
				audio.Play ();
			}

		}
		else {

			if (!soundBtn.mute) {
				audio.clip = allAudio[0];
				audio.Play ();
			}

		}
	}
}
