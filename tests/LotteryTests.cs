/*
 * Drives the ticket-spending screens of the tepokan scene against canned HTTP replies: joining a
 * coupon lottery, buying lucky numbers in a quota raffle, browsing the three winner lists, and
 * exchanging tickets for a prize. The constructor sets up the logged-in user, a shared user-data
 * reply worth 20 tepokan tickets and 4 chips, and the singleton managers the screens read. Each
 * test therefore only queues its own endpoint replies and builds the prefabs that the managers
 * clone. Each test calls the screens' public methods, advances the loop so requests and image
 * downloads finish, and then checks widget text, panel visibility and the form or query fields
 * that were sent.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LotteryTests : World
{
	/// <summary>
	/// A real 2x2 PNG served as img.png, so every item image download decodes and the RawImage
	/// checks see a non-null texture.
	/// </summary>
	static readonly byte[] png = new Texture2D(2, 2).EncodeToPNG();

	/// <summary>
	/// Every test starts from these singletons; TransactionManager is created disabled, so Unity
	/// does not run its Start or Update until a test has wired its panels.
	/// </summary>
	public LotteryTests() : base("tepokanscene")
	{
		emailManager.mEmail = "ani@mail.id";
		emailManager.mPass = "rahasia";
		emailManager.mUserID = "7";
		server.Reply("img.png", png);
		// Later assertions depend on this reply: the 20 tepokan tickets decide which prize is
		// affordable and are what the ticket label shows at the end of the first test.
		server.Reply("get_user_data.php", "{\"user_ticket\":\"50\",\"user_tepokan_ticket\":\"20\",\"user_live\":\"3\",\"user_chip\":\"4\"}");
		Make<Back>();
		Make<ButtonAudioSound>();
		// Both base URLs point at the local server, so every endpoint the managers build resolves
		// to a queued reply.
		Make<RootManager>(r => { r.mUrl = server.url + "/"; r.mUrl2 = server.url + "/"; });
		Make<DataManager>(d => Fill(d));
		Make<TransactionManager>(t => { Fill(t); t.enabled = false; });
	}

	[Fact]
	public void LotteryItemsAndJoining()
	{
		// One lottery item priced at 100 tickets; its id, 31, must come back in the insert_undian
		// form.
		server.Reply("get_item_undian.php", "[{\"item_id\":\"31\",\"item_name\":\"Laptop\",\"item_image\":\"" + server.url + "/img.png\",\"item_description\":\"Undian 1 Mei\",\"item_price_nyawa\":\"2\",\"item_price_tiket\":\"100\"}]");
		// Coupon count, expected to appear in the row's itemJoin label.
		server.Reply("get_user_kupon.php", "3");
		// The assertions below read the clone through these same child paths, so the prefab must
		// contain them.
		GameObject row = Prefab("undian", typeof(RectTransform), typeof(UndianLoadSingle));
		Path(row, "namePita/itemName", typeof(Text));
		foreach (string t in new[] { "itemDate", "itemJoin" }) Path(row, t, typeof(Text));
		Path(row, "Image", typeof(RawImage));
		UndianListManager list = Make<UndianListManager>(l => { l.UndianListSingleItem = row; l.ListParent = new GameObject("list", typeof(RectTransform)); });
		list.getUndianItem();
		// 0.1 s lets the item request and its image download complete, after which the first child
		// of ListParent is the cloned row.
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
		// Opening the verify panel from the row is expected to copy that item's ticket price, 100,
		// into tiketText and show verifUndianPanel.
		item.GetComponent<UndianLoadSingle>().openVerifPanel();
		Assert.Equal("100", lottery.verifPanel.transform.Find("tiketText").GetComponent<Text>().text);
		Assert.True(lottery.verifUndianPanel.activeSelf);
		// Any reply other than success is expected to appear word for word in the failure panel,
		// while the request still carries item id 31.
		server.Reply("insert_undian.php", "KUPON SUDAH HABIS");
		lottery.insertKupon();
		Loop.Frame();
		Assert.Equal("31", server.Last("insert_undian.php").form["item_id"]);
		Assert.Equal("KUPON SUDAH HABIS", lottery.gagalPanel.transform.Find("notif").GetComponent<Text>().text);
		// A success reply shows the success panel; closing then hides the verify panel, and the
		// ticket label still reads the 20 from the constructor's user-data reply.
		server.Reply("insert_undian.php", "success");
		lottery.insertKupon();
		Loop.Frame();
		Assert.True(lottery.suksesPanel.activeSelf);
		lottery.closeUndianVerifPanel();
		Loop.Frame();
		Assert.False(lottery.verifUndianPanel.activeSelf);
		Assert.Equal("20", DataManager.instance.tepokanTicketText.text);
	}

	[Fact]
	public void LuckyNumberRaffle()
	{
		// curr_kuota 5 out of max_kuota 10 is expected to render as 50% on the row.
		server.Reply("get_undian_item.php", "[{\"item_name\":\"Sepeda Gunung\",\"item_id\":\"41\",\"curr_kuota\":\"5\",\"max_kuota\":\"10\",\"image_url\":\"" + server.url + "/img.png\"}]");
		// Two detail rows: the row's totalHoki reads 2, and the lucky-number text has one line per
		// row, where ROW 6 and 8 become 1000007 and 1000009 after the first word of the item name.
		server.Reply("get_undian_detail.php", "[{\"ROW\":\"6\"},{\"ROW\":\"8\"}]");
		server.Reply("get_undian_participant.php", "[{\"user_fullname\":\"Budi\",\"user_id\":\"9\",\"total\":\"2\",\"transaction_date\":\"1 Mei\"}]");
		server.Reply("get_photo.php", "none");
		server.Reply("insert_undian.php", "success");
		// Overrides the constructor's user data with 2 chips, which limits how many numbers the
		// purchase below may send.
		server.Reply("get_user_data.php", "{\"user_chip\":\"2\"}");
		mGameManager.instance.fromTepok = mGameManager.instance.fromTuker = false;
		Make<TabManager>(t => Fill(t));
		GameObject row = Prefab("obral", typeof(RectTransform), typeof(obralSingleItem));
		Fill(row.GetComponent<obralSingleItem>()).beli.AddComponent<Button>();
		row.GetComponent<obralSingleItem>().bar = Ui<Image>("bar").rectTransform;
		GameObject peserta = Prefab("peserta", typeof(RectTransform), typeof(obralPeserta));
		Fill(peserta.GetComponent<obralPeserta>());
		obralManager raffle = Make<obralManager>(o =>
		{
			o.listPrefabs = row;
			o.pesertaPrefab = peserta;
			Fill(o);
			o.contentList.SetActive(true);
			o.contentPeserta.SetActive(true);
			o.detailBeli = Ui<Button>("detailBeli");
			o.detailBar = Ui<Image>("detailBar").rectTransform;
		});
		// 0.2 s lets the item list, its image and the per-item detail count arrive before the
		// single row is read.
		Loop.Run(0.2f);
		obralSingleItem item = raffle.contentList.GetComponentsInChildren<obralSingleItem>().Single();
		Assert.Equal("Sepeda Gunung", item.itemName.text);
		Assert.Equal("50%", item.persenKuota.text);
		Assert.Equal("2", item.totalHoki.text);

		item.clickDetail();
		Loop.Run(0.2f);
		Assert.True(raffle.detailPanel.activeSelf);
		Assert.Equal("SEDANG BERLANGSUNG", raffle.detailStatus.text);
		Assert.Single(raffle.contentPeserta.GetComponentsInChildren<obralPeserta>());
		// The text comes from the detail rows that clickDetail fetched, so it has to follow the
		// Loop.Run above; the empty-reply case later shows it is rebuilt each time.
		raffle.OpenNomorHoki();
		Assert.Equal("Sepeda-1000007\nSepeda-1000009\n", raffle.nomorHokiText.text);

		// One press after OpenBeliNomor2 sends count 2, so the two presses here reach 3, more than
		// the 2 chips; insertUndian then opens the chips popup and sends nothing.
		item.clickInsert();
		Assert.True(raffle.beliNomorPanel.activeSelf && !TabManager.instance.popupChips.activeSelf);
		raffle.TambanNomor();
		raffle.TambanNomor();
		raffle.insertUndian();
		Assert.True(TabManager.instance.popupChips.activeSelf);
		Assert.Null(server.Last("insert_undian.php"));
		raffle.OpenBeliNomor2();
		raffle.TambanNomor();
		raffle.insertUndian();
		Loop.Frame();
		Assert.Equal("2", server.Last("insert_undian.php").form["count"]);
		Assert.Equal("41", server.Last("insert_undian.php").form["item_id"]);

		Loop.Run(0.2f);
		// An empty detail list must leave the lucky-number text empty instead of keeping the
		// previous lines.
		server.Reply("get_undian_detail.php", "[]");
		raffle.contentList.GetComponentsInChildren<obralSingleItem>().Single().clickDetail();
		Loop.Run(0.2f);
		raffle.OpenNomorHoki();
		Assert.Equal("", raffle.nomorHokiText.text);

		// Turning the object off and on makes it fetch the list again; with an unparsable reply,
		// the item panel must still be shown.
		server.Reply("get_undian_item.php", "Server error");
		raffle.gameObject.SetActive(false);
		raffle.gameObject.SetActive(true);
		Loop.Run(0.2f);
		Assert.True(raffle.itemPanel.activeSelf);
	}

	[Fact]
	public void Winners()
	{
		string img = server.url + "/img.png";
		// A tepokan winner carries its gallery as one pemenang_images value with two URLs joined
		// by '#'. The detail view is expected to split it into two image rows.
		server.Reply("get_pemenang_tepokan.php", "[{\"item_name\":\"HP\",\"pemenang_description\":\"Budi menang\",\"pemenang_logo\":\"" + img + "\",\"pemenang_images\":\"" + img + "#" + img + "\"}]");
		server.Reply("get_pemenang_undian.php", "[{\"item_name\":\"Laptop\",\"item_id\":\"31\",\"user_fullname\":\"Ani\",\"user_id\":\"7\",\"created_date\":\"1 Mei\",\"last_update\":\"2 Mei\",\"content\":\"selamat\",\"image_url\":\"" + img + "\"}]");
		server.Reply("get_pemenang_langsung.php", "[{\"item_name\":\"Pulsa\",\"item_id\":\"51\",\"user_fullname\":\"Cici\",\"user_id\":\"8\",\"created_date\":\"3 Mei\",\"last_update\":\"3 Mei\",\"content\":\"ok\",\"image_url\":\"" + img + "\"}]");
		GameObject winnerRow = Prefab("winnerRow", typeof(RectTransform), typeof(obralPemenang));
		Fill(winnerRow.GetComponent<obralPemenang>());
		GameObject button = Prefab("button", typeof(RectTransform), typeof(pemenangTepokanSingleButton));
		Path(button, "Image", typeof(RawImage));
		GameObject image = Prefab("image", typeof(RectTransform), typeof(PemenangDetailSingleImage));
		image.GetComponent<PemenangDetailSingleImage>().image = Path(image, "img", typeof(RawImage)).GetComponent<RawImage>();
		// The list parents are activated because GetComponentInChildren skips inactive objects by
		// default, and the assertions look up spawned children through it.
		Make<PemenangTepokanDetail>(d => { Fill(d); d.detailPemenangSingleItem = image; d.ListParent.SetActive(true); });
		pemenangTepokanManager tepokanWinners = Make<pemenangTepokanManager>(m => { Fill(m); m.pemenangTepokanButton = button; m.ListParent.SetActive(true); });
		PemenangUndianListManager lotteryWinners = Make<PemenangUndianListManager>(m => { Fill(m); m.PemenangUndianSingleItem = winnerRow; });
		PemenangLangsungListManager directWinners = Make<PemenangLangsungListManager>(m => { Fill(m); m.PemenangLangsungSingleItem = winnerRow; });
		PemenangManager winners = Make<PemenangManager>(m => Fill(m));

		winners.openTepokanPanel();
		Loop.Run(0.2f);
		Assert.True(winners.tepokan.activeSelf);
		pemenangTepokanSingleButton first = tepokanWinners.ListParent.GetComponentInChildren<pemenangTepokanSingleButton>();
		// Clicking the same winner again must not add the gallery a second time: the child count
		// stays at 2.
		first.onClick();
		Loop.Run(0.1f);
		Assert.Equal("Budi menang", PemenangTepokanDetail.instance.descriptionText.text);
		Assert.Equal(2, PemenangTepokanDetail.instance.ListParent.transform.childCount);
		Assert.NotNull(PemenangTepokanDetail.instance.ListParent.GetComponentInChildren<PemenangDetailSingleImage>().image.texture);
		first.onClick();
		Loop.Frame();
		Assert.Equal(2, PemenangTepokanDetail.instance.ListParent.transform.childCount);

		winners.openUndianPanel();
		Loop.Run(0.1f);
		// The undian and langsung lists share winnerRow as their prefab; passing true includes
		// inactive rows in the lookup.
		Assert.Equal("Ani", lotteryWinners.ListParent.GetComponentInChildren<obralPemenang>(true).user_fullname);
		winners.openLangsungPanel();
		Loop.Run(0.1f);
		Assert.Equal("Cici", directWinners.ListParent.GetComponentInChildren<obralPemenang>(true).user_fullname);
		// closeAllPanel is expected to hide the langsung panel and also clear the static
		// BackHomeBtn.isPanelOpen flag set here.
		BackHomeBtn.isPanelOpen = true;
		winners.closeAllPanel();
		Assert.False(winners.langsung.activeSelf || BackHomeBtn.isPanelOpen);
	}

	[Fact]
	public void ExchangeTicketsForAPrize()
	{
		// Two prizes in one category: the first costs 15 tickets, which the 20 from the
		// constructor covers, and the second costs 500, which it does not.
		server.Reply("get_item_hadiah.php", "[{\"item_id\":\"61\",\"item_name\":\"Kipas\",\"item_price\":\"15\",\"category\":\"GADGET\",\"item_image\":\"" + server.url + "/img.png\"},"
			+ "{\"item_id\":\"62\",\"item_name\":\"TV\",\"item_price\":\"500\",\"category\":\"GADGET\",\"item_image\":\"" + server.url + "/img.png\"}]");
		// Reply for the exchange-limit check; that request is expected to carry the prize's
		// category in its query.
		server.Reply("get_limit_tukar.php", "2");
		server.Reply("check_user_authorization.php", "success");
		server.Reply("make_transaction.php", "success");
		TransactionManager exchange = TransactionManager.instance;
		Path(exchange.suksesTukarPanel, "suksesNotif", typeof(Text));
		Path(exchange.suksesTukarPanel, "itemImage", typeof(RawImage));
		GameObject row = Prefab("hadiah", typeof(RectTransform), typeof(hadiahItemDetail));
		hadiahItemDetail prize = row.GetComponent<hadiahItemDetail>();
		prize.nameText = Path(row, "name", typeof(Text)).GetComponent<Text>();
		prize.priceText = Path(row, "price", typeof(Text)).GetComponent<Text>();
		prize.image = Path(row, "image", typeof(RawImage)).GetComponent<RawImage>();
		// HadiahListManager fetches on start and clones row once per prize, in reply order.
		HadiahListManager prizes = Make<HadiahListManager>(h => { h.rowPrefab = row; h.content = new GameObject("content", typeof(RectTransform)); });
		Loop.Run(0.1f);
		hadiahItemDetail[] rows = prizes.content.GetComponentsInChildren<hadiahItemDetail>();
		Assert.Equal(new[] { "Kipas", "TV" }, rows.Select(r => r.nameText.text));
		Assert.Equal(20, DataManager.instance.user_tepokan_ticket);

		// Tukar compares the price with the user's tepokan tickets before any request. 500 > 20
		// opens the not-enough panel, while 15 <= 20 moves on to the limit request and the enough
		// panel.
		rows[1].Tukar();
		Assert.True(exchange.ticketNotEnoughPanel.activeSelf);
		exchange.closeVerifPanel();
		rows[0].Tukar();
		Loop.Frame();
		Assert.True(exchange.ticketEnoughPanel.activeSelf);
		Assert.Equal("GADGET", server.Last("get_limit_tukar.php").query["category"]);
		InputField pass = Ui<InputField>();
		pass.text = "rahasia";
		// passwordField captures the field's text, and check_authorization sends it as the
		// password form field; a success reply opens the form panel titled with the chosen prize.
		exchange.passwordField(pass);
		exchange.check_authorization();
		Loop.Frame();
		Assert.Equal("rahasia", server.Last("check_user_authorization.php").form["password"]);
		Assert.True(exchange.veriFormPanel.activeSelf);
		Assert.Equal("Kipas", exchange.itemNameText.text);

		exchange.namaIF.text = "An";
		// A two-letter name is rejected as not a full name before any transaction request. Once
		// all four fields are filled, the transaction form carries item id 61 and the address.
		exchange.verifikasiInputForm();
		Assert.Equal("Nama harus diisi dengan nama lengkap", exchange.verifNotif.text);
		exchange.namaIF.text = "Ani Lestari";
		exchange.telpIF.text = "0812345";
		exchange.emailIF.text = "ani@mail.id";
		exchange.alamatIF.text = "Jl. Mawar 1";
		exchange.verifikasiInputForm();
		Loop.Frame();
		GameServer.Request sent = server.Last("make_transaction.php");
		Assert.Equal("61", sent.form["item_id"]);
		Assert.Equal("Jl. Mawar 1", sent.form["alamat"]);
		Assert.True(exchange.suksesTukarPanel.activeSelf);
		Assert.Equal("Kipas", exchange.suksesTukarPanel.transform.Find("suksesNotif").GetComponent<Text>().text);
	}
}
