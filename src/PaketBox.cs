/*
 * Shows one promo package from parallel lists held by mGameManager. When it is bought, it records
 * the package's name and price there, hides the package panel, starts a store purchase chosen by
 * price and shows the loading window. The same index selects the box image, the buy-button image,
 * the name and the price, so all four lists must line up.
 */
using UnityEngine;
using UnityEngine.UI;

public class paketBox : MonoBehaviour {

	/// <summary>
	/// Position of this package in each mGameManager promo list; it must be in range for all four
	/// lists.
	/// </summary>
	public int index;

	public RawImage box;
	public RawImage btn;
	
	// Use this for initialization
	void Start () {
		box.texture = mGameManager.instance.promoSaktiBox[index];
		btn.texture = mGameManager.instance.promoSaktiBuy[index];
	}

	public void BuyPaket(){
		if(!soundBtn.mute){
			AudioManager.instance.SFX_Btn();
		}

		mGameManager.instance.selectedPromoSaktiName = mGameManager.instance.promoSaktiName[index];
		mGameManager.instance.selectedPromoSaktiPrice = mGameManager.instance.promoSaktiPrice[index];
		purchaseManager.instance.paket.SetActive(false);

		
		// The product id follows from the price alone, e.g. a price of 20000 gives promo_3. A
		// price not listed in this chain starts no purchase, while the steps before and after it
		// still run.
		if(mGameManager.instance.promoSaktiPrice[index] == 10000){
			iap.instance.Purchase("promo_1");
		}else if(mGameManager.instance.promoSaktiPrice[index] == 15000){
			iap.instance.Purchase("promo_2");
		}else if(mGameManager.instance.promoSaktiPrice[index] == 20000){
			iap.instance.Purchase("promo_3");
		}else if(mGameManager.instance.promoSaktiPrice[index] == 25000){
			iap.instance.Purchase("promo_4");
		}else if(mGameManager.instance.promoSaktiPrice[index] == 30000){
			iap.instance.Purchase("promo_5");
		}else if(mGameManager.instance.promoSaktiPrice[index] == 40000){
			iap.instance.Purchase("promo_6");
		}else if(mGameManager.instance.promoSaktiPrice[index] == 50000){
			iap.instance.Purchase("promo_7");
		}else if(mGameManager.instance.promoSaktiPrice[index] == 100000){
			iap.instance.Purchase("promo_8");
		}else if(mGameManager.instance.promoSaktiPrice[index] == 200000){
			iap.instance.Purchase("promo_9");
		}else if(mGameManager.instance.promoSaktiPrice[index] == 300000){
			iap.instance.Purchase("promo_10");
		}else if(mGameManager.instance.promoSaktiPrice[index] == 400000){
			iap.instance.Purchase("promo_11");
		}else if(mGameManager.instance.promoSaktiPrice[index] == 500000){
			iap.instance.Purchase("promo_12");
		}


		purchaseManager.instance.loadingWindow.SetActive(true);
	}


}
