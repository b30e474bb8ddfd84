/*
 * Shows a level-up reward screen. When enabled, it hides every reward icon and then fetches four
 * reward rows from the server. The first row is laid out as the claimable reward and the next
 * three as previews. SetReward fills each row's slot array by packing the non-zero reward kinds
 * into consecutive slots. Claim posts the claim and, on success, raises the locally stored level
 * and shows the selamat panel, while the public static getLvl holds the first row's level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Boomlagoon.JSON;

public class BonusLevel : MonoBehaviour {
	
	public GameObject btnClose;
	public GameObject btnClaim;
	public GameObject selamat;
	/// <summary>
	/// Set from the first row's lvl only after a successful fetch; otherwise it keeps its previous
	/// value, starting at 0.
	/// </summary>
	public static int getLvl = 0;
	
	/// <summary>
	/// One label per fetched row: index 0 is the current reward and 1 to 3 are the previews. It is
	/// indexed without bounds checks, so it needs four entries.
	/// </summary>
	public Text[] textLevel = new Text[4];
	/// <summary>
	/// Each reward array has six slots, and SetReward fills them from index 0 upward, so at most
	/// six of the nine reward kinds may be non-zero in one row.
	/// </summary>
	public GameObject[] currentReward = new GameObject[6];
	public GameObject[] nextReward1 = new GameObject[6];
	public GameObject[] nextReward2 = new GameObject[6];
	public GameObject[] nextReward3 = new GameObject[6];

	/// <summary>
	/// Resets the panel each time it becomes active, so icons from an earlier fetch are gone before
	/// the new data arrives.
	/// </summary>
	void OnEnable () {
		selamat.SetActive(false);
		btnClose.SetActive(false);
		btnClaim.SetActive(true);
		btnClaim.GetComponent<Button>().interactable = true;

		for(int i = 0; i < 6; i++){
			// The childCount-1 bound leaves the last child of each current slot untouched; every
			// other child is hidden and the slot's Text label is cleared.
			for(int j = 0; j < currentReward[i].transform.childCount-1; j++){
				currentReward[i].transform.GetChild(j).gameObject.SetActive(false);
				currentReward[i].transform.FindChild("Text").GetComponent<Text>().text = string.Empty;
			}
			// Preview slots have every child hidden, because they never show a count.
			for(int j = 0; j < nextReward1[i].transform.childCount; j++){
				nextReward1[i].transform.GetChild(j).gameObject.SetActive(false);
			}
			for(int j = 0; j < nextReward2[i].transform.childCount; j++){
				nextReward2[i].transform.GetChild(j).gameObject.SetActive(false);
			}
			for(int j = 0; j < nextReward3[i].transform.childCount; j++){
				nextReward3[i].transform.GetChild(j).gameObject.SetActive(false);
			}
		}
		
		StartCoroutine("GetBonusLevel");
	}
	
	/// <summary>
	/// The request carries the user id and the current level. The response must be a JSON array of
	/// at least four objects, each with lvl and nine reward counts as numeric strings.
	/// </summary>
	IEnumerator GetBonusLevel()
	{
		AndroidNativeUtility.ShowPreloader("Please Wait", "Connecting to server...");
		
		WWW www = new WWW(mGameManager.server+"get_lvlup_reward.php?user_id="+emailManager.mUserID+"&lvl="+emailManager.mLvl);
		yield return www;
		
		print("BONUS: "+www.text);
		
		// On a network error nothing is filled in, the slots stay hidden and Claim stays enabled;
		// the preloader is still hidden below.
		if(www.error==null){
			JSONArray jArray = JSONArray.Parse(www.text);
			if(jArray != null){
				for(int i = 0; i < 4; i++){
					// Each array element is turned back into text and parsed again to get a
					// JSONObject with GetString.
					JSONObject jObject = JSONObject.Parse(jArray[i].ToString());

					textLevel[i].text = "LEVEL "+jObject.GetString("lvl");

					if(i == 0){
						SetReward(currentReward, jObject, true);

						// Example: with mLvl 5 and a first row of lvl 6, Claim is disabled and
						// Close is shown because that reward is not reached yet. A first row of
						// lvl 5 or lower leaves Claim usable.
						getLvl = int.Parse(jObject.GetString("lvl"));

						if (getLvl > emailManager.mLvl)
						{
							btnClaim.GetComponent<Button>().interactable = false;
							btnClose.SetActive(true);
						}
					}
					else if(i == 1){
						SetReward(nextReward1, jObject, false);
					}
					else if(i == 2){
						SetReward(nextReward2, jObject, false);
					}
					else if(i == 3){
						SetReward(nextReward3, jObject, false);
					}
				}
			}
		}

		AndroidNativeUtility.HidePreloader();
	}
	
	/// <summary>
	/// Walks nine reward kinds in a fixed order; each kind with a count above zero lights its icon
	/// in the next free slot j and, for the current reward, writes the count with its unit.
	/// Example: tiket 0, koin 100, nyawa 3 and the rest 0 puts Koin in slot 0 labelled "100 Koin"
	/// and Nyawa in slot 1 labelled "3 Nyawa". A non-numeric value makes int.Parse throw, ending
	/// the calling coroutine before the preloader is hidden.
	/// </summary>
	void SetReward(GameObject[] rewardObject, JSONObject jObject, bool rewardNow){
		int j = 0;
		if(int.Parse(jObject.GetString("tiket_tepok")) > 0){
			rewardObject[j].transform.FindChild("Tiket").gameObject.SetActive(true);
			if(rewardNow){
				rewardObject[j].transform.FindChild("Text").GetComponent<Text>().text = jObject.GetString("tiket_tepok")+" Tiket";
			}
			j++;
		}
		if(int.Parse(jObject.GetString("koin")) > 0){
			rewardObject[j].transform.FindChild("Koin").gameObject.SetActive(true);
			if(rewardNow){
				rewardObject[j].transform.FindChild("Text").GetComponent<Text>().text = string.Empty+jObject.GetString("koin")+" Koin";
			}
			j++;
		}
		if(int.Parse(jObject.GetString("nyawa")) > 0){
			rewardObject[j].transform.FindChild("Nyawa").gameObject.SetActive(true);
			if(rewardNow){
				rewardObject[j].transform.FindChild("Text").GetComponent<Text>().text = string.Empty+jObject.GetString("nyawa")+" Nyawa";
			}
			j++;
		}
		if(int.Parse(jObject.GetString("pacar_sakti")) > 0){
			rewardObject[j].transform.FindChild("Pacar").gameObject.SetActive(true);
			if(rewardNow){
				// The equipment kinds, from pacar_sakti to tepok_kilat, are labelled as a number
				// of days ("Hari") instead of items.
				rewardObject[j].transform.FindChild("Text").GetComponent<Text>().text = string.Empty+jObject.GetString("pacar_sakti")+" Hari";
			}
			j++;
		}
		if(int.Parse(jObject.GetString("topi_sakti")) > 0){
			rewardObject[j].transform.FindChild("Topi").gameObject.SetActive(true);
			if(rewardNow){
				rewardObject[j].transform.FindChild("Text").GetComponent<Text>().text = string.Empty+jObject.GetString("topi_sakti")+" Hari";
			}
			j++;
		}
		if(int.Parse(jObject.GetString("kacamata_sakti")) > 0){
			rewardObject[j].transform.FindChild("Kacamata").gameObject.SetActive(true);
			if(rewardNow){
				rewardObject[j].transform.FindChild("Text").GetComponent<Text>().text = string.Empty+jObject.GetString("kacamata_sakti")+" Hari";
			}
			j++;
		}
		if(int.Parse(jObject.GetString("baju_sakti")) > 0){
			rewardObject[j].transform.FindChild("Baju").gameObject.SetActive(true);
			if(rewardNow){
				rewardObject[j].transform.FindChild("Text").GetComponent<Text>().text = string.Empty+jObject.GetString("baju_sakti")+" Hari";
			}
			j++;
		}
		if(int.Parse(jObject.GetString("tepok_sakti")) > 0){
			rewardObject[j].transform.FindChild("TepokSakti").gameObject.SetActive(true);
			if(rewardNow){
				rewardObject[j].transform.FindChild("Text").GetComponent<Text>().text = string.Empty+jObject.GetString("tepok_sakti")+" Hari";
			}
			j++;
		}
		if(int.Parse(jObject.GetString("tepok_kilat")) > 0){
			rewardObject[j].transform.FindChild("TepokKilat").gameObject.SetActive(true);
			if(rewardNow){
				rewardObject[j].transform.FindChild("Text").GetComponent<Text>().text = string.Empty+jObject.GetString("tepok_kilat")+" Hari";
			}
			j++;
		}
	}
	
	/// <summary>
	/// Hides Claim at once, so it cannot be pressed again while the request is pending.
	/// </summary>
	public void Claim()
	{
		if(!soundBtn.mute)
		{
			AudioManager.instance.SFX_Btn();
		}

		btnClaim.gameObject.SetActive(false);
		StartCoroutine("SendClaim");
	}
	
	IEnumerator SendClaim()
	{
		AndroidNativeUtility.ShowPreloader("Please Wait", "Connecting to server...");
		
		WWWForm form = new WWWForm();
		form.AddField("user_id", emailManager.mUserID);
		form.AddField("lvl", emailManager.mLvl);
		// The secure field is an MD5 over the user id, a fixed string and the level, concatenated
		// in that order; changing any part or the order changes the hash sent.
		form.AddField("secure", mHashManager.Md5Sum(emailManager.mUserID+"YOUR_SALT_HERE"+emailManager.mLvl));
		
		WWW www = new WWW(mGameManager.server+"claim_lvlup.php",form);
		yield return www;
		
		AndroidNativeUtility.HidePreloader();
		
		if(www.error==null){
			if(!soundBtn.mute)
			{
				AudioManager.instance.SFX(AudioManager.instance.sfx_win);
			}

			// Only the stored user_level is raised by one; emailManager.mLvl is not changed here.
			int lvl = PlayerPrefs.GetInt("user_level")+1;
			PlayerPrefs.SetInt("user_level", lvl);
			selamat.SetActive(true);
			btnClose.gameObject.SetActive(true);

		}
		else
		{
			// On failure both buttons come back, so the user can try the claim again or leave.
			btnClose.gameObject.SetActive(true);
			btnClaim.gameObject.SetActive(true);
		}
		
	}
	
}
