// Stand-in for the Unity player loop: the host side that runs frames, scenes, input and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool building, quitCancelled;
		internal static string pendingLevel;
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressNext = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
		internal static bool button, buttonDown, buttonUp;
		static bool pressButton, releaseButton;
		internal static Vector2 pointer;
		static GameObject over, lastOver, dragged;
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static Action<string> Output = s => { };
		public static int Errors;
		public static int FrameCount;
		public static bool Ended;
		internal static double clock;

		public static void Register(string scene, Action build) { scenes[scene] = build; }

		public static void Load(string scene)
		{
			if (!scenes.TryGetValue(scene, out var build))
			{
				Debug.LogError("Level '" + scene + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (var g in Live(true).Where(g => g.transform.parent == null && !g.transform.root.gameObject.kept).ToList()) Remove(g);
			building = true;
			int first = objects.Count;
			try { build(); }
			finally { building = false; }
			Application.loadedLevelName = scene;
			Output("scene loaded: " + scene);
			foreach (var g in objects.Skip(first).ToList()) AwakenTree(g);
		}

		public static GameObject Prefab(GameObject go) { MarkAsset(go); return go; }

		internal static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			objects.Remove(go);
			foreach (Transform c in go.transform) MarkAsset(c.gameObject);
		}

		internal static IEnumerable<GameObject> Live(bool inactiveToo = false)
		{
			return objects.ToList().Where(g => !g.destroyed && !g.isAsset && (inactiveToo || g.activeInHierarchy));
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type)) return Live().Cast<Object>();
			return Live().SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>();
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Send(mb, "Awake");
		}

		internal static void AwakenTree(GameObject go)
		{
			if (go.isAsset || building || !go.activeInHierarchy) return;
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Awaken(mb);
			foreach (Transform c in go.transform) AwakenTree(c.gameObject);
		}

		internal static MethodInfo FindMethod(Type t, string name, int args)
		{
			if (methods.TryGetValue((t, name, args), out var m)) return m;
			for (var x = t; x != null && m == null; x = x.BaseType)
				m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args);
			return methods[(t, name, args)] = m;
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Exception(e.InnerException); }
			catch (Exception e) { Exception(e); }
			return null;
		}

		internal static void Exception(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		public static void Send(MonoBehaviour mb, string message, params object[] args)
		{
			var m = FindMethod(mb.GetType(), message, args.Length);
			if (m == null) return;
			if (Call(mb, m, args) is IEnumerator e) mb.StartCoroutine(e);
		}

		static void SendAll(string message, params object[] args)
		{
			foreach (var mb in Behaviours()) Send(mb, message, args);
		}

		static void SendTo(GameObject go, string message)
		{
			if (go && go.activeInHierarchy) foreach (var mb in go.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) Send(mb, message);
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed && b.enabled).ToList();
		}

		internal static void Step(Coroutine c)
		{
			c.frame = FrameCount;
			try
			{
				if (c.done || !c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Exception(e); return; }
			c.wait = c.routine.Current;
			if (c.wait is WaitForSeconds w) c.until = clock + w.seconds;
		}

		static bool Ready(Coroutine c)
		{
			if (c.wait is WaitForSeconds) return clock >= c.until - 1e-6;
			if (c.wait is Coroutine inner) return inner.done && !inner.stopped;
			return true;
		}

		public static void Press(params KeyCode[] keys) { pressNext.UnionWith(keys); }
		public static void Release(params KeyCode[] keys) { held.ExceptWith(keys.Except(pressNext)); releaseNext.UnionWith(keys.Intersect(pressNext)); }
		public static void Move(float x, float y) { pointer = new Vector2(x, y); }
		public static void Down() { pressButton = true; }
		public static void Up() { releaseButton = true; }
		/// <summary>
		/// The object under the pointer is whatever Over names, unlike Unity, which finds it by
		/// raycasting against colliders.
		/// </summary>
		public static void Over(GameObject go) { over = go; }
		public static void Focus(bool on) { SendAll("OnApplicationFocus", on); }
		public static void Pause(bool on) { SendAll("OnApplicationPause", on); }
		public static void Quit() { Application.Quit(); }

		public static void Frame(float dt = 1f / 60f)
		{
			FrameCount++;
			Time.deltaTime = dt * Time.timeScale;
			clock += Time.deltaTime;
			down = new HashSet<KeyCode>(pressNext.Except(held));
			held.UnionWith(pressNext);
			held.ExceptWith(releaseNext);
			pressNext.Clear();
			releaseNext.Clear();
			buttonDown = pressButton && !button;
			buttonUp = releaseButton && (button || buttonDown);
			button = (button || pressButton) && !releaseButton;
			pressButton = releaseButton = false;

			foreach (var mb in Behaviours()) if (!mb.started) { mb.started = true; Send(mb, "Start"); }

			if (lastOver != over) { SendTo(lastOver, "OnMouseExit"); lastOver = over; }
			if (over) SendTo(over, "OnMouseOver");
			if (buttonDown && over) { dragged = over; SendTo(over, "OnMouseDown"); }
			else if (button && dragged) SendTo(dragged, "OnMouseDrag");
			if (buttonUp && dragged) { SendTo(dragged, "OnMouseUp"); dragged = null; }

			foreach (var mb in Behaviours()) Send(mb, "Update");

			foreach (var mb in Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			{
				foreach (var c in mb.coroutines.ToList())
					if (!c.done && c.frame != FrameCount && Ready(c)) Step(c);
				mb.coroutines.RemoveAll(c => c.done);
			}

			GUI.Begin(buttonDown ? pointer : (Vector2?)null);
			// OnGUI runs once per frame here, unlike Unity, which calls it several times a frame,
			// for layout, repaint and each input event.
			foreach (var mb in Behaviours()) Send(mb, "OnGUI");
			GUI.End();

			foreach (var d in destroyQueue.Where(d => d.at <= clock + 1e-6).ToList())
			{
				destroyQueue.Remove(d);
				if (d.obj is GameObject g) Remove(g);
				else if (d.obj is Component c) RemoveComponent(c);
				else d.obj.destroyed = true;
			}
			if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; Load(l); }
		}

		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (int n = (int)Math.Ceiling(seconds / dt - 1e-3); n > 0 && !Ended; n--) Frame(dt);
		}

		static void Remove(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Transform c in g.transform) Remove(c.gameObject);
			foreach (var c in g.components.ToList()) RemoveComponent(c);
			g.destroyed = true;
			if (g.transform.parentField != null) g.transform.parentField.children.Remove(g.transform);
			objects.Remove(g);
			if (over == g) over = null;
		}

		static void RemoveComponent(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb) foreach (var co in mb.coroutines) co.done = true;
		}

		public static void Reset()
		{
			foreach (var g in objects.ToList()) Remove(g);
			objects.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			held.Clear(); down.Clear(); pressNext.Clear(); releaseNext.Clear();
			button = buttonDown = buttonUp = pressButton = releaseButton = false;
			over = lastOver = dragged = null;
			pendingLevel = null;
			Errors = 0;
			FrameCount = 0;
			Ended = false;
			Time.deltaTime = 0;
			clock = 0;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			RenderSettings.ambientLight = Color.white;
			Application.loadedLevelName = "";
			PlayerPrefs.Reload();
			Screen.Reset();
		}
	}

	static class Cloner
	{
		public static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject root = original is Component oc ? oc.gameObject : original as GameObject;
			// Anything that is neither a GameObject nor a Component comes back as the same object,
			// uncopied, unlike Unity, where Instantiate also copies objects such as materials.
			if (root == null) return original;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var copy = Copy(root, map);
			foreach (var kv in map.ToList()) if (kv.Key is Component src) Fields(src, (Component)kv.Value, map);
			copy.name = root.name + "(Clone)";
			copy.transform.localPosition = pos ?? root.transform.position;
			copy.transform.rotation = rot ?? root.transform.rotation;
			Host.AwakenTree(copy);
			return map[original];
		}

		static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, selfActive = src.selfActive };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.rotation = src.transform.rotation;
			go.transform.localScale = src.transform.localScale;
			foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AddInternal(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform)
			{
				var cc = Copy(child.gameObject, map);
				cc.transform.parentField = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static void Fields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Transform) return;
			for (var t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!f.IsPublic && t.Assembly != typeof(Object).Assembly) continue;
					if (typeof(UnityScript.Lang.Array).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType.IsInterface) continue;
					f.SetValue(dst, Value(f.GetValue(src), map));
				}
		}

		static object Value(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is System.Array a)
			{
				var n = (System.Array)a.Clone();
				for (int i = 0; i < n.Length; i++) if (n.GetValue(i) is Object e && map.TryGetValue(e, out var me)) n.SetValue(me, i);
				return n;
			}
			return v;
		}
	}
}
