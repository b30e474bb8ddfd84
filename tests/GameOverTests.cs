using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : World
{
	public GameOverTests() : base("gameover")
	{
		Make<mAdMobManager>();
		Make<Back>();
		Make<TutorialController1>(t => t.panel = Ui<Image>("panel"));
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
	[InlineData(2, "1")]
	[InlineData(4, "5")]
	public void SubmitTheScoreAndShowTheResult(int level, string shown)
	{
		emailManager.mLvl = level;
		gameoverWindow window = Window();
		Loop.Run(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("game_1"));
		Assert.True(mGameManager.replayBonus == false);
		GameServer.Request sent = server.Last("update_user_data1_3.php");
		Assert.Equal("2", sent.form["nyawa"]);
		Assert.Equal("103", sent.form["coin"]);
		Assert.Equal("30", sent.form["tiket"]);
		Assert.Equal("30", sent.form["exp"]);
		Assert.Equal("12", sent.form["score"]);
		Assert.Equal(mHashManager.Md5Sum("ani@mail.id" + sent.form["now"] + "YOUR_UPDATE_KEY"), sent.form["secure"]);
		Assert.True(window.canvas.activeSelf);
		Loop.Run(5f);
		Assert.Equal("12", window.scoreText.text);
		Assert.Equal("12", window.hScoreText.text);
		Assert.False(window.nyawaNol.activeSelf);
		Assert.Equal(shown, window.lvlText.text);
		Assert.Empty(Loop.errors);
	}
}
