// Stand-in for UnityEngine's static services: Time, Screen, Application, Input, PlayerPrefs, Resources, Debug, WWW, AsyncOperation, and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// Same simulated clock as time, unlike Unity, where realtimeSinceStartup counts real
		/// seconds and keeps running when time is paused or scaled.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)now; } }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes, unlike Unity, which reports the actual screen.
		/// </summary>
		public static int width = 720, height = 1280;
		public static float dpi = 320;
	}

	public enum RuntimePlatform { Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		/// <summary>The folder named by the environment variable GAME_DATA_DIR, else one under the user's local data folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(d)) d = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "match3");
				Directory.CreateDirectory(d);
				return d;
			}
		}
		public static int loadedLevel { get { return Engine.level; } }
		public static string loadedLevelName { get { return Engine.levelName; } }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.IndexOf(name)); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(Engine.IndexOf(name)); }
		/// <summary>
		/// Only prints the URL to Engine.Out; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Out.WriteLine("OpenURL " + url); }
		public static void Quit() { PlayerPrefs.Save(); Engine.QuitRequested = true; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public enum KeyCode
	{
		Escape = 27, LeftShift = 304, LeftControl = 306, Mouse0 = 323
	}

	public struct Touch
	{
		public Vector2 position, deltaPosition;
	}

	/// <summary>Answers what the host sets: Tap for keys and mouse buttons (KeyCode.Mouse0 + button), mousePosition, touches.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(),
			nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>(), taps = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetMouseButton(int b) { return held.Contains(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonDown(int b) { return down.Contains(KeyCode.Mouse0 + b); }
		public static bool GetMouseButtonUp(int b) { return up.Contains(KeyCode.Mouse0 + b); }

		/// <summary>The key is down for the next frame only, then up.</summary>
		public static void Tap(KeyCode k) { nextDown.Add(k); taps.Add(k); }

		internal static void BeginFrame()
		{
			down.UnionWith(nextDown); up.UnionWith(nextUp);
			held.UnionWith(down); held.ExceptWith(up);
			nextDown.Clear(); nextUp.Clear();
			foreach (KeyCode k in taps.Where(down.Contains).ToList()) { taps.Remove(k); nextUp.Add(k); }
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); nextDown.Clear(); nextUp.Clear(); taps.Clear(); touches = new Touch[0]; mousePosition = Vector3.zero; }
	}

	/// <summary>Kept in PlayerPrefs.json in Application.persistentDataPath, read on first use (and again when that folder changes), written on Save.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;
		static string file;
		static Dictionary<string, string> D
		{
			get
			{
				string f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (data == null || f != file)
				{
					file = f;
					data = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
				}
				return data;
			}
		}
		static string Get(string key, char type) { string v; return D.TryGetValue(key, out v) && v[0] == type ? v.Substring(2) : null; }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
		public static void SetInt(string key, int value) { D[key] = "i:" + value; }
		public static void SetString(string key, string value) { D[key] = "s:" + value; }
		internal static void Forget() { data = null; }
		public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(D)); }
	}

	/// <summary>Loads from the Resources folder beside the assembly: a TextAsset from a file; any other asset type is a blank placeholder named after the path.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			Object o;
			string key = type.Name + ":" + path;
			if (cache.TryGetValue(key, out o) && o) return o;
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path), dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
			if (type == typeof(TextAsset) || type == typeof(Object) && file != null) o = file == null ? null : new TextAsset(File.ReadAllBytes(file));
			else if (type == typeof(GameObject)) o = Engine.Prefab(new GameObject());
			else if (type != typeof(Object)) o = (Object)Activator.CreateInstance(type == typeof(Texture) ? typeof(Texture2D) : type, true);
			if (o != null) { o.name = name; cache[key] = o; }
			return o;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		/// <summary>
		/// The context object is ignored; in Unity it marks the object the message belongs to.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	/// <summary>A download: file:// URLs are read from disk; other URLs fail, as with no network. Done at once.</summary>
	public class WWW
	{
		public readonly string url;
		public readonly string error;
		public readonly byte[] bytes;
		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (!url.StartsWith("file://")) throw new IOException("Could not resolve host: no network");
				bytes = File.ReadAllBytes(new Uri(url).LocalPath);
			}
			catch (Exception e) { error = e.Message; bytes = new byte[0]; }
		}
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				if (error != null) return null;
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				t.name = Path.GetFileNameWithoutExtension(new Uri(url).LocalPath);
				return t;
			}
		}
	}

	/// <summary>Form data for a POST; the fields and files are kept for whoever receives it.</summary>
	public class WWWForm
	{
		public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		/// <summary>
		/// fileName is dropped, while Unity sends it with the binary part.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { files[fieldName] = contents; }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute(float height) { this.height = height; } }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
