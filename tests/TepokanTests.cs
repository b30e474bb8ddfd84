using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TepokanTests : World
{
	static readonly byte[] png = new Texture2D(2, 2).EncodeToPNG();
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
		server.Reply("get_tepokan_leaderboard.php", string.Join("#", Enumerable.Range(1, 10).SelectMany(i => new[] { "P" + i, (100 - i).ToString() })) + "#1 Jan");
		server.Reply("get_user_data.php", "{\"user_ticket\":\"50\",\"user_tepokan_ticket\":\"20\",\"user_live\":\"3\",\"user_chip\":\"4\"}");
		foreach (string e in new[] { "get_tangan_sakti_status.php", "get_tepok_tangan_text.php", "get_user_purchase_tangan.php" }) server.Reply(e, "0");
	}

	static TepokanManager Scene()
	{
		Make<Back>();
		Make<HikeManager>(h => h.enabled = false);
		Make<RootManager>(r => { r.mUrl = server.url + "/"; r.mUrl2 = server.url + "/"; r.imageUrl = server.url + "/"; });
		Make<TutorialController1>(t => t.panel = Ui<Image>("panel"));
		Make<DataManager>(d => Fill(d));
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
			t.tepokanBtnText = Path(t.tepokanBtn.gameObject, "text", typeof(Text), typeof(Outline)).GetComponent<Text>();
			foreach (GameObject panel in new[] { t.pemulaPanel, t.profesionalPanel })
			{
				Path(panel, "Box/itemImage", typeof(RawImage));
				Path(panel, "Box/pita/itemText", typeof(Text));
			}
		});
	}

	[Fact]
	public void BrowseAndPickAnItem()
	{
		TepokanManager tepokan = Scene();
		Loop.Run(0.3f);
		Assert.Equal(new[] { 11, 12 }, tepokan.tepokanId);
		Assert.Equal(2, tepokan.contentIcon.transform.childCount);
		Assert.Equal("TEPOK", tepokan.tepokanBtnText.text);
		Assert.Equal("HP Keren", tepokan.tepokanItemText.text);
		Assert.Equal("11", server.Last("get_user_join_tepokan.php").form["item_id"]);

		server.Reply("get_user_join_tepokan.php", "0");
		tepokan.btnPilihTepokan[1].GetComponent<Button>().onClick.Invoke();
		Loop.Run(0.3f);
		Assert.Equal(1, mGameManager.instance.selectedItemTepokan);
		Assert.Equal("12", server.Last("get_user_join_tepokan.php").form["item_id"]);
		Assert.Equal("LIAT\nPEMENANG", tepokan.tepokanBtnText.text);
		Assert.True(tepokan.profesionalPanel.activeSelf);
		Assert.NotNull(tepokan.btnPilihTepokan[1].GetComponent<IconPilihTepokan>().icon.texture);
	}
}
