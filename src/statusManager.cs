/*
 * Fills the power-up status panel's Text labels from static timer, quantity and flag fields on
 * mGameManager. Awake publishes the component as a static instance so other code, and
 * CloseBoxPacar, can call CheckStatus to rebuild every label. The timed items follow one pattern:
 * remaining hours become days, then whole hours, then minutes, whichever unit is first non-zero,
 * with an "Aktif Selamanya" label above 360 days. The two tap items also show a use count, alone
 * or with the remaining time. CloseBoxPacar clears the ticket counter, hides its box and refreshes
 * the labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class statusManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake; if more than one copy awakes, the last one wins.
	/// </summary>
	public static statusManager instance;
	public GameObject boxPacarSakti;

	/// <summary>
	/// Each label matches one mGameManager flag and remaining-time pair read in CheckStatus.
	/// </summary>
	public Text sisaWaktuText;
	public Text sisaTopiText;
	public Text sisaKacamataText;
	public Text sisaBajuText;
	public Text sisaPacarText;

	public Text pacarTiket;
	public Text sisaTepokText;
	public Text sisaKilatText;
	public Text hartaSaktiText;

	void Awake() {
		instance = this;
	}

	void Start() {
	}

	public void StopEffect() {
	}

	public void PlayEffect() {
	}

	/// <summary>
	/// Rewrites every label on each call, so it is safe to call again after any timer or quantity
	/// changes.
	/// </summary>
	public void CheckStatus() {
		if (mGameManager.waktuSakti) {
			// Remaining time is in hours, so dividing by 24 gives days: 50 hours gives 2.08, shown
			// as "Aktif 2 Hari Lagi".
			float menit = mGameManager.sisaWaktuSakti / 24f;
			if ((int)menit <= 360) {
				sisaWaktuText.text = "Aktif " + (int)menit + " Hari Lagi";
				// Under one full day the text falls back to whole hours: 10 hours gives 0.41 days,
				// truncated to 0, so "Aktif 10 Jam Lagi".
				if ((int)menit == 0) {
					sisaWaktuText.text = "Aktif " + (int)mGameManager.sisaWaktuSakti + " Jam Lagi";
					// Under one hour the fraction is scaled to minutes: 0.5 hours shows "Aktif 30
					// Menit Lagi".
					if (mGameManager.sisaWaktuSakti < 1) {
						sisaWaktuText.text = "Aktif " + (mGameManager.sisaWaktuSakti * 60) + " Menit Lagi";
					}
				}
			} else if ((int)menit > 360) {
				sisaWaktuText.text = "Aktif Selamanya";
			}
		} else {
			sisaWaktuText.text = "Ga Aktif";
		}

		if (mGameManager.topiSakti) {
			float menit = mGameManager.sisaTopiSakti / 24f;
			if ((int)menit <= 360) {
				sisaTopiText.text = "Aktif " + (int)menit + " Hari Lagi";
				if ((int)menit == 0) {
					sisaTopiText.text = "Aktif " + (int)mGameManager.sisaTopiSakti + " Jam Lagi";
					if (mGameManager.sisaTopiSakti < 1) {
						sisaTopiText.text = "Aktif " + (mGameManager.sisaTopiSakti * 60) + " Menit Lagi";
					}
				}
			} else if ((int)menit > 360) {
				sisaTopiText.text = "Aktif Selamanya";
			}
		} else {
			sisaTopiText.text = "Ga Aktif";
		}

		if (mGameManager.kacamataSakti) {
			float menit = mGameManager.sisaKacamataSakti / 24f;
			if ((int)menit <= 360) {
				sisaKacamataText.text = "Aktif " + (int)menit + " Hari Lagi";
				if ((int)menit == 0) {
					sisaKacamataText.text = "Aktif " + (int)mGameManager.sisaKacamataSakti + " Jam Lagi";
					if (mGameManager.sisaKacamataSakti < 1) {
						sisaKacamataText.text = "Aktif " + (mGameManager.sisaKacamataSakti * 60) + " Menit Lagi";
					}
				}
			} else if ((int)menit > 360) {
				sisaKacamataText.text = "Aktif Selamanya";
			}
		} else {
			sisaKacamataText.text = "Ga Aktif";
		}

		if (mGameManager.bajuSakti) {
			float menit = mGameManager.sisaBajuSakti / 24f;
			if ((int)menit <= 360) {
				sisaBajuText.text = "Aktif " + (int)menit + " Hari Lagi";
				if ((int)menit == 0) {
					sisaBajuText.text = "Aktif " + (int)mGameManager.sisaBajuSakti + " Jam Lagi";
					if (mGameManager.sisaBajuSakti < 1) {
						sisaBajuText.text = "Aktif " + (mGameManager.sisaBajuSakti * 60) + " Menit Lagi";
					}
				}
			} else if ((int)menit > 360) {
				sisaBajuText.text = "Aktif Selamanya";
			}
		} else {
			sisaBajuText.text = "Ga Aktif";
		}

		if (mGameManager.pacarSakti) {
			float menit = mGameManager.sisaPacarSakti / 24f;
			if ((int)menit <= 360) {
				sisaPacarText.text = "Aktif " + (int)menit + " Hari Lagi";
				if ((int)menit == 0) {
					sisaPacarText.text = "Aktif " + (int)mGameManager.sisaPacarSakti + " Jam Lagi";
					if (mGameManager.sisaPacarSakti < 1) {
						sisaPacarText.text = "Aktif " + (mGameManager.sisaPacarSakti * 60) + " Menit Lagi";
					}
				}
			} else if ((int)menit > 360) {
				sisaPacarText.text = "Aktif Selamanya";
			}
		} else {
			sisaPacarText.text = "Ga Aktif";
		}

		// Tap items combine a use count with an optional timer, giving four cases: count only,
		// count plus time, time only, or neither.
		if (mGameManager.tepokSakti) {
			print ("tepok sakti");
			// Count left but no timer: 3 uses shows "3x Tepok".
			if(mGameManager.qtyTepokSakti > 0 && mGameManager.sisaTepokSakti == 0){
				sisaTepokText.text = mGameManager.qtyTepokSakti + "x Tepok";
			}else if(mGameManager.qtyTepokSakti > 0 && mGameManager.sisaTepokSakti > 0){
				print ("qtyTepokSakti: " + mGameManager.qtyTepokSakti);
				print ("sisaTepokSakti: " + mGameManager.sisaTepokSakti);

				// If the days exceed 360 here, no branch writes the label, so it keeps the text
				// from the previous call.
				float hari = mGameManager.sisaTepokSakti / 24f;
				print ("sisaHariTepokSakti: " + (int)hari);
				if((int)hari <= 360){
					sisaTepokText.text = mGameManager.qtyTepokSakti + "x Tepok dan\n" + (int)hari + " Hari Lagi";
					if((int)hari == 0){
						sisaTepokText.text = mGameManager.qtyTepokSakti + "x Tepok dan\n" + (int)mGameManager.sisaTepokSakti + " Jam Lagi";
						if(mGameManager.sisaTepokSakti < 1){
							// With both a count and under an hour left, no minute figure is shown,
							// unlike the time-only branch below.
							sisaTepokText.text = mGameManager.qtyTepokSakti + "x Tepok dan\nBeberapa Menit";
						}
					}
				}
			}else if(mGameManager.qtyTepokSakti == 0 && mGameManager.sisaTepokSakti > 0){
				float hari = mGameManager.sisaTepokSakti / 24f;
				if((int)hari <= 360){
					sisaTepokText.text = "Aktif " + (int)hari + " Hari Lagi";
					if((int)hari == 0){
						sisaTepokText.text = "Aktif " + (int)mGameManager.sisaTepokSakti + " Jam Lagi";
						if(mGameManager.sisaTepokSakti < 1){
							sisaTepokText.text = "Aktif " + (mGameManager.sisaTepokSakti * 60) + " Menit Lagi";
						}
					}
				}
			}else{
				sisaTepokText.text = "Ga Aktif";
			}
		} else {
			sisaTepokText.text = "Ga Aktif";
		}

		// Same four-case layout as the tap item above, read from the Kilat fields.
		if (mGameManager.tepokKilat) {
			if(mGameManager.qtyTepokKilat > 0 && mGameManager.sisaTepokKilat == 0){
				sisaKilatText.text = mGameManager.qtyTepokKilat + "x Tepok";
			}else if(mGameManager.qtyTepokKilat > 0 && mGameManager.sisaTepokKilat > 0){
				float hari = mGameManager.sisaTepokKilat / 24f;
				if((int)hari <= 360){
					sisaKilatText.text = mGameManager.qtyTepokKilat + "x Tepok dan\n" + (int)hari + " Hari Lagi";
					if((int)hari == 0){
						sisaKilatText.text = mGameManager.qtyTepokKilat + "x Tepok dan\n" + mGameManager.sisaTepokKilat + " Jam Lagi";
						if(mGameManager.sisaTepokKilat < 1){
							sisaKilatText.text = mGameManager.qtyTepokKilat + "x Tepok dan\nBeberapa Menit";
						}
					}
				}
			}else if(mGameManager.qtyTepokKilat == 0 && mGameManager.sisaTepokKilat > 0){
				float hari = mGameManager.sisaTepokKilat / 24f;
				if((int)hari <= 360){
					sisaKilatText.text = "Aktif " + (int)hari + " Hari Lagi";
					if((int)hari == 0){
						sisaKilatText.text = "Aktif " + (int)mGameManager.sisaTepokKilat + " Jam Lagi";
						if(mGameManager.sisaTepokKilat < 1){
							sisaKilatText.text = "Aktif " + (mGameManager.sisaTepokKilat * 60) + " Menit Lagi";
						}
					}
				}
			}else{
				sisaKilatText.text = "Ga Aktif";
			}
		} else {
			sisaKilatText.text = "Ga Aktif";
		}

		// This item has no timer or count, only an on or off state.
		if (mGameManager.hartaSakti) {
			hartaSaktiText.text = "Sedang Aktif";
		} else {
			hartaSaktiText.text = "Ga Aktif";
		}
	}

	/// <summary>
	/// Clears the ticket counter before ActiveEffect runs, and rebuilds the labels last so they
	/// reflect whatever ActiveEffect changed.
	/// </summary>
	public void CloseBoxPacar(){
		if(soundBtn.mute==false){
			AudioManager.instance.SFX_Btn();
		}
		mGameManager.instance.pacarTiket = 0;
		boxPacarSakti.SetActive (false);
		dataManager.instance.ActiveEffect ();
		instance.CheckStatus ();
	}
}
