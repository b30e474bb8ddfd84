/*
 * Each time it is enabled, shows one randomly chosen promo package, taking its name, price and two
 * textures from parallel mGameManager lists at one shared index. GoPaket stores that name and
 * price in mGameManager, sets fromPaketSakti and loads beliscene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class paketSakti : MonoBehaviour
{
	public static paketSakti instance;

	public RawImage box;

	public RawImage buy;

	public int harga;

	public string name = string.Empty;

	private void Awake()
	{
		instance = this;
	}

	private void OnEnable()
	{
		// The upper bound is exclusive, so all four lists must have at least Count entries. An
		// empty name list leaves no valid index.
		int index = Random.Range(0, mGameManager.instance.promoSaktiName.Count);
		name = mGameManager.instance.promoSaktiName[index];
		harga = mGameManager.instance.promoSaktiPrice[index];
		box.texture = mGameManager.instance.promoSaktiBox[index];
		buy.texture = mGameManager.instance.promoSaktiBuy[index];
	}

	public void GoPaket()
	{
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
		mGameManager.instance.fromPaketSakti = true;
		mGameManager.instance.selectedPromoSaktiName = name;
		mGameManager.instance.selectedPromoSaktiPrice = harga;
		SceneManager.LoadScene("beliscene");
	}
}
