/*
 * Checks locally stored play counters once at startup and, when Google Play is connected, unlocks
 * the matching Play Games achievements. For each one it also asks the game server to grant the
 * attached reward of tiket and nyawa. An achievement is granted only when three gates pass: a
 * PlayerPrefs counter is at or above its threshold, a per-user PlayerPrefs flag is absent, and
 * checkAchievementState returns false. When all three pass, the flag is written first, then the
 * achievement is reported, then the TambahTiket coroutine posts the reward. Tiers that share one
 * counter are chained with else-if, except the game_7 tiers, which are independent ifs.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// MonoBehaviour that does all its work in Start and keeps no fields. It reads its state from
/// PlayerPrefs and from the static emailManager, playServiceManager and mGameManager members. It
/// starts one TambahTiket coroutine per achievement it grants, so several server requests can be in
/// flight at once.
/// </summary>
public class achievementManager : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Logs the six minigame counters game_1 through game_6 to the Unity console.
		// PlayerPrefs.GetInt returns 0 for a key that was never written, so a fresh profile prints
		// zeros. These prints only log and have no effect on the checks below.
		print("game 1: " + PlayerPrefs.GetInt("game_1"));
		print("game 2: " + PlayerPrefs.GetInt("game_2"));
		print("game 3: " + PlayerPrefs.GetInt("game_3"));
		print("game 4: " + PlayerPrefs.GetInt("game_4"));
		print("game 5: " + PlayerPrefs.GetInt("game_5"));
		print("game 6: " + PlayerPrefs.GetInt("game_6"));
		
		// Every check below sits behind the Google Play connection state. Start runs once per
		// component instance, so if the player is not connected at that moment, no achievement
		// here is evaluated until another instance of this component starts.
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
		{
			// New
			if(playServiceManager.instance.checkAchievementState("Cebaners") == false)
			{
				// Cebaners has no counter, no local flag and no reward, so it is reported on every
				// Start where checkAchievementState returns false for it. The query uses a
				// title-style string while the report uses an achievement_ key, and every block
				// below repeats that pairing.
				playServiceManager.instance.reportAchievement("achievement_cebaners");
			}

			// Tantang Teman
			if(PlayerPrefs.GetInt("tantang_teman") >= 50 && PlayerPrefs.HasKey(emailManager.mUserID + "_tantang_teman_1") == false)
			{
				// Each grant passes three gates in order: the counter reaches the threshold, the
				// flag key (emailManager.mUserID plus a suffix) is absent, and this Play Games
				// check returns false. The user ID prefix keeps flags of different users on one
				// device apart. If this check returns true, nothing is written, and the else-if
				// chain has already committed to this tier for this call.
				if(playServiceManager.instance.checkAchievementState("Tantang Teman 50x") == false)
				{
					// The flag is stored before the report and before the reward request. On any
					// later Start, this tier is therefore skipped by the HasKey test whatever
					// happened afterwards. Flag keys must stay exactly as written, because flags
					// already stored on a device are matched by these exact strings.
					PlayerPrefs.SetInt(emailManager.mUserID + "_tantang_teman_1", 1);
					playServiceManager.instance.reportAchievement("achievement_tantang_teman_50x");
					// TambahTiket takes tiket first and nyawa second, so this tier grants 0 tiket
					// and 5 nyawa. The string passed is the reported ID without its achievement_
					// prefix, and TambahTiket also hashes it.
					StartCoroutine(TambahTiket(0, 5, "tantang_teman_50x"));
				}
			}
			else if(PlayerPrefs.GetInt("tantang_teman") >= 100 && PlayerPrefs.HasKey(emailManager.mUserID + "_tantang_teman_2") == false)
			{
				// Tiers that share one counter are chained with else-if in rising order, so at
				// most one tier of a chain is handled per Start. With tantang_teman at 120 and no
				// flags, the 50x branch is taken and this branch is not reached. On the next Start
				// the _1 flag exists, so the first condition fails and this 100x branch grants.
				if(playServiceManager.instance.checkAchievementState("Tantang Teman 100x") == false)
				{
					// Tier flags for this chain are numbered _1, _2 and _3 and carry no _achieve_
					// part, unlike most later chains.
					PlayerPrefs.SetInt(emailManager.mUserID + "_tantang_teman_2", 1);
					playServiceManager.instance.reportAchievement("achievement_tantang_teman_100x");
					StartCoroutine(TambahTiket(0, 10, "tantang_teman_100x"));
				}
			}
			else if(PlayerPrefs.GetInt("tantang_teman") >= 200 && PlayerPrefs.HasKey(emailManager.mUserID + "_tantang_teman_3") == false)
			{
				// Top tier of the chain. With the counter at 250 and no flags stored, three
				// separate Starts are needed to reach it, one tier per run, and together they
				// grant 5, 10 and 25 nyawa.
				if(playServiceManager.instance.checkAchievementState("Tantang Teman 200x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_tantang_teman_3", 1);
					playServiceManager.instance.reportAchievement("achievement_tantang_teman_200x");
					StartCoroutine(TambahTiket(0, 25, "tantang_teman_200x"));
				}
			}

			// Tantang Teman FB
			if(PlayerPrefs.GetInt("tantang_teman_fb") >= 30 && PlayerPrefs.HasKey(emailManager.mUserID + "_tantang_teman_fb") == false)
			{
				// A single-tier block with a flag key that has no tier number; once that flag is
				// set, the HasKey test blocks it for that user. It is a separate if, so it is
				// evaluated in the same Start as the Tantang Teman chain above, whatever that
				// chain did.
				if(playServiceManager.instance.checkAchievementState("Tantang Teman FB 30x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_tantang_teman_fb", 1);
					playServiceManager.instance.reportAchievement("achievement_tantang_teman_fb_30x");
					StartCoroutine(TambahTiket(0, 10, "tantang_teman_fb_30x"));
				}
			}

			// Tantang Teman Acak
			if(PlayerPrefs.GetInt("tantang_teman_acak") >= 30 && PlayerPrefs.HasKey(emailManager.mUserID + "_tantang_teman_acak") == false)
			{
				// Same single-tier pattern, counted by tantang_teman_acak. It needs 30 and grants
				// 0 tiket and 10 nyawa.
				if(playServiceManager.instance.checkAchievementState("Tantang Teman Acak 30x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_tantang_teman_acak", 1);
					playServiceManager.instance.reportAchievement("achievement_tantang_teman_acak_30x");
					StartCoroutine(TambahTiket(0, 10, "tantang_teman_acak_30x"));
				}
			}
			
			// Kalah Tantang Teman
			if(PlayerPrefs.GetInt("kalah_tantang_teman") >= 50 && PlayerPrefs.HasKey(emailManager.mUserID + "_kalah_tantang_teman") == false)
			{
				// Counted by its own kalah_tantang_teman key, independent of the tantang_teman
				// chain. It needs 50 and grants 5 nyawa once per user.
				if(playServiceManager.instance.checkAchievementState("Kalah Tantang Teman 50x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_kalah_tantang_teman", 1);
					playServiceManager.instance.reportAchievement("achievement_kalah_tantang_teman_50x");
					StartCoroutine(TambahTiket(0, 5, "kalah_tantang_teman_50x"));
				}
			}
			
			// Seri Tantang Teman
			if(PlayerPrefs.GetInt("seri_tantang_teman") >= 50 && PlayerPrefs.HasKey(emailManager.mUserID + "_seri_tantang_teman") == false)
			{
				// Same single-tier pattern on seri_tantang_teman. It needs 50 and grants 5 nyawa.
				if(playServiceManager.instance.checkAchievementState("Seri Tantang Teman 50x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_seri_tantang_teman", 1);
					playServiceManager.instance.reportAchievement("achievement_seri_tantang_teman_50x");
					StartCoroutine(TambahTiket(0, 5, "seri_tantang_teman_50x"));
				}
			}
					
			// Tantang Mr. Rensaren
			if(PlayerPrefs.GetInt("menang_tantang_mr.rensaren") >= 30 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_menang_tantang_mr.rensaren_1") == false)
			{
				// The counter key menang_tantang_mr.rensaren, the flag keys with _achieve_ and a
				// tier number, and the reported ID spelled mr._rensaren all differ in form. Each
				// must be kept as written so the gates keep matching values already stored.
				if(playServiceManager.instance.checkAchievementState("Menang Tantang Mr. Rensaren 30x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_menang_tantang_mr.rensaren_1", 1);
					playServiceManager.instance.reportAchievement("achievement_menang_tantang_mr._rensaren_30x");
					// This chain rewards only tiket: 5000, 10000 and 25000 for the 30x, 50x and
					// 100x tiers, with 0 nyawa.
					StartCoroutine(TambahTiket(5000, 0, "menang_tantang_mr._rensaren_30x"));
				}
			}
			else if(PlayerPrefs.GetInt("menang_tantang_mr.rensaren") >= 50 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_menang_tantang_mr.rensaren_2") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Menang Tantang Mr. Rensaren 50x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_menang_tantang_mr.rensaren_2", 1);
					playServiceManager.instance.reportAchievement("achievement_menang_tantang_mr._rensaren_50x");
					// Reached only when the counter is at least 50 and the _1 flag already exists,
					// which is the second pass through this chain on a fresh profile.
					StartCoroutine(TambahTiket(10000, 0, "menang_tantang_mr._rensaren_50x"));
				}
			}
			else if(PlayerPrefs.GetInt("menang_tantang_mr.rensaren") >= 100 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_menang_tantang_mr.rensaren_3") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Menang Tantang Mr. Rensaren 100x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_menang_tantang_mr.rensaren_3", 1);
					playServiceManager.instance.reportAchievement("achievement_menang_tantang_mr._rensaren_100x");
					StartCoroutine(TambahTiket(25000, 0, "menang_tantang_mr._rensaren_100x"));
				}
			}
			
			// Waktu Sakti
			if(PlayerPrefs.GetInt("waktu_sakti") >= 5 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_waktu_sakti_1") == false)
			{
				// Six tiers on waktu_sakti at 5, 10, 20, 30, 50 and 100, each granting both tiket
				// and nyawa. As with the other else-if chains, a counter of 100 on a fresh profile
				// walks through the tiers one per Start, six Starts in all.
				if(playServiceManager.instance.checkAchievementState("Waktu Sakti 5x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_waktu_sakti_1", 1);
					playServiceManager.instance.reportAchievement("achievement_waktu_sakti_5x");
					StartCoroutine(TambahTiket(1000, 5, "waktu_sakti_5x"));
				}
			}
			else if(PlayerPrefs.GetInt("waktu_sakti") >= 10 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_waktu_sakti_2") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Waktu Sakti 10x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_waktu_sakti_2", 1);
					playServiceManager.instance.reportAchievement("achievement_waktu_sakti_10x");
					// Second tier: 2000 tiket and 10 nyawa. Tiket grows by 1000 per tier for the
					// first five tiers, while nyawa goes 5, 10, 25, 35, 50.
					StartCoroutine(TambahTiket(2000, 10, "waktu_sakti_10x"));
				}
			}
			else if(PlayerPrefs.GetInt("waktu_sakti") >= 20 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_waktu_sakti_3") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Waktu Sakti 20x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_waktu_sakti_3", 1);
					playServiceManager.instance.reportAchievement("achievement_waktu_sakti_20x");
					StartCoroutine(TambahTiket(3000, 25, "waktu_sakti_20x"));
				}
			}
			else if(PlayerPrefs.GetInt("waktu_sakti") >= 30 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_waktu_sakti_4") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Waktu Sakti 30x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_waktu_sakti_4", 1);
					playServiceManager.instance.reportAchievement("achievement_waktu_sakti_30x");
					StartCoroutine(TambahTiket(4000, 35, "waktu_sakti_30x"));
				}
			}
			else if(PlayerPrefs.GetInt("waktu_sakti") >= 50 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_waktu_sakti_5") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Waktu Sakti 50x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_waktu_sakti_5", 1);
					playServiceManager.instance.reportAchievement("achievement_waktu_sakti_50x");
					StartCoroutine(TambahTiket(5000, 50, "waktu_sakti_50x"));
				}
			}
			else if(PlayerPrefs.GetInt("waktu_sakti") >= 100 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_waktu_sakti_6") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Waktu Sakti 100x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_waktu_sakti_6", 1);
					playServiceManager.instance.reportAchievement("achievement_waktu_sakti_100x");
					// Last waktu_sakti tier and the largest grant in the chain: 20000 tiket and
					// 100 nyawa.
					StartCoroutine(TambahTiket(20000, 100, "waktu_sakti_100x"));
				}
			}
			
			// Nonton Video
			if(PlayerPrefs.GetInt("nonton_video") >= 10 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_nonton_video_1") == false)
			{
				// Nonton video tiers sit at 10, 20, 30, 40, 50 and 100 and grant tiket only,
				// rising from 250 to 5000.
				if(playServiceManager.instance.checkAchievementState("Nonton Video 10x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_nonton_video_1", 1);
					playServiceManager.instance.reportAchievement("achievement_nonton_video_10x");
					StartCoroutine(TambahTiket(250, 0, "nonton_video_10x"));
				}
			}
			else if(PlayerPrefs.GetInt("nonton_video") >= 20 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_nonton_video_2") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Nonton Video 20x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_nonton_video_2", 1);
					playServiceManager.instance.reportAchievement("achievement_nonton_video_20x");
					// With nonton_video at 25 and only the _1 flag stored, the first branch fails
					// on HasKey and this 20x tier grants 500 tiket.
					StartCoroutine(TambahTiket(500, 0, "nonton_video_20x"));
				}
			}
			else if(PlayerPrefs.GetInt("nonton_video") >= 30 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_nonton_video_3") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Nonton Video 30x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_nonton_video_3", 1);
					playServiceManager.instance.reportAchievement("achievement_nonton_video_30x");
					StartCoroutine(TambahTiket(1000, 0, "nonton_video_30x"));
				}
			}
			else if(PlayerPrefs.GetInt("nonton_video") >= 40 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_nonton_video_4") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Nonton Video 40x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_nonton_video_4", 1);
					playServiceManager.instance.reportAchievement("achievement_nonton_video_40x");
					StartCoroutine(TambahTiket(2000, 0, "nonton_video_40x"));
				}
			}
			else if(PlayerPrefs.GetInt("nonton_video") >= 50 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_nonton_video_5") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Nonton Video 50x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_nonton_video_5", 1);
					playServiceManager.instance.reportAchievement("achievement_nonton_video_50x");
					StartCoroutine(TambahTiket(3000, 0, "nonton_video_50x"));
				}
			}
			else if(PlayerPrefs.GetInt("nonton_video") >= 100 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_nonton_video_6") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Nonton Video 100x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_nonton_video_6", 1);
					playServiceManager.instance.reportAchievement("achievement_nonton_video_100x");
					StartCoroutine(TambahTiket(5000, 0, "nonton_video_100x"));
				}
			}

			// Kode Sakti
			if(PlayerPrefs.GetInt("kode_sakti") >= 10 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_kode_sakti_1") == false)
			{
				// Kode sakti tiers at 10, 30, 50 and 100 grant 500, 1500, 2500 and 5000 tiket and
				// no nyawa.
				if(playServiceManager.instance.checkAchievementState("Kode Sakti 10x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_kode_sakti_1", 1);
					playServiceManager.instance.reportAchievement("achievement_kode_sakti_10x");
					StartCoroutine(TambahTiket(500, 0, "kode_sakti_10x"));
				}
			}
			else if(PlayerPrefs.GetInt("kode_sakti") >= 30 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_kode_sakti_2") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Kode Sakti 30x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_kode_sakti_2", 1);
					playServiceManager.instance.reportAchievement("achievement_kode_sakti_30x");
					StartCoroutine(TambahTiket(1500, 0, "kode_sakti_30x"));
				}
			}
			else if(PlayerPrefs.GetInt("kode_sakti") >= 50 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_kode_sakti_3") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Kode Sakti 50x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_kode_sakti_3", 1);
					playServiceManager.instance.reportAchievement("achievement_kode_sakti_50x");
					// Third kode sakti tier, reached only after the _1 and _2 flags exist for this
					// user.
					StartCoroutine(TambahTiket(2500, 0, "kode_sakti_50x"));
				}
			}
			else if(PlayerPrefs.GetInt("kode_sakti") >= 100 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_kode_sakti_4") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Kode Sakti 100x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_kode_sakti_4", 1);
					playServiceManager.instance.reportAchievement("achievement_kode_sakti_100x");
					StartCoroutine(TambahTiket(5000, 0, "kode_sakti_100x"));
				}
			}
			
			// Lompat Sakti
			if(PlayerPrefs.GetInt("game_1") >= 10 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_1_1") == false)
			{
				// The six minigame chains from here on read game_1 through game_6, the same
				// counters logged at the top of Start. Each has tiers at 10, 30, 50 and 100
				// granting 2, 5, 10 and 20 nyawa and no tiket. Their flags are _achieve_game_N_T,
				// where N is the game number and T is the tier.
				if(playServiceManager.instance.checkAchievementState("Lompat Sakti 10x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_1_1", 1);
					playServiceManager.instance.reportAchievement("achievement_lompat_sakti_10x");
					StartCoroutine(TambahTiket(0, 2, "lompat_sakti_10x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_1") >= 30 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_1_2") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Lompat Sakti 30x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_1_2", 1);
					playServiceManager.instance.reportAchievement("achievement_lompat_sakti_30x");
					StartCoroutine(TambahTiket(0, 5, "lompat_sakti_30x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_1") >= 50 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_1_3") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Lompat Sakti 50x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_1_3", 1);
					playServiceManager.instance.reportAchievement("achievement_lompat_sakti_50x");
					StartCoroutine(TambahTiket(0, 10, "lompat_sakti_50x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_1") >= 100 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_1_4") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Lompat Sakti 100x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_1_4", 1);
					playServiceManager.instance.reportAchievement("achievement_lompat_sakti_100x");
					// Top game_1 tier: 20 nyawa once the counter reaches 100 and the three lower
					// flags exist.
					StartCoroutine(TambahTiket(0, 20, "lompat_sakti_100x"));
				}
			}
			
			// Jadi Gatotkaca
			if(PlayerPrefs.GetInt("game_2") >= 10 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_2_1") == false)
			{
				// The game_2 chain uses the same thresholds and rewards as game_1. Its flags carry
				// the game_2 prefix, so progress in one game never sets another game's tiers.
				if(playServiceManager.instance.checkAchievementState("Jadi Gatotkaca 10x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_2_1", 1);
					playServiceManager.instance.reportAchievement("achievement_jadi_gatotkaca_10x");
					StartCoroutine(TambahTiket(0, 2, "jadi_gatotkaca_10x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_2") >= 30 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_2_2") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Jadi Gatotkaca 30x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_2_2", 1);
					playServiceManager.instance.reportAchievement("achievement_jadi_gatotkaca_30x");
					StartCoroutine(TambahTiket(0, 5, "jadi_gatotkaca_30x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_2") >= 50 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_2_3") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Jadi Gatotkaca 50x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_2_3", 1);
					playServiceManager.instance.reportAchievement("achievement_jadi_gatotkaca_50x");
					StartCoroutine(TambahTiket(0, 10, "jadi_gatotkaca_50x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_2") >= 100 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_2_4") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Jadi Gatotkaca 100x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_2_4", 1);
					playServiceManager.instance.reportAchievement("achievement_jadi_gatotkaca_100x");
					StartCoroutine(TambahTiket(0, 20, "jadi_gatotkaca_100x"));
				}
			}
			
			// Enggrang Galaksi
			if(PlayerPrefs.GetInt("game_3") >= 10 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_3_1") == false)
			{
				// The game_3 counter key, not the achievement title, decides whose plays count
				// toward this chain.
				if(playServiceManager.instance.checkAchievementState("Enggrang Galaksi 10x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_3_1", 1);
					playServiceManager.instance.reportAchievement("achievement_enggrang_galaksi_10x");
					StartCoroutine(TambahTiket(0, 2, "enggrang_galaksi_10x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_3") >= 30 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_3_2") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Enggrang Galaksi 30x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_3_2", 1);
					playServiceManager.instance.reportAchievement("achievement_enggrang_galaksi_30x");
					StartCoroutine(TambahTiket(0, 5, "enggrang_galaksi_30x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_3") >= 50 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_3_3") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Enggrang Galaksi 50x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_3_3", 1);
					playServiceManager.instance.reportAchievement("achievement_enggrang_galaksi_50x");
					StartCoroutine(TambahTiket(0, 10, "enggrang_galaksi_50x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_3") >= 100 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_3_4") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Enggrang Galaksi 100x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_3_4", 1);
					playServiceManager.instance.reportAchievement("achievement_enggrang_galaksi_100x");
					StartCoroutine(TambahTiket(0, 20, "enggrang_galaksi_100x"));
				}
			}
			
			// Penjaga Candi
			if(PlayerPrefs.GetInt("game_4") >= 10 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_4_1") == false)
			{
				// For the game_4 chain, a counter below 10 leaves every branch false. The &&
				// conditions are evaluated before the inner call, so no Play Games query is made
				// for this game in that case.
				if(playServiceManager.instance.checkAchievementState("Penjaga Candi 10x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_4_1", 1);
					playServiceManager.instance.reportAchievement("achievement_penjaga_candi_10x");
					StartCoroutine(TambahTiket(0, 2, "penjaga_candi_10x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_4") >= 30 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_4_2") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Penjaga Candi 30x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_4_2", 1);
					playServiceManager.instance.reportAchievement("achievement_penjaga_candi_30x");
					StartCoroutine(TambahTiket(0, 5, "penjaga_candi_30x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_4") >= 50 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_4_3") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Penjaga Candi 50x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_4_3", 1);
					playServiceManager.instance.reportAchievement("achievement_penjaga_candi_50x");
					StartCoroutine(TambahTiket(0, 10, "penjaga_candi_50x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_4") >= 100 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_4_4") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Penjaga Candi 100x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_4_4", 1);
					playServiceManager.instance.reportAchievement("achievement_penjaga_candi_100x");
					StartCoroutine(TambahTiket(0, 20, "penjaga_candi_100x"));
				}
			}
			
			// Tumpeng Cetar
			if(PlayerPrefs.GetInt("game_5") >= 10 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_5_1") == false)
			{
				// The game_5 chain reaches the Play Games check at most once per Start, because
				// only the first branch whose local conditions pass is entered.
				if(playServiceManager.instance.checkAchievementState("Tumpeng Cetar 10x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_5_1", 1);
					playServiceManager.instance.reportAchievement("achievement_tumpeng_cetar_10x");
					StartCoroutine(TambahTiket(0, 2, "tumpeng_cetar_10x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_5") >= 30 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_5_2") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Tumpeng Cetar 30x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_5_2", 1);
					playServiceManager.instance.reportAchievement("achievement_tumpeng_cetar_30x");
					StartCoroutine(TambahTiket(0, 5, "tumpeng_cetar_30x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_5") >= 50 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_5_3") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Tumpeng Cetar 50x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_5_3", 1);
					playServiceManager.instance.reportAchievement("achievement_tumpeng_cetar_50x");
					StartCoroutine(TambahTiket(0, 10, "tumpeng_cetar_50x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_5") >= 100 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_5_4") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Tumpeng Cetar 100x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_5_4", 1);
					playServiceManager.instance.reportAchievement("achievement_tumpeng_cetar_100x");
					StartCoroutine(TambahTiket(0, 20, "tumpeng_cetar_100x"));
				}
			}
			
			// Prajurit Laut
			if(PlayerPrefs.GetInt("game_6") >= 10 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_6_1") == false)
			{
				// Last of the six minigame chains, on game_6, with the same thresholds and nyawa
				// rewards as the others.
				if(playServiceManager.instance.checkAchievementState("Prajurit Laut 10x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_6_1", 1);
					playServiceManager.instance.reportAchievement("achievement_prajurit_laut_10x");
					StartCoroutine(TambahTiket(0, 2, "prajurit_laut_10x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_6") >= 30 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_6_2") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Prajurit Laut 30x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_6_2", 1);
					playServiceManager.instance.reportAchievement("achievement_prajurit_laut_30x");
					StartCoroutine(TambahTiket(0, 5, "prajurit_laut_30x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_6") >= 50 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_6_3") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Prajurit Laut 50x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_6_3", 1);
					playServiceManager.instance.reportAchievement("achievement_prajurit_laut_50x");
					StartCoroutine(TambahTiket(0, 10, "prajurit_laut_50x"));
				}
			}
			else if(PlayerPrefs.GetInt("game_6") >= 100 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_6_4") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Prajurit Laut 100x") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_6_4", 1);
					playServiceManager.instance.reportAchievement("achievement_prajurit_laut_100x");
					// Final game_6 tier, granting 20 nyawa after the three lower game_6 flags
					// exist.
					StartCoroutine(TambahTiket(0, 20, "prajurit_laut_100x"));
				}
			}
			
			// Pejuang AHOK
			if(PlayerPrefs.GetInt("game_7") >= 100 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_7_1") == false)
			{
				// The game_7 tiers are separate if statements, not an else-if chain. Every tier
				// whose threshold is met and whose flag is absent is handled in the same Start.
				// game_7 is not among the counters printed at the top.
				if(playServiceManager.instance.checkAchievementState("Pejuang Ahok 100 KTP") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_7_1", 1);
					playServiceManager.instance.reportAchievement("achievement_pejuang_ahok_100_ktp");
					StartCoroutine(TambahTiket(0, 2, "pejuang_ahok_100_ktp"));
				}
			}
			
			// With game_7 at 1500 and no flags stored, both the 100 tier above and this 1000 tier
			// grant in one Start, each starting its own TambahTiket request.
			if(PlayerPrefs.GetInt("game_7") >= 1000 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_7_2") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Pejuang Ahok 1.000 KTP") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_7_2", 1);
					playServiceManager.instance.reportAchievement("achievement_pejuang_ahok_1.000_ktp");
					StartCoroutine(TambahTiket(0, 5, "pejuang_ahok_1.000_ktp"));
				}
			}
			
			// Thresholds grow tenfold per tier, while nyawa rewards go 2, 5, 10, 20 and 50.
			if(PlayerPrefs.GetInt("game_7") >= 10000 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_7_3") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Pejuang Ahok 10.000 KTP") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_7_3", 1);
					playServiceManager.instance.reportAchievement("achievement_pejuang_ahok_10.000_ktp");
					StartCoroutine(TambahTiket(0, 10, "pejuang_ahok_10.000_ktp"));
				}
			}
			
			if(PlayerPrefs.GetInt("game_7") >= 100000 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_7_4") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Pejuang Ahok 100.000 KTP") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_7_4", 1);
					playServiceManager.instance.reportAchievement("achievement_pejuang_ahok_100.000_ktp");
					StartCoroutine(TambahTiket(0, 20, "pejuang_ahok_100.000_ktp"));
				}
			}
			
			// The top threshold of 1000000 fits in the int that PlayerPrefs stores. This tier
			// grants 50 nyawa.
			if(PlayerPrefs.GetInt("game_7") >= 1000000 && PlayerPrefs.HasKey(emailManager.mUserID + "_achieve_game_7_5") == false)
			{
				if(playServiceManager.instance.checkAchievementState("Pejuang Ahok 1.000.000 KTP") == false)
				{
					PlayerPrefs.SetInt(emailManager.mUserID + "_achieve_game_7_5", 1);
					playServiceManager.instance.reportAchievement("achievement_pejuang_ahok_1.000.000_ktp");
					StartCoroutine(TambahTiket(0, 50, "pejuang_ahok_1.000.000_ktp"));
				}
			}
		}
	}
	
	/// <summary>
	/// Sends one reward request to the game server for an achievement just granted in Start. tiket
	/// and nyawa are the amounts, and achievement is the ID without its achievement_ prefix. It
	/// runs as a coroutine so Start does not wait for the network.
	/// </summary>
	IEnumerator TambahTiket(int tiket, int nyawa, string achievement)
	{
		// The script name is appended directly to mGameManager.server, with no separator added
		// here.
		string myUrl = mGameManager.server + "update_tiket_achievement.php";
		
		// secure is the Md5Sum of the email followed by the achievement string, for example the
		// email then tantang_teman_50x. The tiket and nyawa amounts are not part of this hash.
		ObscuredString secure = mHashManager.Md5Sum(emailManager.mEmail + achievement); //get the md5 hash from the email and the achievement
		WWWForm myForm = new WWWForm();
		// Five fields are posted: email, tiket, nyawa, achievement and secure. The two amounts use
		// the integer overload of AddField.
		myForm.AddField("email", emailManager.mEmail);
		myForm.AddField("tiket", tiket);
		myForm.AddField("nyawa", nyawa);
		myForm.AddField("achievement", achievement); 
		myForm.AddField("secure", secure);
		// Passing a WWWForm makes WWW send these fields as a POST, and the request starts when the
		// object is constructed.
		WWW myWWW = new WWW(myUrl, myForm);               // assign url and parameters to www
		
		// Suspends the coroutine until the request completes. Nothing is read from the response
		// afterwards, so the flag written in Start stays in place whatever the server answers.
		yield return myWWW;
	}
}
