// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour (Invoke, coroutines, SendMessage), Transform, and the engine's clock of timers.
// Only what the game's scripts and the example call. The frame loop itself is the example's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		public bool destroyed;

		/// <summary>
		/// Only this conversion treats a destroyed object as missing; == and != stay plain
		/// reference comparisons, unlike Unity, where a destroyed object also compares equal to
		/// null.
		/// </summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		// Deep-copies a GameObject's hierarchy; references inside it point at the copies.
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = source.Copy(map);
			copy.name = source.name + "(Clone)";
			foreach (var c in map.Values.OfType<Component>()) c.Remap(map);
			return original is GameObject ? copy as T : map[original] as T;
		}

		public static void Destroy(Object obj) { if (obj != null) Engine.doomed.Add(obj); }
		public static void Destroy(Object obj, float t) { Engine.After(t, null, () => Destroy(obj)); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
	}

	public sealed class GameObject : Object
	{
		public static readonly List<GameObject> all = new List<GameObject>();
		public readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			all.Add(this);
		}

		internal GameObject Copy(Dictionary<object, object> map)
		{
			var copy = new GameObject(name) { active = active };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.rotation = transform.rotation;
			foreach (var c in components) { var cc = c.Clone(copy); map[c] = cc; copy.components.Add(cc); }
			foreach (var child in transform.children.ToList()) child.gameObject.Copy(map).transform.SetParent(copy.transform, false);
			return copy;
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		public T GetComponent<T>() where T : class
		{
			if (transform is T t) return t;
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		// Calls the named method, public or not, on every behaviour of this object.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = Engine.Method(b.GetType(), methodName);
				// A behaviour without the method is skipped quietly, and nothing is logged when no
				// behaviour has it, unlike Unity's default, which logs an error for a message with
				// no receiver.
				if (m == null) continue;
				object[] args = m.GetParameters().Length == 0 ? null : new[] { Engine.Convert(value, m.GetParameters()[0].ParameterType) };
				Engine.Guard(() => m.Invoke(b, args));
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		internal Component Clone(GameObject owner)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			if (c is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
			return c;
		}

		// Points fields that referred into the copied hierarchy at the copies.
		internal void Remap(Dictionary<object, object> map)
		{
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(this);
					if (v is Object o && map.TryGetValue(o, out object to)) f.SetValue(this, to);
					else if (v is Object[] arr && f.FieldType.GetElementType().IsSubclassOf(typeof(Object)))
					{
						var copy = (Object[])arr.Clone();
						for (int i = 0; i < copy.Length; i++) if (copy[i] != null && map.TryGetValue(copy[i], out object e)) copy[i] = (Object)e;
						f.SetValue(this, copy);
					}
				}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public bool awoken, started;

		public void Invoke(string methodName, float time)
		{
			Engine.After(time, this, () => Engine.Guard(() => Engine.Method(GetType(), methodName).Invoke(this, null)));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
		}

		// Runs a Unity message (Awake, Start, Update ...) if this behaviour has it.
		public void Call(string message)
		{
			MethodInfo m = Engine.Method(GetType(), message);
			if (m != null && m.GetParameters().Length == 0) Engine.Guard(() => m.Invoke(this, null));
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		public bool done;

		internal void Step()
		{
			if (routine.Current is Coroutine inner && !inner.done) return;
			bool more = false;
			Engine.Guard(() => more = routine.MoveNext());
			done = !more;
		}
	}

	public class Transform : Component, IEnumerable
	{
		public Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Vector3 euler;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform value, bool keepWorld)
		{
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
			if (keepWorld) position = world;
		}

		public Vector3 position
		{
			// World position is the parent's position plus localPosition; the parent's rotation
			// and scale are ignored, unlike Unity, which applies both.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 lossyScale
		{
			get { Vector3 p = parentTransform == null ? Vector3.one : parentTransform.lossyScale; return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z); }
		}

		public Vector3 eulerAngles
		{
			get { return euler; }
			set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}
		static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }

		public Quaternion rotation
		{
			get { return Quaternion.Euler(euler.x, euler.y, euler.z); }
			set { eulerAngles = value.euler; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void Translate(Vector3 move) { position = position + move; }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	// The engine's clock: delayed calls, running coroutines and objects to destroy at frame end.
	public static class Engine
	{
		class Timer { public float due; public Object owner; public Action act; }
		static readonly List<Timer> timers = new List<Timer>();
		public static readonly List<Coroutine> coroutines = new List<Coroutine>();
		public static readonly List<Object> doomed = new List<Object>();

		public static void After(float delay, Object owner, Action act)
		{
			timers.Add(new Timer { due = Time.time + delay, owner = owner, act = act });
		}

		public static void Reset()
		{
			timers.Clear(); coroutines.Clear(); doomed.Clear(); GameObject.all.Clear();
			Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0;
		}

		// Due timers in order of their time.
		public static void Timers()
		{
			for (Timer due; (due = timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).FirstOrDefault()) != null;)
			{
				timers.Remove(due);
				if (due.owner == null || due.owner) due.act();
			}
		}

		// One step of each coroutine, then the frame's destroys.
		public static void Coroutines()
		{
			foreach (var c in coroutines.ToList())
				if (c.done || !c.owner) coroutines.Remove(c);
				else c.Step();
			foreach (var o in doomed.ToList()) Kill(o);
			doomed.Clear();
		}

		static void Kill(Object o)
		{
			if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
			if (!(o is GameObject g)) { o.destroyed = true; return; }
			foreach (Transform child in g.transform) Kill(child.gameObject);
			g.transform.parent?.children.Remove(g.transform);
			g.destroyed = true;
			foreach (var comp in g.components) comp.destroyed = true;
			GameObject.all.Remove(g);
		}

		public static MethodInfo Method(Type type, string name)
		{
			for (; type != null; type = type.BaseType)
			{
				var m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				if (m != null) return m;
			}
			return null;
		}

		public static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		// A script's exception is printed as Unity's console would, and the run goes on.
		public static void Guard(Action act)
		{
			try { act(); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
		}
	}

	public static class Debug
	{
		public static int exceptions;
		public static void LogException(Exception e)
		{
			exceptions++;
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
	}
}
