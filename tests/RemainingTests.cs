/*
 * Covers arcade mode entry and game over, the in-app web view wrapper, and the project's demo and
 * test scripts. Most of these checks confirm that the scripts run and send or show what they are
 * expected to.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RemainingTests : World
{
	public RemainingTests() : base("arcadescene") { }

	[Fact]
	public void ArcadeMode()
	{
		// Lives and tickets start at zero, so the counts checked below come only from this flow.
		arcadeEmailManager.arcadeNyawa = 0;
		arcadeEmailManager.arcadeTiket = 0;
		arcadeGoBtn go = Make<arcadeGoBtn>(g => Fill(g));
		go.onGoClick();
		Assert.Equal("emailnya diisi dulu yah", go.notifText.text);
		go.emailField.text = "ani@mail.id";
		go.onEmailChange();
		go.codeField.text = "GRATIS";
		go.onCodeChange();
		// The first code is rejected. The accepted one grants 10 lives, replaces the global email
		// with the arcade guest account, and keeps the typed email in arcadeEmail.
		go.onGoClick();
		Assert.Equal("codenya cuma10000", go.notifText.text);
		go.codeField.text = "CUMA10000";
		go.onCodeChange();
		go.onGoClick();
		Assert.Equal(10, arcadeEmailManager.arcadeNyawa);
		Assert.Equal("arcade.guest@mail.example", (string)emailManager.mEmail);
		Assert.Equal("ani@mail.id", arcadeEmailManager.arcadeEmail);

		// One game spends a life, 10 to 9, and score 12 is expected to yield 25 tickets, both
		// shown and stored.
		mGameManager.gameNumber = 1;
		arcadeEmailManager.arcadeScore = 12;
		arcadeGameOver over = Make<arcadeGameOver>(a => Fill(a));
		Loop.Frame();
		Assert.Equal("9", over.nyawaText.text);
		Assert.Equal("25", over.tiketText.text);
		Assert.Equal(25, arcadeEmailManager.arcadeTiket);
		Assert.True(over.mainLagi.activeSelf);
	}

	[Fact]
	public void InAppBrowser()
	{
		mWebView browser = Browser();
		Loop.Frame();
		// A market link is expected to be rewritten to the Play Store https URL.
		browser.openUrl("market://details?id=com.a");
		UniWebView view = browser.GetComponent<UniWebView>();
		Assert.Equal("https://play.google.com/store/apps/details?id=com.a", view.url);
		Assert.True(view.shown && browser.toolbar.activeSelf);
		// Back is refused and the close button stays hidden until 11.1 s have passed. After that,
		// Back hides the toolbar, and the web view component is gone a frame later.
		Assert.False(view.Back());
		Assert.False(browser.closeBtn.gameObject.activeSelf);
		Loop.Run(11.1f);
		Assert.True(browser.closeBtn.gameObject.activeSelf);
		Assert.True(view.Back());
		Assert.False(browser.toolbar.activeSelf);
		Loop.Frame();
		Assert.Null(browser.GetComponent<UniWebView>());
	}

	[Fact]
	public void TheTestScriptsAsTheyStand()
	{
		server.Reply("update_partner.php", "ok");
		server.Reply("update_tiket_achievement.php", "ok");
		server.Reply("click.php", "ok");
		Make<tes>();
		Make<tesSecure>();
		Make<tesTime>();
		GameObject row = Prefab("row");
		tesAddlist list = Make<tesAddlist>(t => { t.SingleHadiahList = row; t.panelParent = new GameObject("panel"); });
		Make<tesHash>(t => Fill(t));
		Loop.Run(0.1f);
		Assert.Equal("111", server.Last("update_partner.php").form["device"]);
		Assert.NotNull(server.Last("update_tiket_achievement.php"));
		Assert.NotNull(server.Last("click.php"));
		Assert.Equal(5, list.panelParent.transform.childCount);

		GuiManager gui = Make<GuiManager>(g => Fill(g));
		GUI.typed = "halo";
		gui.SendMessage("OnGUI");
		Assert.Equal("halo", gui.stringToEdit);

		UniWebDemo demo = Make<UniWebDemo>();
		UniWebViewCube cube = Make<UniWebViewCube>(c => c.webViewDemo = demo);
		Loop.Run(1f);
		// A hit on Wall is ignored; two hits on Target give two alerts, and the first one ends
		// with first.
		cube.SendMessage("OnCollisionEnter", new Collision(new GameObject("Wall")));
		cube.SendMessage("OnCollisionEnter", new Collision(new GameObject("Target")));
		cube.SendMessage("OnCollisionEnter", new Collision(new GameObject("Target")));
		Assert.Equal(2, demo.alerts.Count);
		Assert.EndsWith(" first", demo.alerts[0]);

		// With the Facebook app installed, tesShare2 is expected to start exactly one activity in
		// that package.
		AndroidJavaObject.installedPackages.Add("com.facebook.katana");
		Make<tesShare2>(t => Fill(t));
		Loop.Frame();
		Assert.Equal("com.facebook.katana", AndroidJavaObject.startedActivities.Single()["package"]);
		GUITexture share = Make<tesShare>(null, "share", typeof(GUITexture)).GetComponent<GUITexture>();
		share.pixelInset = new Rect(0, 0, 100, 100);
		// The touch is inside pixelInset: the texture is disabled while pressed and enabled again
		// after release.
		Input.fingers.Add(new Touch { position = new Vector2(5, 5), phase = TouchPhase.Began });
		Loop.Frame();
		Assert.False(share.enabled);
		Input.fingers[0] = new Touch { position = new Vector2(5, 5), phase = TouchPhase.Ended };
		Loop.Frame();
		Input.fingers.Clear();
		Loop.Frame();
		Assert.True(share.enabled);
		// There are no assertions here; the test passes as long as these calls do not throw.
		new WalletElement("wallet").getTotalVirtualCurrency();
		new RewardVideo("wallet").setDelegate();
	}
}
