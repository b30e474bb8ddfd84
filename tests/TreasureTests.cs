/*
 * Tests that drive the treasure scene's managers against the shared fake server. Each test
 * registers canned replies, builds a manager with Make and Fill, advances the game loop, and then
 * checks UI state, the form fields sent to each endpoint, and scene changes. The constructor sets
 * the defaults every test starts with, and Treasure builds the main hartaManager. A test changes
 * one answer by replying again for the same endpoint before it builds the manager that uses it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using AndroidNative;
using Xunit;

public class TreasureTests : World
{
	/// <summary>
	/// The World constructor resets the server and the loop with this scene, so every Scene
	/// assertion compares against "hartascene" unless the code under test loads another scene.
	/// </summary>
	public TreasureTests() : base("hartascene")
	{
		emailManager.mEmail = "ani@mail.id";
		emailManager.mUserID = "7";
		Make<iap>();
		server.Reply("get_harta_status.php", "2#0#0");
		server.Reply("get_user_data.php", "{\"user_ticket\":\"50\",\"user_tepokan_ticket\":\"20\",\"user_live\":\"3\",\"user_chip\":\"4\"}");
		server.Reply("check_daily_fortune2.php", "10799");
		server.Reply("claim_harta.php", "WAKTU SAKTI 1 HARI");
		server.Reply("insert_fortune.php", "ok");
	}

	/// <summary>
	/// Fill gives hidden objects to the unset GameObject and UI fields. The popup gets 16 separate
	/// textures, so Assert.Same can tell which index a claim result picked.
	/// </summary>
	static hartaManager Treasure() => Make<hartaManager>(h =>
	{
		Fill(h);
		h.serverUrl = "https://treasure.example/harta/api/";
		h.vip_button = Enumerable.Range(0, 3).Select(i => Ui<Button>("vip" + i)).ToArray();
		// Each VIP button gets an Image.
		foreach (Button b in h.vip_button) b.gameObject.AddComponent<Image>();
		popupSelamat selamat = h.popupSelamat.AddComponent<popupSelamat>();
		selamat.item_image = new GameObject("itemImage", typeof(RawImage));
		selamat.item_name = Ui<Text>("itemName");
		selamat.item_texture = Enumerable.Range(0, 16).Select(i => (Texture)new Texture2D(1, 1)).ToArray();
	});

	[Fact]
	public void TreasureStatusVipAndBalances()
	{
		hartaManager harta = Treasure();
		Loop.Run(0.2f);
		// The secure field must be the MD5 of user id "7" followed by a fixed salt string, checked
		// against the request actually sent.
		Assert.Equal(mHashManager.Md5Sum("7USER_ID_SALT_PLACEHOLDER"), server.Last("get_harta_status.php").form["secure"]);
		Assert.True(harta.isVIP);
		// The constructor's status reply "2#0#0" is expected to enable vip_button[1] but not
		// vip_button[0].
		Assert.True(harta.vip_button[1].interactable && !harta.vip_button[0].interactable);
		Assert.True(harta.daily_btn.interactable);
		// The text fields show user_ticket "50" and user_live "3" from the get_user_data reply.
		Assert.Equal("50", harta.coin_text.text);
		Assert.Equal("3", harta.nyawa_text.text);
		harta.openHartaVip();
		Assert.True(harta.panel_VIP.activeSelf);
		harta.claimHartaVip();
		// One frame lets the claim request finish before the popup is read.
		Loop.Frame();
		Assert.Equal(mHashManager.Md5Sum("7USER_ID_SALT_PLACEHOLDER"), server.Last("claim_harta.php").form["secure"]);
		popupSelamat selamat = harta.popupSelamat.GetComponent<popupSelamat>();
		Assert.Equal("WAKTU SAKTI 1 HARI", selamat.item_name.text);
		// The claim reply "WAKTU SAKTI 1 HARI" is expected to pick texture index 1.
		Assert.Same(selamat.item_texture[1], selamat.item_image.GetComponent<RawImage>().texture);
		harta.beli_harta();
		Loop.Frame();
		// No purchase is set up on the iap made in the constructor, so buying is expected to show
		// the failure message.
		Assert.Equal("Product Purchase Failed", AndroidMessage.shown.title);

		// A new hartaManager is built after the reply changes, so its startup check reads "none".
		server.Reply("check_daily_fortune2.php", "none");
		harta = Treasure();
		Loop.Run(1.5f);
		Assert.True(harta.fortune_btn.interactable);
	}


	[Fact]
	public void FortuneWheelCountsDownOnceASecond()
	{
		server.Reply("check_daily_fortune2.php", "10800");
		hartaManager harta = Treasure();
		SpinWheel wheel = Make<SpinWheel>(w =>
		{
			Fill(w);
			w.prize = new List<int> { 1, 2, 3, 4 };
			w.animationCurves = new List<AnimationCurve> { new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)) };
			// The wheel shares harta's fortune_btn, so the button state set by either one is what
			// the test asserts.
			w.fortune_btn = harta.fortune_btn;
			foreach (GameObject g in new[] { w.nyawa, w.tiket, w.coin }) g.AddComponent<Animation>();
			w.fortune_btn.gameObject.AddComponent<Image>();
		});
		Loop.Run(1.5f);
		Assert.True(harta.fortune_btn.interactable);
		wheel.rotateWhell();
		Loop.Run(0.1f);
		// This endpoint's secure field is keyed by the email plus a salt, not by the user id.
		Assert.Equal(mHashManager.Md5Sum("ani@mail.idEMAIL_SALT_PLACEHOLDER"), server.Last("insert_fortune.php").form["secure"]);
		Loop.Run(6f);
		Assert.True(harta.countdown.activeSelf);
		int before = harta.timer;
		Loop.Run(10f);
		// Ten seconds of loop time should lower timer by about ten. The range 9 to 11 allows for
		// where frame boundaries fall.
		Assert.InRange(before - harta.timer, 9, 11);
		wheel.closePanel();
		Loop.Frame();
		Assert.Equal("hartascene", Scene);
	}

	/// <summary>
	/// Builds a prefab hadiahItem row with image, name, claim and dot0 to dot4 children made
	/// through Path. Fill then covers the remaining public fields.
	/// </summary>
	static GameObject PrizeRow(string name)
	{
		GameObject row = Prefab(name, typeof(RectTransform), typeof(hadiahItem));
		hadiahItem item = row.GetComponent<hadiahItem>();
		item.image = Path(row, "image", typeof(RawImage)).GetComponent<RawImage>();
		item.item_name = Path(row, "name", typeof(Text)).GetComponent<Text>();
		item.claim_btn = Path(row, "claim", typeof(Image), typeof(Button)).GetComponent<Button>();
		item.buletan = Enumerable.Range(0, 5).Select(i => Path(row, "dot" + i, typeof(Image))).ToArray();
		Fill(item);
		return row;
	}

	[Fact]
	public void ClawMachineAndItsPrizes()
	{
		// Serves a PNG encoded from a 2x2 texture. The image_url in the claw item reply points at
		// it.
		server.Reply("img.png", new Texture2D(2, 2).EncodeToPNG());
		server.Reply("get_claw_item.php", "[{\"item_id\":\"81\",\"item_counter\":\"3\",\"image_url\":\"" + server.url + "/img.png\",\"item_name\":\"BONEKA\"}]");
		server.Reply("get_claw_user.php", "[{\"item_id\":\"81\",\"counter\":\"3\",\"claimed\":\"0\"}]");
		server.Reply("random_claw.php", "TIKET 100");
		server.Reply("claim_claw_item.php", "BONEKA dikirim");
		// Both URLs point at the fake server, so the claw requests get the canned replies.
		Make<RootManager>(r => { r.mUrl = server.url + "/"; r.mUrl2 = server.url + "/"; });
		Make<DataManager>(d => Fill(d));
		clawManager claw = Make<clawManager>(c =>
		{
			c.itemSingle = PrizeRow("row");
			c.itemSingleDetail = PrizeRow("detail");
			c.bolas = new[] { Prefab("bola", typeof(RectTransform)) };
			c.itemBoxs = new GameObject[0];
			Fill(c);
			// The list parents are activated because GetComponentInChildren skips inactive objects
			// by default, and the rows are looked up under them.
			c.ListParent.SetActive(true);
			c.ListParentDetail.SetActive(true);
			c.klik_btn.gameObject.AddComponent<Image>();
			c.clawItem.AddComponent<Image>();
			popupSelamat selamat = c.panelSelamat.AddComponent<popupSelamat>();
			selamat.item_image = new GameObject("itemImage", typeof(RawImage));
			selamat.item_name = Ui<Text>("itemName");
			selamat.item_texture = Enumerable.Range(0, 16).Select(i => (Texture)new Texture2D(1, 1)).ToArray();
		});
		Loop.Run(0.3f);
		hadiahItem row = claw.ListParent.GetComponentInChildren<hadiahItem>();
		Assert.Equal("BONEKA", row.item_name.text);
		// The ticket count drops to 5 before the first start. The second startMachine is then
		// expected to open panelBeliCoin without sending another random_claw request.
		server.Reply("get_user_data.php", "{\"user_ticket\":\"5\",\"user_tepokan_ticket\":\"20\",\"user_live\":\"3\",\"user_chip\":\"4\"}");
		claw.claw.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-95f, 390f, 0f);
		claw.claw.AddComponent<Rigidbody2D>();
		claw.claw.AddComponent<Animation>();
		claw.startMachine();
		Loop.Frame();
		Assert.False(claw.panelBeliCoin.activeSelf);
		Assert.Equal(mHashManager.Md5Sum("7YOUR_SECURE_SALT"), server.Last("random_claw.php").form["secure"]);
		Assert.Equal("TIKET 100", claw.selamat_item_text.text);
		popupSelamat popup = claw.panelSelamat.GetComponent<popupSelamat>();
		// The reply "TIKET 100" is expected to pick texture index 5.
		Assert.Same(popup.item_texture[5], popup.item_image.GetComponent<RawImage>().texture);

		hadiahItem prize = claw.ListParentDetail.GetComponentInChildren<hadiahItem>();
		prize.ClaimItem();
		Loop.Frame();
		Assert.Equal("81", server.Last("claim_claw_item.php").form["item_id"]);
		// This waits up to 15 s of loop time for claw_started to clear, and fails if it never
		// does.
		Assert.True(Loop.RunUntil(() => !claw.claw_started, 15f));
		claw.startMachine();
		Assert.True(claw.panelBeliCoin.activeSelf);
		// A single random_claw request proves the second start stopped at the buy-coin panel.
		Assert.Single(server.Requests("random_claw.php"));
		claw.beliCoin();
		Loop.Frame();
		Assert.True(mGameManager.instance.buyKoin);
		Assert.Equal("beliscene", Scene);
		mGameManager.instance.buyKoin = false;
	}

	[Fact]
	public void DailyGift()
	{
		server.Reply("claim_daily.php", "ok");
		// The state of each button's BoxCollider2D shows whether that day or trial can be tapped.
		GameObject Btn(string n) => new GameObject(n, typeof(SpriteRenderer), typeof(BoxCollider2D));
		dailyGiftManager gift = Make<dailyGiftManager>(d =>
		{
			d.allDayBtn = Enumerable.Range(0, 7).Select(i => Btn("day" + i)).ToArray();
			d.allTrialBtn = Enumerable.Range(0, 5).Select(i => Btn("trial" + i)).ToArray();
			d.itemPic = Btn("pic");
			d.itemBtn = Btn("itemBtn");
			Fill(d);
		});
		// The two checks use "0#3" and "1#2". The first opens the trial panel and the second the
		// daily panel, and in both the enabled button is one below the second field.
		server.Reply("check_daily_gift.php", "0#3");
		gift.check_gift();
		Loop.Frame();
		Assert.True(gift.trialPanel.activeSelf);
		Assert.True(gift.allTrialBtn[2].GetComponent<BoxCollider2D>().enabled);
		Assert.Equal("BAJU SAKTI", gift.itemTittle.text);

		server.Reply("check_daily_gift.php", "1#2");
		gift.check_gift();
		Loop.Frame();
		Assert.True(gift.dailyPanel.activeSelf);
		Assert.True(gift.allDayBtn[1].GetComponent<BoxCollider2D>().enabled);
		GameObject day = gift.allDayBtn[1];
		day.transform.SetParent(Path(gift.gameObject, "panel").transform);
		// The static canChoose must be true for the click to count. canClose stays false until the
		// claim_daily request has returned.
		dailyGiftManager.canChoose = true;
		day.AddComponent<dailyGiftBtn>().SendMessage("OnMouseDown");
		Assert.False(dailyGiftManager.canClose);
		Loop.Run(0.1f);
		Assert.Equal("ani@mail.id", server.Last("claim_daily.php").form["user_email"]);
		Assert.True(dailyGiftManager.canClose);
		Assert.Equal("hartascene", Scene);

		// A reply that cannot be parsed is expected to send the player to loginscene.
		server.Reply("check_daily_gift.php", "oops");
		gift = Make<dailyGiftManager>(d => Fill(d));
		gift.check_gift();
		Loop.Run(0.1f);
		Assert.Equal("loginscene", Scene);
	}
}
