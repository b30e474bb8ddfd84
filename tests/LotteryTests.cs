using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LotteryTests : World
{
	static readonly byte[] png = new Texture2D(2, 2).EncodeToPNG();

	public LotteryTests() : base("tepokanscene")
	{
		emailManager.mEmail = "ani@mail.id";
		emailManager.mPass = "rahasia";
		emailManager.mUserID = "7";
		server.Reply("img.png", png);
		server.Reply("get_user_data.php", "{\"user_ticket\":\"50\",\"user_tepokan_ticket\":\"20\",\"user_live\":\"3\",\"user_chip\":\"4\"}");
		Make<Back>();
		Make<ButtonAudioSound>();
		Make<RootManager>(r => { r.mUrl = server.url + "/"; r.mUrl2 = server.url + "/"; });
		Make<DataManager>(d => Fill(d));
		Make<TransactionManager>(t => { Fill(t); t.enabled = false; });
	}

	[Fact]
	public void LotteryItemsAndJoining()
	{
		server.Reply("get_item_undian.php", "[{\"item_id\":\"31\",\"item_name\":\"Laptop\",\"item_image\":\"" + server.url + "/img.png\",\"item_description\":\"Undian 1 Mei\",\"item_price_nyawa\":\"2\",\"item_price_tiket\":\"100\"}]");
		server.Reply("get_user_kupon.php", "3");
		GameObject row = Prefab("undian", typeof(RectTransform), typeof(UndianLoadSingle));
		Path(row, "namePita/itemName", typeof(Text));
		foreach (string t in new[] { "itemDate", "itemJoin" }) Path(row, t, typeof(Text));
		Path(row, "Image", typeof(RawImage));
		UndianListManager list = Make<UndianListManager>(l => { l.UndianListSingleItem = row; l.ListParent = new GameObject("list", typeof(RectTransform)); });
		list.getUndianItem();
		Loop.Run(0.1f);
		Transform item = list.ListParent.transform.GetChild(0);
		Assert.Equal("Laptop", item.Find("namePita/itemName").GetComponent<Text>().text);
		Assert.Equal("KUPON UNDIAN LOE : 3", item.Find("itemJoin").GetComponent<Text>().text);
		Assert.NotNull(item.Find("Image").GetComponent<RawImage>().texture);

		mGameManager.instance.fromTepok = mGameManager.instance.fromTuker = false;
		Make<TabManager>(t => { Fill(t); Child(t.borderResource, "tiketTepokBorder"); foreach (Button b in new[] { t.tepokanBtn, t.hadiahBtn, t.undianBtn }) b.gameObject.AddComponent<Image>(); });
		UndianManager lottery = Make<UndianManager>(u =>
		{
			Fill(u);
			Path(u.verifPanel, "nyawaText", typeof(Text));
			Path(u.verifPanel, "tiketText", typeof(Text));
			Path(u.gagalPanel, "notif", typeof(Text));
		});
		Loop.Frame();
		item.GetComponent<UndianLoadSingle>().openVerifPanel();
		Assert.Equal("100", lottery.verifPanel.transform.Find("tiketText").GetComponent<Text>().text);
		Assert.True(lottery.verifUndianPanel.activeSelf);
		server.Reply("insert_undian.php", "KUPON SUDAH HABIS");
		lottery.insertKupon();
		Loop.Frame();
		Assert.Equal("31", server.Last("insert_undian.php").form["item_id"]);
		Assert.Equal("KUPON SUDAH HABIS", lottery.gagalPanel.transform.Find("notif").GetComponent<Text>().text);
		server.Reply("insert_undian.php", "success");
		lottery.insertKupon();
		Loop.Frame();
		Assert.True(lottery.suksesPanel.activeSelf);
		lottery.closeUndianVerifPanel();
		Loop.Frame();
		Assert.False(lottery.verifUndianPanel.activeSelf);
		Assert.Equal("20", DataManager.instance.tepokanTicketText.text);
	}
}
