/*
 * Presses Escape in several scenes and checks what the Back component does with each press. On the
 * home scene one press opens the quit window and hides the dataManager effects, and a second press
 * undoes both. On the login scene it toggles loginManager's quit window, and on the register and
 * beli scenes it moves to the login and home scenes. With two popups open, a press closes the one
 * opened last.
 */
using UnityEngine;
using Xunit;

public class BackTests : World
{
	Back back;
	readonly GameObject effect = new GameObject("effect");

	public BackTests() : base("homescene")
	{
		back = Make<Back>();
		Make<dataManager>(d => d.effects = new[] { effect });
	}

	/// <summary>
	/// One press: the key is queued in Input.down and a single frame lets Back see it.
	/// </summary>
	static void Escape()
	{
		Input.down.Add(KeyCode.Escape);
		Loop.Frame();
	}

	[Fact]
	public void BackOnHomeOpensAndClosesTheQuitWindow()
	{
		windowController windows = Make<windowController>(w => w.Quit = Hidden("quit"));
		Escape();
		Assert.True(windows.Quit.activeSelf);
		Assert.Equal("quit", back.popupname);
		Assert.False(effect.activeSelf);
		Escape();
		Assert.False(windows.Quit.activeSelf);
		Assert.False(back.popup);
		Assert.True(effect.activeSelf);
	}

	[Fact]
	public void BackOnLoginOpensAndClosesItsQuitWindow()
	{
		Loop.Reset("loginscene");
		back = Make<Back>();
		loginManager login = Make<loginManager>(l => { l.quit = Hidden("quit"); l.enabled = false; });
		Escape();
		Assert.True(login.quit.activeSelf);
		Escape();
		Assert.False(login.quit.activeSelf);
	}

	[Theory]
	[InlineData("registerscene", "loginscene")]
	[InlineData("beliscene", "homescene")]
	public void BackLeavesOtherScenes(string scene, string next)
	{
		Loop.Reset(scene);
		Make<mGameManager>();
		Make<AudioManager>(a => a.allAudio = new AudioClip[9], null, typeof(AudioSource));
		Make<Back>();
		Loop.Frame();
		Escape();
		Loop.Frame();
		Assert.Equal(next, Scene);
	}

	[Fact]
	public void BackClosesTheOpenPopups()
	{
		windowController windows = Make<windowController>(w => w.settingWindow = Hidden("setting"));
		tukerTiketManager tuker = Make<tukerTiketManager>(t => { t.popupMisi = Hidden("misi"); t.enabled = false; });
		windows.activeSettingWindow();
		tuker.PopUpMisi();
		Escape();
		Assert.False(tuker.popupMisi.activeSelf);
		Assert.True(windows.settingWindow.activeSelf);
		Escape();
		Assert.False(windows.settingWindow.activeSelf);
		Assert.False(back.popup);
	}
}
