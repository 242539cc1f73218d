// Stand-in for the UnityEngine engine API: Time, Application, Resources, Screen, Cursor, QualitySettings, PlayerPrefs, Debug, LayerMask, Social, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float t, dt, unscaled, unscaledDt;
		internal static float fixedTime, levelStart;
		internal static bool inFixed;
		public static float timeScale = 1, fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }
		public static float time => inFixed ? fixedTime : t;
		public static float deltaTime => inFixed ? fixedDeltaTime : dt;
		public static float unscaledTime => unscaled;
		public static float unscaledDeltaTime => unscaledDt;
		/// <summary>
		/// This clock moves only when a frame begins, so it stays fixed within a frame, while
		/// Unity's real clock also advances during a frame.
		/// </summary>
		public static float realtimeSinceStartup => unscaled;
		public static float timeSinceLevelLoad => time - levelStart;

		internal static void Begin(float frame)
		{
			frameCount++;
			unscaledDt = frame;
			unscaled += frame;
			dt = frame * timeScale;
			t += dt;
		}
		internal static void Reset()
		{
			t = dt = unscaled = unscaledDt = fixedTime = levelStart = 0;
			timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; inFixed = false;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13 }

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>
		/// Always reports LinuxPlayer, whatever machine runs it, while Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static void LoadLevel(string name) => StandIn.pendingLevel = name;
		public static void Quit() => StandIn.QuitRequested = true;

		internal static string data;
		public static string persistentDataPath
		{
			get
			{
				data ??= Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game-data");
				Directory.CreateDirectory(Path.Combine(data, "Data", "StreamingAssets"));
				return data;
			}
		}
		/// <summary>
		/// The data folder lies inside persistentDataPath here, while in Unity it belongs to the
		/// installed player and is separate from persistentDataPath.
		/// </summary>
		public static string dataPath => persistentDataPath + "/Data";
		public static string streamingAssetsPath => dataPath + "/StreamingAssets";
	}

	public static class Resources
	{
		public static Object Load(string path) => (Object)StandIn.Asset(path) ?? StandIn.Text(path);
		public static Object Load(string path, Type systemTypeInstance) { Object o = Load(path); return systemTypeInstance.IsInstanceOfType(o) ? o : null; }
	}

	public class TextAsset : Object { public string text; }

	public struct Resolution { public int width, height, refreshRate; }
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		static int rate = 60;
		/// <summary>
		/// Lists only the current size, while Unity lists every resolution the display supports.
		/// </summary>
		public static Resolution[] resolutions => new[] { new Resolution { width = width, height = height, refreshRate = rate } };
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate = 0)
		{
			width = w; height = h; fullScreen = full;
			if (preferredRefreshRate > 0) rate = preferredRefreshRate;
		}
	}

	public enum CursorLockMode { None, Locked }
	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class QualitySettings { public static int vSyncCount = 1, antiAliasing; }

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs;
		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (System.IO.File.Exists(File))
					foreach (string line in System.IO.File.ReadAllLines(File))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string v = Uri.UnescapeDataString(p[2]);
						prefs[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
					}
				return prefs;
			}
		}
		/// <summary>
		/// Writes the whole file on every set, while Unity keeps changes in memory until Save is
		/// called or the game quits.
		/// </summary>
		static void Set(string key, object value) { Prefs[key] = value; Save(); }
		public static void Save() => System.IO.File.WriteAllLines(File, Prefs.Select(kv =>
			(kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteAll() { Prefs.Clear(); Save(); }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogError(object message, Object context) => LogError(message);
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };
		public int value;
		public static implicit operator LayerMask(int i) => new LayerMask { value = i };
		/// <summary>
		/// An unknown name is added as a new layer and its index is returned, which can go past 31,
		/// while Unity returns -1 for a layer that is not defined.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			int i = names.IndexOf(layerName);
			if (i < 0) { names.Add(layerName); i = names.Count - 1; }
			return i;
		}
	}

	public static class Social
	{
		sealed class Board : SocialPlatforms.ILeaderboard { public string id { get; set; } }
		public static SocialPlatforms.ILeaderboard CreateLeaderboard() => new Board();
		public static void ReportScore(long score, string board, Action<bool> callback) => callback(false);
	}

	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILeaderboard { string id { get; set; } }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
