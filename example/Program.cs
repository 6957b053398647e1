// The host's part, which Unity plays for the game: it lays out the scenes, runs the frame loop,
// shows what the GUI draws as text and passes typed input on. Commands, one a line on standard
// input: frames N, click N, click TEXT, type N TEXT, slide N VALUE, key NAME, hold AXIS VALUE, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class Host {
	public static string MENU_SCENE = "MenuBgScene3D";
	/// <summary>
	/// Where saved progress and settings are kept, in the folder the host is started from.
	/// </summary>
	public static string PREFS_FILE = "playerprefs.txt";

	private static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
	private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

	public static void Main (string[] args) {
		string url = Environment.GetEnvironmentVariable("WEB_VERSION_URL");
		if (url != null)
			GameData.WEB_VERSION_URL = url;
		PlayerPrefs.file = PREFS_FILE;
		loadLevel(MENU_SCENE);
		frames(1);
		print();
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			if (!command(line.Trim()) && !Application.quitRequested)
				break;
			print();
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Runs one console command; false for quit.
	/// </summary>
	public static bool command (string line) {
		string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		string rest = line.Substring(words[0].Length).Trim();
		switch (words[0]) {
		case "frames":
			frames(int.Parse(rest));
			break;
		case "click":
			int index;
			click(int.TryParse(rest, out index) ? index : buttonBefore(rest));
			break;
		case "type":
			GUI.SetInput(int.Parse(words[1]), words.Length > 2 ? words[2] : string.Empty);
			frames(2);
			break;
		case "slide":
			GUI.SetInput(int.Parse(words[1]), float.Parse(words[2], CultureInfo.InvariantCulture));
			frames(2);
			break;
		case "key":
			key((KeyCode) Enum.Parse(typeof(KeyCode), rest, true));
			break;
		case "hold":
			hold(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command: " + words[0]);
			break;
		}
		return !Application.quitRequested;
	}

	/// <summary>
	/// Clicks the control at index in the next frame, then runs one more frame to show the outcome.
	/// </summary>
	public static void click (int index) {
		GUI.SetInput(index, true);
		frames(2);
	}

	/// <summary>
	/// Index of the button drawn at or just before the first control showing text, or -1.
	/// </summary>
	public static int buttonBefore (string text) {
		int i = GUI.controls.FindIndex(c => c.text == text);
		while (i >= 0 && GUI.controls[i].kind != "button")
			i--;
		return i;
	}

	public static void key (KeyCode code) {
		Input.keysDown.Add(code);
		frames(1);
		Input.keysDown.Clear();
		frames(1);
	}

	/// <summary>
	/// Holds an axis at a value, or a key down while the value is not 0.
	/// </summary>
	public static void hold (string name, float value) {
		KeyCode code;
		if (Enum.TryParse(name, true, out code)) {
			if (value != 0)
				Input.keysHeld.Add(code);
			else
				Input.keysHeld.Remove(code);
		} else {
			Input.axes[name] = value;
		}
	}

	public static void frames (int count) {
		for (int i = 0; i < count && !Application.quitRequested; i++)
			frame();
	}

	/// <summary>
	/// One frame: time moves 0.02 s times the time scale, new behaviours wake and start, physics
	/// steps while time runs, then Update, LateUpdate and OnGUI; a level asked for loads at the end.
	/// </summary>
	public static void frame () {
		GUI.NewFrame();
		Time.deltaTime = 0.02f * Time.timeScale;
		Time.time += Time.deltaTime;
		Time.timeSinceLevelLoad += Time.deltaTime;
		foreach (MonoBehaviour b in behaviours())
			if (awoken.Add(b))
				send(b, "Awake");
		foreach (MonoBehaviour b in behaviours())
			if (b.enabled && started.Add(b))
				send(b, "Start");
		if (Time.timeScale > 0) {
			run("FixedUpdate");
			Physics.Simulate(Time.fixedDeltaTime);
		}
		run("Update");
		run("LateUpdate");
		run("OnGUI");
		if (Application.levelToLoad != null)
			loadLevel(Application.levelToLoad);
	}

	private static MonoBehaviour[] behaviours () {
		return (MonoBehaviour[]) UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour));
	}

	private static void run (string message) {
		foreach (MonoBehaviour b in behaviours())
			if (b != null && b.enabled && started.Contains(b))
				send(b, message);
	}

	private static void send (MonoBehaviour b, string message) {
		for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
			MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null) {
				m.Invoke(b, null);
				return;
			}
		}
	}

	/// <summary>
	/// Prints the controls of the last frame with their indexes (without the shade copies of
	/// labels), then what was logged.
	/// </summary>
	public static void print () {
		for (int i = 0; i < GUI.controls.Count; i++) {
			GUIControl c = GUI.controls[i];
			if (!c.style.EndsWith("Shade"))
				Console.WriteLine(i + " " + c.kind + " \"" + c.text + "\"" + (c.style != string.Empty ? " (" + c.style + ")" : string.Empty));
		}
		foreach (string message in Debug.messages)
			Console.WriteLine("log: " + message);
		Debug.messages.Clear();
	}

	/// <summary>
	/// Drops the scene's objects, but those kept by DontDestroyOnLoad, and lays out the named scene.
	/// </summary>
	public static void loadLevel (string name) {
		UnityEngine.Object.ClearScene();
		Application.levelToLoad = null;
		Application.loadedLevelName = name;
		Time.timeSinceLevelLoad = 0;
		if (name == MENU_SCENE) {
			Scenes.menu();
			return;
		}
		foreach (LevelData level in GameData.getLevels())
			if (level.scene == name) {
				Scenes.race(level);
				return;
			}
		Debug.LogError("No scene " + name);
	}

	/// <summary>
	/// Clears what a run leaves behind, for a fresh start in the same process.
	/// </summary>
	public static void reset () {
		UnityEngine.Object.ClearScene(true);
		awoken.Clear();
		started.Clear();
		GameStateScript.main = null;
		PlayerPrefs.DeleteAll();
		GUI.NewFrame();
		Debug.messages.Clear();
		Input.keysDown.Clear();
		Input.keysHeld.Clear();
		Input.axes.Clear();
		Application.levelToLoad = null;
		Application.quitRequested = false;
		Time.timeScale = 1;
		MenuManager.setStartFrom(MenuManager.START_FROM_SPLASH);
	}
}
