using UnityEngine;

public static class Scenes
{
	public static void Register(int level)
	{
		Host.Register("Savoc", Savoc);
		Host.Register("StartScreen", StartScreen);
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

	static void Kept()
	{
		if (Object.FindObjectOfType(typeof(SysWrapper))) return;
		Make("SysWrapper").AddComponent<SysWrapper>();
	}

	public static void Savoc()
	{
		Kept();
		Camera();
		var splash = Make("Savoc");
		var savoc = splash.AddComponent<Savoc>();
		savoc.prt = new ParticleEmitter[2];
		for (int i = 0; i < 2; i++)
		{
			var p = Make("Particles" + i);
			p.transform.parent = splash.transform;
			savoc.prt[i] = p.AddComponent<ParticleEmitter>();
		}
	}

	public static void StartScreen()
	{
		Kept();
		Camera();
	}
}
