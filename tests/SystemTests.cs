/*
 * Checks the splash scene and the Windows side of the game: single-copy start, finding its window,
 * keyboard hooks that minimise in full screen, and the timing of the clock and water. Game.Keys
 * sends real key events through user32, while Program.Keys feeds Unity key codes into the player.
 * Game.Release runs before separate player processes are started.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class SystemTests
{
	/// <summary>
	/// Windows virtual-key codes for left Alt, Tab, Enter and A.
	/// </summary>
	const byte Alt = 0xA4, Tab = 0x09, Return = 0x0D, A = 0x41;

	[Fact]
	public void SplashWaitsThenLoadsStartScreen()
	{
		Game.Start("Savoc");
		Assert.False(Screen.showCursor);
		Assert.Equal(1, SysWrapper.lvld);
		Assert.Equal(12f, ((Savoc)Object.FindObjectOfType(typeof(Savoc))).prt[0].simulated);
		Host.Frame();
		// One Space 0.4 seconds in leaves the splash up; X then P logs one error, and Escape moves
		// to StartScreen on the next frame.
		Program.Keys(KeyCode.Space);
		Host.Run(0.4f);
		Assert.Equal("Savoc", Application.loadedLevelName);
		Program.Keys(KeyCode.X, KeyCode.P);
		Assert.Equal(1, Host.Errors);
		Program.Keys(KeyCode.Escape);
		Host.Frame();
		Assert.Equal("StartScreen", Application.loadedLevelName);
	}

	[Fact]
	public void SecondCopyEndsAtOnce()
	{
		Game.Release();
		var dll = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Player.dll");
		var info = new ProcessStartInfo("dotnet", dll) { RedirectStandardInput = true, RedirectStandardOutput = true };
		using var first = Process.Start(info);
		// The first copy reports its scene, and the second ends within 20 seconds with a nonzero
		// code while the first is still running; closing the first copy's input ends it with code
		// 0.
		Assert.Equal("scene loaded: Savoc", first.StandardOutput.ReadLine());
		using var second = Process.Start(info);
		Assert.True(second.WaitForExit(20000));
		Assert.NotEqual(0, second.ExitCode);
		Assert.False(first.HasExited);
		first.StandardInput.Close();
		Assert.True(first.WaitForExit(20000));
		Assert.Equal(0, first.ExitCode);
	}

	[Fact]
	public void FindsOwnWindow()
	{
		Game.Start("Savoc");
		Assert.True(SysInter.found);
		// The hwnd that SysInter found belongs to this process.
		Game.GetWindowThreadProcessId(SysInter.hwnd, out int pid);
		Assert.Equal(System.Environment.ProcessId, pid);
	}

	[Fact]
	public void SystemKeysMinimiseOnlyInFullScreen()
	{
		Game.Start("Savoc");
		// Alt+Tab minimises only in full screen, muting as it does so; A leaves the window
		// minimised, and Alt+Tab again restores it and unmutes.
		Game.Keys(Alt, Tab);
		Assert.Equal(0, Game.IsIconic(SysInter.hwnd));
		Screen.fullScreen = true;
		Game.Keys(Alt, Tab);
		Assert.Equal(1, Game.IsIconic(SysInter.hwnd));
		Assert.Equal(0f, AudioListener.volume);
		Game.Keys(A);
		Assert.Equal(1, Game.IsIconic(SysInter.hwnd));
		Game.Keys(Alt, Tab);
		Assert.Equal(0, Game.IsIconic(SysInter.hwnd));
		Assert.Equal(1f, AudioListener.volume);
		var plain = new KBDLLHOOKSTRUCT { vkCode = A };
		// Called directly with code 0 and message 0x100, a key-down, the hook returns 0 for a
		// plain A.
		Assert.Equal(0, SysInter.LowLevelKeyboardProc(0, 0x100, ref plain));
		// Alt+Enter sets iswndmdtgl.
		Game.Keys(Alt, Return);
		Assert.True(SysInter.iswndmdtgl);
	}

	[Fact]
	public void HookedKeysRepeatedKeysScreenModeAndClockHold()
	{
		Game.Start("Savoc");
		Host.Run(0.3f);
		// Two Spaces at 0.3 seconds load StartScreen on the next frame, where a single Space at
		// 0.4 did not.
		Program.Keys(KeyCode.Space);
		Program.Keys(KeyCode.Space);
		Host.Frame();
		Assert.Equal("StartScreen", Application.loadedLevelName);
		Game.Start("Savoc");
		Screen.SetResolution(1024, 768, true);
		Host.Run(0.4f);
		// In full screen, Down and Tab don't minimise but Ctrl+Esc does, keeping the scene; after
		// Host.Reset the 1024x768 full-screen mode remains.
		Program.Keys(KeyCode.DownArrow, KeyCode.Tab);
		Assert.Equal(0, Game.IsIconic(SysInter.hwnd));
		Program.Keys(KeyCode.LeftControl, KeyCode.Escape);
		Host.Frame();
		Assert.Equal(1, Game.IsIconic(SysInter.hwnd));
		Assert.Equal("Savoc", Application.loadedLevelName);
		Program.Keys(KeyCode.LeftControl, KeyCode.Escape);
		Host.Reset();
		Assert.Equal((1024, 768, true), (Screen.width, Screen.height, Screen.fullScreen));
		Game.Start("StartScreen");
		var hud = new GameObject("HUD").AddComponent<GUIGroup>();
		hud.StartCoroutine("Timer");
		// 200 seconds of Timer read as 3 minutes 20 seconds.
		Host.Run(200);
		Assert.Equal((3, 20), (hud.minutes, hud.seconds));
	}

	[Fact]
	public void WaterAnimatesThenGoes()
	{
		Game.Start("StartScreen");
		var prefab = Host.Prefab(new GameObject("Water"));
		prefab.AddComponent<Renderer>();
		prefab.AddComponent<Water>();
		var water = (GameObject)Object.Instantiate(prefab);
		// A Water built from a bare prefab shows texture offset 0.75 after 0.05 seconds and is
		// destroyed within 0.6 more.
		Host.Run(0.05f);
		Assert.Equal(0.75f, water.renderer.material.mainTextureOffset.y);
		Host.Run(0.6f);
		Assert.False(water);
	}
}
