// Stand-in for the Unity engine's systems: time, screen, input, application, audio, rendering stubs, camera and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, timeScale = 1;
		public static float time { get { return (float)Host.clock; } }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() { return width + "x" + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		public static int width, height;
		static bool full;
		public static bool showCursor;
		static Screen() { Reset(); }
		public static bool fullScreen
		{
			get { return full; }
			set { SetResolution(width, height, value); }
		}
		public static Resolution[] resolutions
		{
			get
			{
				// Always this fixed list at 60 Hz, unlike Unity, which reports the display's own
				// modes.
				return new[] { (640, 480), (800, 600), (1024, 768), (1280, 720), (1280, 1024), (1600, 900), (1920, 1080) }
					.Select(r => new Resolution { width = r.Item1, height = r.Item2, refreshRate = 60 }).ToArray();
			}
		}
		public static void SetResolution(int w, int h, bool fullscreen) { SetResolution(w, h, fullscreen, 0); }
		/// <summary>
		/// Applies at once and ignores preferredRefreshRate, whereas Unity switches when the frame
		/// ends.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen, int preferredRefreshRate)
		{
			width = w;
			height = h;
			full = fullscreen;
			PlayerPrefs.SetInt("Screenmanager Resolution Width", w);
			PlayerPrefs.SetInt("Screenmanager Resolution Height", h);
			PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", fullscreen ? 1 : 0);
			Host.Output("resolution set: " + w + "x" + h + (fullscreen ? " full screen" : " windowed"));
		}
		internal static void Reset()
		{
			width = PlayerPrefs.GetInt("Screenmanager Resolution Width", 800);
			height = PlayerPrefs.GetInt("Screenmanager Resolution Height", 600);
			full = PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode") == 1;
			showCursor = true;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		LeftWindows = 311, RightWindows, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		public static bool GetKey(KeyCode k) { return Host.held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return Host.down.Contains(k); }
		/// <summary>
		/// Any name but Fire1 gives false, unlike Unity, which throws for a button that is not set
		/// up.
		/// </summary>
		public static bool GetButtonDown(string name) { return name == "Fire1" && Host.buttonDown; }
		public static Vector3 mousePosition { get { return new Vector3(Host.pointer.x, Screen.height - Host.pointer.y, 0); } }
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static bool runInBackground;
		public static void LoadLevel(string name)
		{
			if (Host.scenes.ContainsKey(name)) Host.pendingLevel = name;
			else Host.Load(name);
		}
		public static void Quit()
		{
			Host.quitCancelled = false;
			foreach (var mb in Host.Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) Host.Send(mb, "OnApplicationQuit");
			if (Host.quitCancelled) { Host.Output("quit cancelled"); return; }
			Host.Ended = true;
			Host.Output("quit");
		}
		public static void CancelQuit() { Host.quitCancelled = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Output(message + ""); }
		public static void LogError(object message) { Host.Errors++; Host.Output("Error: " + message); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;
		[NonSerialized] public List<AudioClip> played = new List<AudioClip>();
		public void Play() { isPlaying = true; played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { played.Add(c); }
		/// <summary>
		/// volumeScale is ignored.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { played.Add(c); }
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Material() { }
		public Material(Material source)
		{
			if (source == null) return;
			name = source.name; color = source.color; mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] Material instance;
		public Material material
		{
			get { return instance ?? (instance = new Material(sharedMaterial)); }
			set { instance = value; }
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true;
		public float simulated;
		public void Simulate(float seconds) { simulated += seconds; }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material();
	}

	public class Light : Behaviour
	{
	}

	public static class RenderSettings
	{
		public static Color ambientLight = Color.white;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 300, nearClipPlane = 0.3f;
		public static Camera main { get { return (Camera)Host.FindAll(typeof(Camera)).FirstOrDefault(c => ((Camera)c).tag == "MainCamera"); } }
		float Unit { get { return 2 * orthographicSize / Screen.height; } }
		/// <summary>
		/// Ignores the camera's rotation and projection, mapping screen x to world z and screen y
		/// to world x at a fixed orthographic scale, unlike Unity.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var o = transform.position;
			return new Vector3(o.x + (p.y - Screen.height / 2f) * Unit, o.y - p.z, o.z + (p.x - Screen.width / 2f) * Unit);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var o = transform.position;
			return new Vector3((p.z - o.z) / Unit + Screen.width / 2f, (p.x - o.x) / Unit + Screen.height / 2f, o.y - p.y);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file { get { return Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> All
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(file))
					foreach (var l in File.ReadAllLines(file)) { int i = l.IndexOf('\t'); if (i > 0) values[l.Substring(0, i)] = l.Substring(i + 1); }
				return values;
			}
		}
		static void Set(string key, string v) { All[key] = v; Save(); }
		static string Get(string key) { return All.TryGetValue(key, out var v) ? v : null; }
		public static void SetInt(string key, int v) { Set(key, v.ToString()); }
		public static void SetFloat(string key, float v) { Set(key, v.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		/// <summary>
		/// Newlines become spaces, which Unity's PlayerPrefs does not do.
		/// </summary>
		public static void SetString(string key, string v) { Set(key, v.Replace("\n", " ")); }
		public static int GetInt(string key, int d = 0) { return int.TryParse(Get(key), out var v) ? v : d; }
		public static float GetFloat(string key, float d = 0) { return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : d; }
		public static string GetString(string key, string d = "") { return Get(key) ?? d; }
		public static bool HasKey(string key) { return All.ContainsKey(key); }
		public static void DeleteAll() { All.Clear(); Save(); }
		public static void Save() { File.WriteAllLines(file, All.Select(kv => kv.Key + "\t" + kv.Value)); }
		internal static void Reload() { values = null; }
	}
}
