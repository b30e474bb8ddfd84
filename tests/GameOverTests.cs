/*
 * Runs the game-over scene end to end. The constructor resets the static player and run state that
 * the window reads: email, user id, level, magic-item flags, score 12 and time 30. It also
 * registers canned server replies. Each test builds the window through Window, advances Loop by
 * simulated seconds, and checks the form fields posted to the fake server and which panels are
 * active. A test changes a reply by calling server.Reply again before the window is made. Later
 * tests cover the house-ad rotation, the video life offer, the duel hand-off, level-up rewards,
 * the scene buttons and the leaderboard.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : World
{
	/// <summary>
	/// The emailManager and mGameManager fields are static and outlive a single test, so every
	/// field the window depends on is set again here.
	/// </summary>
	public GameOverTests() : base("gameover")
	{
		Make<mAdMobManager>();
		Make<Back>();
		Make<TutorialController1>(t => t.panel = Ui<Image>("panel"));
		// The house-ad manager starts disabled so its flow stays out of every test except
		// EveryThirdGameOverShowsTheHouseAd, which enables it again.
		Make<HikeManager>(h => h.enabled = false);
		PlayerPrefs.SetInt("tutorial_flow", 40);
		emailManager.mEmail = "ani@mail.id";
		emailManager.mUserID = "7";
		emailManager.mLvl = 2;
		emailManager.isDuel = emailManager.isRevange = false;
		emailManager.instance.baseExp.AddRange(new[] { 0, 100, 300, 600 });
		mGameManager.waktuSakti = mGameManager.topiSakti = mGameManager.kacamataSakti = mGameManager.bajuSakti = false;
		mGameManager.replayBonus = false;
		mGameManager.gameNumber = 1;
		mGameManager.finalScore = 12;
		mGameManager.timerCount = 30;
		server.Reply("get_user_data.php", "{\"user_ticket\":\"100\",\"user_tepokan_ticket\":\"5\",\"user_exp\":\"150\",\"user_bestscore_game1\":\"10\",\"user_live\":\"3\"}");
		server.Reply("update_user_data1_3.php", "success");
		server.Reply("update_user_data2_3.php", "success");
	}

	/// <summary>
	/// Fill runs first, then the logo's SpriteRenderer and the duel button's Image, Button and
	/// Effect child are added. The optional setup callback runs last, so a test can add children to
	/// fields that are already filled before the window starts.
	/// </summary>
	static gameoverWindow Window(System.Action<gameoverWindow> setup = null) => Make<gameoverWindow>(g =>
	{
		Fill(g);
		g.logo.AddComponent<SpriteRenderer>();
		foreach (GameObject button in new[] { g.duelBtn })
		{
			button.AddComponent<Image>();
			button.AddComponent<Button>();
			Child(button, "Effect");
		}
		setup?.Invoke(g);
	}, "window", typeof(SpriteRenderer));

	[Theory]
	[InlineData(2, 150, "1")]
	[InlineData(4, 150, "5")]
	[InlineData(3, 700, "5")]
	public void SubmitTheScoreAndShowTheResult(int level, int exp, string shown)
	{
		// Only user_exp varies per case. The level comes from mLvl, and shown is the level label
		// expected once the window has finished animating.
		server.Reply("get_user_data.php", "{\"user_ticket\":\"100\",\"user_tepokan_ticket\":\"5\",\"user_exp\":\"" + exp + "\",\"user_bestscore_game1\":\"10\",\"user_live\":\"3\"}");
		emailManager.mLvl = level;
		gameoverWindow window = Window();
		Loop.Run(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("game_1"));
		Assert.True(mGameManager.replayBonus == false);
		GameServer.Request sent = server.Last("update_user_data1_3.php");
		// From a reply of 3 lives and 100 coins, the posted update carries 2 lives and 103 coins.
		Assert.Equal("2", sent.form["nyawa"]);
		Assert.Equal("103", sent.form["coin"]);
		Assert.Equal("30", sent.form["tiket"]);
		Assert.Equal("30", sent.form["exp"]);
		Assert.Equal("12", sent.form["score"]);
		// secure is the MD5 of the email, the posted now value and the update key joined in that
		// order. The test rebuilds it from the form's own now field, so it does not depend on the
		// clock.
		Assert.Equal(mHashManager.Md5Sum("ani@mail.id" + sent.form["now"] + "YOUR_UPDATE_KEY"), sent.form["secure"]);
		Assert.True(window.canvas.activeSelf);
		// After 5 more seconds both score texts read 12, which is above the stored best of 10 from
		// the reply.
		Loop.Run(5f);
		Assert.Equal("12", window.scoreText.text);
		Assert.Equal("12", window.hScoreText.text);
		Assert.False(window.nyawaNol.activeSelf);
		Assert.Equal(shown, window.lvlText.text);
		Assert.Empty(Loop.errors);
	}

	[Fact]
	public void NoLivesShowsTheEmptyVariant()
	{
		// With user_live 0 the empty-lives panel shows, lives are posted as 0 and coins stay at
		// 100 instead of 103.
		server.Reply("get_user_data.php", "{\"user_ticket\":\"100\",\"user_tepokan_ticket\":\"5\",\"user_exp\":\"150\",\"user_bestscore_game1\":\"10\",\"user_live\":\"0\"}");
		gameoverWindow window = Window();
		Loop.Run(0.1f);
		Assert.True(window.nyawaNol.activeSelf);
		GameServer.Request sent = server.Last("update_user_data1_3.php");
		Assert.Equal("0", sent.form["nyawa"]);
		Assert.Equal("100", sent.form["coin"]);
	}

	[Fact]
	public void AFailedPlayerLoadStillShowsTheWindow()
	{
		// A null reply makes the player-data load fail. The window must still hide its loading
		// panel and show the canvas.
		server.Reply("get_user_data.php", (string)null);
		gameoverWindow window = Window();
		Loop.Run(0.1f);
		Assert.False(window.loadingWindow.activeSelf);
		Assert.True(window.canvas.activeSelf);
	}

	[Fact]
	public void MagicItemsChangeTheResult()
	{
		// With all four items on, the update goes to update_user_data2_3.php instead of
		// update_user_data1_3.php, lives stay at 3, and replayBonus is switched on. After 6
		// seconds, separate coin and ticket updates are expected.
		mGameManager.waktuSakti = mGameManager.kacamataSakti = mGameManager.bajuSakti = mGameManager.topiSakti = true;
		gameoverWindow window = Window(g => { Child(g.infoKacamataSakti, "info1"); Child(g.infoKacamataSakti, "beliBtn"); Child(g.infoKacamataSakti, "info2"); });
		Loop.Run(0.1f);
		Assert.True(mGameManager.replayBonus);
		Assert.Null(server.Last("update_user_data1_3.php"));
		GameServer.Request sent = server.Last("update_user_data2_3.php");
		Assert.Equal("3", sent.form["nyawa"]);
		Assert.True(window.infiniteObj.activeSelf);
		Assert.True(window.bajusakti.activeSelf);
		Loop.Run(6f);
		Assert.Equal("3", server.Last("update_coin.php").form["coin"]);
		Assert.Equal("25", server.Last("update_tiket_tepok.php").form["tiket"]);
	}

	[Fact]
	public void EveryThirdGameOverShowsTheHouseAd()
	{
		// Both ads are in the gameover slot, but only the first has an icon, link and description.
		// The asserts expect that first ad to be shown and reported.
		server.Reply("get_hike_ads.php", "{\"ads\":[{\"slot\":\"gameover\",\"name\":\"Toko A\",\"icon\":\"" + server.url + "/icon.png\",\"url\":\"http://toko.example\",\"description\":\"Promo\"},{\"slot\":\"gameover\",\"name\":\"Toko B\"}]}");
		server.Reply("icon.png", new Texture2D(2, 2).EncodeToPNG());
		HikeManager.instance.enabled = true;
		mWebView browser = Browser();
		GameOverAdsManager ads = null;
		// The scene is reloaded three times, and the scene-bound objects are rebuilt on each pass.
		// The panel must stay hidden on passes 0 and 1 and appear on pass 2, so the game-over
		// count has to survive scene loads.
		for (int i = 0; i < 3; i++)
		{
			SceneManager.LoadScene("gameover");
			Loop.Frame();
			Make<Back>();
			Make<TutorialController1>(t => t.panel = Ui<Image>("panel"));
			gameoverWindow window = Window();
			ads = Make<GameOverAdsManager>(a => { Fill(a); a.adsPanel = window.hikePanel; });
			Loop.Run(0.1f);
			Assert.Equal(i == 2, window.hikePanel.activeSelf);
		}
		Assert.Equal("hikegameover", Back.instance.popupname);
		Assert.Equal("Promo", ads.DescriptionText.text);
		Assert.NotNull(ads.image.texture);
		Assert.Equal("Toko A", server.Last("update_hike_ads.php").query["ads"]);
		// A click posts the click action, opens the ad's link in the web view and hides the panel.
		// Three seconds later the window underneath has still finished counting up to 12.
		ads.clickAds();
		Loop.Frame();
		Assert.Equal("click", server.Last("update_hike_ads.php").query["action"]);
		Assert.Equal("http://toko.example", browser.GetComponent<UniWebView>().url);
		Assert.False(ads.adsPanel.activeSelf);
		Loop.Run(3f);
		Assert.Equal("12", gameoverWindow.instance.scoreText.text);
	}

	[Fact]
	public void VideoOfferGivesALife()
	{
		// The ads stub reports ready, and the video limit and the user's watch count come from the
		// two replies. The first offer panel is expected to show 3.
		Advertisement.ready = true;
		server.Reply("get_vid_limit.php", "5");
		server.Reply("get_user_vid.php", "1");
		Make<mUnityAdsManager>(null, "mUnityObj");
		Make<mAppsFlyerManager>();
		gameoverWindow window = Window(g =>
		{
			videoGameOver video = g.gameObject.AddComponent<videoGameOver>();
			Fill(video);
			video.popup.AddComponent<Image>();
			g.rewardPanel.AddComponent<Image>();
		});
		Loop.Run(0.2f);
		Assert.True(window.videoPanel1.activeSelf);
		Assert.Equal("3", window.vid1Text.text);
		// Playing the video is expected to show the reward panel, post a life update for the
		// player's email and count one shown ad.
		videoGameOver.instance.PlayVideo();
		Loop.Run(0.1f);
		Assert.True(window.rewardPanel.activeSelf);
		Assert.Equal("ani@mail.id", server.Last("update_nyawa.php").form["email"]);
		Assert.Equal(1, Advertisement.shown);
	}

	[Fact]
	public void DuelResultThenTheNormalFlow()
	{
		// In a duel the result panel comes first, and the regular update is held back. The first
		// close runs with no reply registered for update_pvp_duel.php, and the panel stays up with
		// loading hidden. Once a success reply exists, the second close posts pvp_id and score,
		// clears isDuel and lets the regular update go out.
		emailManager.isDuel = true;
		emailManager.pvpId = "55";
		gameoverWindow window = Window();
		Loop.Run(0.1f);
		Assert.True(window.selesaiDuel.activeSelf);
		Assert.Equal("selesaiduel", Back.instance.popupname);
		Assert.Null(server.Last("update_user_data1_3.php"));
		window.CloseSelesaiDuel();
		Loop.Run(0.1f);
		Assert.True(window.selesaiDuel.activeSelf && !window.loadingWindow.activeSelf);
		server.Reply("update_pvp_duel.php", "success");
		window.CloseSelesaiDuel();
		Loop.Run(0.1f);
		GameServer.Request sent = server.Last("update_pvp_duel.php");
		Assert.Equal("55", sent.form["pvp_id"]);
		Assert.Equal("12", sent.form["score"]);
		Assert.False(emailManager.isDuel);
		Assert.NotNull(server.Last("update_user_data1_3.php"));
	}

	[Fact]
	public void LevelUpReward()
	{
		// Rewards are given for levels 2 to 5, each with 10 tickets and 2 lives and zero for the
		// rest. With user_level 1 the component requests lvl 2, labels textLevel[1] as LEVEL 3 and
		// shows the ticket marker in the current slot.
		server.Reply("get_lvlup_reward.php", "[" + string.Join(",", new[] { 2, 3, 4, 5 }.Select(l => "{\"lvl\":\"" + l + "\",\"tiket_tepok\":\"10\",\"koin\":\"0\",\"nyawa\":\"2\",\"pacar_sakti\":\"0\",\"topi_sakti\":\"0\",\"kacamata_sakti\":\"0\",\"baju_sakti\":\"0\",\"tepok_sakti\":\"0\",\"tepok_kilat\":\"0\"}")) + "]");
		server.Reply("claim_lvlup.php", "success");
		PlayerPrefs.SetInt("user_level", 1);
		// Each of the six reward slots gets one child per reward kind plus a Text, and every slot
		// array gets a fresh set.
		GameObject[] Rewards() => Enumerable.Range(0, 6).Select(i =>
		{
			GameObject slot = new GameObject("slot" + i);
			foreach (string n in new[] { "Tiket", "Koin", "Nyawa", "Pacar", "Topi", "Kacamata", "Baju", "TepokSakti", "TepokKilat" }) Child(slot, n);
			Child(slot, "Text", typeof(Text));
			return slot;
		}).ToArray();
		BonusLevel bonus = Make<BonusLevel>(b =>
		{
			b.textLevel = Enumerable.Range(0, 4).Select(i => Ui<Text>()).ToArray();
			b.currentReward = Rewards(); b.nextReward1 = Rewards(); b.nextReward2 = Rewards(); b.nextReward3 = Rewards();
			Fill(b);
			b.btnClaim.AddComponent<Button>();
		});
		Loop.Frame();
		Assert.Equal("2", server.Last("get_lvlup_reward.php").query["lvl"]);
		Assert.Equal("LEVEL 3", bonus.textLevel[1].text);
		Assert.True(bonus.currentReward[0].transform.Find("Tiket").gameObject.activeSelf);
		Assert.True(bonus.btnClaim.GetComponent<Button>().interactable);
		bonus.Claim();
		Loop.Frame();
		// The claim hash is MD5 of user id 7, then the fixed salt, then the claimed level 2. After
		// a successful claim, user_level is saved as 2.
		Assert.Equal(mHashManager.Md5Sum("7YOUR_SALT_HERE2"), server.Last("claim_lvlup.php").form["secure"]);
		Assert.Equal(2, PlayerPrefs.GetInt("user_level"));
		Assert.True(bonus.selamat.activeSelf);
		// Deactivating and reactivating the component runs its enable path again. The claim button
		// must then be visible and interactable for the next level.
		bonus.gameObject.SetActive(false);
		bonus.gameObject.SetActive(true);
		Loop.Frame();
		Assert.True(bonus.btnClaim.activeSelf && bonus.btnClaim.GetComponent<Button>().interactable);
	}

	[Fact]
	public void GameOverButtonsAndLeaderboard()
	{
		// With lvlnum 4, play-again loads game4. Challenging a friend loads tantangscene, and
		// closing the panel with mRate 0 loads ratescene.
		mGameManager.lvlnum = 4;
		gameoverbtn buttons = Make<gameoverbtn>();
		buttons.clickPlayAgain();
		Loop.Frame();
		Assert.Equal("game4", Scene);
		buttons.tantangTeman();
		Loop.Frame();
		Assert.Equal("tantangscene", Scene);
		emailManager.mRate = 0;
		Fill(Make<closeWindow>()).closePanel();
		Loop.Frame();
		Assert.Equal("ratescene", Scene);

		// Rows are newline-separated name#score pairs, so index 1 receives the second row. The
		// game query is 1, matching gameNumber from the constructor, and the logo takes allSpr[0].
		server.Reply("get_leaderboard.php", "Ani#50\nBudi#40\n");
		leaderBoardData board = Make<leaderBoardData>(l =>
		{
			l.nameText = Enumerable.Range(0, 10).Select(i => Ui<Text>()).ToArray();
			l.scoreText = Enumerable.Range(0, 10).Select(i => Ui<Text>()).ToArray();
			Fill(l);
			l.logo.AddComponent<SpriteRenderer>();
		});
		Loop.Run(0.1f);
		Assert.Equal("1", server.Last("get_leaderboard.php").query["game"]);
		Assert.Equal("Budi", board.nameText[1].text);
		Assert.Equal("40", board.scoreText[1].text);
		Assert.Same(board.allSpr[0], board.logo.GetComponent<SpriteRenderer>().sprite);
	}
}
