using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state (GameStateScript.main, the active menu, PlayerPrefs, the GUI record).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts from a clean state and drives the game through the example host.
/// </summary>
public class GameTest {
	public GameTest () {
		Host.reset();
		// The update check at start asks this machine, where nothing answers, never the real server.
		GameData.WEB_VERSION_URL = "http://127.0.0.1:1/version";
	}

	/// <summary>
	/// Loads a scene as the game would and runs its first frame.
	/// </summary>
	public static void load (string scene) {
		Host.loadLevel(scene);
		Host.frames(1);
	}

	/// <summary>
	/// From the menu into a race of the first level, through the three-second countdown.
	/// </summary>
	public static void startRace () {
		load(Host.MENU_SCENE);
		load(GameData.getLevels()[0].scene);
		Host.frames(155);
	}

	public static void click (string text) {
		int index = Host.buttonBefore(text);
		Assert.True(index >= 0, "no button for " + text + " in: " + string.Join(", ", texts()));
		Host.click(index);
	}

	/// <summary>
	/// The texts and texture names the last frame drew.
	/// </summary>
	public static string[] texts () {
		return GUI.controls.Select(c => c.text).ToArray();
	}

	/// <summary>
	/// Draws a dialog as a frame of its own, pressing the button drawn at or before press, and
	/// returns what it drew.
	/// </summary>
	public static string[] draw (Dialog dialog, string press = null) {
		if (press != null)
			GUI.SetInput(Host.buttonBefore(press), true);
		GUI.NewFrame();
		dialog.draw();
		return texts();
	}

	public static T find<T> () where T : Object {
		return (T) Object.FindObjectOfType(typeof(T));
	}
}
