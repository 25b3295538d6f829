/*
 * Registers three scene builders with the host and supplies the helpers they share. Every builder
 * calls Kept, which makes the account data, SysWrapper, shared windows and looping music only
 * while no SysWrapper exists. Of these, only the music object is passed to DontDestroyOnLoad.
 */
using UnityEngine;

public static partial class Scenes
{
	public static void Register(int level)
	{
		Host.Register("Savoc", Savoc);
		Host.Register("StartScreen", StartScreen);
		// The lambda captures level, so each later load of the Level scene builds that same id.
		Host.Register("Level", () => Level(level));
	}

	static GameObject Make(string name, string tag = "Untagged")
	{
		return new GameObject(name) { tag = tag };
	}

	static void Camera()
	{
		var cam = Make("Main Camera", "MainCamera");
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 300, 0);
	}

	/// <summary>
	/// A clip carries only a name and a length, half a second unless one is given.
	/// </summary>
	public static AudioClip Clip(string name, float length = 0.5f)
	{
		return new AudioClip { name = name, length = length };
	}

	static void Kept()
	{
		// Finding any SysWrapper skips all of the setup below, so it runs once for as long as a
		// SysWrapper lives.
		if (Object.FindObjectOfType(typeof(SysWrapper))) return;
		var acc = Make("Account").AddComponent<TTrdg>();
		acc.makedTx = new Texture2D[40];
		for (int i = 0; i < acc.makedTx.Length; i++) acc.makedTx[i] = new Texture2D(1, 1) { name = "caption" + i };
		acc.curres = new Resolution { width = 1024, height = 768, refreshRate = 60 };
		acc.LL = new TTrdg.Lang { Hinttable = new string[10], Helptxt = new TTrdg.Help[23] };
		for (int i = 0; i < acc.LL.Hinttable.Length; i++) acc.LL.Hinttable[i] = "Hint " + i;
		for (int i = 0; i < acc.LL.Helptxt.Length; i++)
		{
			acc.LL.Helptxt[i] = new TTrdg.Help { txt = new string[5] };
			for (int j = 0; j < 5; j++) acc.LL.Helptxt[i].txt[j] = "Help " + i + "." + j;
		}
		acc.HS = new TTrdg.Scores { BstTime = new TTrdg.BestTime[60] };
		// Each of the 60 best-time entries starts as {3, 5}.
		for (int i = 0; i < acc.HS.BstTime.Length; i++) acc.HS.BstTime[i] = new TTrdg.BestTime { times = new[] { 3, 5 } };
		acc.Acc1 = new TTrdg.Account { LevelAv = new int[60], RewardAv = new bool[12] };
		acc.GadjetsAv = new bool[12];
		Make("SysWrapper").AddComponent<SysWrapper>();
		var shared = Make("SharedWindows");
		shared.AddComponent<AudioSource>();
		var sw = shared.AddComponent<SharedWindows>();
		sw.guicust = shared.AddComponent<InitCustomerGUI>();
		sw.ClkSnd = Clip("click", 0.2f);
		sw.QuitSnd = Clip("quit", 1f);
		sw.gSkin = new GUISkin();
		sw.sSkin = new GUISkin();
		sw.StWndSt = new GUIStyle();
		sw.ExWndSt = new GUIStyle();
		var music = Make("Music", "Res");
		music.AddComponent<AudioSource>().loop = true;
		Object.DontDestroyOnLoad(music);
	}

	public static void Savoc()
	{
		var splash = Make("Savoc");
		var savoc = splash.AddComponent<Savoc>();
		savoc.prt = new ParticleEmitter[2];
		for (int i = 0; i < 2; i++)
		{
			var p = Make("Particles" + i);
			p.transform.parent = splash.transform;
			savoc.prt[i] = p.AddComponent<ParticleEmitter>();
		}
		Kept();
		Camera();
	}

	public static void StartScreen()
	{
		Kept();
		Camera();
		Make("StartScreen").AddComponent<StartScreen>();
	}
}
