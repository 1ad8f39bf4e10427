// The start: the host's part of the engine. It builds the scene, runs the frame loop at 30 frames
// a second of game time and feeds the player's commands, one a line from stdin (see README.md).
// Settings by environment: GACHA_DATA (data folder), GACHA_SEED (random seed), GACHA_NO_FILL=1 (ads
// have no fill).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

public class Program
{
	/// <summary>
	/// Frames of game time per second: at timeScale 1 each Frame adds 1/30 s to Time.time, so wait
	/// 2 runs 60 frames.
	/// </summary>
	public const float FPS = 30f;
	public Scene scene;
	public bool quit;

	public static void Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		string seed = Environment.GetEnvironmentVariable("GACHA_SEED");
		// An unset GACHA_SEED leaves Random unseeded; a value that is not an integer makes
		// int.Parse throw before any scene exists.
		var program = new Program(Environment.GetEnvironmentVariable("GACHA_DATA") ?? "gacha-data",
			seed == null ? (int?)null : int.Parse(seed), Environment.GetEnvironmentVariable("GACHA_NO_FILL") == "1");
		for (string line; !program.quit && (line = Console.ReadLine()) != null;) program.Command(line);
		// Input that ends without quit still runs it, so OnApplicationQuit is sent and PlayerPrefs
		// are saved.
		if (!program.quit) program.Command("quit");
	}

	public Program(string dataFolder, int? seed, bool noFill)
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		// Static engine, tween, log and input state is cleared first, so a new Program in the same
		// process does not inherit an earlier run's timers, entries or held mouse.
		Engine.Reset();
		iTween.Reset();
		Record.entries.Clear();
		Input.mouseHeld = Input.mouseDown = false;
		Input.acceleration = new Vector3(0, -1, 0);
		if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
		ADGUnitySDK.noFill = noFill;
		Application.persistentDataPath = Path.GetFullPath(dataFolder);
		PlayerPrefs.Load();
		scene = new Scene();
	}

	// One frame, in Unity's order.
	public void Frame()
	{
		// Frame length follows timeScale: 0.5 gives 1/60 s a frame, and 0 freezes Time.time while
		// Update still runs.
		Time.deltaTime = Time.timeScale / FPS;
		Time.time += Time.deltaTime;
		// Repeats until a whole pass wakes nobody, because an Awake may activate objects or add
		// behaviours that must also wake this frame; Awake ignores enabled, unlike Start and
		// Update.
		for (bool woke = true; woke;)
		{
			woke = false;
			foreach (var b in Live())
				if (!b.awoken) { b.awoken = woke = true; b.Call("Awake"); }
		}
		foreach (var b in Live())
			if (b.enabled && !b.started) { b.started = true; b.Call("Start"); }
		// activeInHierarchy is checked again because an Update earlier in this pass may deactivate
		// an object already in the list.
		foreach (var b in Live())
			if (b.enabled && b.started && b.gameObject.activeInHierarchy) b.Call("Update");
		Engine.Timers();
		iTween.Step();
		Engine.Coroutines();
	}

	static List<MonoBehaviour> Live()
	{
		// Disabled behaviours are included, so callers filter by enabled; ToList takes a snapshot,
		// so objects created or destroyed during the calls do not disturb the loop.
		return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
	}

	void Frames(float seconds, bool paced)
	{
		var clock = Stopwatch.StartNew();
		// Seconds round to whole frames: 0.1 gives 3, 0.01 gives 0, and zero or negative seconds
		// run none.
		int n = (int)Math.Round(seconds * FPS);
		for (int i = 1; i <= n; i++)
		{
			Frame();
			// Frame i is due i*1000/30 ms after the start: after frame 3 the target is 100 ms, so
			// with 40 ms elapsed it sleeps 60; a late frame sleeps nothing and later ones catch
			// up.
			if (paced) { int ms = (int)(i * 1000 / FPS - clock.ElapsedMilliseconds); if (ms > 0) Thread.Sleep(ms); }
		}
	}

	static GameObject Named(string name)
	{
		return GameObject.Find(name) ?? GameObject.all.FirstOrDefault(g => g.name == name);
	}

	void Press(Vector3 at, bool down)
	{
		// mouseDown is true only on the first frame of a press, while mouseHeld stays true until
		// Release.
		Input.mousePosition = at;
		Input.mouseHeld = true;
		Input.mouseDown = down;
		Frame();
	}

	void Release()
	{
		Input.mouseHeld = Input.mouseDown = false;
		Frame();
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public void Command(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped without an echo.
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		Console.WriteLine("> " + line.Trim());
		GameObject g = w.Length > 1 ? Named(w[1]) : null;
		switch (w[0])
		{
			case "wait": Frames(F(w[1]), false); break;
			case "sleep": Frames(F(w[1]), true); break;
			case "tap":
				// One argument names an object; two are screen coordinates with z 0; a tap is a
				// down frame followed by a release frame.
				if (w.Length == 2 && g == null) { Console.WriteLine("no object " + w[1]); break; }
				Press(w.Length == 2 ? g.transform.position : new Vector3(F(w[1]), F(w[2])), true);
				Release();
				break;
			// Angles from 90 down to -270 in steps of 10 give 37 press frames, only the first with
			// mouseDown, then one release frame.
			case "turn":
				// One full clockwise turn at radius 0.5 round the object, starting at the top.
				for (int a = 90; a >= -270; a -= 10)
					Press(g.transform.position + new Vector3((float)Math.Cos(a * Math.PI / 180), (float)Math.Sin(a * Math.PI / 180)) * 0.5f, a == 90);
				Release();
				break;
			case "click":
				var button = g?.GetComponent<UIButton>();
				// The onClick delegates are run directly, without a hit test, and a frame runs
				// afterwards even when the click was refused.
				if (button == null || !g.activeInHierarchy) Console.WriteLine(w[1] + " is not an active button");
				else if (!button.isEnabled) Console.WriteLine(w[1] + " is disabled");
				else foreach (var d in button.onClick) d.Execute();
				Frame();
				break;
			case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); Frame(); break;
			case "send": g.SendMessage(w[2], Argument(g, w[2], w.Length > 3 ? w[3] : null)); Frame(); break;
			case "show": Console.WriteLine(Show(g, w[1])); break;
			case "state": State(); break;
			case "quit":
				// Every behaviour of every object, active or not, gets OnApplicationQuit before
				// the save.
				foreach (var b in GameObject.all.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) b.Call("OnApplicationQuit");
				PlayerPrefs.Save();
				quit = true;
				break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	// What an animation clip or the physics engine would hand the method.
	static object Argument(GameObject g, string method, string arg)
	{
		// The first behaviour on g that has the method decides the parameter type; with no such
		// method, no parameters or no argument, the raw string or null is passed on.
		var p = g.components.OfType<MonoBehaviour>().Select(b => Engine.Method(b.GetType(), method)).FirstOrDefault(m => m != null)?.GetParameters();
		if (p == null || p.Length == 0 || arg == null) return arg;
		Type t = p[0].ParameterType;
		// A number becomes a velocity along y: 2.5 gives relativeVelocity (0, 2.5).
		if (t == typeof(Collision2D)) return new Collision2D { relativeVelocity = new Vector2(0, F(arg)) };
		if (t == typeof(Collision)) return new Collision { relativeVelocity = new Vector3(0, F(arg), 0) };
		if (t == typeof(Collider2D)) return Named(arg)?.GetComponent<Collider2D>();
		return t == typeof(string) ? arg : (object)F(arg);
	}

	static string Show(GameObject g, string name)
	{
		if (g == null) return "no object " + name;
		var t = g.transform;
		string s = $"{g.name}: active={g.activeInHierarchy} position={t.position} scale={t.localScale} rotation={t.eulerAngles.z:0.#}";
		var label = g.GetComponent<UILabel>();
		if (label != null) s += " text=\"" + label.text.Replace("\n", "\\n") + "\"";
		var widget = g.GetComponent<UIWidget>();
		if (widget != null) s += " color=" + widget.color;
		var button = g.GetComponent<UIButton>();
		if (button != null) s += " enabled=" + button.isEnabled + (button.normalSprite != null ? " sprite=" + button.normalSprite : "");
		var sr = g.GetComponent<SpriteRenderer>();
		if (sr != null) s += " sprite=" + sr.sprite?.name + " spriteColor=" + sr.color;
		var ui2d = g.GetComponent<UI2DSprite>();
		if (ui2d != null) s += " sprite2D=" + ui2d.sprite2D?.name;
		var gif = g.GetComponent<UniGifTexture>();
		if (gif != null && gif.path != null) s += " gif=" + gif.path + (gif.isPlaying ? " playing" : " stopped");
		var audio = g.GetComponent<AudioSource>();
		if (audio != null) s += " clip=" + audio.clip?.name + " volume=" + audio.volume + " playing=" + audio.isPlaying;
		var collider = g.GetComponent<Collider>();
		if (collider != null) s += " collider=" + collider.enabled;
		return s;
	}

	void State()
	{
		var gc = scene.gc;
		var cam = scene.cam;
		Console.WriteLine($"coins={gc.numOfCoin} dropped={gc.numOfDropingCoin} capsules={gc.numOfCapsule} got={gc.numOfGetCapsule} bonus={gc.numOfBonusCapsule} " +
			$"pages={gc.numOfGetPage} same={gc.numOfGetSame} lock={gc.lockLevel} tutorial={gc.tutorialStage} scene={cam.scene} event={cam.eventName} " +
			$"timeScale={Time.timeScale} gravity=({Physics2D.gravity.x:0.##}, {Physics2D.gravity.y:0.##})");
		foreach (var kind in Record.entries.GroupBy(e => e.Key))
			Console.WriteLine(kind.Key + ": " + string.Join(", ", kind.Select(e => e.Value)));
		// Clearing after printing makes each state list only what happened since the last one,
		// grouped by kind in first-seen order.
		Record.entries.Clear();
	}
}
