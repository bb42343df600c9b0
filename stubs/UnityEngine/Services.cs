// Stand-in for the Unity engine (not available here): time, input, screen, logs, scenes, PlayerPrefs and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// This is the simulated unscaled time that Advance adds up, not wall-clock time as in
		/// Unity; it stands still between Advance calls however long they take.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = timeSinceLevelLoad = 0; timeScale = 1; frameCount = 0; }
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt; unscaledTime += dt;
			deltaTime = dt * timeScale; time += deltaTime; timeSinceLevelLoad += deltaTime;
		}
	}

	public enum KeyCode { None, Space, Escape, Return, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, LeftArrow, RightArrow, UpArrow, DownArrow, Alpha0, Alpha1, Alpha2, Alpha3 }

	/// <summary>Keys and the pointer as the Host feeds them for the current frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>(), sHeld = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode k) { return sDown.Contains(k); }
		public static void PressKey(KeyCode k) { sDown.Add(k); sHeld.Add(k); }
		public static void ReleaseKey(KeyCode k) { sHeld.Remove(k); sUp.Add(k); }
		internal static void EndFrame() { sDown.Clear(); sUp.Clear(); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class Debug
	{
		/// <summary>
		/// Fixed at true here, whereas Unity reports true only in the editor and in development
		/// builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Engine.LogSink(message?.ToString() ?? "Null"); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Engine.LogSink("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Engine.LogSink("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Engine.LogSink("Exception: " + e); }
		/// <summary>
		/// The DrawLine overloads have empty bodies and draw nothing; Unity draws the line in the
		/// Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, LinuxPlayer, WindowsEditor }
	public static class Application
	{
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name); }
		public static string loadedLevelName { get { return Engine.CurrentScene; } }
		/// <summary>
		/// The process is not ended here: the call logs, saves the prefs and sets a flag. Unity
		/// exits the player at this point.
		/// </summary>
		public static void Quit() { Engine.LogSink("Application.Quit"); PlayerPrefs.Save(); Engine.QuitRequested = true; }
		/// <summary>
		/// No file is written, unlike Unity, which saves a PNG image of the screen.
		/// </summary>
		public static void CaptureScreenshot(string file) { Engine.LogSink("Screenshot (nothing is drawn): " + file); }
		/// <summary>
		/// Only logs the address; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.LogSink("OpenURL: " + url); }
		/// <summary>
		/// Fixed at LinuxPlayer whatever the machine is, unlike Unity, which reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
	}

	/// <summary>PlayerPrefs kept in a file (setting GAME_PREFS, else prefs/playerprefs.txt) so that state lasts from run to run.</summary>
	public static class PlayerPrefs
	{
		public static string FilePath = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine("prefs", "playerprefs.txt");
		static Dictionary<string, string> sValues;
		static Dictionary<string, string> Values
		{
			get
			{
				if (sValues == null)
				{
					sValues = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int i = line.IndexOf('=');
							if (i > 0) sValues[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
						}
				}
				return sValues;
			}
		}
		/// <summary>Forgets what was read, so that the file is read again (a new run).</summary>
		public static void Reload() { sValues = null; }
		public static void SetInt(string key, int v) { Values[key] = v.ToString(); }
		public static void SetFloat(string key, float v) { Values[key] = v.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string v) { Values[key] = v; }
		public static int GetInt(string key, int def = 0) { return Values.TryGetValue(key, out string s) && int.TryParse(s, out int v) ? v : def; }
		public static float GetFloat(string key, float def = 0) { return Values.TryGetValue(key, out string s) && float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : def; }
		public static string GetString(string key, string def = "") { return Values.TryGetValue(key, out string s) ? s : def; }
		public static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}
	public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

	/// <summary>Assets by path: prefabs and sprites the Host registers, text files under the Resources folders,
	/// and a blank placeholder sprite for art that is missing.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Func<Object>> sBuilders = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
		public static readonly List<string> Folders = new List<string>();

		public static void Register(string path, Func<Object> build) { sBuilders[path] = build; sCache.Remove(path); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			if (sCache.TryGetValue(path, out Object o) && type.IsInstanceOfType(o)) return o;
			if (sBuilders.TryGetValue(path, out Func<Object> b))
			{
				bool old = Engine.AssetMode;
				Engine.AssetMode = true;
				try { o = b(); } finally { Engine.AssetMode = old; }
				if (o != null) o.name = path.Substring(path.LastIndexOf('/') + 1);
				sCache[path] = o;
				if (type.IsInstanceOfType(o)) return o;
			}
			if (type == typeof(TextAsset) || type == typeof(Object))
				foreach (string dir in Folders)
					foreach (string ext in new[] { ".json", ".txt", ".bytes", "" })
						if (File.Exists(Path.Combine(dir, path + ext)))
							return sCache[path] = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(Path.Combine(dir, path + ext)) };
			// A missing sprite gives a blank placeholder named after the last path segment, where
			// Unity's Resources.Load returns null.
			if (type == typeof(Sprite)) return sCache[path] = Sprite.Placeholder(path.Substring(path.LastIndexOf('/') + 1));
			Engine.LogSink("Resources.Load: no asset at " + path);
			return null;
		}
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static Object[] LoadAll(string path, Type type)
		{
			Object o = sBuilders.ContainsKey(path) ? Load(path, typeof(Object)) : null;
			if (o is SpriteSheet sheet) return sheet.sprites.Where(type.IsInstanceOfType).ToArray();
			if (o != null && type.IsInstanceOfType(o)) return new[] { o };
			Engine.LogSink("Resources.LoadAll: nothing at " + path);
			return (Object[])Array.CreateInstance(type, 0);
		}
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		/// <summary>
		/// The load is done at once and isDone is already true, unlike Unity, where the request
		/// finishes over later frames.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type), isDone = true }; }
	}

	/// <summary>Several sprites under one path (what LoadAll returns for a sliced texture or a folder).</summary>
	public class SpriteSheet : Object
	{
		public Sprite[] sprites;
		public SpriteSheet(params string[] names) { sprites = names.Select(Sprite.Placeholder).ToArray(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; }
	public static class SceneManager
	{
		public static void LoadScene(string name) { Engine.RequestScene(name); }
	}
}
