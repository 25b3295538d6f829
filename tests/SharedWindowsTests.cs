/*
 * Checks SharedWindows as found in StartScreen and Savoc: its settings, resolution, quit and
 * rewards windows, its focus handling, and account saving. Click turns a point inside a centred
 * window of size w by h into a screen point, so clicks follow the window when the screen size
 * changes. The quit test also launches the player in its own process and scripts it over standard
 * input.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class SharedWindowsTests
{
	/// <summary>
	/// Width and height passed for the settings and resolution windows.
	/// </summary>
	const int W = 326, H = 454;

	static SharedWindows Start(string scene)
	{
		Game.Start(scene);
		return (SharedWindows)Object.FindObjectOfType(typeof(SharedWindows));
	}

	/// <summary>
	/// Uses integer halves: at 800x600, Click(W, H, 163, 120) lands on screen (400 - 163 + 163, 300
	/// - 227 + 120), which is (400, 193).
	/// </summary>
	static void Click(int w, int h, float x, float y)
	{
		Game.Click(Screen.width / 2 - w / 2 + x, Screen.height / 2 - h / 2 + y);
	}

	[Fact]
	public void SettingsSetVolumesScreenAndCursorAndSave()
	{
		var sw = Start("StartScreen");
		var hud = new GameObject("HUD").AddComponent<GUIGroup>();
		sw.stwnd = true;
		Click(W, H, 163, 120);
		// Sets the Res object's volume to 0.5 and this window's to 0.2, and saves 0.5 as
		// acc0.mskvol.
		Click(W, H, 77.2f, 180);
		Assert.Equal(0.5f, GameObject.FindWithTag("Res").audio.volume);
		Assert.Equal(0.2f, sw.audio.volume, 3);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("acc0.mskvol"));
		// This spot toggles full screen: on gives 1024x768 and moves the GUI width and the HUD
		// head, and off returns to 600 high and saves 0.
		Click(W, H, 100, 210);
		Assert.True(Screen.fullScreen);
		Assert.Equal(768, Screen.height);
		Assert.Equal(1024, sw.guicust.scrwidth);
		Assert.Equal(362, hud.headpos.x);
		Click(W, H, 100, 210);
		Assert.False(Screen.fullScreen);
		Assert.Equal(600, Screen.height);
		Assert.Equal(0, PlayerPrefs.GetInt("acc0.tglfullscr"));
		// Toggles the cursor, saving 1 while it is hidden.
		Click(W, H, 100, 245);
		Assert.False(Screen.showCursor);
		Assert.Equal(1, PlayerPrefs.GetInt("acc0.tglcursor"));
		Click(W, H, 100, 245);
		Assert.True(Screen.showCursor);
		Click(W, H, 163, 394);
		Assert.False(sw.stwnd);
	}

	[Fact]
	public void ResolutionAppliedInFullScreenThenBackToSettings()
	{
		var sw = Start("StartScreen");
		sw.stwnd = true;
		Click(W, H, 100, 210);
		sw.stwnd = false;
		sw.reswnd = true;
		// The row point 75 + 3 * 37 + 30, which is 216, picks 1280x720 in full screen, stores it
		// in curres and returns to the settings window.
		Click(W, H, 135, 75 + 3 * 37 + 30);
		Assert.Equal((1280, 720, true), (Screen.width, Screen.height, Screen.fullScreen));
		Assert.Equal(1280, sw.account.curres.width);
		Assert.Equal(1280, sw.guicust.scrwidth);
		Assert.True(sw.stwnd && !sw.reswnd);
		sw.stwnd = false;
		sw.reswnd = true;
		// The button at (163, 395) also returns to the settings window.
		Click(W, H, 163, 395);
		Assert.True(sw.stwnd && !sw.reswnd);
	}

	[Fact]
	public void ResolutionWindowDoesNothingWindowed()
	{
		var sw = Start("StartScreen");
		sw.reswnd = true;
		// When windowed, the same click leaves the 800-wide screen and the stored 1024 width as
		// they were, and the window stays open.
		Click(W, H, 135, 75 + 3 * 37 + 30);
		Assert.Equal(800, Screen.width);
		Assert.Equal(1024, sw.account.curres.width);
		Assert.True(sw.reswnd);
	}

	[Fact]
	public void QuitAsksNoClosesYesEndsAfterSounds()
	{
		var sw = Start("Savoc");
		// A quit request opens the exit window and shows the cursor instead of ending; (290, 193)
		// in the 402x238 window closes it again.
		Host.Quit();
		Assert.False(Host.Ended);
		Assert.True(sw.exwnd && Screen.showCursor);
		Click(402, 238, 290, 193);
		Assert.False(sw.exwnd || Screen.showCursor);
		// Releases this process's hooks and mutex before starting a separate player process.
		Game.Release();
		var dll = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Player.dll");
		using var p = Process.Start(new ProcessStartInfo("dotnet", dll + " StartScreen") { RedirectStandardInput = true, RedirectStandardOutput = true });
		// Of three scripted quits, with a click at (299, 374) and waits between, only two are
		// reported as cancelled; the player must then exit within 20 seconds with a nonzero code.
		p.StandardInput.Write("quit\nclick 299 374\nwait 1.1\nquit\nwait 0.2\nquit\n");
		p.StandardInput.Close();
		Assert.Equal("scene loaded: StartScreen\nquit cancelled\nquit cancelled\n", p.StandardOutput.ReadToEnd());
		Assert.True(p.WaitForExit(20000));
		Assert.NotEqual(0, p.ExitCode);
	}

	[Fact]
	public void RewardsBackCloses()
	{
		var sw = Start("StartScreen");
		sw.rwwnd = true;
		// Back at (320, 435) in the 640x480 rewards window closes it and plays the click sound.
		Click(640, 480, 320, 435);
		Assert.False(sw.rwwnd);
		Assert.Contains(sw.ClkSnd, sw.audio.played);
	}

	[Fact]
	public void FocusMutesAndKeepsGameCursorHidden()
	{
		var sw = Start("StartScreen");
		sw.account.tglcursor = true;
		SysInter.ismin = true;
		// Losing focus mutes and hides the cursor; regaining it unmutes and clears ismin, but the
		// cursor stays hidden because tglcursor is set. Pausing also mutes.
		Host.Focus(false);
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(SysWrapper.isact || Screen.showCursor);
		Host.Focus(true);
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(SysWrapper.isact && !SysInter.ismin);
		Assert.False(Screen.showCursor);
		Host.Pause(true);
		Assert.Equal(0f, AudioListener.volume);
		Host.Pause(false);
		sw.ResetCursor();
		var pt = new int[2];
		// ResetCursor places the system cursor at (512, 384).
		Game.GetCursorPos(pt);
		Assert.Equal(new[] { 512, 384 }, pt);
	}

	[Fact]
	public void AccountSavedIsLoadedAtNextStart()
	{
		var sw = Start("StartScreen");
		var acc = sw.account;
		acc.curres.width = 1280;
		acc.fruits = 7;
		acc.Acc1.LevelAv[2] = 1;
		acc.Acc1.RewardAv[3] = acc.GadjetsAv[4] = true;
		acc.HS.BstTime[5].times[0] = 9;
		sw.stwnd = true;
		Click(W, H, 77.2f, 180);
		// Reloads without Game.Start, which would wipe PlayerPrefs; the volume click at (77.2,
		// 180) is what saved the account.
		Host.Reset();
		Game.Release();
		Scenes.Register(0);
		Host.Load("StartScreen");
		acc = (TTrdg)Object.FindObjectOfType(typeof(TTrdg));
		Assert.Equal(0.2f, acc.sndvol, 3);
		Assert.Equal((1280, 7, 1, 9), (acc.curres.width, acc.fruits, acc.Acc1.LevelAv[2], acc.HS.BstTime[5].times[0]));
		Assert.True(acc.Acc1.RewardAv[3] && acc.GadjetsAv[4]);
	}
}
