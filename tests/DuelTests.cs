using System.Linq;
using AndroidNative;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DuelTests : World
{
	static readonly byte[] png = new Texture2D(2, 2).EncodeToPNG();

	public DuelTests() : base("tantangscene")
	{
		emailManager.mEmail = "ani@mail.id";
		emailManager.mUserID = "7";
		emailManager.mUserName = "Ani";
		emailManager.oneSignalId = "me";
		mGameManager.finalScore = 42;
		mGameManager.gameNumber = 3;
		mGameManager.instance.mission1 = "duel";
		server.Reply("a.png", png);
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
		server.Reply("search_by_random.php", "9,Budi,," + server.url + "/a.png");
		pvpManager arena = Arena();
		Loop.Frame();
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
	}

	[Fact]
	public void ChallengeByName()
	{
		server.Reply("search_by_name.php", "9,Budi,sig9," + server.url + "/a.png,3,1\n10,Budiman,me," + server.url + "/a.png,3,1");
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
		Assert.Contains("request ", FB.sent);
		arena.friendBox[0].GetComponent<listFriendFb>().InviteMe();
		Assert.Contains("request 2", FB.sent);
		Assert.Equal("Result: Invitation Success", AN_PoupsProxy.shown.Last());
	}

	[Fact]
	public void ChallengeMrRensaren()
	{
		PlayerPrefs.DeleteKey("TantangMrRensaren");
		pvpManager arena = Arena();
		Loop.Frame();
		arena.TantangMrRensaren();
		Assert.True(arena.confirmMrRensaren.activeSelf);
		arena.LawanMrRensaren();
		Loop.Run(0.1f);
		Assert.Equal("400360", server.Last("update_pvp.php").form["recipient"]);
		Assert.Single(OneSignal.posted);
		Assert.Equal(1, PlayerPrefs.GetInt("TantangMrRensaren"));
		arena.TantangMrRensaren();
		Assert.Equal("Tantangan Antara Loe & Mr Rensaren Belom Selesai!", arena.alertText.text);
	}
}
