/*
 * Static helpers that put the game in a known state and play input into it. Start clears
 * PlayerPrefs, resets Host, releases SysInter's hooks and mutex, registers the level number and
 * loads the scene, in that order, and Level builds on it. Click, Press and Drag combine Host mouse
 * calls with frames, and Keys sends real key events through user32. Tests run one at a time
 * because they share static game state.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	[DllImport("user32.dll")] public static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr extra);
	[DllImport("user32.dll")] public static extern int IsIconic(int hwnd);
	/// <summary>
	/// Fills the two-int array with the cursor's screen x and y.
	/// </summary>
	[DllImport("user32.dll")] public static extern int GetCursorPos(int[] point);
	[DllImport("user32.dll")] public static extern int GetWindowThreadProcessId(int hwnd, out int pid);

	public static void Start(string scene, int level = 0)
	{
		PlayerPrefs.DeleteAll();
		Host.Reset();
		Release();
		Scenes.Register(level);
		Host.Load(scene);
	}

	public static LevelStatus Level(int id, bool begin = false)
	{
		Start("Level", id);
		var level = (LevelStatus)UnityEngine.Object.FindObjectOfType(typeof(LevelStatus));
		if (begin)
		{
			Host.Run(2);
			// After 2 seconds, (400, 405) is the intro window's button; clicking it closes wnd[0]
			// and starts the level.
			Click(400, 405);
		}
		return level;
	}

	public static void Click(float x, float y)
	{
		Host.Move(x, y);
		Press();
	}

	public static void Press()
	{
		// Down and up each get their own frame, so scripts see a press and then a release.
		Host.Down();
		Host.Frame();
		Host.Up();
		Host.Frame();
	}

	public static void Drag(GameObject go, float x, float y)
	{
		Host.Over(go);
		Host.Down(); Host.Frame();
		Host.Move(x, y); Host.Run(0.1f);
		Host.Up(); Host.Frame();
	}

	public static void Release()
	{
		// Disposes the private static mutex found by reflection; if its value is null or not
		// IDisposable, nothing is disposed.
		SysInter.UnHookAll();
		(typeof(SysInter).GetField("mutex", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) as IDisposable)?.Dispose();
		SysInter.ismin = SysInter.iswndmdtgl = false;
	}

	public static void Keys(params byte[] vks)
	{
		foreach (var k in vks) keybd_event(k, 0, 0, UIntPtr.Zero);
		// Keys go down in the order given and come up in reverse, so (Alt, Tab) is held as a
		// chord; flag 2 marks a key release. The passed array is reversed in place.
		Array.Reverse(vks);
		foreach (var k in vks) keybd_event(k, 0, 2, UIntPtr.Zero);
	}
}
