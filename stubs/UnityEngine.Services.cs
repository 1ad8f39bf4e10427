// Stand-in for the rest of the engine the game touches: Time, Input, Camera, rendering and audio
// components (which only keep and record their state), Resources (art is missing: a blank
// placeholder named by its path), TextAsset, PlayerPrefs (a readable file in the data folder),
// Application, Screen, SystemInfo, QualitySettings and WWW (file:// and http:// URLs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, timeScale = 1f;
	}

	public static class Input
	{
		public static Vector3 mousePosition, acceleration;
		public static bool mouseHeld, mouseDown;
		/// <summary>
		/// The button argument is ignored, so every button reads the same state, unlike Unity,
		/// which reports each button separately.
		/// </summary>
		public static bool GetMouseButton(int button) { return mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return mouseDown; }
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return Physics.Hits<Camera>(c => c.enabled); } }
		/// <summary>
		/// Returns the screen point unchanged, unlike Unity, which maps screen pixels into world
		/// space through the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward); }
	}

	public class Renderer : Component { public string sortingLayerName; }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name, texture = texture }; }
	}

	public class Texture2D : Object { public int width = 1, height = 1; }

	public class ParticleSystem : Component
	{
		public bool loop = true, isPlaying = true;
		public void Stop() { isPlaying = false; }
		public bool IsAlive() { return isPlaying; }
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying;
		public void Play() { isPlaying = true; Record.Add("sounds", "play " + clip?.name); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { Record.Add("sounds", clip?.name); }
		public void PlayOneShot(AudioClip clip, float volume) { Record.Add("sounds", clip?.name + "@" + volume.ToString(CultureInfo.InvariantCulture)); }
	}

	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>
		/// A new blank object is returned for any path, unlike Unity, which returns null when no
		/// asset is at that path.
		/// </summary>
		public static T Load<T>(string path) where T : Object, new() { return new T { name = path }; }
		public static Object Load(string path, Type type) { var o = (Object)Activator.CreateInstance(type); o.name = path; return o; }
	}

	// Kept in memory and written to <data folder>/PlayerPrefs.txt, one "key<TAB>value" a line.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		public static void Load()
		{
			values.Clear();
			if (!System.IO.File.Exists(File)) return;
			foreach (string line in System.IO.File.ReadAllLines(File))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, values.OrderBy(kv => kv.Key).Select(kv => kv.Key + "\t" + kv.Value));
		}

		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string persistentDataPath = "data";
		public static void OpenURL(string url) { Record.Add("urls", url ?? "(null)"); }

		// Art is missing, so the capture is a blank placeholder file.
		public static void CaptureScreenshot(string fileName)
		{
			Directory.CreateDirectory(persistentDataPath);
			System.IO.File.WriteAllText(Path.Combine(persistentDataPath, fileName), "");
			Record.Add("shares", "screenshot " + fileName);
		}
	}

	public static class Screen { public static float dpi = 442.898f; }
	public static class SystemInfo { public static string deviceModel = "Stand-in device"; }
	public static class QualitySettings { public static int vSyncCount; }

	// Loads the URL at once; error is set when it can't be read.
	public class WWW
	{
		public string text, error;
		readonly string url;

		public WWW(string url)
		{
			// The whole request finishes inside the constructor and blocks the caller, unlike
			// Unity's WWW, which loads in the background and is waited on through isDone or a
			// yield.
			this.url = url.Split('?')[0];
			try
			{
				if (this.url.StartsWith("file://"))
				{
					string path = this.url.Substring(7);
					text = System.IO.File.ReadAllText(Path.IsPathRooted(path) ? path : Path.Combine(AppContext.BaseDirectory, path));
				}
				else
					using (var http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(3) })
						text = http.GetStringAsync(url).GetAwaiter().GetResult();
			}
			catch (Exception e) { error = e.Message; }
		}

		public Texture2D texture { get { return new Texture2D { name = url }; } }
	}
}

// Namespaces the scripts name in a using directive and take nothing from.
namespace UnityEngine.UI { internal static class Unused { } }
namespace UnityEngine.SocialPlatforms { internal static class Unused { } }
