/*
 * Exercises the shop scene and the screens that lead into it: daily free items, billing purchases,
 * payment outside the store, code redemption, custom codes, home-screen promotions and the
 * top-apps offer. The constructor creates the helper components, sets tutorial_shop to 3, signs a
 * user in, and stubs check_shop4.php and check_bonus_toko.php. Shop then builds a purchaseManager
 * with its buttons and package paths. Each test runs the loop long enough for the stubbed requests
 * to finish, then asserts on UI state, posted forms and PlayerPrefs.
 */
using System.Globalization;
using System.Linq;
using AndroidNative;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : World
{
	public ShopTests() : base("beliscene")
	{
		Make<Back>();
		Make<mAppsFlyerManager>();
		Make<mFBTrackPurchaseManager>();
		Make<TutorialController1>(t => t.panel = Ui<Image>("panel"));
		Make<iap>();
		PlayerPrefs.SetInt("tutorial_shop", 3);
		emailManager.mEmail = "ani@mail.id";
		emailManager.mUserID = "7";
		emailManager.mCode = "ANI7";
		mGameManager.instance.googleOnly = false;
		// OpenTheShop's assertions on the free items and on the two tepok buttons depend on these
		// '#'-separated values.
		server.Reply("check_shop4.php", "0#1#0#1#0");
		server.Reply("check_bonus_toko.php", "1#0#0#0#0");
	}

	/// <summary>
	/// Gives each shop button the Image and Button components that the assertions read through
	/// Button.enabled.
	/// </summary>
	static GameObject Button(string name) => new GameObject(name, typeof(RectTransform), typeof(Image), typeof(Button));

	/// <summary>
	/// Creates ten payment buttons and five free-item buttons, each free item with a Block child.
	/// For each of the eight package names it adds a Btn4 and Btn2 to Btn5 under a scroll view,
	/// which makes 8 × 5 = 40 paths in the package tree.
	/// </summary>
	static purchaseManager Shop() => Make<purchaseManager>(p =>
	{
		p.btnPayment = Enumerable.Range(0, 10).Select(i => Button("pay" + i)).ToArray();
		p.freeItem = Enumerable.Range(0, 5).Select(i => { GameObject f = Button("free" + i); Child(f, "Block"); return f; }).ToArray();
		p.btnPaket = Button("paket"); p.btnTepokSakti = Button("tepokSakti"); p.btnTepokKilat = Button("tepokKilat");
		p.paketPrefab = Prefab("paketBox", typeof(RectTransform), typeof(paketBox));
		Fill(p);
		foreach (string n in new[] { "WaktuSakti", "TopiSakti", "KacamataSakti", "BajuSakti", "Koin", "PacarSakti", "TepokSakti", "TepokKilat" })
		{
			Path(p.package, "Box/" + n + "/Btn4");
			for (int b = 2; b <= 5; b++) Path(p.package, "Box/" + n + "/Scroll View/Viewport/Content/Btn" + b);
		}
	});

	[Fact]
	public void OpenTheShop()
	{
		// Two promo names are expected to produce two paketBox children in paketContent.
		mGameManager.instance.promoSaktiName.Clear();
		mGameManager.instance.promoSaktiName.AddRange(new[] { "promo_1", "promo_2" });
		// With buyKoin set, the shop is expected to open on its package with packNum 4. The flag
		// is reset at the end because it lives on the shared mGameManager.instance.
		mGameManager.instance.buyKoin = true;
		purchaseManager shop = Shop();
		Loop.Run(0.1f);
		Assert.Equal("7", server.Last("check_shop4.php").query["user_id"]);
		Assert.False(shop.freeItem[0].activeSelf);
		Assert.True(shop.freeItem[1].GetComponent<Button>().enabled);
		Assert.Equal(2, shop.paketContent.transform.childCount);
		Assert.True(shop.package.activeSelf);
		Assert.Equal(4, shop.packNum);
		Assert.True(shop.btnTepokSakti.GetComponent<Button>().enabled);
		Assert.False(shop.btnTepokKilat.GetComponent<Button>().enabled);
		Assert.Contains("visit_shop", AppsFlyer.events);
		mGameManager.instance.buyKoin = false;
	}

	[Fact]
	public void ClaimTheFreeDailyItem()
	{
		server.Reply("claim_bonus_toko.php", "success");
		purchaseManager shop = Shop();
		Loop.Run(0.1f);
		shop.AmbilFree(2);
		Loop.Run(0.1f);
		// The claimed slot, 2, is expected as the last form value. The claim day is stored in the
		// short date format, and a shop built again the same day is expected to show Block on
		// freeItem[1].
		Assert.Equal("2", server.Last("claim_bonus_toko.php").form.Values.Last());
		Assert.Equal(System.DateTime.Now.ToString("d"), PlayerPrefs.GetString("free_item_toko"));
		Assert.True(shop.confirm.activeSelf);
		purchaseManager tomorrow = Shop();
		Loop.Run(0.1f);
		Assert.True(tomorrow.freeItem[1].transform.Find("Block").gameObject.activeSelf);
	}

	[Fact]
	public void BuyThroughBilling()
	{
		purchaseManager shop = Shop();
		Loop.Run(0.1f);
		// The first attempt runs while AndroidInAppPurchaseManager.pays is false, so it is
		// expected to fail, close the package, payment and loading windows, and buy nothing.
		shop.setPackage(4);
		shop.setPackageNum(1);
		Assert.True(shop.payment.activeSelf);
		shop.inAppPurchase();
		Loop.Frame();
		Assert.Equal("Product Purchase Failed", AndroidMessage.shown.title);
		Assert.False(shop.package.activeSelf || shop.payment.activeSelf || shop.loadingWindow.activeSelf);
		Assert.Empty(AndroidInAppPurchaseManager.bought);

		// With pays set, the same package is expected to record order "koin" and post qty "20". It
		// should also consume koin_20, log af_purchase and an FB purchase of 5000, and save one
		// order for user 7.
		AndroidInAppPurchaseManager.pays = true;
		server.Reply("update_order_id.php", "success");
		server.Reply("update_buy_koin.php", "1");
		FB.Init();
		shop.setPackage(4);
		shop.setPackageNum(1);
		shop.inAppPurchase();
		Loop.Run(0.1f);
		Assert.Equal("koin", server.Last("update_order_id.php").form["order"]);
		Assert.Equal("20", server.Last("update_buy_koin.php").form["qty"]);
		Assert.Equal(new[] { "koin_20" }, AndroidInAppPurchaseManager.consumed);
		Assert.True(shop.confirm.activeSelf);
		Assert.Contains("af_purchase", AppsFlyer.events);
		Assert.Contains(FB.sent, s => s.StartsWith("purchase 5000"));
		Assert.Equal(1, PlayerPrefs.GetInt("7_orderCount"));
		Assert.Equal("Null", PlayerPrefs.GetString("7_order_id_0"));
	}

	[Fact]
	public void PayOutsideGoogle()
	{
		purchaseManager shop = Shop();
		Loop.Run(0.1f);
		shop.setPackage(4);
		shop.setPackageNum(1);
		// Choosing a method other than the store opens a payment URL built from code ANI7 and pack
		// 1. Only the prefix up to secret= is checked, because the test does not fix the rest.
		shop.setMethodName("telkom");
		Assert.Contains(Application.openedUrls, u => u.StartsWith("http://shop.example/codapay/ticket.php?code=ANI7&pack=1&secret="));
	}

	[Fact]
	public void RedeemACode()
	{
		server.Reply("insert_kode_sakti.php", "success");
		inputCode code = Make<inputCode>(i =>
		{
			Fill(i);
			Child(Child(Child(i.canvasTutorial, "Panel"), "Tutorial34"), "KodeSakti", typeof(Text));
			Child(i.canvasTutorial.transform.Find("Panel").gameObject, "Tutorial37");
			Child(i.canvasTutorial.transform.Find("Panel/Tutorial37").gameObject, "KodeSakti", typeof(Text));
		});
		Loop.Frame();
		// The trailing space is expected to be trimmed, so "HEMAT " is sent as HEMAT, and a
		// success sets the kode_sakti pref to 1.
		code.mField.text = "HEMAT ";
		code.setVoucher();
		code.checkVoucher();
		Loop.Frame();
		Assert.Equal("HEMAT", server.Last("insert_kode_sakti.php").form["kode_sakti"]);
		Assert.Equal("selamat, lu berhasil masukin kode sakti", code.notifText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("kode_sakti"));
		server.Reply("insert_kode_sakti.php", "overlimit");
		code.mField.text = "LAGI";
		code.setVoucher();
		code.checkVoucher();
		Loop.Frame();
		Assert.Equal("yah.. uda limit nih hari ini", code.notifText.text);
		// An empty field is still sent, with an empty kode_sakti value.
		code.mField.text = "";
		code.setVoucher();
		code.checkVoucher();
		Loop.Frame();
		Assert.Equal("", server.Last("insert_kode_sakti.php").form["kode_sakti"]);
	}

	/// <summary>
	/// Builds the same two KodeSakti texts under Panel/Tutorial34 and Panel/Tutorial37 as the Child
	/// chains in RedeemACode, with one Path call each.
	/// </summary>
	inputCode CodeScreen() => Make<inputCode>(i =>
	{
		Fill(i);
		Path(i.canvasTutorial, "Panel/Tutorial34/KodeSakti", typeof(Text));
		Path(i.canvasTutorial, "Panel/Tutorial37/KodeSakti", typeof(Text));
	});

	[Fact]
	public void TheCodeTutorialTakesOnlyItsCode()
	{
		server.Reply("insert_kode_sakti.php", "success");
		TutorialController1.instance.tutorial = new[] { Hidden("t0"), Hidden("t1"), Hidden("t2") };
		// With tutorial_flow at 0, opening the code screen is expected to move it to 1. During
		// this tutorial SALAH sends no request, while CUMA10000, trimmed, is sent and tutorial
		// step 2 is shown.
		PlayerPrefs.SetInt("tutorial_flow", 0);
		inputCode code = CodeScreen();
		Loop.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial_flow"));
		code.mFieldTutorial.text = "SALAH";
		code.setVoucher();
		code.checkVoucher();
		Loop.Frame();
		Assert.Empty(server.Requests("insert_kode_sakti.php"));
		code.mFieldTutorial.text = "CUMA10000 ";
		code.setVoucher();
		code.checkVoucher();
		Loop.Frame();
		Assert.Equal("CUMA10000", server.Last("insert_kode_sakti.php").form["kode_sakti"]);
		Assert.True(TutorialController1.instance.tutorial[2].activeSelf);
	}

	[Fact]
	public void BuyACustomCode()
	{
		inputCode code = CodeScreen();
		Loop.Frame();
		// ABCD is expected to be rejected before any request. KEREN1, trimmed, is checked with
		// check_code_cantik.php, and a taken-code reply is shown while buyBtn stays visible.
		code.kodeCantikField.text = "ABCD ";
		code.SetKodeCantik();
		code.BeliKodeCantik();
		Assert.Empty(server.Requests("check_code_cantik.php"));
		server.Reply("check_code_cantik.php", "kode sudah dipakai");
		code.kodeCantikField.text = "KEREN1 ";
		code.SetKodeCantik();
		code.BeliKodeCantik();
		Loop.Frame();
		Assert.Equal("KEREN1", server.Last("check_code_cantik.php").query["code"]);
		Assert.Equal("kode sudah dipakai", code.kodeCantikInfo.text);
		Assert.True(code.buyBtn.activeSelf);

		// A check reply of "1" lets the purchase go on: the test expects buy_code_cantik.php to be
		// sent, the user's code to become KEREN1, and a move to codescene.
		server.Reply("check_code_cantik.php", "1");
		server.Reply("update_order_id.php", "success");
		server.Reply("buy_code_cantik.php", "1");
		AndroidInAppPurchaseManager.pays = true;
		code.kodeCantikField.text = "KEREN1";
		code.SetKodeCantik();
		code.BeliKodeCantik();
		Loop.Run(0.2f);
		Assert.Equal("KEREN1", server.Last("buy_code_cantik.php").form["code"]);
		Assert.Equal("KEREN1", (string)emailManager.mCode);
		Assert.Equal("codescene", Scene);
	}

	[Fact]
	public void HomePromotionsLeadToTheShop()
	{
		// Resets into homescene and creates the managers there, since this test covers the
		// home-screen entries into the shop.
		Loop.Reset("homescene");
		Make<mGameManager>();
		Make<Back>();
		Make<iap>();
		Make<dataManager>(d => d.enabled = false);
		mGameManager.instance.promoSaktiName.Add("promo_7");
		mGameManager.instance.promoSaktiPrice.Add(75000);
		mGameManager.instance.promoSaktiBox.Add(new Texture2D(1, 1));
		mGameManager.instance.promoSaktiBuy.Add(new Texture2D(1, 1));
		paketSakti paket = Make<paketSakti>(p => { p.box = Ui<RawImage>(); p.buy = Ui<RawImage>(); });
		// paketSakti is expected to take the first promo name as its GameObject name and to pass
		// the matching price into selectedPromoSaktiPrice.
		Assert.Equal("promo_7", paket.name);
		paket.GoPaket();
		Assert.True(mGameManager.instance.fromPaketSakti);
		Assert.Equal(75000, mGameManager.instance.selectedPromoSaktiPrice);
		Make<diskonSakti>().GoDiskon(3);
		Assert.True(mGameManager.instance.fromDiskon3);
		Make<goBuyBtn>(null, "beli kacamata").SendMessage("OnMouseDown");
		Assert.True(mGameManager.instance.buyKacamata);
		Loop.Frame();
		Assert.Equal("beliscene", Scene);

		// Only index 1 holds textures. With promoLimitNum 2, the selected name is expected to be
		// promo_rensaren_2, and the purchase fails because pays is not set in this test.
		mGameManager.instance.promoLimitNum = 2;
		mGameManager.instance.promoLimitBox = new Texture[] { null, new Texture2D(1, 1), null };
		mGameManager.instance.promoLimitBuy = new Texture[] { null, new Texture2D(1, 1), null };
		promoSaktiLimit limit = Make<promoSaktiLimit>(p => { p.image = Ui<RawImage>(); p.harga = Ui<RawImage>(); });
		Assert.Equal("promosaktilimit", Back.instance.popupname);
		limit.Buy();
		Loop.Frame();
		Assert.Equal("promo_rensaren_2", mGameManager.instance.selectedPromoSaktiName);
		Assert.Equal("Product Purchase Failed", AndroidMessage.shown.title);

		// With diskon set, promoSakti is expected to register itself as the current Back popup
		// after one frame.
		mGameManager.instance.diskon = true;
		Make<windowController>(w => w.promo = new GameObject("promo"));
		Make<promoSakti>(p => Fill(p));
		Loop.Frame();
		Assert.Equal("promosakti", Back.instance.popupname);
	}

	[Fact]
	public void TopApps()
	{
		Loop.Reset("homescene");
		Make<mGameManager>();
		Make<Back>();
		Make<dataManager>(d => d.enabled = false);
		emailManager.mUserID = "7";
		// The single offer carries cpi "0.1" as text, and the test expects topApps_cpi_num to be
		// 3000 even under id-ID, where the decimal separator is a comma.
		server.Reply("get_top_install_apps.php", "[{\"ads\":\"other\",\"cpi\":\"0.1\",\"apps_package\":\"com.top\",\"apps_name\":\"TopApp\",\"code\":\"t1\",\"icon\":\"" + server.url + "/top.png\",\"apps_url\":\"https://store.example/top\"}]");
		server.Reply("top.png", new Texture2D(2, 2).EncodeToPNG());
		server.Reply("update_install_apps.php", "ok");
		topAppsManager apps = Make<topAppsManager>();
		// The current culture is saved and put back after the run, so the tests that follow keep
		// their own culture.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("id-ID");
		apps.getTopApps();
		Loop.Run(2.2f);
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(3000f, apps.topApps_cpi_num);
		Assert.NotNull(apps.topApps_texture);

		Make<windowController>(w => w.promo = new GameObject("promo"));
		topAppsScript popup = Make<topAppsScript>(t => Fill(t));
		popup.setPopup("mau");
		Assert.Equal("TopApp", popup.nameText.text);
		Assert.Equal("3000 Tiket", popup.rewardText.text);
		Assert.True(popup.mauPanel.activeSelf);
		popup.Install();
		Loop.Run(0.1f);
		// Install is expected to report installed "0" and then "1", post action install to the
		// partner endpoint, open the store URL and hide the promo window.
		Assert.Equal(new[] { "0", "1" }, server.Requests("update_install_apps.php").Select(r => r.query["installed"]));
		Assert.Equal("install", server.Last("update_apps_partner2_new.php").query["action"]);
		Assert.Contains("https://store.example/top", Application.openedUrls);
		Assert.False(windowController.instance.promo.activeSelf);
	}
}
