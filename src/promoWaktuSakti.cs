/*
 * Registers a static instance, and its ToShop handler plays the click sound unless muted before
 * loading beliscene. Start is empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class promoWaktuSakti : MonoBehaviour
{
	public static promoWaktuSakti instance;

	public GameObject button;

	public Sprite[] allSpr;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
	}

	public void ToShop()
	{
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
		SceneManager.LoadScene("beliscene");
	}
}
