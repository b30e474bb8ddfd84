using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using AndroidNative;
using Xunit;

public class TreasureTests : World
{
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

	static hartaManager Treasure() => Make<hartaManager>(h =>
	{
		Fill(h);
		h.serverUrl = "https://treasure.example/harta/api/";
		h.vip_button = Enumerable.Range(0, 3).Select(i => Ui<Button>("vip" + i)).ToArray();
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
		Assert.Equal(mHashManager.Md5Sum("7USER_ID_SALT_PLACEHOLDER"), server.Last("get_harta_status.php").form["secure"]);
		Assert.True(harta.isVIP);
		Assert.True(harta.vip_button[1].interactable && !harta.vip_button[0].interactable);
		Assert.True(harta.daily_btn.interactable);
		Assert.Equal("50", harta.coin_text.text);
		Assert.Equal("3", harta.nyawa_text.text);
		harta.openHartaVip();
		Assert.True(harta.panel_VIP.activeSelf);
		harta.claimHartaVip();
		Loop.Frame();
		Assert.Equal(mHashManager.Md5Sum("7USER_ID_SALT_PLACEHOLDER"), server.Last("claim_harta.php").form["secure"]);
		popupSelamat selamat = harta.popupSelamat.GetComponent<popupSelamat>();
		Assert.Equal("WAKTU SAKTI 1 HARI", selamat.item_name.text);
		Assert.Same(selamat.item_texture[1], selamat.item_image.GetComponent<RawImage>().texture);
		harta.beli_harta();
		Assert.Equal("Product Purchase Failed", AndroidMessage.shown.title);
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
			w.fortune_btn = harta.fortune_btn;
			foreach (GameObject g in new[] { w.nyawa, w.tiket, w.coin }) g.AddComponent<Animation>();
			w.fortune_btn.gameObject.AddComponent<Image>();
		});
		Loop.Run(1.5f);
		Assert.True(harta.fortune_btn.interactable);
		wheel.rotateWhell();
		Loop.Run(0.1f);
		Assert.Equal(mHashManager.Md5Sum("ani@mail.idEMAIL_SALT_PLACEHOLDER"), server.Last("insert_fortune.php").form["secure"]);
		Loop.Run(6f);
		Assert.True(harta.countdown.activeSelf);
		int before = harta.timer;
		Loop.Run(10f);
		Assert.InRange(before - harta.timer, 9, 11);
		wheel.closePanel();
		Loop.Frame();
		Assert.Equal("hartascene", Scene);
	}
}
