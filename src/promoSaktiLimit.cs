/*
 * Shows a limited promo popup whose artwork is picked by mGameManager.promoLimitNum, and registers
 * it with the Back handler each time it is enabled. Buy maps that same number to a store product
 * and starts the purchase through iap.
 */
using UnityEngine;
using UnityEngine.UI;

public class promoSaktiLimit : MonoBehaviour
{
	public static promoSaktiLimit instance;

	public RawImage image;

	public RawImage harga;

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
		Back.instance.popupname = "promosaktilimit";
		dataManager.instance.DeactiveEffect();
		// promoLimitNum is 1-based, so a value of 2 reads index 1 of both texture lists. A value
		// of 0 or less has no valid index.
		image.texture = mGameManager.instance.promoLimitBox[mGameManager.instance.promoLimitNum - 1];
		harga.texture = mGameManager.instance.promoLimitBuy[mGameManager.instance.promoLimitNum - 1];
	}

	public void Buy()
	{
		if (!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}
		// Only values 1 to 3 start a purchase. Any other number plays the click sound and does
		// nothing else.
		if (mGameManager.instance.promoLimitNum == 1)
		{
			mGameManager.instance.selectedPromoSaktiName = "promo_rensaren_1";
			iap.instance.Purchase("promo_rensaren_1");
		}
		else if (mGameManager.instance.promoLimitNum == 2)
		{
			mGameManager.instance.selectedPromoSaktiName = "promo_rensaren_2";
			iap.instance.Purchase("promo_rensaren_2");
		}
		else if (mGameManager.instance.promoLimitNum == 3)
		{
			mGameManager.instance.selectedPromoSaktiName = "promo_rensaren_3";
			iap.instance.Purchase("promo_rensaren_3");
		}
	}
}
