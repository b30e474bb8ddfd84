/*
 * Drives the home-screen scripts through World's frame loop and scripted server replies, one
 * scenario per test. Each test builds only the components it needs with Make, wiring GameObjects
 * into their fields in the setup lambda. It queues replies keyed by endpoint name, advances time
 * with Loop.Frame or Loop.Run, then checks scene changes, PlayerPrefs, static manager fields and
 * the requests that server recorded. Shared singletons such as mGameManager.instance and the
 * emailManager statics carry data between scripts within a test, so each test sets the statics it
 * relies on before it creates the component that reads them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AndroidNative;
using Facebook.Unity;
using UnityEngine.Advertisements;
using Xunit;

public class HomeTests : World
{
	/// <summary>
	/// One encoded 2x2 PNG, built once and served as the body of every image reply in these tests,
	/// so texture downloads get real image bytes.
	/// </summary>
	static readonly byte[] png = new Texture2D(2, 2).EncodeToPNG();

	public HomeTests() : base("homescene") { }

	[Fact]
	public void LoadTheHomeDataAndOpenHome()
	{
		// Loop.Reset starts from eventscene, so the Scene check below passes only if the loading
		// flow itself moves on to homescene.
		Loop.Reset("eventscene");
		Make<mGameManager>();
		Make<emailManager>();
		emailManager.mEmail = "ani@mail.id";
		// Stale entries in baseExp and promoSaktiName show that loading replaces these lists
		// rather than appending to them: level data with exp 100 and 300 leaves {0, 100, 300}, and
		// the 99 is gone.
		emailManager.instance.baseExp.Add(99);
		mGameManager.instance.promoSaktiName.Add("old");
		server.Reply("check_rate.php", "1");
		server.Reply("get_delay_bonus.php", "30");
		server.Reply("get_level_data.php", "[{\"exp\":\"100\",\"cap\":\"0\"},{\"exp\":\"300\",\"cap\":\"1\"}]");
		server.Reply("get_toko_promo.php", "[{\"image_url\":\"" + server.url + "/promo.png\",\"button_image_url\":\"" + server.url + "/buy.png\",\"promo_name\":\"promo_1\",\"price\":\"15000\"}]");
		server.Reply("promo.png", png);
		server.Reply("get_status_tepokan_2.php", "1");
		// Comma-separated mission reply; mission2 is asserted below as video, which is the third
		// field.
		server.Reply("get_mission9.php", "x,game,video,rating,1,2,0,No,1#0,0#0,0");
		server.Reply("get_offerwall.php", "[{\"apps_package\":\"com.a\",\"ads\":\"other\",\"apps_name\":\"A\",\"cpi\":\"0.5\",\"code\":\"c1\",\"active\":\"1\",\"icon\":\"i\"}]");
		server.Reply("check_install_history2.php", "");
		server.Reply("get_pacar2.php", "3");
		server.Reply("get_event_slide_banner.php", "web,a#game,2#shop,1#tab,1#popup,1#2");
		// The windows are plain GameObjects because this test checks only the stored data and the
		// scene the flow ends on.
		var controller = Make<eventwindowController>(e =>
		{
			e.dailyWindow = new GameObject("daily");
			e.loadingWindow = new GameObject("loading");
			e.backGroundWindow = new GameObject("bg");
			e.bannerPar = new GameObject("bannerPar");
			e.eventBanner = new GameObject("eventBanner");
		});
		// Assert.True fails if homescene is not reached within 20 seconds of simulated time.
		Assert.True(Loop.RunUntil(() => Scene == "homescene", 20f));
		Assert.Equal(new[] { 0, 100, 300 }, emailManager.instance.baseExp);
		Assert.Equal(2, emailManager.instance.lvlcap);
		Assert.Equal(new[] { "promo_1" }, mGameManager.instance.promoSaktiName);
		// The price arrives as the string 15000 and is stored as a number.
		Assert.Equal(15000, mGameManager.instance.promoSaktiPrice[0]);
		// Loading a promo writes its box key but must not mark it as bought.
		Assert.True(PlayerPrefs.HasKey("promo_sakti_box_0"));
		Assert.False(PlayerPrefs.HasKey("promo_sakti_buy_0"));
		Assert.Equal("video", mGameManager.instance.mission2);
		Assert.True(mGameManager.instance.userJoin);
		Assert.Equal(new[] { "A" }, mGameManager.instance.nameApps);
		Assert.Equal(3, (int)mGameManager.instance.pacarTiket);
		Assert.Equal(2, mGameManager.instance.hikePos);
		Assert.Equal(30, mGameManager.instance.delayBonusNotif);
		// The rating-mission key is per user: it is prefixed with mEmail.
		Assert.True(PlayerPrefs.HasKey("ani@mail.id_mission_rating"));
	}

	[Fact]
	public void EnterHome()
	{
		emailManager.mEmail = "ani@mail.id";
		// The password comes from PlayerPrefs, not from get_user_data, as the mPass assertion
		// shows.
		PlayerPrefs.SetString("userPass", "rahasia");
		server.Reply("get_user_data.php", "{\"user_id\":\"7\",\"user_fullname\":\"Ani\",\"user_code\":\"ANI7\",\"user_rate\":\"1\",\"user_level\":\"3\",\"user_exp\":\"250\",\"user_agen\":\"0\",\"harta_sakti\":\"1\",\"sisa_topi_sakti\":\"48\",\"qty_tepok_kilat\":\"5\"}");
		server.Reply("get_home_banner.php", "{\"event_text\":\"Event!\",\"shop_text\":\"Toko!\",\"banner_home\":[{\"image_url\":\"" + server.url + "/b.png\"}],\"banner_slide\":[]}");
		server.Reply("b.png", png);
		// homeVisit starts at 0; after loading it is 1 and the banner popup is open.
		mGameManager.instance.homeVisit = 0;
		GameObject effect = new GameObject("effect");
		dataManager home = Make<dataManager>(d =>
		{
			d.canvasRear = new GameObject("rear");
			d.canvasFront = new GameObject("front");
			d.loadingWindow = Hidden("loading");
			d.soundOff = new GameObject("soundOff");
			d.bannerPopup = Hidden("bannerPopup");
			d.effects = new[] { effect };
		});
		GUIText progress = Make<loadingtext>(null, "progress", typeof(GUIText)).GetComponent<GUIText>();
		// After one frame the replies are still pending: the loading window and progress text are
		// showing while the front canvas is hidden.
		Loop.Frame();
		Assert.True(home.loadingWindow.activeSelf);
		Assert.False(home.canvasFront.activeSelf);
		Assert.StartsWith("Loading data", progress.text);
		// After 0.2 s the replies have arrived; the loading window hides, and both canvases and
		// the effects are shown.
		Loop.Run(0.2f);
		Assert.False(home.loadingWindow.activeSelf);
		Assert.True(home.canvasFront.activeSelf && home.canvasRear.activeSelf && effect.activeSelf);
		Assert.Equal("7", (string)emailManager.mUserID);
		// The user id from the reply is forwarded to update_onesignal together with the OneSignal
		// player id.
		Assert.Equal("7", server.Last("update_onesignal.php").query["id"]);
		Assert.Equal(OneSignal.playerId, server.Last("update_onesignal.php").query["onesignal"]);
		Assert.Equal("Ani", (string)emailManager.mUserName);
		Assert.Equal("rahasia", (string)emailManager.mPass);
		Assert.Equal(3, (int)emailManager.mLvl);
		Assert.Equal(250, (int)emailManager.mCurrentExp);
		Assert.True(mGameManager.topiSakti && mGameManager.tepokKilat && mGameManager.hartaSakti);
		Assert.False(mGameManager.waktuSakti);
		Assert.Equal(48f, (float)mGameManager.sisaTopiSakti);
		Assert.Equal("Event!", mGameManager.EventText);
		Assert.Single(mGameManager.instance.bannerHome);
		Assert.True(home.bannerPopup.activeSelf);
		Assert.Equal(1, mGameManager.instance.homeVisit);
	}

	/// <summary>
	/// Builds the button handler, wired to a windowController and a hidden trax popup that
	/// openGame(9) shows.
	/// </summary>
	btnEvent Buttons(windowController windows) => Make<btnEvent>(b => { b.mWindowControllerScript = windows; b.popupTrax = Hidden("trax"); });

	/// <summary>
	/// Builds a windowController whose setting, status and game-picker windows start hidden, so
	/// each open call can be seen switching one of them on.
	/// </summary>
	windowController Windows() => Make<windowController>(w =>
	{
		w.settingWindow = Hidden("setting");
		w.statusWindow = Hidden("status");
		w.pilihGameWindow = Hidden("pilihGame");
	});

	[Fact]
	public void HomeButtons()
	{
		Make<Back>();
		// Disabled components still exist for the buttons to find, but their Start and Update do
		// not run.
		Make<dataManager>(d => d.enabled = false);
		Make<playServiceManager>();
		windowController windows = Windows();
		btnEvent buttons = Buttons(windows);
		buttons.openSettingWindow();
		Assert.True(windows.settingWindow.activeSelf);
		Assert.Equal("setting", Back.instance.popupname);
		buttons.openStatusWindow();
		Assert.True(windows.statusWindow.activeSelf);
		// pilihGame toggles: the first call opens the game picker and the second closes it.
		buttons.pilihGame();
		Assert.True(windows.pilihGameWindow.activeSelf);
		buttons.pilihGame();
		Assert.False(windows.pilihGameWindow.activeSelf);

		// Game 9 does not start a game. It shows the trax popup; InstallQuadeRel then hides the
		// popup, reports flag 0 to install_trax after a frame and opens the store page.
		buttons.openGame(9);
		Assert.True(buttons.popupTrax.activeSelf);
		buttons.InstallQuadeRel();
		Assert.False(buttons.popupTrax.activeSelf);
		Loop.Frame();
		Assert.Equal("0", server.Last("install_trax.php").query["flag"]);
		Assert.Contains("https://play.google.com/store/apps/details?id=net.mra.trax", Application.openedUrls);

		// With the connection answer set to SUCCESS, openAchievement shows the Google Play UI one
		// frame later.
		GooglePlayConnection.answer = GP_ConnectionResultCode.SUCCESS;
		buttons.openAchievement();
		Loop.Frame();
		Assert.True(GooglePlayManager.uiShown);

		// agenStatus picks the agent route: 1 opens an external agent page carrying mCode and a
		// secret, while 0 loads agenscene.
		mGameManager.agenStatus = 1;
		emailManager.mCode = "ANI7";
		buttons.openAgen();
		buttons.Email();
		Assert.Contains("https://www.game.example/contact?code=ANI7", Application.openedUrls);
		Assert.Contains(Application.openedUrls, u => u.StartsWith("https://game.example/agen/?aid=direct&code=ANI7&secret="));
		mGameManager.agenStatus = 0;
		buttons.openAgen();
		Loop.Frame();
		Assert.Equal("agenscene", Scene);

		// Game 3 stores its number in lvlnum and loads transisi on the next frame.
		buttons.openGame(3);
		Loop.Frame();
		Assert.Equal("transisi", Scene);
		Assert.Equal(3, mGameManager.lvlnum);
	}

	[Fact]
	public void LogOut()
	{
		// tokenManager is created disabled; logOut must destroy it, so its instance is null
		// afterwards.
		Make<tokenManager>(t => t.enabled = false);
		PlayerPrefs.SetInt("remember", 1);
		emailManager.mEmail = "ani@mail.id";
		emailManager.mCode = "ANI7";
		FB.user = new FacebookUser { id = "1" };
		FB.LogInWithReadPermissions();
		// logOut does not need a windowController, so null is passed.
		Buttons(null).logOut();
		Loop.Frame();
		Assert.Equal("loginscene", Scene);
		// Logging out clears the remember flag, the stored email and code, and the Facebook
		// session before loginscene loads.
		Assert.Equal(0, PlayerPrefs.GetInt("remember"));
		Assert.Equal("", (string)emailManager.mEmail);
		Assert.Equal("", (string)emailManager.mCode);
		Assert.False(FB.IsLoggedIn);
		Assert.Null(tokenManager.instance);
	}

	[Fact]
	public void FreeLifeByVideo()
	{
		// Marks an ad as ready so PlayVideo can show one.
		Advertisement.ready = true;
		emailManager.mEmail = "ani@mail.id";
		Make<Back>();
		Make<dataManager>(d => { d.enabled = false; d.loadingWindow = new GameObject("loading"); });
		Make<windowController>(w => w.Mask = new GameObject("mask"));
		Make<chatManager>(c => c.enabled = false);
		Make<mUnityAdsManager>(null, "mUnityObj");
		Make<mAppsFlyerManager>();
		server.Reply("get_vid_limit.php", "2");
		server.Reply("get_user_vid.php", "1");
		GameObject popup = Hidden("popup");
		Child(popup, "PopUp", typeof(Image));
		// The setup is kept in a delegate so the component can be rebuilt with the same wiring
		// after the video-limit reply changes.
		Action<freeLive> scene = f =>
		{
			f.button = new GameObject("button");
			f.popup = popup;
			f.fieldNyawa = new GameObject("fieldNyawa", typeof(Animation));
			f.fieldTiket = new GameObject("fieldTiket", typeof(Animation));
			f.sparks = new GameObject("sparks", typeof(ParticleSystem));
			f.vidText = Ui<Text>("vid");
			f.nyawa = 3;
		};
		freeLive live = Make(scene);
		// After 0.1 s the first mode is nyawa.
		Loop.Run(0.1f);
		Assert.Equal("nyawa", live.mode);
		live.OpenPopUp();
		Assert.Equal("3", live.vidText.text);
		Assert.Equal("videohome", Back.instance.popupname);
		// In nyawa mode one video posts temp 1 to update_nyawa, logs a click and sends the
		// watch_video event. It then switches the mode to tiket and opens the popup.
		live.PlayVideo();
		Loop.Run(0.2f);
		Assert.Equal(1, Advertisement.shown);
		Assert.Equal("1", server.Last("update_nyawa.php").form["temp"]);
		Assert.NotNull(server.Last("click.php"));
		Assert.Equal("tiket", live.mode);
		Assert.True(popup.activeSelf);
		Assert.Equal(new[] { "watch_video" }, AppsFlyer.events);

		// A second video, now in tiket mode, posts 10 as tiket to update_tiket_nonton.
		live.PlayVideo();
		Loop.Run(0.2f);
		Assert.Equal("10", server.Last("update_tiket_nonton.php").form["tiket"]);
		live.agenLinkClick();
		Assert.StartsWith("https://agent.example/?aid=direct", Application.openedUrls[Application.openedUrls.Count - 1]);

		// With no video-limit reply, PlayVideo must leave neither the preloader nor the loading
		// window showing.
		server.Reply("get_vid_limit.php", (string)null);
		live = Make(scene);
		Loop.Run(0.1f);
		live.PlayVideo();
		Loop.Run(0.2f);
		Assert.False(AndroidNativeUtility.preloaderShown || dataManager.instance.loadingWindow.activeSelf);
	}

	[Fact]
	public void GlobalChat()
	{
		emailManager.mUserID = "7";
		emailManager.mUserName = "Ani";
		server.Reply("get_bad_words.php", "[{\"sensor_word\":\"jelek\"}]");
		// The first #-field of get_chat_id, 40, becomes the chat_id sent to get_chat; the id 41 in
		// the chat reply then becomes chatLastId.
		server.Reply("get_chat_id.php", "40#3");
		server.Reply("get_chat.php", "[{\"chat_id\":\"41\",\"user_id\":\"9\",\"user_fullname\":\"Budi\",\"message\":\"halo\"}]");
		server.Reply("get_claw_chat.php", "Budi dapet boneka!");
		server.Reply("send_chat.php", "ok");
		Action<chatManager> scene = c =>
		{
			c.inputChat = Ui<InputField>("input");
			c.chatText = Ui<Text>("chat");
			c.previewChat = Ui<Text>("preview");
			c.placeHolder = Ui<Text>("placeholder");
			c.broadcast = Ui<Text>("broadcast");
			c.buttonSend = new GameObject("send", typeof(Image), typeof(Button));
		};
		chatManager chat = Make(scene);
		Loop.Run(1.5f);
		Assert.Equal("40", server.Last("get_chat.php").form["chat_id"]);
		// Each message is shown with the sender name inside a color tag.
		Assert.Contains("Budi:</color> halo", chat.chatText.text);
		Assert.Equal(41, chat.chatLastId);
		Assert.Equal("Budi dapet boneka!", chat.broadcast.text);

		// Censoring replaces each letter of a listed word with an asterisk, so the five-letter
		// word becomes *****.
		chat.inputChat.text = "kamu jelek!";
		chat.SendChat();
		Loop.Frame();
		Assert.Equal("kamu *****!", server.Last("send_chat.php").form["message"]);
		// Sending disables the button, and it is enabled again within 4.1 s.
		Assert.False(chat.buttonSend.GetComponent<Button>().enabled);
		Loop.Run(4.1f);
		Assert.True(chat.buttonSend.GetComponent<Button>().enabled);

		// A null get_chat_id reply still leaves the chat active.
		server.Reply("get_chat_id.php", (string)null);
		chat = Make(scene);
		Loop.Run(0.1f);
		Assert.True(chat.chatActive);
	}

	[Fact]
	public void BannerCarousel()
	{
		emailManager.mUserID = "7";
		mGameManager.instance.hikePos = 0;
		// Five slides, each with a click action keyed by a prefix. Slider indexes are one-based,
		// so banner 1 uses clickSlide[0].
		mGameManager.instance.bannerSlide = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		mGameManager.instance.clickSlide = new[] { "web,http://promo.example", "hik", "tep,2", "sho,koin", "gam,4" };
		// HikeManager is disabled and given one ad directly; that ad is what the slider shows as
		// the promo.
		Make<HikeManager>(h =>
		{
			h.enabled = false;
			h.adsIcon2 = new Texture[] { new Texture2D(1, 1) };
			h.adsName2 = new[] { "Toko A" };
			h.adsClickUrl2 = new[] { "market://details?id=com.a" };
		});
		mWebView browser = Browser();
		image_slider slider = Make<image_slider>(i =>
		{
			i.panel = new GameObject("panel", typeof(RectTransform));
			i.bulet1 = new GameObject("b1");
			i.bulet2 = new GameObject("b2");
			i.bulet3 = new GameObject("b3");
			i.bulet4 = new GameObject("b4");
			i.bulet5 = new GameObject("b5");
			i.popupslide = Hidden("popupslide");
			i.hike = new GameObject("hike");
			i.banner1 = Ui<RawImage>(); i.banner2 = Ui<RawImage>(); i.banner3 = Ui<RawImage>();
			i.banner4 = Ui<RawImage>(); i.banner5 = Ui<RawImage>(); i.banner6 = Ui<RawImage>();
			i.imageAds = Ui<RawImage>();
			i.textAds = Ui<Text>();
		});
		RectTransform panel = slider.panel.GetComponent<RectTransform>();
		// Starting at x 720, four seconds of auto-scroll move the panel to 432 and light the
		// second dot.
		panel.anchoredPosition = new Vector2(720, 0);
		Loop.Frame();
		// The first frame fills the promo text with a [PROMO] prefix, logs an impression and puts
		// slide 0 on banner1.
		Assert.Equal("[PROMO] Toko A", slider.textAds.text);
		Assert.Equal("impression", server.Last("update_hike_ads.php").query["action"]);
		Assert.Same(mGameManager.instance.bannerSlide[0], slider.banner1.texture);
		Loop.Run(4f);
		Assert.Equal(432, panel.anchoredPosition.x);
		Assert.True(slider.bulet2.activeSelf);

		// Simulates a tap: down marks the banner, and an ended touch during one frame completes
		// it. Clearing the fingers afterwards keeps later frames from seeing the same touch.
		void Tap(int banner)
		{
			slider.down(banner);
			Input.fingers.Add(new Touch { phase = TouchPhase.Ended });
			Loop.Frame();
			Input.fingers.Clear();
		}
		// The web entry opens its URL externally.
		Tap(1);
		Assert.Contains("http://promo.example", Application.openedUrls);
		// The hik entry logs a click and opens the ad in the in-app web view, with the market link
		// rewritten to an https store page.
		Tap(2);
		Assert.Equal("click", server.Last("update_hike_ads.php").query["action"]);
		Assert.Equal("https://play.google.com/store/apps/details?id=com.a", browser.GetComponent<UniWebView>().url);
		Assert.True(browser.GetComponent<UniWebView>().shown);
		// The tep entry needs a second frame to load tepokanscene, and it sets fromTuker.
		Tap(3);
		Loop.Frame();
		Assert.Equal("tepokanscene", Scene);
		Assert.True(mGameManager.instance.fromTuker);
	}

	[Fact]
	public void HomePopupsStatusSoundAndQuit()
	{
		Make<Back>();
		GameObject effect = new GameObject("effect");
		// dataManager is disabled but wired with the effects, soundOff and tutorial canvas that
		// the popups switch on and off.
		Make<dataManager>(d => { d.enabled = false; d.effects = new[] { effect }; d.soundOff = Hidden("soundOff"); d.canvasTutorial = Hidden("tutorial"); });
		Make<TutorialController1>(t => { t.tutorial = new[] { Hidden("step0"), Hidden("step1") }; t.panel = Ui<Image>("panel"); });
		statusManager status = Make<statusManager>(st =>
		{
			st.boxPacarSakti = Hidden("pacar");
			st.sisaWaktuText = Ui<Text>(); st.sisaTopiText = Ui<Text>(); st.sisaKacamataText = Ui<Text>(); st.sisaBajuText = Ui<Text>();
			st.sisaPacarText = Ui<Text>(); st.sisaTepokText = Ui<Text>(); st.sisaKilatText = Ui<Text>(); st.hartaSaktiText = Ui<Text>();
		});
		mGameManager.instance.bannerHome = new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1) };
		GameObject content = new GameObject("content", typeof(RectTransform));
		bannerNotif banner = Make<bannerNotif>(b =>
		{
			b.toggle = Ui<Toggle>();
			b.bannerHomePrefabs = Prefab("banner", typeof(RectTransform), typeof(RawImage));
			b.content = content;
		});
		// One frame lets bannerNotif add one child per bannerHome texture (two here), register as
		// the bannerhome popup and hide the effects.
		Loop.Frame();
		Assert.Equal(2, content.transform.childCount);
		Assert.Equal("bannerhome", Back.instance.popupname);
		Assert.False(effect.activeSelf);
		// With tutorial_flow at 0 and the toggle on, closing the banner stores today's day of
		// month in banner_show, starts tutorial step 0 and advances tutorial_flow to 1.
		PlayerPrefs.SetInt("tutorial_flow", 0);
		banner.toggle.isOn = true;
		banner.CloseBanner();
		Assert.False(banner.gameObject.activeSelf);
		Assert.Equal(System.DateTime.Now.ToString("dd"), PlayerPrefs.GetString("banner_show"));
		Assert.True(dataManager.instance.canvasTutorial.activeSelf);
		Assert.True(TutorialController1.instance.tutorial[0].activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_flow"));

		PopUpSlide slide = Make<PopUpSlide>(p => { p.banner = new Texture2D(1, 1); p.image = Ui<RawImage>(); });
		Loop.Frame();
		Assert.Equal("popupslide", Back.instance.popupname);
		// Closing the slide popup turns the effects back on.
		slide.ClosePopUpSlide();
		Assert.False(slide.gameObject.activeSelf);
		Assert.True(effect.activeSelf);

		// Worked values for CheckStatus: 72 shows as 3 Hari, 5 as 5 Jam, 0.5 as 30 Menit and 9000
		// as Selamanya. pacarSakti off gives Ga Aktif, and tepokSakti is shown with qtyTepokSakti,
		// 3.
		mGameManager.waktuSakti = true; mGameManager.sisaWaktuSakti = 72;
		mGameManager.topiSakti = true; mGameManager.sisaTopiSakti = 5;
		mGameManager.kacamataSakti = true; mGameManager.sisaKacamataSakti = 0.5f;
		mGameManager.bajuSakti = true; mGameManager.sisaBajuSakti = 9000;
		mGameManager.pacarSakti = false; mGameManager.tepokSakti = true; mGameManager.qtyTepokSakti = 3; mGameManager.sisaTepokSakti = 0;
		mGameManager.tepokKilat = false; mGameManager.hartaSakti = true;
		status.CheckStatus();
		Assert.Equal("Aktif 3 Hari Lagi", status.sisaWaktuText.text);
		Assert.Equal("Aktif 5 Jam Lagi", status.sisaTopiText.text);
		Assert.Equal("Aktif 30 Menit Lagi", status.sisaKacamataText.text);
		Assert.Equal("Aktif Selamanya", status.sisaBajuText.text);
		Assert.Equal("Ga Aktif", status.sisaPacarText.text);
		Assert.Equal("3x Tepok", status.sisaTepokText.text);
		Assert.Equal("Sedang Aktif", status.hartaSaktiText.text);

		Make<soundBtn>();
		// updateSound toggles: the first call mutes, stores mute 1, shows soundOff and stops the
		// AudioManager source; the second call resumes playback.
		soundBtn.instance.updateSound();
		Assert.True(soundBtn.mute);
		Assert.Equal(1, PlayerPrefs.GetInt("mute"));
		Assert.True(dataManager.instance.soundOff.activeSelf);
		Assert.False(AudioManager.instance.GetComponent<AudioSource>().isPlaying);
		soundBtn.instance.updateSound();
		Assert.True(AudioManager.instance.GetComponent<AudioSource>().isPlaying);

		windowController windows = Make<windowController>(w => w.Quit = new GameObject("quit"));
		quitBtn quit = Make<quitBtn>();
		// Tap(0) closes the quit window without quitting; Tap(1) quits.
		quit.Tap(0);
		Assert.False(windows.Quit.activeSelf);
		quit.Tap(1);
		Assert.Equal(1, Application.quitCount);
	}

	[Fact]
	public void AgentLink()
	{
		emailManager.mCode = "ANI7";
		// OnMouseDown opens exactly one URL, which carries mCode and a secret.
		Make<agenLink>().SendMessage("OnMouseDown");
		Loop.Run(0.2f);
		Assert.StartsWith("https://agent-portal.example/agent/?aid=direct&code=ANI7&secret=", Assert.Single(Application.openedUrls));
	}

	[Fact]
	public void RateSocialMailAndEventText()
	{
		emailManager.mEmail = "ani@mail.id";
		emailManager.mUserID = "7";
		emailManager.mCode = "ANI7";
		mGameManager.instance.mission1 = "rating";
		// An existing rating key for this email stops the rate button from sending update_mission.
		// Once the key is deleted, one update_mission and one OneSignal notification are sent.
		PlayerPrefs.SetString("ani@mail.id_mission_rating", "1/1/2026");
		Make<growEff>(null, "ratenowbtn").SendMessage("OnMouseDown");
		Loop.Run(0.2f);
		Assert.Empty(server.Requests("update_mission.php"));
		PlayerPrefs.DeleteKey("ani@mail.id_mission_rating");
		Make<growEff>(null, "ratenowbtn").SendMessage("OnMouseDown");
		Loop.Run(0.2f);
		Assert.Single(server.Requests("update_mission.php"));
		Assert.Single(OneSignal.posted);
		// The notification's delivery_time_of_day is a two-digit hour and minute.
		Assert.Matches(@"^\d\d:\d\d$", (string)OneSignal.posted[0]["delivery_time_of_day"]);
		Make<growEff>(null, "instagrambtn").SendMessage("OnMouseDown");
		Loop.Run(0.2f);
		Assert.Contains("https://instagram.com/ralratra", Application.openedUrls);

		server.Reply("update_data_purchase.php", "success");
		// updateUserNotifMail posts mCode to update_data_purchase, and a success reply opens the
		// done panel.
		mailManager mail = Make<mailManager>(m => { m.loadingWindow = new GameObject("l"); m.canvas = new GameObject("c"); m.donePanel = Hidden("done"); m.okBtn = new GameObject("ok"); });
		mail.updateUserNotifMail();
		Loop.Frame();
		Assert.Equal("ANI7", server.Last("update_data_purchase.php").form["code"]);
		Assert.True(mail.donePanel.activeSelf);

		mGameManager.EventText = "HADIAH";
		// At 0.1 s per character, 0.31 s of typing shows the first four letters of the event text.
		eventTextAutoType typer = Make<eventTextAutoType>(t => { t.eventText = Ui<Text>(); t.speed = 0.1f; });
		Loop.Run(0.31f);
		Assert.Equal("HADI", typer.eventText.text);
	}

	[Fact]
	public void ServicesEveryScreenUses()
	{
		emailManager.mEmail = "ani@mail.id";
		emailManager.mUserID = "7";
		mGameManager.instance.mission2 = "game";
		mGameManager.instance.missionCount2 = 4;
		// UpdateMission with the name of the active mission2 raises missionCount2 from 4 to 5 and
		// posts mission 2 with an Md5Sum-based secure value.
		mGameManager.instance.UpdateMission("game");
		Loop.Frame();
		Assert.Equal(5, mGameManager.instance.missionCount2);
		GameServer.Request sent = server.Last("update_mission.php");
		Assert.Equal("2", sent.form["mission"]);
		Assert.Equal(mHashManager.Md5Sum("72"), sent.form["secure"]);
		Make<dataManager>(d => { d.enabled = false; d.canvasRear = Hidden("r"); d.canvasFront = Hidden("f"); d.loadingWindow = new GameObject("l"); });
		// The done mission loads tepokanscene and sets fromTepok.
		mGameManager.instance.UpdateMission("done");
		Loop.Run(0.1f);
		Assert.Equal("tepokanscene", Scene);
		Assert.True(mGameManager.instance.fromTepok);

		mGameManager.instance.partnerName = "Toko Baju";
		// Partner calls: a space in the partner name becomes an underscore, reward 25 is sent and
		// the package is launched. The install update posts status 1.
		mGameManager.instance.UpdatePartner1("Toko Baju", "click");
		mGameManager.instance.nameApps = new[] { "App A" };
		mGameManager.instance.packageApps = new[] { "com.a" };
		mGameManager.instance.UpdatePartner2(0, "open", 25);
		mGameManager.instance.UpdateInstallPartner(1);
		Loop.Frame();
		Assert.Equal("Toko_Baju", server.Last("update_apps_partner1.php").query["partner"]);
		Assert.Equal("25", server.Last("update_apps_partner2_new.php").query["reward"]);
		Assert.Equal(new[] { "com.a" }, AndroidNativeUtility.startedApps);
		Assert.Equal("1", server.Last("update_partner.php").form["status"]);

		// UpdateTepokKilat posts the free claim and sets tepokKilatGratis; one frame later the
		// game returns to homescene.
		mGameManager.instance.UpdateTepokKilat();
		Loop.Frame();
		Assert.NotNull(server.Last("update_tepok_kilat_gratis.php"));
		Assert.True(mGameManager.instance.tepokKilatGratis);
		Loop.Frame();
		Assert.Equal("homescene", Scene);

		// Two stored orders: slot 0 already holds Null and is skipped, so only GPA.1 is checked.
		// On success its id is overwritten with Null.
		PlayerPrefs.SetInt("7_orderCount", 2);
		PlayerPrefs.SetString("7_order_id_0", "Null");
		PlayerPrefs.SetString("7_order_id_1", "GPA.1");
		PlayerPrefs.SetString("7_order_name_1", "koin");
		server.Reply("check_order.php", "success");
		// timeUpdateOrder is raised to 100 before the one-second run, during which exactly one
		// check_order is sent.
		mGameManager.instance.timeUpdateOrder = 100;
		Loop.Run(1f);
		Assert.Single(server.Requests("check_order.php"));
		Assert.Equal("GPA.1", server.Last("check_order.php").form["orderid"]);
		Assert.Equal("Null", PlayerPrefs.GetString("7_order_id_1"));

		// The recharge timer starts from 600 and counts down. After 3 s it reads 597 or 598 and
		// recharge_timer has been posted with the email; 8 s more bring a second post.
		server.Reply("get_recharge_time.php", "600");
		rechargeNyawa recharge = Make<rechargeNyawa>();
		Loop.Run(3f);
		Assert.Equal("ani@mail.id", server.Last("recharge_timer.php").form["user_email"]);
		Assert.InRange(recharge.timer, 597, 598);
		Loop.Run(8f);
		Assert.Equal(2, server.Requests("recharge_timer.php").Count);
	}
}
