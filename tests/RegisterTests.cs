/*
 * Covers sign-up through daftarbtn, including its field checks and its handling of server replies.
 * It also covers the navigation buttons around the register scene, completing a Facebook account
 * with a password and phone number, and the token poll that ends the session when another device
 * logs in. The constructor builds daftarbtn with every panel and input it uses. The Fill helper
 * then sets each field and calls its change handler in form order before simulating the click.
 */
using AndroidNative;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RegisterTests : World
{
	readonly daftarbtn daftar;

	public RegisterTests() : base("registerscene")
	{
		Make<mAppsFlyerManager>();
		daftar = Make<daftarbtn>(d =>
		{
			d.succ = new GameObject("succ");
			d.fail = new GameObject("fail");
			d.fail2 = Hidden("fail2");
			d.loadingWindow = new GameObject("loading");
			d.canvas = new GameObject("canvas");
			d.notifBox = new GameObject("notifBox");
			d.notifField = new GameObject("notif", typeof(Text)).GetComponent<Text>();
			d.namaField = new GameObject("nama", typeof(InputField)).GetComponent<InputField>();
			d.emailField = new GameObject("email", typeof(InputField)).GetComponent<InputField>();
			d.phoneField = new GameObject("phone", typeof(InputField)).GetComponent<InputField>();
			d.pass1Field = new GameObject("pass1", typeof(InputField)).GetComponent<InputField>();
			d.pass2Field = new GameObject("pass2", typeof(InputField)).GetComponent<InputField>();
		});
		Loop.Frame();
	}

	/// <summary>
	/// Each handler is called right after its field is set, as the UI would; OnMouseDown then
	/// submits, and 0.1 s lets the request finish.
	/// </summary>
	void Fill(string nama, string email, string phone, string pass, string pass2)
	{
		daftar.namaField.text = nama;
		daftar.getNama();
		daftar.emailField.text = email;
		daftar.getEmail();
		daftar.phoneField.text = phone;
		daftar.getPhone();
		daftar.pass1Field.text = pass;
		daftar.getPass();
		daftar.pass2Field.text = pass2;
		daftar.getPass2();
		daftar.SendMessage("OnMouseDown");
		Loop.Run(0.1f);
	}

	[Fact]
	public void Register()
	{
		server.Reply("register.php", "success");
		// The trailing spaces are expected to be trimmed from name, email and phone before
		// sending.
		Fill("Ani ", "ani@mail.id ", "0812 ", "rahasia", "rahasia");
		GameServer.Request sent = server.Last("register.php");
		Assert.Equal("Ani", sent.form["nama"]);
		Assert.Equal("ani@mail.id", sent.form["email"]);
		Assert.Equal("0812", sent.form["phone"]);
		Assert.Equal("rahasia", sent.form["password"]);
		Assert.True(daftar.succ.activeSelf);
		// Success shows succ, hides the form and logs exactly one registration event.
		Assert.False(daftar.gameObject.activeSelf);
		Assert.Equal(new[] { "af_complete_registration" }, AppsFlyer.events);
	}

	/// <summary>
	/// A one-letter name is too short, a 21-letter name too long, an empty phone is refused, and
	/// mismatched passwords are refused; none of these sends any request.
	/// </summary>
	[Theory]
	[InlineData("A", "a@b.c", "1", "x", "x", "nama terlalu singkat")]
	[InlineData("Abcdefghijklmnopqrstu", "a@b.c", "1", "x", "x", "nama terlalu panjang")]
	[InlineData("Ani", "a@b.c", "", "x", "x", "nomor teleponnya diisi ya!!")]
	[InlineData("Ani", "a@b.c", "1", "x", "y", "passwordnya gak sama tuh")]
	public void RegisterChecksTheFields(string nama, string email, string phone, string pass, string pass2, string notice)
	{
		Fill(nama, email, phone, pass, pass2);
		Assert.Equal(notice, daftar.notifField.text);
		Assert.True(daftar.notifBox.activeSelf);
		Assert.Empty(server.Requests());
	}

	/// <summary>
	/// ganda is expected to show fail, and any other failing reply fail2. fail2 starts hidden, and
	/// GameObject.Find returns only active objects, so finding it proves it was shown.
	/// </summary>
	[Theory]
	[InlineData("ganda", "fail")]
	[InlineData("error", "fail2")]
	public void RegisterFails(string reply, string window)
	{
		server.Reply("register.php", reply);
		Fill("Ani", "ani@mail.id", "0812", "x", "x");
		Assert.True(GameObject.Find(window) != null);
		Assert.Empty(AppsFlyer.events);
	}

	[Fact]
	public void RegisterSceneButtons()
	{
		Make<regisNowBtn>().SendMessage("OnMouseDown");
		Loop.Frame();
		Assert.Equal("registerscene", Scene);
		Make<regisResultbtn>().backtoLogin();
		Loop.Frame();
		Assert.Equal("loginscene", Scene);
		Make<backToLogin>().SendMessage("OnMouseDown");
		// Returning to register works after backToLogin has also been clicked.
		Make<regisResultbtn>().backtoRegis();
		Loop.Frame();
		Assert.Equal("registerscene", Scene);
		Make<batalBtn>().SendMessage("OnMouseDown");
		Loop.Frame();
		Assert.Equal("registerscene", Scene);
	}

	[Fact]
	public void CompleteAFacebookAccount()
	{
		emailManager.mEmail = "sari@mail.id";
		var verif = Make<fbVerifSceneManager>(f =>
		{
			f.passField = new GameObject("pass", typeof(InputField)).GetComponent<InputField>();
			f.nomorField = new GameObject("nomor", typeof(InputField)).GetComponent<InputField>();
			f.notifText = new GameObject("notif", typeof(Text)).GetComponent<Text>();
		});
		// The password is checked before the phone. A failed reply shows an error and stays in the
		// scene; a success reply moves to loginscene.
		verif.okButtonClick();
		Assert.Equal("password harus diisi", verif.notifText.text);
		verif.passField.text = "rahasia";
		verif.okButtonClick();
		Assert.Equal("nomorhp harus diisi", verif.notifText.text);
		verif.nomorField.text = "0812";
		server.Reply("update_user_fb.php", "failed");
		verif.okButtonClick();
		Loop.Frame();
		Assert.Equal("gagal mengubah data", verif.notifText.text);
		Assert.Equal("0812", server.Last("update_user_fb.php").form["nomor"]);
		server.Reply("update_user_fb.php", "success");
		verif.okButtonClick();
		Loop.Frame();
		Assert.Equal("loginscene", Scene);
	}

	[Fact]
	public void SingleDeviceSessionGuard()
	{
		emailManager.mEmail = "ani@mail.id";
		server.Reply("get_user_token.php", "success");
		Make<tokenManager>();
		Loop.Run(0.1f);
		// The first poll sends flag 0. After the other-device reply, the next poll, 10 s later,
		// sends flag 1 and shows the warning. No further polls follow in 20 s, and answering the
		// dialog quits once.
		Assert.Equal("0", server.Last("get_user_token.php").form["flag"]);
		server.Reply("get_user_token.php", "other-device-token");
		Loop.Run(10f);
		Assert.Equal(2, server.Requests("get_user_token.php").Count);
		Assert.Equal("1", server.Last("get_user_token.php").form["flag"]);
		Assert.Equal("Terdeteksi Login Dari HP Lain", AndroidMessage.shown.title);
		Loop.Run(20f);
		Assert.Equal(2, server.Requests("get_user_token.php").Count);
		AndroidMessage.shown.Answer();
		Assert.Equal(1, Application.quitCount);
	}
}
