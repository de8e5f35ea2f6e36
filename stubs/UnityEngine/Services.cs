// Stand-in for Unity's services, headless: Time on the simulated clock, Debug to standard output, Input fed by the
// host, PlayerPrefs in a file, Application/Screen/Cursor as plain values, Resources from the repo's Resources/ folder
// (data files as TextAssets, registered prefabs, blank placeholders for art), assets, AudioSource, SceneManager.
// Not the real Unity engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.frame * Engine.FrameTime; } }
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float realtimeSinceStartup { get { return time; } }
		public static float timeSinceLevelLoad { get { return Math.Max(0, time - Engine.sceneStart); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public enum KeyCode
	{
		Escape, Space, LeftControl, R, Mouse0
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return Engine.keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return Engine.keysDown.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return Engine.keysUp.Contains(KeyCode.Mouse0 + button); }
		public static bool anyKeyDown { get { return Engine.keysDown.Count > 0; } }
	}

	/// <summary>Kept in a file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int i = line.IndexOf('\t');
						if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
				return values;
			}
		}
		internal static void Reload() { values = null; }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
		static void Set(string key, string value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s" + value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out string v) && v[0] == 'f' ? float.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
	}

	public static class Application
	{
		/// <summary>$GAME_DATA_DIR when set, else a folder under the user's local data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game") : dir;
			}
		}
		public static int targetFrameRate { get; set; } = -1;
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum CursorMode { Auto }
	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { }
	}

	// ---- assets: blank placeholders, the layout and art are not here ----
	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; } = "";
		public override string ToString() { return text; }
	}
	public class Texture2D : Object { }
	public class Sprite : Object { }
	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
	}
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; }
		/// <summary>The clips played here, newest last; nothing is heard headless, each is printed with the volume.</summary>
		public List<string> Played { get; } = new List<string>();
		void Log(AudioClip c) { Played.Add(c?.name); Debug.Log("AudioSource: " + c?.name + " at volume " + volume); }
		public void Play() { Log(clip); }
		public void PlayOneShot(AudioClip c) { Log(c); }
	}

	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
	}

	public sealed class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }
		public bool overrideSorting { get; set; }
	}
	public sealed class CanvasRenderer : Component
	{
		Material material;
		public Material GetMaterial() { return material ?? (material = new Material { name = "Default UI Material" }); }
	}

	public static class Resources
	{
		static readonly string[] extensions = { ".xml", ".txt", ".json", ".bytes" };
		/// <summary>A data file gives a TextAsset, a registered prefab path its prefab, anything else a blank
		/// placeholder of the asked type (GameObject when none is asked; an AudioClip under audio/ and a Material
		/// under Material/, the only assets loaded untyped) named after the last part of the path.</summary>
		public static Object Load(string path, Type type)
		{
			if (type == null || type == typeof(Object) || type == typeof(TextAsset))
				foreach (string ext in extensions)
				{
					string file = Path.Combine(Engine.ResourcesRoot, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
			GameObject prefab = Engine.Prefab(path);
			if (prefab != null && (type == null || type.IsAssignableFrom(typeof(GameObject)))) return prefab;
			if (prefab != null && typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
			if (type == null && path.StartsWith("audio/")) type = typeof(AudioClip);
			if (type == null && path.StartsWith("Material/")) type = typeof(Material);
			if (type == null || type == typeof(Object) || type == typeof(GameObject)) return Engine.BlankPrefab(path);
			if (typeof(Component).IsAssignableFrom(type))
				return Engine.BlankPrefab(path).GetComponent(type);
			if (type.IsAbstract) return null;
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = Path.GetFileName(path);
			return asset;
		}
		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Loads at the end of the frame: every root object not kept by DontDestroyOnLoad is destroyed and the
	/// scene builder registered with Engine.RegisterScene runs.</summary>
	public static class SceneManager
	{
		public static void LoadScene(string name) { Engine.RequestScene(name, null); }
		public static AsyncOperation LoadSceneAsync(string name)
		{
			var op = new AsyncOperation();
			Engine.RequestScene(name, op);
			return op;
		}
	}
}
