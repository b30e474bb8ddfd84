/*
 * Covers the tepokan scene: loading and picking items, the tepok button and its replies, the live
 * info and leaderboard, power-ups, the anti-macro quiz and ads, missions and friend codes, and the
 * fortune wheel. It also covers in-app purchases, tabs, joining from home, Escape handling and the
 * help steps. The constructor signs a user in, sets tutorial_flow to 40 and stubs the scene's
 * start-up endpoints with a two-item list. Tepokan then builds the managers against the stub
 * server. Tests swap single replies before acting and run the loop until the requests finish.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TepokanTests : World
{
	/// <summary>
	/// One 2×2 PNG serves every image reply; the tests only check that a texture arrives, not its
	/// content.
	/// </summary>
	static readonly byte[] png = new Texture2D(2, 2).EncodeToPNG();
	/// <summary>
	/// Two items in the server's JSON shape. Item 11 has 3 joined against a kuota of 10. Item 12
	/// has 8 joined against 8, with tangan_sakti, flag and purchase set to 1. URL is replaced with
	/// the stub server's address before use, so the image links point at it.
	/// </summary>
	const string items = "[{\"item_id\":\"11\",\"item_name\":\"HP Keren\",\"item_notif\":\"Ayo\",\"item_price\":\"5\",\"item_joined\":\"3\",\"item_kuota\":\"10\",\"tangan_sakti\":\"0\",\"flag\":\"0\",\"purchase\":\"0\",\"item_image\":\"URL/img.png\",\"item_icon\":\"URL/icon.png\",\"item_winner_url\":\"URL/win.png\"},"
		+ "{\"item_id\":\"12\",\"item_name\":\"Motor\",\"item_notif\":\"Yuk\",\"item_price\":\"9\",\"item_joined\":\"8\",\"item_kuota\":\"8\",\"tangan_sakti\":\"1\",\"flag\":\"1\",\"purchase\":\"1\",\"item_image\":\"URL/img.png\",\"item_icon\":\"URL/icon.png\",\"item_winner_url\":\"URL/win.png\"}]";

	public TepokanTests() : base("tepokanscene")
	{
		emailManager.mEmail = "ani@mail.id";
		emailManager.mPass = "rahasia";
		emailManager.mUserID = "7";
		mGameManager.instance.selectedItemTepokan = 0;
		mGameManager.instance.fromPemenang = false;
		PlayerPrefs.SetInt("tutorial_flow", 40);
		foreach (string f in new[] { "img.png", "icon.png", "win.png" }) server.Reply(f, png);
		server.Reply("get_all_item_tepokan.php", items.Replace("URL", server.url));
		server.Reply("get_user_join_tepokan.php", "1");
		server.Reply("check_tepok_special_status.php", "0#0#0#0");
		server.Reply("get_tepok_sakti_status.php", "0#0");
		server.Reply("get_tepokan_timer.php", "3600");
		server.Reply("get_user_tepokan_data.php", "25");
		server.Reply("get_tepokan_activity.php", "[]");
		// The reply alternates name and score for ten players, P1 99 through P10 90, and ends with
		// a date. For example, i = 2 gives P2#98, which LiveInfoPrizeAndWinner reads at row 1.
		server.Reply("get_tepokan_leaderboard.php", string.Join("#", Enumerable.Range(1, 10).SelectMany(i => new[] { "P" + i, (100 - i).ToString() })) + "#1 Jan");
		server.Reply("get_user_data.php", "{\"user_ticket\":\"50\",\"user_tepokan_ticket\":\"20\",\"user_live\":\"3\",\"user_chip\":\"4\"}");
		foreach (string e in new[] { "get_tangan_sakti_status.php", "get_tepok_tangan_text.php", "get_user_purchase_tangan.php" }) server.Reply(e, "0");
	}

	/// <summary>
	/// Creates the managers that TepokanManager works with and returns TepokanManager, which it
	/// creates last. HikeManager and TransactionManager are created disabled. RootManager's three
	/// URLs point at the stub server, and the icon prefab gets the RawImage that
	/// BrowseAndPickAnItem checks for a loaded texture.
	/// </summary>
	static TepokanManager Tepokan()
	{
		Make<Back>();
		Make<HikeManager>(h => h.enabled = false);
		Make<RootManager>(r => { r.mUrl = server.url + "/"; r.mUrl2 = server.url + "/"; r.imageUrl = server.url + "/"; });
		Make<TutorialController1>(t => t.panel = Ui<Image>("panel"));
		Make<DataManager>(d => Fill(d));
		Make<TransactionManager>(t => { Fill(t); t.enabled = false; });
		Make<TepokanInfoManager>(i =>
		{
			i.juaraObj = Enumerable.Range(0, 10).Select(n => { GameObject g = new GameObject("juara" + n); Child(g, "juara1", typeof(Text)); Child(g, "juara1Tepok", typeof(Text)); return g; }).ToArray();
			i.leaderboardObj = Enumerable.Range(0, 10).Select(n => { GameObject g = new GameObject("board" + n); Child(g, "nama", typeof(Text)); Child(g, "tepok", typeof(Text)); return g; }).ToArray();
			Fill(i);
		});
		Make<tepokanPurchaseManager>(p => { Fill(p); Path(p.tanganSakti, "Btn", typeof(Animation)); Path(p.tanganSakti, "Btn/Forbidden"); });
		return Make<TepokanManager>(t =>
		{
			t.iconPrefab = Prefab("icon", typeof(RectTransform), typeof(Image), typeof(Button), typeof(IconPilihTepokan));
			t.iconPrefab.GetComponent<IconPilihTepokan>().icon = Ui<RawImage>();
			Fill(t);
			t.contentIcon.SetActive(true);
			t.tepokanBtn.gameObject.AddComponent<Animation>();
			t.tepokanBtn.gameObject.AddComponent<Image>();
			// The button text is created under tepokanBtn with an Outline and assigned explicitly,
			// because the tests read tepokanBtnText.
			t.tepokanBtnText = Path(t.tepokanBtn.gameObject, "text", typeof(Text), typeof(Outline)).GetComponent<Text>();
			// Each of the four item panels gets the Box/itemImage and Box/pita/itemText children.
			foreach (GameObject panel in new[] { t.pemulaPanel, t.profesionalPanel, t.pemulaPanel2, t.profesionalPanel2 })
			{
				Path(panel, "Box/itemImage", typeof(RawImage));
				Path(panel, "Box/pita/itemText", typeof(Text));
			}
		});
	}

	[Fact]
	public void BrowseAndPickAnItem()
	{
		// Adds a third item by copying item 11 with its id changed to 13. Substring(1,
		// IndexOf('}')) takes the first object, closing brace included, without the leading '['.
		// It is then spliced in before the final ']'.
		server.Reply("get_all_item_tepokan.php", items.Replace("URL", server.url).Replace("}]", "}," + items.Substring(1, items.IndexOf('}')).Replace("\"11\"", "\"13\"") + "]"));
		TepokanManager tepokan = Tepokan();
		Loop.Run(0.3f);
		// Ids are expected in list order with one icon each. Item 0 is selected by the
		// constructor, so its name and join check come first.
		Assert.Equal(new[] { 11, 12, 13 }, tepokan.tepokanId);
		Assert.Equal(3, tepokan.contentIcon.transform.childCount);
		Assert.Equal("TEPOK", tepokan.tepokanBtnText.text);
		Assert.Equal("HP Keren", tepokan.tepokanItemText.text);
		Assert.Equal("11", server.Last("get_user_join_tepokan.php").form["item_id"]);

		// A join reply of "0" for item 12 is expected to show the winner label and
		// profesionalPanel.
		server.Reply("get_user_join_tepokan.php", "0");
		tepokan.btnPilihTepokan[1].GetComponent<Button>().onClick.Invoke();
		Loop.Run(0.3f);
		Assert.Equal(1, mGameManager.instance.selectedItemTepokan);
		Assert.Equal("12", server.Last("get_user_join_tepokan.php").form["item_id"]);
		Assert.Equal("LIAT\nPEMENANG", tepokan.tepokanBtnText.text);
		Assert.True(tepokan.profesionalPanel.activeSelf);
		Assert.NotNull(tepokan.btnPilihTepokan[1].GetComponent<IconPilihTepokan>().icon.texture);

		// A null join reply, and later an empty item list, are both expected to leave the
		// preloader hidden.
		server.Reply("get_user_join_tepokan.php", (string)null);
		tepokan.btnPilihTepokan[0].GetComponent<Button>().onClick.Invoke();
		Loop.Run(0.3f);
		Assert.False(AndroidNativeUtility.preloaderShown);

		server.Reply("get_all_item_tepokan.php", "[]");
		Tepokan();
		Loop.Run(0.3f);
		Assert.False(AndroidNativeUtility.preloaderShown);
	}

	[Theory]
	[InlineData("PASSWORD LOE SALAH", "tepokanNotifPanel")]
	[InlineData("HASH SALAH", "tepokanNotifPanel")]
	[InlineData("TEPOKAN BELUM DIMULAI", "selamatTepokanPanel")]
	[InlineData("MISI BELUM SELESAI", "lanjutTepokanPanel")]
	public void TepokRepliesOpenTheirPanels(string reply, string panel)
	{
		TepokanManager tepokan = Tepokan();
		Loop.Run(0.3f);
		server.Reply("insert_tepokan.php", reply);
		tepokan.tepokanBtn_clicked();
		Loop.Frame();
		// The panel is read by field name through reflection, so each InlineData must name a
		// public GameObject field of TepokanManager. Each reply is expected to post the
		// constructor's password and leave the button enabled.
		Assert.True(((GameObject)typeof(TepokanManager).GetField(panel).GetValue(tepokan)).activeSelf);
		Assert.Equal("rahasia", server.Last("insert_tepokan.php").form["password"]);
		Assert.True(tepokan.tepokanBtn.enabled);
	}

	[Fact]
	public void TepokCountsDownAndRefreshes()
	{
		TepokanManager tepokan = Tepokan();
		Loop.Run(0.3f);
		// On success the button is disabled and counts down from 3. After 3.1 s it reads TEPOK
		// again, and exactly one more get_user_data.php request refreshes the texts to the stubbed
		// 20 and 25.
		server.Reply("insert_tepokan.php", "success");
		int before = server.Requests("get_user_data.php").Count;
		tepokan.tepokanBtn_clicked();
		Loop.Frame();
		Assert.False(tepokan.tepokanBtn.enabled);
		Assert.Equal("3", tepokan.tepokanBtnText.text);
		Loop.Run(3.1f);
		Assert.Equal("TEPOK", tepokan.tepokanBtnText.text);
		Assert.True(tepokan.tepokanBtn.enabled);
		Assert.Equal(before + 1, server.Requests("get_user_data.php").Count);
		Assert.Equal("20", DataManager.instance.tepokanTicketText.text);
		Assert.Equal("25", TepokanInfoManager.instance.tepokanCountText.text);
	}

	[Fact]
	public void RegisterForFreeReloadsTheScene()
	{
		TepokanManager tepokan = Tepokan();
		Loop.Run(0.3f);
		// BELUM DAFTAR is expected to send free_regis.php for the selected item 11, set fromTepok
		// and reload the scene. The reload destroys the manager, and Assert.False relies on
		// Unity's destroyed-object equality.
		server.Reply("insert_tepokan.php", "BELUM DAFTAR");
		server.Reply("free_regis.php", "ok");
		tepokan.tepokanBtn_clicked();
		Loop.Run(0.1f);
		Assert.Equal("11", server.Last("free_regis.php").form["item_id"]);
		Assert.True(mGameManager.instance.fromTepok);
		Assert.False(tepokan);
	}

	[Fact]
	public void LiveInfoPrizeAndWinner()
	{
		TepokanManager tepokan = Tepokan();
		// The timer starts from the stubbed 3600 seconds, so one second later it is expected to
		// read 00:59:5x.
		Loop.Run(0.5f);
		TepokanInfoManager info = TepokanInfoManager.instance;
		info.getLeaderboard();
		Loop.Frame();
		// Row 1 holds the second pair of the leaderboard reply, P2.
		Assert.Equal("P2", info.leaderboardObj[1].transform.Find("nama").GetComponent<Text>().text);
		Assert.Equal("1 Jan", info.tepokanLeaderboardDateText.text);
		Assert.Equal("25", info.tepokanCountText.text);
		Loop.Run(1f);
		Assert.StartsWith("00:59:5", info.timeText.text);
		tepokan.ClickHadiahTepokan();
		Assert.True(tepokan.pemulaPanel2.activeSelf);
		Assert.Equal("HP Keren", tepokan.pemulaPanel2.transform.Find("Box/pita/itemText").GetComponent<Text>().text);
		tepokan.OpenPemenang();
		Loop.Frame();
		Assert.True(tepokan.pemenangPanel.activeSelf);
		Assert.NotNull(tepokan.imagePemenang.texture);
	}

	[Fact]
	public void PowerUpsSetTheButtonAndLeadToTheShop()
	{
		// 5#0#0#1 is expected to show both power-up panels, 5 for sakti and FREE for kilat. A
		// tepok still ends on TEPOK, and buying kilat sets beli to kilat and opens beliscene.
		server.Reply("check_tepok_special_status.php", "5#0#0#1");
		TepokanManager tepokan = Tepokan();
		Loop.Run(0.3f);
		Assert.True(tepokan.tepokSaktiPanel.activeSelf && tepokan.tepokKilatPanel.activeSelf);
		Assert.Equal("5", tepokan.tepokSaktiText.text);
		Assert.Equal("FREE", tepokan.tepokKilatText.text);
		server.Reply("insert_tepokan.php", "success");
		tepokan.tepokanBtn_clicked();
		Loop.Run(0.1f);
		Assert.Equal("TEPOK", tepokan.tepokanBtnText.text);
		tepokanPurchaseManager.instance.ClickTepokKilat();
		Loop.Frame();
		Assert.Equal("kilat", mGameManager.instance.beli);
		Assert.Equal("beliscene", Scene);
	}

	[Fact]
	public void AntiMacroQuizAndAds()
	{
		// tepok_count starts at 39 so that the quiz comes within a few tepoks. The loop stops once
		// the panel opens, allowing at most three tries, each waiting out the 3 s countdown.
		PlayerPrefs.SetInt("tepok_count", 39);
		server.Reply("insert_tepokan.php", "success");
		server.Reply("insert_tepokan_quiz_log.php", "ok");
		TepokanManager tepokan = Tepokan();
		QuizManager quiz = Make<QuizManager>(q => Fill(q));
		tepokan.quizPanel = quiz.panel;
		Loop.Run(0.3f);
		for (int i = 0; i < 3 && !quiz.panel.activeSelf; i++)
		{
			tepokan.tepokanBtn_clicked();
			Loop.Run(3.1f);
		}
		Assert.True(quiz.quizIsOpen);
		int a = int.Parse(quiz.variable1_text.text), b = int.Parse(quiz.variable2_text.text);
		quiz.answerField.text = "999";
		quiz.checkAnswer();
		Assert.Equal("Opps.. Jawaban kamu salah", quiz.notif_text.text);
		// The correct answer is computed from the shown operands and sign, so the test holds
		// whatever pair appears; for example, 7, '-' and 3 give 4.
		quiz.answerField.text = (quiz.tanda_baca_text.text == "+" ? a + b : a - b).ToString();
		quiz.checkAnswer();
		Loop.Frame();
		Assert.Equal("7", server.Last("insert_tepokan_quiz_log.php").query["user_id"]);
		// A further checkAnswer after the correct one is expected to close the quiz panel.
		quiz.checkAnswer();
		Assert.False(quiz.panel.activeSelf);

		HikeManager.instance.adsClickUrl3 = new[] { "http://ads.example" };
		HikeManager.instance.adsDescription3 = new[] { "" };
		Make<mVservManager>();
		Loop.Frame();
		// With Vungle available, openMacroPanel is expected to play one ad. Once mFlyMobManager
		// exists and FlyMob is ready, it shows one FlyMob ad. With FlyMob no longer ready, the
		// call opens antiMacroPanel.
		Vungle.available = true;
		tepokan.openMacroPanel();
		Assert.Equal(1, Vungle.played);
		FlyMob.ready = true;
		Make<mFlyMobManager>();
		tepokan.openMacroPanel();
		Loop.Frame();
		Assert.Equal(1, FlyMob.shown);
		FlyMob.ready = false;
		tepokan.openMacroPanel();
		Assert.True(tepokan.antiMacroPanel.activeSelf);
	}

	[Fact]
	public void DailyMissionInvitesAndAFriendsCode()
	{
		// The last check_misi.php field is expected as the invite text that Invite joins with the
		// user's code. With 300#0#300 the mission shows 300/300, enables ambil, and its claim
		// shows a bonus of 5000.
		server.Reply("check_misi.php", "1#0#Ayo Tepokan#Pakai kodeku");
		server.Reply("check_tepokan_mission.php", "300#0#300");
		server.Reply("update_tepokan_mission.php", "success");
		server.Reply("submit_code_teman.php", "success");
		emailManager.mCode = "ANI7";
		mGameManager.instance.userJoin = true;
		Tepokan();
		Make<shareNative>();
		misiTepokManager manager = Make<misiTepokManager>(m => Fill(m));
		misiTepokan mission = Make<misiTepokan>(m =>
		{
			Fill(m);
			foreach (GameObject g in new[] { m.ambilBtn, m.boxInputKode, m.btnInputKode }) { g.AddComponent<Image>(); g.AddComponent<Button>(); }
		}, "misi", typeof(Animation));
		Loop.Run(0.3f);
		mission.openPanel();
		Assert.Equal("300/300", mission.countText.text);
		Assert.True(mission.ambilBtn.GetComponent<Button>().enabled);
		Assert.True(BackHomeBtn.isPopupOpen);
		mission.Ambil();
		Loop.Run(0.2f);
		Assert.True(manager.popUp.activeSelf);
		Assert.Equal("5000", manager.bonusText.text);

		manager.Invite();
		Assert.Equal("Pakai kodeku ANI7", AndroidJavaObject.startedActivities.Last()["EXTRA_TEXT"]);

		SubmitKodeSakti submit = Make<SubmitKodeSakti>(k => { Fill(k); k.salah.AddComponent<Text>(); k.submit.AddComponent<Image>(); k.submit.AddComponent<Button>(); }, "inputMisiTepok");
		// The friend code is expected to be upper-cased before it is submitted, so budi9 is sent
		// as BUDI9.
		submit.mField.text = "budi9";
		submit.setVoucher();
		submit.Submit();
		Loop.Run(0.2f);
		Assert.Equal("BUDI9", server.Last("submit_code_teman.php").form["code"]);
		Assert.True(manager.kode);
		Assert.Equal("Selamat! Loe dapet bonus 20.000 tiket tepok.", submit.salah.GetComponent<Text>().text);
	}

	[Fact]
	public void FortuneWheel()
	{
		// With this reply the wheel is expected to show, stay at 0 on an early rotateFortune, and
		// read KLIK SEKARANG! after 1.5 s more.
		server.Reply("check_daily_fortune2.php", "10799");
		Tepokan();
		server.Reply("check_misi.php", "0#0#t#x");
		Make<misiTepokManager>(m => Fill(m));
		fortuneManager wheel = Make<fortuneManager>(f => { Fill(f); f.rodaFortune.AddComponent<Image>(); }, "fortune", typeof(Animation));
		Loop.Run(0.5f);
		Assert.True(wheel.fortune.activeSelf);
		wheel.rotateFortune();
		Assert.Equal(0f, wheel.rodaFortune.transform.eulerAngles.z, 3);
		Loop.Run(1.5f);
		Assert.Equal("KLIK SEKARANG!", wheel.timerText.text);
		wheel.fortuneClick();
		Assert.True(BackHomeBtn.isPopupOpen);
		wheel.rotateFortune();
		Loop.Run(1f);
		Assert.NotEqual(0f, wheel.rodaFortune.transform.eulerAngles.z);
		Loop.Run(4.5f);
		// A segment named "3" is sent to the trigger. The first landing, with no
		// insert_fortune2.php reply, leaves popupPanel hidden; the second posts num 5000, shows
		// 5000 and posts a OneSignal notification.
		GameObject segment = new GameObject("3", typeof(BoxCollider2D));
		fortuneTrigger trigger = Make<fortuneTrigger>();
		trigger.SendMessage("OnTriggerEnter2D", segment.GetComponent<Collider2D>());
		Loop.Run(1.5f);
		Assert.False(wheel.popupPanel.activeSelf);
		server.Reply("insert_fortune2.php", "success");
		wheel.rotateFortune();
		Loop.Run(5.5f);
		trigger.SendMessage("OnTriggerEnter2D", segment.GetComponent<Collider2D>());
		Loop.Run(1.5f);
		Assert.Equal("5000", server.Last("insert_fortune2.php").form["num"]);
		Assert.Equal("5000", wheel.popupText.text);
		Assert.NotEmpty(OneSignal.posted);
	}

	[Fact]
	public void TanganSaktiPurchases()
	{
		// Fifteen texts, t0 to t14. With a purchase count of 5, the shown text is expected to be
		// t8.
		server.Reply("get_tepok_tangan_text.php", string.Join("#", Enumerable.Range(0, 15).Select(i => "t" + i)));
		server.Reply("free_buy_tepokan.php", "success");
		TepokanManager tepokan = Tepokan();
		Make<iap>();
		Loop.Run(0.3f);
		tepokanPurchaseManager shop = tepokanPurchaseManager.instance;
		shop.getPurchaseTepokan();
		Assert.True(tepokan.nonTanganSaktiPanel.activeSelf);
		// After item 1 (id 12) is selected, the offer is expected to be the free 50 tepokan, and
		// the free buy posts itemId 12.
		tepokan.CheckUserTepokan(1);
		Loop.Run(0.2f);
		shop.getPurchaseTepokan();
		Loop.Run(0.1f);
		Assert.Equal("Tambah 50 Tepokan\nGRATIS!!!", shop.purchaseText.text);
		shop.buyBtn();
		Loop.Run(0.1f);
		Assert.Equal("12", server.Last("free_buy_tepokan.php").form["itemId"]);
		Assert.Contains("50", shop.successPurchaseText.text);

		server.Reply("get_user_purchase_tangan.php", "5");
		shop.getPurchaseTepokan();
		Loop.Run(0.1f);
		Assert.Equal("t8", shop.purchaseText.text);
		shop.buyBtn();
		Loop.Frame();
		Assert.Equal("Product Purchase Failed", AndroidMessage.shown.title);
		// The paid purchase first fails while pays is false. It then records order tangan5 both on
		// the server and in 7_order_name_0.
		AndroidInAppPurchaseManager.pays = true;
		server.Reply("update_order_id.php", "success");
		server.Reply("update_buy_tepokan_4.php", "1");
		shop.buyBtn();
		Loop.Run(0.1f);
		Assert.Equal("tangan5", server.Last("update_order_id.php").form["order"]);
		Assert.Equal("tangan5", PlayerPrefs.GetString("7_order_name_0"));
	}

	[Fact]
	public void TabsChipsAndJoiningFromHome()
	{
		Tepokan();
		Make<iap>();
		// fromTuker is expected to open the hadiah tab first, with enableSpr on its button.
		mGameManager.instance.fromTuker = true;
		TabManager tabs = Make<TabManager>(t =>
		{
			Fill(t);
			t.tepokanBtn.gameObject.AddComponent<Image>(); t.hadiahBtn.gameObject.AddComponent<Image>(); t.undianBtn.gameObject.AddComponent<Image>();
			Child(t.borderResource, "tiketTepokBorder");
		});
		Loop.Run(0.3f);
		Assert.True(tabs.tabHadiah.activeSelf);
		Assert.Same(tabs.enableSpr, tabs.hadiahBtn.image.sprite);
		tabs.open_tabTepokan();
		Assert.True(tabs.tabTepokan.activeSelf && !tabs.tabHadiah.activeSelf);
		tabs.OpenBeliChips();
		Assert.True(tabs.beliChips.activeSelf);
		// BeliChips goes to billing, which fails because pays is not set in this test.
		tabs.BeliChips(5);
		Loop.Frame();
		Assert.Equal("Product Purchase Failed", AndroidMessage.shown.title);

		// The second half joins from home: get_joined.php fills joined with 12/50, and Tepokan is
		// expected to post mission 0 and open tepokanscene.
		Loop.Reset("homescene");
		Make<mGameManager>();
		Make<Back>();
		mGameManager.instance.eventTepokan = true;
		mGameManager.instance.userJoin = false;
		mGameManager.instance.missionComplete = true;
		emailManager.mUserID = "7";
		server.Reply("get_joined.php", "12/50");
		Make<dataManager>(d => { d.enabled = false; d.canvasRear = Hidden("r"); d.canvasFront = Hidden("f"); d.loadingWindow = new GameObject("l"); });
		tukerTiketManager tuker = Make<tukerTiketManager>(t =>
		{
			Fill(t);
			t.btnTepok.AddComponent<Animation>(); t.btnTepok.AddComponent<Image>(); t.btnTepok.AddComponent<Button>();
		});
		Loop.Run(0.1f);
		tuker.PopUpDaftar();
		Loop.Run(0.1f);
		Assert.True(tuker.popupDaftar.activeSelf);
		Assert.Equal("12/50", tuker.joined.text);
		tuker.Tepokan();
		Loop.Run(0.1f);
		Assert.Equal("0", server.Last("update_mission.php").form["mission"]);
		Assert.Equal("tepokanscene", Scene);
	}

	[Fact]
	public void EscapeInTheTepokanScreens()
	{
		// Both static flags are cleared first, because statics keep their values across tests. The
		// first Escape closes the open popup and stays on the scene; the second returns to
		// homescene.
		BackHomeBtn.isPopupOpen = BackHomeBtn.isPanelOpen = false;
		GameObject popup = Hidden("popup");
		Make<backClosePanel>(b => b.mustClosePanel = new[] { popup });
		Make<BackHomeBtn>();
		Loop.Frame();
		Assert.True(BackHomeBtn.isPopupOpen);
		Input.down.Add(KeyCode.Escape);
		Loop.Frame();
		Assert.False(BackHomeBtn.isPopupOpen);
		Assert.Equal("tepokanscene", Scene);
		Input.down.Add(KeyCode.Escape);
		Loop.Run(0.1f);
		Assert.Equal("homescene", Scene);
	}

	[Fact]
	public void DailyPopupAndHelpSteps()
	{
		GameObject daily = new GameObject("daily");
		tepokanPopup popup = Child(daily, "close", typeof(tepokanPopup)).GetComponent<tepokanPopup>();
		// setPopupOff(true) stores "0" in popup_tepokan, and closeMe stores the two-digit day of
		// the month while hiding the parent.
		popup.setPopupOff(true);
		Assert.Equal("0", PlayerPrefs.GetString("popup_tepokan"));
		popup.closeMe();
		Assert.False(daily.activeSelf);
		Assert.Equal(System.DateTime.Now.ToString("dd"), PlayerPrefs.GetString("popup_tepokan"));

		SuperMasterPanel panels = Make<SuperMasterPanel>(p => Fill(p));
		panels.openPanelHelp();
		// isPanelOpen is set by hand, as the open help panel would set it. Three lanjutClick calls
		// step past the last sprite, close helpPanel, clear the flag and reset the sprite to the
		// first.
		BackHomeBtn.isPanelOpen = true;
		TutorialScriptTepokan help = Make<TutorialScriptTepokan>(t => { Fill(t); t.tutorialPanel.AddComponent<Image>(); });
		help.lanjutClick();
		Assert.Same(help.allSpr[1], help.tutorialPanel.GetComponent<Image>().sprite);
		help.lanjutClick();
		help.lanjutClick();
		Assert.False(panels.helpPanel.activeSelf);
		Assert.False(BackHomeBtn.isPanelOpen);
		Assert.Same(help.allSpr[0], help.tutorialPanel.GetComponent<Image>().sprite);
	}
}
