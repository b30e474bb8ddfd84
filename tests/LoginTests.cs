/*
 * Tests the login screen: email and password login, failure notices, email verification and
 * change, remember-me auto login, Facebook login and quitting. The constructor builds one
 * loginManager with hidden windows and input fields, then runs a frame. Each test fills the fields
 * through Fill, taps button components through Tap, and checks windows, PlayerPrefs, emailManager
 * statics and the requests that server recorded. togleBtn and FbManager are created only in the
 * tests that need their start-up behavior.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoginTests : World
{
	readonly loginManager login;

	/// <summary>
	/// gagalWindow gets a child named text with a GUIText, which Notice reads.
	/// </summary>
	public LoginTests() : base("loginscene")
	{
		login = Make<loginManager>(l =>
		{
			l.loadingWindow = Hidden("loading");
			l.suksesWindow = Hidden("sukses");
			l.gagalWindow = Hidden("gagal");
			Child(l.gagalWindow, "text", typeof(GUIText));
			l.canvas = new GameObject("canvas");
			l.quit = new GameObject("quit");
			l.EmailField = new GameObject("email", typeof(InputField));
			l.PassField = new GameObject("pass", typeof(InputField));
			l.emailChangeField = new GameObject("emailChange", typeof(InputField));
			l.lupaPass = new GameObject("lupaPass");
			l.ingatSaya = new GameObject("ingatSaya");
		}, "loginManager");
		// One frame so the manager's start-up runs before any test step.
		Loop.Frame();
	}

	/// <summary>
	/// Sets each field's text, then calls getEmail and getPassword so the manager reads the new
	/// values.
	/// </summary>
	void Fill(string email, string password)
	{
		login.EmailField.GetComponent<InputField>().text = email;
		login.getEmail();
		login.PassField.GetComponent<InputField>().text = password;
		login.getPassword();
	}

	/// <summary>
	/// Creates the button component, sends OnMouseDown as a click, and runs 0.2 s so the request
	/// and its reply complete.
	/// </summary>
	static void Tap<T>() where T : Component
	{
		Make<T>().SendMessage("OnMouseDown");
		Loop.Run(0.2f);
	}

	string Notice => login.gagalWindow.transform.FindChild("text").GetComponent<GUIText>().text;

	[Fact]
	public void LogInWithEmailAndPassword()
	{
		server.Reply("login3.php", "success#1");
		// The trailing space in the email is trimmed before the email is sent and stored.
		Fill("ani@mail.id ", "rahasia");
		Tap<loginbtn>();
		Assert.Equal("ani@mail.id", server.Last("login3.php").form["email"]);
		Assert.Equal("rahasia", server.Last("login3.php").form["password"]);
		Assert.True(login.suksesWindow.activeSelf);
		// The reply success#1 gives dailybonus 1. A successful login stores remember 1 and the
		// credentials.
		Assert.Equal("1", mGameManager.instance.dailybonus);
		Assert.Equal(1, PlayerPrefs.GetInt("remember"));
		Assert.Equal("ani@mail.id", PlayerPrefs.GetString("userMail"));
		Assert.Equal("rahasia", PlayerPrefs.GetString("userPass"));
		Assert.Equal("ani@mail.id", (string)emailManager.mEmail);
		Tap<suksesBtn>();
		Assert.Equal("eventscene", Scene);
	}

	[Theory]
	[InlineData("not found", "Email Belum \n Terdaftar!")]
	[InlineData("failed", "Email Atau \n Password Tidak \n Ditemukan!")]
	[InlineData(null, "Gagal Terhubung \n Ke Server!")]
	public void LogInFailsAndClearsTheSession(string reply, string notice)
	{
		// Each failure reply, including no reply at all, shows its own notice and resets remember
		// to 0; gagalbtn then clears mEmail and stays on loginscene.
		server.Reply("login3.php", reply);
		PlayerPrefs.SetInt("remember", 1);
		Fill("ani@mail.id", "salah");
		login.loginbtnClick();
		Loop.Frame();
		Assert.True(login.gagalWindow.activeSelf);
		Assert.Equal(notice, Notice);
		Assert.Equal(0, PlayerPrefs.GetInt("remember", 1));
		emailManager.mEmail = "ani@mail.id";
		Tap<gagalbtn>();
		Assert.Equal("", (string)emailManager.mEmail);
		Assert.Equal("loginscene", Scene);
	}

	[Fact]
	public void LogInWithAnEmptyFieldSendsNothing()
	{
		// An empty password stops the request and shows a notice. Once both fields are filled,
		// loginbtnClick records the request at once, without a frame.
		Fill("ani@mail.id", "");
		login.loginbtnClick();
		Loop.Frame();
		Assert.Equal("Email Atau \n Password Kosong", Notice);
		Assert.Empty(server.Requests());
		Fill("ani@mail.id", "rahasia");
		login.loginbtnClick();
		Assert.Single(server.Requests("login3.php"));
	}

	[Fact]
	public void EmailVerification()
	{
		// The unverified reply clears remember, and kirimVerifBtn sends the verification to the
		// email given to autoLogin.
		server.Reply("login3.php", "unverified");
		server.Reply("email_verification_send.php", "success");
		login.autoLogin("budi@mail.id", "pw");
		Loop.Frame();
		Assert.Equal(0, PlayerPrefs.GetInt("remember", 1));
		Tap<kirimVerifBtn>();
		Assert.Equal("budi@mail.id", server.Last("email_verification_send.php").form["email"]);
		Assert.False(login.gagalWindow.activeSelf);

		// gantiEmailBtn swaps the email field for the change field. Resend posts the trimmed new
		// address together with the old one and closes the change field.
		Tap<gantiEmailBtn>();
		Assert.True(login.emailChangeField.activeSelf);
		Assert.False(login.EmailField.activeSelf);
		login.emailChangeField.GetComponent<InputField>().text = "budi2@mail.id ";
		login.getEmailChange();
		server.Reply("email_change_verification_send.php", "success");
		Tap<resendVerifBtn>();
		Assert.Equal("budi2@mail.id", server.Last("email_change_verification_send.php").form["email_change"]);
		Assert.Equal("budi@mail.id", server.Last("email_change_verification_send.php").form["email"]);
		Assert.False(login.emailChangeField.activeSelf);
		Assert.False(login.gagalWindow.activeSelf);

		// A failed reply to the change request opens gagalWindow.
		server.Reply("email_change_verification_send.php", "failed");
		login.resendVerif();
		Loop.Frame();
		Assert.True(login.gagalWindow.activeSelf);
	}

	togleBtn Toggle() => Make<togleBtn>(t =>
	{
		t.toggle = new GameObject("toggle", typeof(Toggle)).GetComponent<Toggle>();
		t.emailField = new GameObject("emailText", typeof(Text)).GetComponent<Text>();
		t.passField = new GameObject("passText", typeof(Text)).GetComponent<Text>();
	});

	FbManager Facebook() => Make<FbManager>(f =>
	{
		f.loadingWindow = Hidden("fbLoading");
		f.gagalWindow = Hidden("fbGagal");
		f.suksesWindow = Hidden("fbSukses");
		f.canvas = new GameObject("fbCanvas");
	}, "FBManager");

	[Fact]
	public void RememberMeLogsInAtStart()
	{
		// With remember 1 and stored credentials, start-up fills the email text and logs in with
		// the stored password; the reply success#0 leads to eventscene.
		server.Reply("login3.php", "success#0");
		PlayerPrefs.SetInt("remember", 1);
		PlayerPrefs.SetString("userMail", "ani@mail.id");
		PlayerPrefs.SetString("userPass", "rahasia");
		togleBtn toggle = Toggle();
		Facebook();
		Loop.Run(0.1f);
		Assert.Equal("ani@mail.id", toggle.emailField.text);
		Assert.Equal("rahasia", server.Last("login3.php").form["password"]);
		Assert.Equal("eventscene", Scene);
	}

	[Fact]
	public void WithoutRememberMeTheLoginCanvasShows()
	{
		// The canvas starts hidden and the loading window shown, so start-up without remember must
		// swap them, and it sends no request.
		login.canvas.SetActive(false);
		login.loadingWindow.SetActive(true);
		togleBtn toggle = Toggle();
		Facebook();
		Loop.Frame();
		Assert.True(login.canvas.activeSelf);
		Assert.False(login.loadingWindow.activeSelf);
		Assert.Empty(server.Requests());

		// toggleClick writes the toggle state to remember: off gives 0, on gives 1.
		toggle.toggle.isOn = false;
		toggle.toggleClick();
		Assert.Equal(0, PlayerPrefs.GetInt("remember", 1));
		toggle.toggle.isOn = true;
		toggle.toggleClick();
		Assert.Equal(1, PlayerPrefs.GetInt("remember"));
		toggle.lupaPassBtn();
		// The forgot-password and privacy links open in that order.
		login.Privacy();
		Assert.Equal(new[] { "http://ralratra.example/forgot", "https://ralratra.example/privacy.html" }, Application.openedUrls);
	}

	[Fact]
	public void LogInWithFacebook()
	{
		// firstName is registered as nama with a password other than default. fb_id and email go
		// to login_facebook3, and pictureUrl becomes mFbAvatar.
		FB.user = new FacebookUser { id = "77", firstName = "Sari", email = "sari@mail.id", pictureUrl = "http://pic.example/sari.jpg" };
		server.Reply("register.php", "success");
		server.Reply("login_facebook3.php", "success#1");
		Toggle();
		FbManager fb = Facebook();
		Loop.Frame();
		Tap<fbLoginBtn>();
		Assert.Equal("Sari", server.Last("register.php").form["nama"]);
		Assert.NotEqual("default", server.Last("register.php").form["password"]);
		GameServer.Request sent = server.Last("login_facebook3.php");
		Assert.Equal("77", sent.form["fb_id"]);
		Assert.Equal("sari@mail.id", sent.form["email"]);
		Assert.Equal("http://pic.example/sari.jpg", emailManager.instance.mFbAvatar);
		Assert.True(fb.suksesWindow.activeSelf);
		Assert.Equal("1", mGameManager.instance.dailybonus);
	}

	[Fact]
	public void FacebookLoginFails()
	{
		Toggle();
		FbManager fb = Facebook();
		Loop.Frame();
		// Every failure here opens gagalWindow: no user, a user without email (no register request
		// is sent), and a register reply of ganda with a failed login (mEmail is left empty).
		fb.goLogin();
		Assert.True(fb.gagalWindow.activeSelf);

		fb.gagalWindow.SetActive(false);
		FB.user = new FacebookUser { id = "78", firstName = "Tono" };
		fb.goLogin();
		Assert.True(fb.gagalWindow.activeSelf);
		Assert.Empty(server.Requests("register.php"));

		fb.gagalWindow.SetActive(false);
		FB.user.email = "tono@mail.id";
		server.Reply("register.php", "ganda");
		server.Reply("login_facebook3.php", "failed");
		fb.goLogin();
		Loop.Run(0.1f);
		Assert.True(fb.gagalWindow.activeSelf);
		Assert.Equal("", (string)emailManager.mEmail);

		// FB.failing is cleared on each pass, so only one graph path fails at a time, and the
		// loading window must still be hidden.
		foreach (string path in new[] { "me", "me/picture" })
		{
			fb.gagalWindow.SetActive(false);
			FB.failing.Clear();
			FB.failing.Add(path);
			fb.goLogin();
			Loop.Run(0.1f);
			Assert.True(fb.gagalWindow.activeSelf);
			Assert.False(fb.loadingWindow.activeSelf);
		}
	}

	[Fact]
	public void QuitFromLogin()
	{
		// TapQuit(0) closes the quit prompt; TapQuit(1) quits once.
		login.TapQuit(0);
		Assert.False(login.quit.activeSelf);
		Assert.Equal(0, Application.quitCount);
		login.TapQuit(1);
		Assert.Equal(1, Application.quitCount);
	}
}
