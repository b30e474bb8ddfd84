/*
 * Drives the share flows of the game-over screen, the score screen and the referral-code buttons
 * through the World harness. It then checks what each flow leaves behind: started Android
 * activities, opened URLs, messages recorded by the FB stub and form fields posted to the stubbed
 * server. The constructor sets the user's email, id and code and the two mission names, and stubs
 * update_tiket_tepok.php. Every test therefore starts from the same signed-in state on the
 * gameover scene.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShareTests : World
{
	public ShareTests() : base("gameover")
	{
		emailManager.mEmail = "ani@mail.id";
		emailManager.mUserID = "7";
		emailManager.mCode = "ANI7";
		mGameManager.instance.mission1 = "score";
		mGameManager.instance.mission2 = "code";
		server.Reply("update_tiket_tepok.php", "ok");
	}

	/// <summary>
	/// Builds the allMediaButton with its two buttons in the same order as allPackageName, so index
	/// 0 pairs with the twitter package and index 1 with the facebook one;
	/// PostTheScreenshotToFacebook relies on this when it reads allBtn[1]. The parent stays
	/// inactive while the fields are assigned and Fill runs, and is activated only afterwards.
	/// Unity does not run Awake or OnEnable on a component of an inactive object, so the
	/// component's activation code sees the finished fields.
	/// </summary>
	allMediaButton Media(out GameObject twitter)
	{
		GameObject parent = new GameObject("media");
		GameObject t = new GameObject("shareTwitter", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(mediaClick));
		GameObject f = new GameObject("shareFacebook", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(mediaClick));
		t.transform.SetParent(parent.transform);
		f.transform.SetParent(parent.transform);
		twitter = t;
		parent.SetActive(false);
		allMediaButton media = parent.AddComponent<allMediaButton>();
		media.bannerAtas = new GameObject("banner", typeof(SpriteRenderer));
		media.allBtn = new[] { t, f };
		media.allPackageName = new[] { "com.twitter.android", "com.facebook.katana" };
		Fill(media);
		parent.SetActive(true);
		return media;
	}

	[Fact]
	public void ShareTheGameOverScreenshotForTickets()
	{
		// Only the twitter package is listed as installed, and after one frame the test expects
		// that button's collider to be enabled.
		AndroidJavaObject.installedPackages.Add("com.twitter.android");
		gameoverWindow window = Make<gameoverWindow>(g => { Fill(g); g.enabled = false; });
		allMediaButton media = Media(out GameObject twitter);
		twitter.GetComponent<mediaClick>().goWindow = window.gameObject;
		Loop.Frame();
		Assert.True(twitter.GetComponent<BoxCollider2D>().enabled);
		twitter.SendMessage("OnMouseDown");
		Loop.Run(0.1f);
		Assert.Equal("twi", AndroidJavaObject.startedActivities.Last()["package"]);
		Assert.Equal("1", server.Last("update_mission.php").form["mission"]);
		// Pausing and then resuming the app is where the ticket reward is expected, so
		// update_tiket_tepok.php is checked only after both messages and a frame.
		media.SendMessage("OnApplicationPause", true);
		media.SendMessage("OnApplicationPause", false);
		Loop.Frame();
		Assert.Equal("5", server.Last("update_tiket_tepok.php").form["tiket"]);
		// Once rewarded, the button is expected to be locked and tinted grey.
		Assert.False(twitter.GetComponent<mediaClick>().canClick);
		Assert.Equal(Color.grey, twitter.GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void PostTheScreenshotToFacebook()
	{
		// The stub user is logged in before the click, and the test then expects the post popup
		// rather than any started Android activity.
		FB.user = new FacebookUser { id = "1", firstName = "Ani" };
		FB.LogInWithReadPermissions();
		gameoverWindow window = Make<gameoverWindow>(g => { Fill(g); g.enabled = false; });
		allMediaButton media = Media(out GameObject twitter);
		GameObject facebook = media.allBtn[1];
		facebook.GetComponent<mediaClick>().goWindow = window.gameObject;
		Loop.Frame();
		facebook.SendMessage("OnMouseDown");
		Loop.Run(0.1f);
		Assert.True(media.postPopup.activeSelf);
		Assert.Empty(AndroidJavaObject.startedActivities);
		media.postText.text = "Skor gue!";
		media.PostFacebook();
		Loop.Run(0.1f);
		Assert.Contains("post me/photos", FB.sent);
		Assert.Equal("5", server.Last("update_tiket_tepok.php").form["tiket"]);
		Assert.False(facebook.GetComponent<mediaClick>().canClick);
	}

	[Fact]
	public void ShareTheScoreThroughTheBrowser()
	{
		// This path goes through the browser: the test expects a tweet-intent URL to be opened, an
		// extra-ticket request carrying the user's email, and a move to homescene.
		server.Reply("update_extra_tiket.php", "ok");
		Make<GOShareMedia>(null, "twitterBtn").SendMessage("OnMouseDown");
		Loop.Run(0.1f);
		Assert.StartsWith("http://twitter.com/intent/tweet?text=", Application.openedUrls.Last());
		Assert.Equal("ani@mail.id", server.Last("update_extra_tiket.php").form["email"]);
		Assert.Equal("homescene", Scene);
	}

	[Fact]
	public void ShareTheReferralCode()
	{
		FB.user = new FacebookUser { id = "1" };
		AndroidJavaObject.installedPackages.Add("com.facebook.katana");
		// Only the facebook package is installed, so after one frame the fb button is expected to
		// be enabled and the tw button disabled.
		fbSharecodebtn fb = Make<fbSharecodebtn>(null, "fb", typeof(Image), typeof(Button), typeof(Animation));
		twitterSharecodeBtn tw = Make<twitterSharecodeBtn>(null, "tw", typeof(Image), typeof(Button), typeof(Animation));
		Loop.Frame();
		Assert.True(fb.GetComponent<Button>().enabled);
		Assert.False(tw.GetComponent<Button>().enabled);
		fb.OnMouseDown();
		Assert.Contains(FB.sent, s => s.Contains("MASUKIN KODE SAKTI ANI7"));
		Loop.Frame();
		// Sharing the code through fb is expected to post mission "2", where the game-over share
		// posted mission "1".
		Assert.Equal("2", server.Last("update_mission.php").form["mission"]);
		tw.shareTwitter();
		// The opened URL is unescaped first, so the check holds whether or not the code appears
		// percent-encoded.
		Assert.Contains("ANI7", System.Uri.UnescapeDataString(Application.openedUrls.Last()));

		AndroidJavaObject.installedPackages.Add("com.path");
		// The path button needs a RawImage on its banner and a tempBanner texture; the last
		// assertion expects that same texture to end up on the banner.
		pathSharecodeBtn path = Make<pathSharecodeBtn>(p => { Fill(p); p.bannerAtas.AddComponent<RawImage>(); p.tempBanner = new Texture2D(1, 1); }, "path", typeof(Image), typeof(Button), typeof(Animation));
		Loop.Frame();
		Assert.True(path.GetComponent<Button>().enabled);
		path.SendMessage("OnMouseDown");
		Loop.Run(0.5f);
		Assert.Equal("com.path", AndroidJavaObject.startedActivities.Last()["package"]);
		Assert.Same(path.tempBanner, path.bannerAtas.GetComponent<RawImage>().texture);
	}
}
