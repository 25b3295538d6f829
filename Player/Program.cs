/*
 * Runs the game from a console script. Main registers scenes, loads a scene (Savoc unless one is
 * named) and passes each stdin line to Run until input ends or Host.Ended is set. Run splits a
 * line on spaces into a command and its arguments. Mouse, focus, pause and quit commands go to
 * Host and then advance one frame. wait advances by the given seconds, open raises a SharedWindows
 * flag, and show prints field values read by reflection.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

public static class Program
{
	[DllImport("user32.dll")]
	static extern int keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr extra);

	public static void Main(string[] args)
	{
		Host.Output = Console.WriteLine;
		Scenes.Register(args.Length > 1 ? int.Parse(args[1]) : 0);
		Host.Load(args.Length > 0 ? args[0] : "Savoc");
		string line;
		while (!Host.Ended && (line = Console.ReadLine()) != null) Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
	}

	static void Run(string[] w)
	{
		if (w.Length == 0) return;
		switch (w[0])
		{
			// Numbers parse with the invariant culture, so 0.5 reads the same under any system
			// locale.
			case "wait": Host.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); break;
			// Every name is checked first, so one bad name sends no key at all; names match
			// KeyCode ignoring case.
			case "key": if (w.Skip(1).All(k => Enum.TryParse<KeyCode>(k, true, out _))) Keys(w.Skip(1).Select(k => Enum.Parse<KeyCode>(k, true)).ToArray()); else Console.WriteLine("key: no such key"); break;
			case "move": Host.Move(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture)); break;
			// The rest of the line is rejoined, so over Main Camera finds Main Camera; a bare over
			// passes null.
			case "over": Host.Over(w.Length > 1 ? GameObject.Find(string.Join(" ", w.Skip(1))) : null); break;
			case "down": Host.Down(); Host.Frame(); break;
			case "up": Host.Up(); Host.Frame(); break;
			// click x y runs move, down and up in turn, with the press and the release each taking
			// its own frame.
			case "click": Run(new[] { "move", w[1], w[2] }); Run(new[] { "down" }); Run(new[] { "up" }); break;
			case "focus": Host.Focus(w[1] == "on"); Host.Frame(); break;
			case "pause": Host.Pause(w[1] == "on"); Host.Frame(); break;
			case "quit": Host.Quit(); Host.Frame(); break;
			// open looks up a public SharedWindows field by name and sets it to true on the
			// scene's instance.
			case "open": if (typeof(SharedWindows).GetField(w[1]) is System.Reflection.FieldInfo f) { f.SetValue(UnityEngine.Object.FindObjectOfType(typeof(SharedWindows)), true); Host.Frame(); } else Console.WriteLine("open: no such window"); break;
			case "show": Show(GameObject.Find(w[1]), w.Skip(2)); break;
			default: Console.WriteLine("unknown line: " + string.Join(" ", w)); break;
		}
	}

	static void Show(GameObject go, System.Collections.Generic.IEnumerable<string> fields)
	{
		if (!go) { Console.WriteLine("show: no such object"); return; }
		var line = go.name + " at " + go.transform.position;
		// For each requested field, the first component that has a public field of that name
		// supplies the value; fields no component has are left out.
		foreach (var f in fields)
			foreach (var c in go.GetComponents(typeof(Component)))
				if (c.GetType().GetField(f) is System.Reflection.FieldInfo fi) { line += " " + f + "=" + Text(fi.GetValue(c)); break; }
		Console.WriteLine(line);
	}

	static string Text(object v)
	{
		// Lists print as [a,b], nested ones recursively. Unity objects print by name, or null once
		// their bool test fails.
		if (v is System.Collections.IList l) return "[" + string.Join(",", l.Cast<object>().Select(Text)) + "]";
		return v is UnityEngine.Object o ? (o ? o.name : "null") : v + "";
	}

	public static void Keys(params KeyCode[] keys)
	{
		// Keys with no virtual-key code, or whose keybd_event call returns 0, go to Host instead.
		var passed = keys.Where(k => Vk(k) == 0 || keybd_event(Vk(k), 0, 0, UIntPtr.Zero) == 0).ToArray();
		Host.Press(passed);
		Host.Frame();
		Host.Release(passed);
		// Releases run in reverse order, so keys pressed first are released last; flag 2 is
		// key-up.
		foreach (var k in keys.Reverse()) if (Vk(k) != 0) keybd_event(Vk(k), 0, 2, UIntPtr.Zero);
	}

	static byte Vk(KeyCode k)
	{
		// Letters and digits map to their ASCII codes, which are also Windows virtual-key codes;
		// F1 is 0x70, so F5 gives 0x74.
		if (k >= KeyCode.A && k <= KeyCode.Z) return (byte)('A' + (k - KeyCode.A));
		if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return (byte)('0' + (k - KeyCode.Alpha0));
		if (k >= KeyCode.F1 && k <= KeyCode.F12) return (byte)(0x70 + (k - KeyCode.F1));
		switch (k)
		{
			case KeyCode.LeftAlt: return 0xA4;
			case KeyCode.RightAlt: return 0xA5;
			case KeyCode.LeftControl: return 0xA2;
			case KeyCode.RightControl: return 0xA3;
			case KeyCode.LeftShift: return 0xA0;
			case KeyCode.RightShift: return 0xA1;
			case KeyCode.LeftWindows: return 0x5B;
			case KeyCode.RightWindows: return 0x5C;
			case KeyCode.Delete: return 0x2E;
			case KeyCode.End: return 0x23;
			case KeyCode.Home: return 0x24;
			case KeyCode.PageUp: return 0x21;
			case KeyCode.PageDown: return 0x22;
			case KeyCode.Insert: return 0x2D;
			case KeyCode.UpArrow: return 0x26;
			case KeyCode.DownArrow: return 0x28;
			case KeyCode.RightArrow: return 0x27;
			case KeyCode.LeftArrow: return 0x25;
			// Other keys below Delete reuse their KeyCode number, as with Backspace 8, Return 13
			// and Space 32; all others get 0 and reach only Host.
			default: return k < KeyCode.Delete ? (byte)k : (byte)0;
		}
	}
}
