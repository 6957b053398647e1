// Stand-in of Unity's engine (UnityEngine) for building and running the game without Unity: time, input, screen, quality, application, saved prefs, log, WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Plain fields that the host sets: time stays wherever it was put, unlike Unity, where
		/// Time.time is read-only and advances every frame and deltaTime is measured.
		/// </summary>
		public static float time, deltaTime = 0.02f, fixedDeltaTime = 0.02f, timeScale = 1f, timeSinceLevelLoad;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl
	}

	public static class Input
	{
		// Host hooks: the keys pressed this frame, the keys held, the axes' values.
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetKey(KeyCode key) => keysHeld.Contains(key) || keysDown.Contains(key);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		static readonly int[] sizes = { 640, 480, 800, 600, 1024, 768, 1280, 720, 1280, 1024, 1920, 1080 };
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;
		/// <summary>
		/// A fixed list of six sizes, where Unity reports the display's supported modes.
		/// </summary>
		public static Resolution[] resolutions => Enumerable.Range(0, sizes.Length / 2).Select(i => new Resolution { width = sizes[2 * i], height = sizes[2 * i + 1] }).ToArray();
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
	}

	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public static class QualitySettings
	{
		public static QualityLevel currentLevel { get; set; } = QualityLevel.Good;
		public static void IncreaseLevel() { if (currentLevel < QualityLevel.Fantastic) currentLevel++; }
		public static void DecreaseLevel() { if (currentLevel > QualityLevel.Fastest) currentLevel--; }
	}

	public static class SystemInfo
	{
		public static string graphicsDeviceName { get; set; } = "Stand-in Graphics";
		public static string graphicsDeviceVendor { get; set; } = "Stand-in";
	}

	public static class Application
	{
		// Host hooks: the level asked for this frame (null when none) and a request to quit.
		public static string levelToLoad;
		public static bool quitRequested;
		public static string loadedLevelName { get; set; } = "";
		public static bool isLoadingLevel => levelToLoad != null;
		/// <summary>
		/// Only records the name for the host to act on, where Unity loads the level itself.
		/// </summary>
		public static void LoadLevel(string name) => levelToLoad = name;
		/// <summary>
		/// Only logs the link, where Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
		public static void Quit() => quitRequested = true;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Keys live in this dictionary and reach disk only through Save after a file is named,
		/// where Unity keeps prefs across runs by itself.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) => prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static void DeleteAll() => prefs.Clear();

		// Host hook: the file that keeps the prefs, a line a key: name, type and value, tab-separated,
		// in the invariant culture. Naming it reads its keys; with none named they stay in memory.
		static string path;
		public static string file
		{
			get => path;
			set
			{
				path = value;
				if (!File.Exists(path)) return;
				foreach (var line in File.ReadAllLines(path))
				{
					var part = line.Split('\t', 3);
					prefs[part[0]] = part[1] == "int" ? int.Parse(part[2], CultureInfo.InvariantCulture)
						: part[1] == "float" ? float.Parse(part[2], CultureInfo.InvariantCulture) : (object)part[2];
				}
			}
		}
		public static void Save()
		{
			if (path == null) return;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "int" : p.Value is float ? "float" : "string")
				+ "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Debug
	{
		// Host hook: what was logged, for the host to print and clear.
		public static List<string> messages = new List<string>();
		static string Text(object message) => message == null ? "Null" : message.ToString();
		public static void Log(object message) => messages.Add(Text(message));
		public static void LogWarning(object message) => messages.Add("Warning: " + Text(message));
		public static void LogError(object message) => messages.Add("Error: " + Text(message));
	}

	// Blocking: the GET is done in the constructor.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public string data { get; private set; } = "";
		public string error { get; private set; }

		public WWW(string url)
		{
			try
			{
				using (var response = client.GetAsync(url).GetAwaiter().GetResult())
				{
					data = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.Message; }
		}
	}
}
