/*
 * Shows the special promo popup with textures from mGameManager and registers it with the Back
 * handler each time it is enabled. Buy maps the special promo price to one of three store products
 * and starts the purchase through iap.
 */
using UnityEngine;
using UnityEngine.UI;

public class promoSaktiSpecial : MonoBehaviour
{
	public static promoSaktiSpecial instance;

	public RawImage box;

	public RawImage buy;

	private void Awake()
	{
		instance = this;
	}

	private void OnEnable()
	{
		Open();
	}

	public void Open()
	{
		Back.instance.popup = true;
		Back.instance.popupname = "promosaktispecial";
		dataManager.instance.DeactiveEffect();
		box.texture = mGameManager.instance.promoSpecialBox;
		buy.texture = mGameManager.instance.promoSpecialBuy;
	}

	public void Buy()
	{
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
		// Only the exact prices 30000, 50000 and 100000 map to products. Any other price starts no
		// purchase.
		if (mGameManager.instance.promoSpecialPrice == 30000)
		{
			mGameManager.instance.selectedPromoSaktiName = "promo_special_1";
			iap.instance.Purchase("promo_special_1");
		}
		else if (mGameManager.instance.promoSpecialPrice == 50000)
		{
			mGameManager.instance.selectedPromoSaktiName = "promo_special_2";
			iap.instance.Purchase("promo_special_2");
		}
		else if (mGameManager.instance.promoSpecialPrice == 100000)
		{
			mGameManager.instance.selectedPromoSaktiName = "promo_special_3";
			iap.instance.Purchase("promo_special_3");
		}
	}
}
