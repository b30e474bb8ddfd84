/*
 * Covers the mission scene: the three daily mission boxes, the offer wall with app-install
 * tracking, the partner like and install missions, video missions, scene-switching buttons, and a
 * rewarded video that grants a life. The constructor fills the shared mGameManager with parallel
 * per-app arrays that use the same index. It also queues the info, rate, purchase-text and
 * installed-list replies that missionManager fetches when it starts. Box and Missions build the
 * widget tree that missionManager fills, so tests can read a slot's Check, Count and Misi children
 * directly. Installs are simulated by adding package names to AndroidJavaObject.installedPackages
 * and then advancing the loop.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MissionTests : World
{
	public MissionTests() : base("missionscene")
	{
		emailManager.mEmail = "ani@mail.id";
		emailManager.mUserID = "7";
		mGameManager.instance.partnerPackage = "com.partner";
		// Index i in every one of these arrays describes the same app; since all three are active,
		// the offer wall is expected to list indexes 0, 1 and 2.
		mGameManager.instance.packageApps = new[] { "com.a", "com.b", "com.c" };
		mGameManager.instance.nameApps = new[] { "App A", "App B", "App C" };
		mGameManager.instance.ads = new[] { "other", "adx", "other" };
		mGameManager.instance.cpi = new[] { "0.2", "0.1", "0.3" };
		mGameManager.instance.code = new[] { "ca", "cb", "cc" };
		mGameManager.instance.active = new[] { "1", "1", "1" };
		mGameManager.instance.urlIcon = new[] { server.url + "/a.png", server.url + "/b.png", server.url + "/c.png" };
		mGameManager.instance.checkInstalledApps = 0;
		server.Reply("get_install_info.php", "Install & dapet tiket");
		// Comma-separated reply; missionManager is expected to take the second value, 13000, as
		// kurs.
		server.Reply("get_user_pulsa.php", "1500,13000,30");
		// Purchase-mission texts split on '#': the first becomes the topi mission text and the
		// seventh becomes teksBeliSenjata.
		server.Reply("get_teks_misi_beli.php", "Topi!#Kacamata!#Waktu!#Pacar!#Promo!#Item!#Senjata!");
		server.Reply("get_installed.php", "com.b,");
	}

	/// <summary>
	/// Builds one missionBox with 22 slot objects, each with a Check marker, a Btn containing
	/// Btn/Image, and Info, Misi and Count texts. The slot used depends on the mission type: video
	/// fills slot 0, game slot 5 and topi slot 6 below.
	/// </summary>
	static missionBox Box(int n)
	{
		GameObject go = new GameObject("missionBox" + n, typeof(missionBox));
		go.GetComponent<missionBox>().box = Enumerable.Range(0, 22).Select(i =>
		{
			GameObject b = new GameObject("box" + i);
			Child(b, "Check");
			Path(b, "Btn", typeof(Image), typeof(Button), typeof(RawImage));
			Path(b, "Btn/Image", typeof(Button), typeof(RawImage));
			foreach (string t in new[] { "Info", "Misi", "Count" }) Child(b, t, typeof(Text));
			return b;
		}).ToArray();
		return go.GetComponent<missionBox>();
	}

	/// <summary>
	/// Creates missionManager with three boxes, the partner popup, tab buttons and four tab
	/// sprites; it is called again after a scene reload to get a fresh manager.
	/// </summary>
	static missionManager Missions() => Make<missionManager>(m =>
	{
		m.missionBox = new[] { Box(1).gameObject, Box(2).gameObject, Box(3).gameObject };
		Fill(m);
		Path(m.partnerPopUp, "Box", typeof(RawImage));
		Path(m.partnerPopUp, "Btn", typeof(Image));
		m.btnMisiGame.gameObject.AddComponent<Button>();
		m.btnMisiInstall.gameObject.AddComponent<Button>();
		m.btnTab = Enumerable.Range(0, 4).Select(i => new Sprite()).ToArray();
	});

	[Fact]
	public void SeeTheDailyMissions()
	{
		mGameManager.instance.mission1 = "video";
		mGameManager.instance.mission2 = "game";
		mGameManager.instance.mission3 = "topi";
		mGameManager.instance.missionCount1 = 5;
		mGameManager.instance.missionCount2 = 3;
		mGameManager.instance.missionCount3 = 0;
		// com.a is installed before start-up, so the first pass is expected to report it through
		// check_installed.php.
		AndroidJavaObject.installedPackages.Add("com.a");
		missionManager missions = Missions();
		Loop.Run(0.2f);
		Assert.Equal("Install & dapet tiket", missions.infoInstall.text);
		Assert.Equal(13000, missions.kurs);
		Assert.Equal("Senjata!", missions.teksBeliSenjata);
		missionBox[] boxes = missions.missionBox.Select(b => b.GetComponent<missionBox>()).ToArray();
		Assert.True(boxes[0].box[0].transform.Find("Check").gameObject.activeSelf);
		// Mission 1 is video with count 5: its slot shows the check and (5/5), and
		// set_user_mission is sent for mission 1. Mission 2 with count 3 shows (3/10).
		Assert.Equal("(5/5)", boxes[0].box[0].transform.Find("Count").GetComponent<Text>().text);
		Assert.Equal("1", server.Last("set_user_mission.php").form["mission"]);
		Assert.Equal("(3/10)", boxes[1].box[5].transform.Find("Count").GetComponent<Text>().text);
		Assert.Equal("Topi!", boxes[2].box[6].transform.Find("Misi").GetComponent<Text>().text);
		Assert.Equal("com.a", server.Last("check_installed.php").query["package"]);
		// Only mission 1 has reached its target, so exactly one mission counts as complete.
		Assert.Equal(1, missions.tempComplete);
	}

	[Fact]
	public void OfferWallAndInstallingAnApp()
	{
		server.Reply("check_install_history.php", "");
		server.Reply("update_install_apps.php", "ok");
		server.Reply("get_installed.php", "");
		mGameManager.instance.mission1 = "install";
		mGameManager.instance.missionCount1 = 0;
		missionManager missions = Missions();
		GameObject row = Prefab("offer", typeof(RectTransform), typeof(OfferBox));
		OfferBox prefabBox = row.GetComponent<OfferBox>();
		prefabBox.nama = Ui<Text>(); prefabBox.disable = Ui<Text>(); prefabBox.info = Ui<Text>(); prefabBox.icon = Ui<RawImage>();
		prefabBox.button = new GameObject("button");
		Child(prefabBox.button, "Text", typeof(Text));
		foreach (Component c in new Component[] { prefabBox.nama, prefabBox.disable, prefabBox.info, prefabBox.icon }) c.transform.SetParent(row.transform);
		prefabBox.button.transform.SetParent(row.transform);
		OfferWall wall = Make<OfferWall>(w =>
		{
			w.boxPrefab = row;
			w.boxVideo = Prefab("video", typeof(RectTransform));
			w.content = new GameObject("content", typeof(RectTransform));
		});
		missions.offerWall = wall.gameObject;
		Loop.Run(0.2f);
		missions.OpenOfferWall();
		Loop.Run(0.2f);
		// All three apps are active, so all three indexes are listed, and the offers keep the
		// array order.
		Assert.Equal(new[] { 0, 1, 2 }, wall.listOffer);
		OfferBox[] offers = wall.content.GetComponentsInChildren<OfferBox>();
		Assert.Equal(new[] { "App A", "App B", "App C" }, offers.Select(o => o.nama.text));
		// The second app's button shows 390 tickets, the same amount stored under
		// 7_tiket_install_apps_2 once com.b is installed in the last case.
		Assert.Equal("390", offers[1].button.transform.Find("Text").GetComponent<Text>().text);

		offers[0].Click();
		Assert.True(missions.installBox.activeSelf);
		// Install sends installed=0, opens an install URL built from the app's ad network and
		// package, and keeps the package in PlayerPrefs. The last case reloads the scene before
		// its app installs and still expects the reward.
		missions.Install();
		Loop.Run(0.1f);
		Assert.Equal("0", server.Last("update_install_apps.php").query["installed"]);
		Assert.Contains(Application.openedUrls, u => u.Contains("install_apps.php?ads=other&package=com.a"));
		Assert.Equal("com.a", PlayerPrefs.GetString("missionPackageApps"));

		AndroidJavaObject.installedPackages.Add("com.a");
		// 1.5 s lets the install check run after com.a appears. It completes mission 1, reports
		// the partner install, posts one push notification, sends installed=1 and counts one
		// installed app for user 7.
		Loop.Run(1.5f);
		Assert.Equal("1", server.Last("update_mission.php").form["mission"]);
		Assert.Equal("install", server.Last("update_apps_partner2_new.php").query["action"]);
		Assert.Single(OneSignal.posted);
		Assert.Equal("1", server.Last("update_install_apps.php").query["installed"]);
		Assert.Equal(1, PlayerPrefs.GetInt("7_installed_apps"));

		offers[2].Click();
		missions.Install();
		Loop.Run(0.1f);
		AndroidJavaObject.installedPackages.Add("com.c");
		Loop.Run(1.5f);
		GameServer.Request partner = server.Last("update_apps_partner2_new.php");
		// The space in the app name is sent as an underscore.
		Assert.Equal("App_C install", partner.query["apps"] + " " + partner.query["action"]);

		offers[1].Click();
		missions.Install();
		Loop.Run(0.1f);
		UnityEngine.SceneManagement.SceneManager.LoadScene("missionscene");
		Loop.Frame();
		Missions();
		Loop.Run(0.2f);
		AndroidJavaObject.installedPackages.Add("com.b");
		Loop.Run(1.5f);
		Assert.Equal(390, PlayerPrefs.GetInt("7_tiket_install_apps_2"));
	}

	[Fact]
	public void PartnerMissions()
	{
		server.Reply("update_partner_flow.php", "ok");
		mGameManager.instance.mission1 = "partnerLike";
		mGameManager.instance.partnerFacebook = "https://fb.example/partner";
		mGameManager.instance.partnerOpen = "partner://open";
		missionManager missions = Missions();
		Loop.Run(0.2f);
		// LikePartner opens the partner page, and the mission update is sent when the app pauses,
		// which the test triggers with OnApplicationPause(true).
		missions.LikePartner();
		Assert.Contains("https://fb.example/partner", Application.openedUrls);
		missions.SendMessage("OnApplicationPause", true);
		Loop.Frame();
		Assert.Equal("1", server.Last("update_mission.php").form["mission"]);
		Assert.Equal("4", server.Last("update_partner_flow.php").query["flow"]);
		// The claim date is stored as today's short date string in the current culture.
		Assert.Equal(System.DateTime.Now.ToString("d"), PlayerPrefs.GetString("dateLikePartnerMission"));

		AndroidJavaObject.installedPackages.Add("com.partner");
		// With the partner package installed, the popup button is expected to use the open sprite,
		// and InstallPartner opens the partner deep link.
		missions.OpenInstallPartner(missions.missionBox[0].GetComponent<missionBox>());
		Assert.Same(missions.open, missions.partnerPopUp.transform.Find("Btn").GetComponent<Image>().sprite);
		missions.InstallPartner();
		Assert.Contains("partner://open", Application.openedUrls);
	}

	[Fact]
	public void MissionVideoAndOtherButtons()
	{
		Advertisement.ready = true;
		// Reply format is text, then '#', then a number; the text goes to info. The later reply
		// with 21 hides the button.
		server.Reply("misi_video.php", "Nonton 3x lagi#4");
		Make<mUnityAdsManager>(null, "mUnityObj");
		VideoBox video = Make<VideoBox>(v => Fill(v));
		Loop.Run(0.1f);
		Assert.Equal("Nonton 3x lagi", video.info.text);
		Assert.True(video.button.activeSelf);
		video.Nonton();
		Loop.Run(0.1f);
		Assert.Equal("1", server.Last("misi_video.php").form["param"]);
		Assert.Equal(1, PlayerPrefs.GetInt("nonton_video"));
		server.Reply("misi_video.php", "Besok lagi#21");
		video.GetData(0);
		Loop.Run(0.1f);
		Assert.False(video.button.activeSelf);
		server.Reply("misi_video.php", "Server error");
		video.GetData(1);
		Loop.Run(0.1f);
		// A malformed reply must still leave the native preloader hidden.
		Assert.False(AndroidNativeUtility.preloaderShown);

		missionManager missions = Missions();
		Loop.Run(0.2f);
		// Each shortcut loads its own scene; Beli also records the item name in
		// mGameManager.instance.beli.
		missions.Beli("topi");
		Loop.Frame();
		Assert.Equal("beliscene", Scene);
		Assert.Equal("topi", mGameManager.instance.beli);
		mGameManager.instance.eventTepokan = false;
		missions.Tepok();
		Loop.Frame();
		Assert.Equal("tepokanscene", Scene);
		missions.Code();
		Loop.Frame();
		Assert.Equal("codescene", Scene);
		// A box's Nonton sets fromMission before loading homescene.
		Box(1).Nonton();
		Loop.Frame();
		Assert.True(mGameManager.instance.fromMission);
		Assert.Equal("homescene", Scene);
	}

	[Fact]
	public void VungleVideoForALife()
	{
		// PlayVideo with Vungle available plays once, counts nonton_video and completes the video
		// mission. A 100 percent watched callback then sends update_nyawa with temp 1 and a
		// click.php request.
		Make<mVservManager>();
		freeLive live = Make<freeLive>(f => { Fill(f); f.enabled = false; });
		Make<windowController>(w => w.Mask = new GameObject("mask"));
		Make<dataManager>(d => { d.enabled = false; d.loadingWindow = new GameObject("l"); });
		Make<mAppsFlyerManager>();
		mGameManager.instance.mission1 = "video";
		Loop.Frame();
		Vungle.available = true;
		live.PlayVideo();
		Loop.Run(0.1f);
		Assert.Equal(1, Vungle.played);
		Assert.Equal(1, PlayerPrefs.GetInt("nonton_video"));
		Assert.Equal("1", server.Last("update_mission.php").form["mission"]);
		mVservManager.instance.getVungleVideoWatchedPercent("100");
		Loop.Frame();
		Assert.Equal("1", server.Last("update_nyawa.php").form["temp"]);
		Assert.NotNull(server.Last("click.php"));
	}
}
