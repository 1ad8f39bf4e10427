// Stand-in for the iTween tween library: the calls and keys the game uses. Values change over
// scaled game time (linear easing), onupdate/oncomplete are sent by name to the tweened object's
// behaviours, and the end value is exact. A tween waits while its object is inactive; a new move,
// scale or rotate tween replaces a running one of its kind, unless both head for the same end.
// Stop ends every tween of an object, delayed ones too.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeInOutCubic, easeOutBack, easeInBack, easeOutSine, easeOutBounce }

	static readonly List<iTween> tweens = new List<iTween>();
	GameObject target;
	string kind;
	Hashtable args;
	float elapsed, delay, time;
	bool running;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		// An odd trailing argument is dropped quietly, unlike iTween, which logs an error and
		// returns null for an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Add(target, "value", args); }
	public static void MoveTo(GameObject target, Hashtable args) { Add(target, "move", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveAdd(GameObject target, Hashtable args) { Add(target, "moveadd", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Add(target, "scale", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Add(target, "rotate", args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Add(target, "shake", args); }

	static void Add(GameObject target, string kind, Hashtable args)
	{
		tweens.Add(new iTween { target = target, kind = kind, args = args, delay = Get(args, "delay", 0), time = Get(args, "time", 1) });
	}

	static float Get(Hashtable args, string key, float otherwise) { return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : otherwise; }

	public static void Stop(GameObject target) { tweens.RemoveAll(t => t.target == target); }
	public static void Reset() { tweens.Clear(); }

	// One frame of every tween.
	public static void Step()
	{
		foreach (var t in tweens.ToList())
		{
			if (!t.target) { tweens.Remove(t); continue; }
			if (!t.target.activeInHierarchy || !tweens.Contains(t)) continue;
			t.elapsed += Time.deltaTime;
			if (t.elapsed < t.delay) continue;
			if (!t.running && !t.Begin()) { tweens.Remove(t); continue; }
			float k = t.time <= 0 ? 1 : System.Math.Min(1, (t.elapsed - t.delay) / t.time);
			t.Apply(k);
			if (k >= 1)
			{
				tweens.Remove(t);
				if (t.args.ContainsKey("oncomplete")) t.target.SendMessage((string)t.args["oncomplete"]);
			}
		}
	}

	bool local { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }

	Vector3 Current
	{
		get
		{
			switch (kind)
			{
				case "scale": return target.transform.localScale;
				case "rotate": return target.transform.eulerAngles;
				case "value": return new Vector3(Get(args, "from", 0), 0);
				default: return local ? target.transform.localPosition : target.transform.position;
			}
		}
	}

	bool Begin()
	{
		from = Current;
		string key = kind == "scale" ? "scale" : kind == "rotate" ? "rotation" : "position";
		to = args.ContainsKey(key) ? (Vector3)args[key] : from;
		if (kind == "value") to = new Vector3(Get(args, "to", 0), 0);
		else if (kind == "moveadd") to = from + new Vector3(Get(args, "x", 0), Get(args, "y", 0), Get(args, "z", 0));
		else if (kind != "shake") to = new Vector3(Get(args, "x", to.x), Get(args, "y", to.y), Get(args, "z", to.z));
		if (kind == "rotate") to = from + new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
		if (kind != "value" && kind != "shake")
			foreach (var other in tweens.Where(o => o != this && o.running && o.target == target && o.kind == kind).ToList())
			{
				if (other.to == to) return false;
				tweens.Remove(other);
			}
		running = true;
		return true;
	}

	static float Turn(float a, float b) { return ((b - a) % 360 + 540) % 360 - 180; }

	void Apply(float k)
	{
		Vector3 v = Vector3.Lerp(from, to, k);
		if (kind == "shake")
			v = k >= 1 ? from : from + new Vector3(Get(args, "x", 0) * UnityEngine.Random.Range(-1f, 1f), Get(args, "y", 0) * UnityEngine.Random.Range(-1f, 1f)) * (1 - k);
		switch (kind)
		{
			case "value":
				if (args.ContainsKey("onupdate")) target.SendMessage((string)args["onupdate"], v.x);
				break;
			case "scale": target.transform.localScale = v; break;
			case "rotate": target.transform.eulerAngles = v; break;
			default:
				if (local) target.transform.localPosition = v; else target.transform.position = v;
				break;
		}
	}
}
