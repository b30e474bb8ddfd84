/*
 * Exercises the duel features against the fake game server: finding an opponent at random or by
 * name, Facebook friends and invites, challenging Mr Rensaren, the history scene with its results,
 * ranking and revenge, and Google Play achievements. The constructor makes the current player id
 * 7, named Ani, with a score of 42 in game 3, and gives the image, update_pvp.php and
 * push_android.php fixed replies. Arena builds the tantang scene's pvpManager and its confirm
 * dialog, and History resets to the history scene with canned replies and row prefabs. Each test
 * calls button methods, advances the loop, then reads widgets, PlayerPrefs and the last request
 * sent to each endpoint.
 */
using System.Linq;
using AndroidNative;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DuelTests : World
{
	/// <summary>
	/// A valid 2 by 2 PNG, served as a.png wherever a reply gives a picture URL.
	/// </summary>
	static readonly byte[] png = new Texture2D(2, 2).EncodeToPNG();

	public DuelTests() : base("tantangscene")
	{
		emailManager.mEmail = "ani@mail.id";
		emailManager.mUserID = "7";
		emailManager.mUserName = "Ani";
		mGameManager.finalScore = 42;
		mGameManager.gameNumber = 3;
		mGameManager.instance.mission1 = "duel";
		server.Reply("a.png", png);
		// The second field of this reply, sig9, is what the push request later carries as
		// onesignalID.
		server.Reply("update_pvp.php", "success,sig9");
		server.Reply("push_android.php", "ok");
		Make<Back>();
	}

	static pvpManager Arena()
	{
		confirmTantang confirm = Make<confirmTantang>(c => { Fill(c); c.game = Ui<Image>("game"); });
		return Make<pvpManager>(p =>
		{
			Fill(p);
			Path(p.cari, "box/btn2", typeof(Image));
			p.confirm = confirm.gameObject;
			p.list = Prefab("friend", typeof(RectTransform), typeof(listFriendFb));
			Fill(p.list.GetComponent<listFriendFb>());
			p.content.SetActive(true);
		});
	}

	[Fact]
	public void ChallengeARandomPlayer()
	{
		pvpManager arena = Arena();
		Loop.Frame();
		// No reply is set for search_by_random.php yet, so this first search must end with the
		// preloader hidden and the search panel still open without the confirm dialog.
		arena.CariAcak();
		Loop.Run(0.1f);
		Assert.False(AndroidNativeUtility.preloaderShown);
		Assert.True(arena.cari.activeSelf && !arena.confirm.activeSelf);
		// Fields as the asserts use them: id 9 (the later recipient), name Budi, an empty third
		// field and the picture URL.
		server.Reply("search_by_random.php", "9,Budi,," + server.url + "/a.png");
		arena.CariAcak();
		Loop.Run(0.1f);
		Assert.Equal("Budi", confirmTantang.instance.namaText.text);
		Assert.Equal("confirmtantang", Back.instance.popupname);
		confirmTantang.instance.Lawan();
		Loop.Run(0.1f);
		GameServer.Request sent = server.Last("update_pvp.php");
		Assert.Equal("9", sent.form["recipient"]);
		Assert.Equal("42", sent.form["sender_score"]);
		Assert.Equal("3", sent.form["gamenum"]);
		Assert.Equal("sig9", server.Last("push_android.php").form["onesignalID"]);
		Assert.True(arena.popup.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("tantang_teman"));
		Assert.Equal("1", server.Last("update_mission.php").form["mission"]);

		// With a null reply to update_pvp.php, the same challenge must end on the alert.
		server.Reply("update_pvp.php", (string)null);
		confirmTantang.instance.Lawan();
		Loop.Run(0.1f);
		Assert.True(arena.alert.activeSelf);
	}

	[Fact]
	public void ChallengeByName()
	{
		// Two rows split by a newline; the second carries this device's own OneSignal.playerId,
		// and challenging that row must be refused with the same-phone alert.
		server.Reply("search_by_name.php", "9,Budi,sig9," + server.url + "/a.png,3,1\n10,Budiman," + OneSignal.playerId + "," + server.url + "/a.png,3,1");
		pvpManager arena = Arena();
		GameObject row = Prefab("lawan", typeof(RectTransform), typeof(listLawanByNama));
		listLawanByNama prefab = row.GetComponent<listLawanByNama>();
		prefab.nama = Path(row, "nama", typeof(Text)).GetComponent<Text>();
		prefab.foto = Path(row, "foto", typeof(RawImage)).GetComponent<RawImage>();
		searchLawan search = Make<searchLawan>(s => { s.rowPrefab = row; s.content = new GameObject("content", typeof(RectTransform)); });
		Loop.Frame();
		arena.InputName();
		arena.inputNamaTeman.text = "Budi";
		arena.CariTeman();
		Loop.Run(0.1f);
		Assert.Equal("Budi", server.Last("search_by_name.php").form["name"]);
		listLawanByNama[] rows = search.content.GetComponentsInChildren<listLawanByNama>();
		Assert.Equal(new[] { "Budi", "Budiman" }, rows.Select(r => r.nama.text));
		Assert.True(arena.lawanByNama.activeSelf);
		rows[1].Tantang();
		Assert.Equal("Loe Gak Bisa Tantang Pemain Yang HP-Nya Sama!", arena.alertText.text);
		rows[0].Tantang();
		Assert.Equal(9, confirmTantang.instance.idLawan);

		server.Reply("search_by_name.php", "");
		arena.CariTeman();
		Loop.Run(0.1f);
		Assert.Equal("Pemain Budi Gak Ketemu!", arena.alertText.text);
	}

	[Fact]
	public void FacebookFriendsAndInvites()
	{
		server.Reply("get_user_id_fb.php", "9");
		// The Facebook user has one friend, Budi, so GetFriends must fill exactly one friend box.
		FB.user = new FacebookUser { id = "1", firstName = "Ani" };
		FB.user.friends.Add(new FacebookUser { id = "2", firstName = "Budi", pictureUrl = server.url + "/a.png" });
		FB.LogInWithReadPermissions();
		pvpManager arena = Arena();
		Loop.Frame();
		arena.GetFriends();
		Loop.Run(0.2f);
		Assert.Single(arena.friendBox);
		Assert.Equal("Budi", arena.friendBox[0].GetComponent<listFriendFb>().username);
		arena.Invite();
		// Invite sends a request with nothing after "request ", while InviteMe on a friend's box
		// sends one to that friend's id 2.
		Assert.Contains("request ", FB.sent);
		arena.friendBox[0].GetComponent<listFriendFb>().InviteMe();
		Assert.Contains("request 2", FB.sent);
		Assert.Equal("Result: Invitation Success", AN_PoupsProxy.shown.Last());
	}

	[Fact]
	public void ChallengeMrRensaren()
	{
		// Starts with no pending Mr Rensaren challenge; challenging sets the key to 1, and a
		// second try is then refused.
		PlayerPrefs.DeleteKey("TantangMrRensaren");
		pvpManager arena = Arena();
		Loop.Frame();
		arena.TantangMrRensaren();
		Assert.True(arena.confirmMrRensaren.activeSelf);
		arena.LawanMrRensaren();
		Loop.Run(0.1f);
		// Mr Rensaren is the fixed recipient 400360, the same id the history records use for him.
		Assert.Equal("400360", server.Last("update_pvp.php").form["recipient"]);
		// Instead of a push to a rival, exactly one OneSignal post goes to this device's own
		// player id, with a delivery time of day in HH:MM form.
		Assert.Equal(new[] { OneSignal.playerId }, Assert.Single(OneSignal.posted)["include_player_ids"]);
		Assert.Matches(@"^\d\d:\d\d$", (string)OneSignal.posted[0]["delivery_time_of_day"]);
		Assert.Equal(1, PlayerPrefs.GetInt("TantangMrRensaren"));
		arena.TantangMrRensaren();
		Assert.Equal("Tantangan Antara Loe & Mr Rensaren Belom Selesai!", arena.alertText.text);
	}

	static GameObject LogRow(string name)
	{
		GameObject row = Prefab(name, typeof(RectTransform), typeof(Image), typeof(listLogBox));
		listLogBox log = row.GetComponent<listLogBox>();
		log.statusText = Path(row, "status", typeof(Text)).GetComponent<Text>();
		log.lawanText = Path(row, "lawan", typeof(Text)).GetComponent<Text>();
		log.poinText = Path(row, "poin", typeof(Text)).GetComponent<Text>();
		log.game = Path(row, "game", typeof(Image)).GetComponent<Image>();
		log.mask = Path(row, "mask");
		log.expired = Path(row, "expired");
		log.result = Enumerable.Range(0, 5).Select(i => new Sprite()).ToArray();
		return row;
	}

	/// <summary>
	/// Resets to the history scene with its managers and replies: 120 points, the given duel
	/// records, a ranking, the weekly winners and an acknowledgement for update_pvp_notif.php;
	/// TantangMrRensaren starts at 1.
	/// </summary>
	static historyManager History(string records)
	{
		Loop.Reset("historyscene");
		Make<mGameManager>();
		Make<emailManager>();
		Make<AudioManager>(a => a.allAudio = new AudioClip[9], null, typeof(AudioSource));
		Make<Back>();
		emailManager.instance.avatar = new Texture2D(1, 1);
		PlayerPrefs.SetInt("info_duel", 1);
		PlayerPrefs.SetInt("TantangMrRensaren", 1);
		server.Reply("get_user_point.php", "120");
		server.Reply("get_data_pvp.php", records);
		// Ten ranking entries joined by '#', with a trailing '#': i = 1 gives "P1,99" and i = 10
		// gives "P10,90".
		server.Reply("get_classement.php", string.Join("#", Enumerable.Range(1, 10).Select(i => "P" + i + "," + (100 - i))) + "#");
		// The tests expect the first four names in jawaraName and W1 to W4 in hadiahMingguan, W4
		// at index 3.
		server.Reply("get_jawara.php", "J1,J2,J3,J4,Pulsa,W1,W2,W3,W4");
		server.Reply("update_pvp_notif.php", "ok");
		GameObject result = Hidden("result", typeof(resultDuel));
		Fill(result.GetComponent<resultDuel>());
		Path(result, "box/Expired"); Path(result, "box/Revenge"); Path(result, "box/Rematch");
		return Make<historyManager>(h =>
		{
			h.listTantangan = LogRow("tantangan");
			h.listHasil = LogRow("hasil");
			h.klasemenBox = Enumerable.Range(0, 10).Select(i => { classementBox c = new GameObject("k" + i, typeof(classementBox)).GetComponent<classementBox>(); c.nameText = Ui<Text>(); c.pointText = Ui<Text>(); return c; }).ToArray();
			h.jawaraName = Enumerable.Range(0, 4).Select(i => Ui<Text>()).ToArray();
			h.hadiahMingguan = Enumerable.Range(0, 4).Select(i => Ui<Text>()).ToArray();
			h.hasil = Enumerable.Range(0, 6).Select(i => Hidden("hasil" + i)).ToArray();
			h.result = result;
			Fill(h);
			foreach (GameObject g in new[] { h.contentTantangan, h.contentHasil }) g.SetActive(true);
			Path(h.notifTantangan, "Text", typeof(Text));
			Path(h.notifHasil, "Text", typeof(Text));
		});
	}

	[Fact]
	public void DuelHistoryAndResponding()
	{
		// One record, fields as the tests use them: id 1, sender 9, recipient 7 (this player),
		// status Waiting, game 2, opponent Budi; as recipient the player sees "Loe DITANTANG" and
		// a badge of 1, and accepting loads game2.
		historyManager history = History("1,9,7,10,0,Waiting,2,1,Budi,default,3,1#");
		server.Reply("get_classement.php", "P1,99#P2,98#");
		responTantang respon = Make<responTantang>(r => { Fill(r); r.game = Ui<Image>("game"); }, "respon");
		Loop.Run(0.3f);
		Assert.Equal("120", history.pointText.text);
		listLogBox challenge = history.contentTantangan.GetComponentInChildren<listLogBox>();
		Assert.Equal("Loe DITANTANG", challenge.statusText.text);
		Assert.Equal("1", history.notifTantangan.transform.Find("Text").GetComponent<Text>().text);
		challenge.Go();
		Assert.Equal("respontantang", Back.instance.popupname);
		Assert.Equal("Budi", respon.namaText.text);
		respon.Lawan();
		Loop.Frame();
		Assert.True(emailManager.isDuel);
		Assert.Equal(2, mGameManager.lvlnum);
		Assert.Equal("game2", Scene);
		emailManager.isDuel = false;
		history.OpenClassement();
		Assert.Equal("P2", history.klasemenBox[1].nameText.text);
	}

	[Fact]
	public void SeeAResultAndTheWeeklyRanking()
	{
		// Player 7 challenged Mr Rensaren (400360), status Done, scores 30 and 20; the test
		// expects hasil[1], the result WinMrRensaren, and the win counted only once when the
		// result is opened again.
		historyManager history = History("2,7,400360,30,20,Done,3,0,Mr Rensaren,default,3,1#");
		Loop.Run(0.3f);
		history.TabHasil();
		history.contentHasil.GetComponentInChildren<listLogBox>().Go();
		Assert.True(history.hasil[1].activeSelf);
		Assert.Equal("WinMrRensaren", resultDuel.instance.result);
		Assert.Equal(1, PlayerPrefs.GetInt("menang_tantang_mr.rensaren"));
		resultDuel.instance.CloseResult();
		Loop.Frame();
		Assert.Equal(0, PlayerPrefs.GetInt("TantangMrRensaren"));
		Assert.Equal("WinMrRensaren", server.Last("update_pvp_notif.php").form["result"]);
		Assert.False(history.result.activeSelf);
		history.contentHasil.GetComponentInChildren<listLogBox>().Go();
		Assert.Equal(1, PlayerPrefs.GetInt("menang_tantang_mr.rensaren"));

		history.OpenClassement();
		Assert.Equal("P3", history.klasemenBox[2].nameText.text);
		Assert.Equal("J1", history.jawaraName[0].text);
		Assert.Equal("W4", history.hadiahMingguan[3].text);
	}

	[Fact]
	public void RevengeALostDuel()
	{
		// Two records: box[0] is a Done duel Budi sent to player 7 in game 4, which offers
		// Revenge, and box[1] a Waiting challenge to Mr Rensaren, whose closing leaves
		// TantangMrRensaren at 1.
		historyManager history = History("3,9,7,50,10,Done,4,1,Budi,default,3,1#4,7,400360,5,0,Waiting,2,1,Mr Rensaren,default,3,1#");
		Loop.Run(0.3f);
		history.TabHasil();
		history.box[1].GetComponent<listLogBox>().Go();
		Assert.Equal("Waiting", resultDuel.instance.result);
		resultDuel.instance.CloseResult();
		Assert.Equal(1, PlayerPrefs.GetInt("TantangMrRensaren"));
		history.box[0].GetComponent<listLogBox>().Go();
		Assert.True(history.result.transform.Find("box/Revenge").gameObject.activeSelf);
		resultDuel.instance.Revange();
		Loop.Frame();
		Assert.Equal("game4", Scene);
		Assert.Equal(4, mGameManager.lvlnum);

		// The game scene that revenge loads; closing its game-over window sends the duel back to
		// Budi (9) through update_pvp.php and pushes to sig9.
		Make<mAdMobManager>();
		Make<HikeManager>(h => h.enabled = false);
		gameoverWindow window = Make<gameoverWindow>(g => { Fill(g); g.logo.AddComponent<SpriteRenderer>(); }, "window", typeof(SpriteRenderer));
		Loop.Run(0.1f);
		Assert.True(window.selesaiDuel.activeSelf);
		window.CloseSelesaiDuel();
		Loop.Run(0.1f);
		Assert.Equal("9", server.Last("update_pvp.php").form["recipient"]);
		Assert.Equal("sig9", server.Last("push_android.php").form["onesignalID"]);
		Assert.False(emailManager.isRevange);
	}

	[Fact]
	public void GooglePlayGamesAndAchievements()
	{
		server.Reply("update_tiket_achievement.php", "ok");
		GooglePlayManager.achievements.AddRange(new[]
		{
			new GPAchievement { Id = "achievement_cebaners", Name = "Cebaners" },
			new GPAchievement { Id = "achievement_waktu_sakti_5x", Name = "Waktu Sakti 5x" },
			new GPAchievement { Id = "achievement_nonton_video_5x", Name = "Nonton Video 5x", State = GPAchievementState.STATE_UNLOCKED },
		});
		// With a SUCCESS answer the connection completes within one frame, and achievement ids are
		// stored in PlayerPrefs under their names, such as "Waktu Sakti 5x".
		GooglePlayConnection.answer = GP_ConnectionResultCode.SUCCESS;
		Make<playServiceManager>();
		Loop.Frame();
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);
		Assert.Equal("achievement_waktu_sakti_5x", PlayerPrefs.GetString("Waktu Sakti 5x"));

		// With waktu_sakti at 12 both locked achievements must end unlocked, yet only one ticket
		// request may be sent.
		PlayerPrefs.SetInt("waktu_sakti", 12);
		Make<achievementManager>();
		Loop.Run(0.1f);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, GooglePlayManager.achievements[0].State);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, GooglePlayManager.achievements[1].State);
		Assert.Single(server.Requests("update_tiket_achievement.php"));
		Assert.True(PlayerPrefs.HasKey("7_achieve_waktu_sakti_1"));
		playServiceManager.instance.showAchievementsUI();
		Assert.True(GooglePlayManager.uiShown);

		playServiceManager.instance.Disconnect();
		Assert.Equal(0, PlayerPrefs.GetInt("login_google"));
		PlayerPrefs.SetInt("login_google", 1);
		GooglePlayConnection.answer = GP_ConnectionResultCode.CANCELED;
		playServiceManager.instance.Connect();
		Assert.Equal(0, PlayerPrefs.GetInt("login_google"));
	}
}
