using UnityEngine;
using UnityEngine.SceneManagement;

public class mailbtn : MonoBehaviour {

	/// <summary>
	/// Clips are assigned in the Inspector. Nothing in this class plays them.
	/// </summary>
	public AudioClip clickSfx;
	public AudioClip notifSfx;
	// Use this for initialization
	void Start () {
		
	}
}
