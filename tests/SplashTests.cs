/*
 * Checks the startup path: the splash delay before checkVersion shows, the redirect on a rooted
 * device, the branches of the version check, the banner template downloads and the first analytics
 * hits. Splash builds a hidden checkVersion object and a splash component pointing at it. The
 * version tests stub get_game_version3.php, then read Scene, Application.quitCount and the files
 * under persistentDataPath to see where each reply leads.
 */
using System.IO;
using AndroidNative;
using UnityEngine;
using Xunit;

public class SplashTests : World
{
	public SplashTests() : base("splashscene") { }

	static GameObject Splash()
	{
		GameObject checkVersion = Hidden("checkVersion");
		Make<splash>(s => s.checkVersion = checkVersion);
		return checkVersion;
	}

	[Fact]
	public void StartTheApp()
	{
		GameObject checkVersion = Splash();
		// checkVersion is expected to be hidden at 4.9 s and shown by 5.1 s, which puts the splash
		// delay between those two times.
		Loop.Run(4.9f);
		Assert.False(checkVersion.activeSelf);
		Loop.Run(0.2f);
		Assert.True(checkVersion.activeSelf);
		Assert.Equal("splashscene", Scene);
	}

	[Fact]
	public void StartTheAppOnARootedDevice()
	{
		// With that package listed as installed, the same 5.1 s is expected to end in
		// jailbreakscene with checkVersion still hidden.
		AndroidJavaObject.installedPackages.Add("eu.chainfire.supersu");
		GameObject checkVersion = Splash();
		Loop.Run(5.1f);
		Assert.False(checkVersion.activeSelf);
		Assert.Equal("jailbreakscene", Scene);
	}

	[Theory]
	[InlineData("maintenance", "maintenancescene")]
	[InlineData("5.0.3", "updatescene")]
	public void VersionCheckSendsElsewhere(string reply, string scene)
	{
		server.Reply("get_game_version3.php", reply);
		Make<updateManager>();
		Loop.Run(0.1f);
		Assert.Equal(scene, Scene);
		// On both branches mGameManager.gameVersion is expected to read 5.0.4, a different value
		// from the 5.0.3 reply.
		Assert.Equal("5.0.4", mGameManager.gameVersion);
	}

	[Fact]
	public void VersionCheckQuitsOnAnEmptyReplyAndStaysOnAFailedRequest()
	{
		server.Reply("get_game_version3.php", "");
		Make<updateManager>();
		Loop.Run(0.1f);
		Assert.Equal(1, Application.quitCount);
		// With a null reply, quitCount is expected to stay at the 1 left by the empty reply, and
		// the scene to stay splashscene.
		server.Reply("get_game_version3.php", (string)null);
		Make<updateManager>();
		Loop.Run(0.1f);
		Assert.Equal(1, Application.quitCount);
		Assert.Equal("splashscene", Scene);
	}

	[Fact]
	public void VersionCheckSavesTheBannerAndOpensLogin()
	{
		server.Reply("get_game_version3.php", "5.0.4");
		server.Reply("bannertemplate.png", new Texture2D(3, 2).EncodeToPNG());
		// With write permission already granted, a matching version is expected to save the banner
		// as myTopBanner.png and open loginscene. A later goDownload should make no second banner
		// request.
		PermissionsManager.granted.Add(AN_ManifestPermission.WRITE_EXTERNAL_STORAGE);
		Make<updateManager>();
		Loop.Run(0.1f);
		Assert.Equal("loginscene", Scene);
		var saved = new Texture2D(1, 1);
		Assert.True(saved.LoadImage(File.ReadAllBytes(System.IO.Path.Combine(Application.persistentDataPath, "myTopBanner.png"))));
		Assert.Equal(3, saved.width);
		Assert.Single(server.Requests("bannertemplate.png"));
		mGameManager.instance.goDownload();
		Assert.Single(server.Requests("bannertemplate.png"));
	}

	[Fact]
	public void VersionCheckAsksForTheStoragePermission()
	{
		server.Reply("get_game_version3.php", "5.0.4");
		server.Reply("bannertemplate.png", new Texture2D(1, 1).EncodeToPNG());
		Make<updateManager>();
		Loop.Run(0.1f);
		Assert.Equal("splashscene", Scene);
		// Without the permission, the check waits on splashscene. Answering the shown dialog asks
		// for WRITE_EXTERNAL_STORAGE, and granting it goes on to loginscene.
		AndroidMessage.shown.Answer();
		Assert.Equal(new[] { AN_ManifestPermission.WRITE_EXTERNAL_STORAGE }, PermissionsManager.asked);
		PermissionsManager.Answer(true);
		Loop.Run(0.1f);
		Assert.Equal("loginscene", Scene);
	}

	[Fact]
	public void BannerTemplates()
	{
		Make<downloadBanner>();
		Loop.Run(0.1f);
		// With no banner replies stubbed, no banner file is expected to be written.
		Assert.False(File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "myTopBanner.png")));
		Assert.False(File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "myTopBannerKode.png")));
		server.Reply("bannertemplate.png", new Texture2D(4, 1).EncodeToPNG());
		server.Reply("bannertemplatekode.png", new Texture2D(5, 1).EncodeToPNG());
		Make<downloadBanner>();
		Loop.Run(0.1f);
		var t = new Texture2D(1, 1);
		t.LoadImage(File.ReadAllBytes(System.IO.Path.Combine(Application.persistentDataPath, "myTopBanner.png")));
		Assert.Equal(4, t.width);
		t.LoadImage(File.ReadAllBytes(System.IO.Path.Combine(Application.persistentDataPath, "myTopBannerKode.png")));
		Assert.Equal(5, t.width);
		// Across three downloadBanner runs, only two requests for bannertemplatekode.png are
		// expected.
		Make<downloadBanner>();
		Loop.Run(0.1f);
		Assert.Equal(2, server.Requests("bannertemplatekode.png").Count);
	}

	[Fact]
	public void AnalyticsPing()
	{
		var tracker = Make<mGoogleAnalyticTracker>(t => t.googleAnalytic = Make<GoogleAnalyticsV4>());
		Loop.Frame();
		// One frame is expected to send the session-start and splash-screen hits, in that order,
		// and to dispatch them.
		Assert.Equal(new[] { "session start", "screen splash screen" }, tracker.googleAnalytic.hits);
		Assert.True(tracker.googleAnalytic.dispatched);
	}
}
