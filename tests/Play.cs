// Runs the example's program on commands, in a fresh data folder unless one is given, and keeps
// what it printed. The engine stand-in is one per process, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
	public readonly Program program;
	public readonly string data;
	public string output = "";

	public Play(string data = null, bool noFill = false, int seed = 1)
	{
		this.data = data ?? Path.Combine(Path.GetTempPath(), "gacha-test-" + Guid.NewGuid().ToString("N"));
		Debug.exceptions = 0;
		program = new Program(this.data, seed, noFill);
	}

	// A later launch with the tutorial done, from a save of "KEY=value" pairs.
	public static Play Later(params string[] save) { return new Play(Saved(save)); }
	public static string Saved(params string[] save) { return Save(new[] { "FLAGFIRSTLAUNCH=0", "TUTORIALSTAGE=11" }.Concat(save).ToArray()); }

	// Insert a coin, turn the lever, open the capsule and wait for the window.
	public static readonly string[] Capsule = { "tap CoinInsertArea", "wait 1", "turn LeverArea", "wait 1", "tap Capsule(ejected)", "wait 3" };
	public static readonly string[] Close = { "click Itemwindow", "click hazureButton", "wait 1" };

	public string Text(string name) { return Find(name).GetComponent<UILabel>().text; }
	public static GameObject Find(string name) { return GameObject.Find(name) ?? GameObject.all.FirstOrDefault(g => g.name == name); }

	public GameControllerScript gc { get { return program.scene.gc; } }
	public MainCameraScript cam { get { return program.scene.cam; } }
	public GameObject this[string name] { get { return program.scene.objects[name]; } }

	// Runs the commands and returns what they printed.
	public string Do(params string[] commands)
	{
		var old = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try { foreach (string c in commands) program.Command(c); }
		finally { Console.SetOut(old); }
		output += writer;
		return writer.ToString();
	}

	// A save made by hand: PlayerPrefs "KEY=value" pairs in a new data folder.
	public static string Save(params string[] lines)
	{
		string folder = Path.Combine(Path.GetTempPath(), "gacha-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		File.WriteAllLines(Path.Combine(folder, "PlayerPrefs.txt"), lines.Select(l => l.Replace('=', '\t')));
		return folder;
	}
}
