// Stand-in for the Unity engine's object model: objects, game objects, components, messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;

		public virtual string name { get; set; } = "";

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o == null); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Host.destroyQueue.Add((obj, Host.clock + t)); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go) go.transform.root.gameObject.kept = true;
		}
		public static Object FindObjectOfType(Type type) { return Host.FindAll(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var all = Host.FindAll(type).ToArray();
			var arr = System.Array.CreateInstance(type, all.Length);
			System.Array.Copy(all, arr, all.Length);
			return (Object[])arr;
		}
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool isAsset, kept, selfActive = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			AddInternal(new Transform());
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool active
		{
			get { return activeInHierarchy; }
			set { selfActive = value; if (value) Host.AwakenTree(this); }
		}
		public bool activeInHierarchy { get { return !destroyed && selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		internal void AddInternal(Component c) { c.gameObject = this; components.Add(c); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			AddInternal(c);
			if (c is MonoBehaviour mb && !isAsset && !Host.building && activeInHierarchy) Host.Awaken(mb);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public static GameObject Find(string name) { return Host.Live().FirstOrDefault(g => g.name == name); }
		public static GameObject FindWithTag(string tag) { return Host.Live().FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Host.Live().Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectField;
		public GameObject gameObject { get { return gameObjectField; } internal set { gameObjectField = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// enabled is a plain field in this stub, so switching it sends no OnEnable or OnDisable,
		/// unlike Unity, which calls those messages.
		/// </summary>
		public bool enabled = true;
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] internal Transform parentField;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			// World position here only adds the parents' positions and ignores their rotation and
			// scale, unlike Unity, which applies the whole parent transform.
			get { return parentField == null ? localPosition : parentField.position + localPosition; }
			set { localPosition = parentField == null ? value : value - parentField.position; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Transform parent
		{
			get { return parentField; }
			set
			{
				Vector3 p = position;
				if (parentField != null) parentField.children.Remove(this);
				parentField = value;
				if (value != null)
				{
					value.children.Add(this);
					if (value.gameObject.isAsset) Host.MarkAsset(gameObject);
				}
				position = p;
			}
		}
		public Transform root { get { return parentField == null ? this : parentField.root; } }
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done, stopped;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Run(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Host.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object r = Host.Call(this, m, value == null ? new object[0] : new[] { value });
			return r is IEnumerator e ? Run(e, methodName) : null;
		}
		public void StopCoroutine(string methodName)
		{
			foreach (var c in coroutines) if (c.name == methodName) c.done = c.stopped = true;
		}
		public static void print(object message) { Debug.Log(message); }

		Coroutine Run(IEnumerator routine, string name)
		{
			var c = new Coroutine { routine = routine, name = name };
			coroutines.Add(c);
			Host.Step(c);
			return c;
		}
	}
}
