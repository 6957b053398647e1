/*
 * Drives the menu scene through the host: each test loads it, presses buttons found by drawn text,
 * style, kind or a nearby label, and checks the texts and texture names the last frame left in
 * GUI.controls. Tests that change the screen, quality, audio, culture or version address save the
 * old values and restore them in finally, so a failed assert does not pass them on to the next
 * test.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

public class MenuTest : GameTest {
	/// <summary>
	/// Labels are trimmed before comparing, because some, such as the level names, are drawn with
	/// leading spaces.
	/// </summary>
	static bool shows (string text) {
		return texts().Any(t => t.Trim() == text);
	}

	/// <summary>
	/// The test fails here when no control with the style was drawn.
	/// </summary>
	static int styled (string style) {
		int i = GUI.controls.FindIndex(c => c.style == style);
		Assert.True(i >= 0, "no " + style);
		return i;
	}

	/// <summary>
	/// Index of the nth control of a kind, counting from 0 in draw order; ElementAt throws when
	/// fewer than nth + 1 were drawn.
	/// </summary>
	static int kind (string kind, int nth = 0) {
		return GUI.controls.Select((c, i) => c.kind == kind ? i : -1).Where(i => i >= 0).ElementAt(nth);
	}

	/// <summary>
	/// The text is searched for only after the first control showing label, then the index steps
	/// back to the nearest button at or before it, so the + of that one setting row is pressed.
	/// </summary>
	static void clickAfter (string label, string text) {
		int i = GUI.controls.FindIndex(GUI.controls.FindIndex(c => c.text == label), c => c.text == text);
		while (GUI.controls[i].kind != "button")
			i--;
		Host.click(i);
	}

	/// Starts on the main menu; level select, setup and help are reached and left.
	[Fact]
	public void menusAreReachedAndLeft () {
		load(Host.MENU_SCENE);
		Assert.True(shows("Start Game") && !shows("Get The Update!"));
		click("Start Game");
		Assert.True(shows("Bumpy Way") && !shows("Setup"));
		click("Back to Main Menu");
		click("Setup");
		Assert.True(shows("Master Volume:") && !shows("Start Game"));
		click("Back to Main Menu");
		click("Help");
		Assert.True(shows("Gameplay") && !shows("Start Game"));
		click("Return to main menu");
		Assert.True(shows("Start Game") && !shows("Gameplay"));
	}

	/// After a race asks for it the menu starts on the level select, once.
	[Fact]
	public void startsFromLevelSelectOnce () {
		MenuManager.setStartFrom(MenuManager.START_FROM_LEVEL_SELECT);
		load(Host.MENU_SCENE);
		Assert.True(shows("Bumpy Way") && !shows("Start Game"));
		load(Host.MENU_SCENE);
		Assert.True(shows("Start Game") && !shows("Bumpy Way"));
	}

	/// The demo's two levels; level 2 locked until level 1 has a medal; record and Top 5.
	[Fact]
	public void levelSelectLocksShowsRecordAndTop5 () {
		load(Host.MENU_SCENE);
		click("Start Game");
		// Level names are picked out as the largeText labels that begin with a space, the same
		// padding that shows trims.
		Assert.Equal(new[] { "Bumpy Way", "Explosions" }, GUI.controls.Where(c => c.style == "largeText" && c.text.StartsWith(" ")).Select(c => c.text.Trim()));
		Assert.True(shows("LOCKED") && !shows("Record:") && !shows("Top 5"));
		click("levelIconDemo1");
		Assert.True(shows("LOCKED") && shows("Bumpy Way"));
		// A saved result with time 5 lifts the lock; one frame later the record draws it as
		// 0:05:00.
		HighScores.newSavedResult(0, 0, 5f, 0, false);
		Host.frames(1);
		Assert.True(!shows("LOCKED") && shows("Record:") && shows("0:05:00"));
		Assert.True(shows("Improve Your Time") && shows("Start Level") && shows("medal0") && shows("medal3"));
		click("Top 5");
		Assert.True(shows("No name") && shows("truckIcon0") && shows("Continue"));
		click("Back to Main Menu");
		Assert.True(shows("Bumpy Way") && !shows("No name"));
	}

	/// A level and a truck load the level's scene with that truck; the demo's extra truck loads nothing.
	[Fact]
	public void levelAndTruckStartRace () {
		load(Host.MENU_SCENE);
		click("Start Game");
		click("Start Level");
		Assert.DoesNotContain(GUI.controls, c => c.style.StartsWith("carSelectImageExtra"));
		Host.click(styled("carSelectImagePrivotro"));
		Assert.Equal("BumpyWay", Application.loadedLevelName);
		Assert.Equal(CarMenuHandler.PRIVOTRO_TRUCK, GameStateScript.main.getCarType());
		// With an unlock set the extra truck is drawn; pressing it leaves both the scene and the
		// car type unchanged, and Norronor then loads the level.
		GameStateScript.main.setUnlock(GameData.unlocks[0]);
		load(Host.MENU_SCENE);
		click("Start Game");
		click("Start Level");
		Host.click(styled("carSelectImageExtraSchoolbusDemo"));
		Assert.Equal(Host.MENU_SCENE, Application.loadedLevelName);
		Assert.Equal(CarMenuHandler.PRIVOTRO_TRUCK, GameStateScript.main.getCarType());
		Host.click(styled("carSelectImageNorronor"));
		Assert.Equal("BumpyWay", Application.loadedLevelName);
		Assert.Equal(CarMenuHandler.NORRONOR_TRUCK, GameStateScript.main.getCarType());
	}

	/// Setup keeps the volumes, steps resolution and quality, sets fullscreen; the demo refuses codes.
	[Fact]
	public void setupChangesSettings () {
		int w = Screen.width, h = Screen.height;
		bool full = Screen.fullScreen;
		QualityLevel q = QualitySettings.currentLevel;
		float listener = AudioListener.volume;
		try {
			load(Host.MENU_SCENE);
			click("Setup");
			// The first slider sets the master volume and the second the music volume, as the
			// asserts below show.
			GUI.SetInput(kind("slider"), 0.3f);
			Host.frames(2);
			GUI.SetInput(kind("slider", 1), 0.6f);
			Host.frames(2);
			Assert.Equal(0.3f, MasterVolume.getVolume());
			Assert.Equal(0.3f, AudioListener.volume);
			Assert.Equal(0.6f, BGMusicPlayer.getMusicVolume());
			Assert.Equal(0.6f, find<BGMusicPlayer>().audio.volume);
			load(Host.MENU_SCENE);
			click("Setup");
			Assert.Equal(new[] { "0.3", "0.6" }, GUI.controls.Where(c => c.kind == "slider").Select(c => c.text));
			Assert.Equal(0.6f, find<BGMusicPlayer>().audio.volume);
			// The expected size is the entry after the current one in Screen.resolutions; a
			// current size that is not listed gives index -1, so the first entry is expected.
			Resolution next = Screen.resolutions[Array.FindIndex(Screen.resolutions, r => r.width == w && r.height == h) + 1];
			clickAfter("Resolution: ", "+");
			Assert.Equal((next.width, next.height), (Screen.width, Screen.height));
			Resolution last = Screen.resolutions.Last();
			Screen.SetResolution(last.width, last.height, false);
			clickAfter("Resolution: ", "+");
			Assert.Equal((last.width, last.height), (Screen.width, Screen.height));
			clickAfter("Quality: ", "+");
			Assert.Equal(q + 1, QualitySettings.currentLevel);
			clickAfter("Fullscreen: ", "+");
			Assert.True(Screen.fullScreen && shows("On"));
			GUI.SetInput(kind("textfield"), "YellowMonster");
			Host.frames(2);
			Assert.Equal("Only in full game!", GUI.controls[kind("textfield")].text);
			Assert.False(GameStateScript.main.hasUnlock(GameData.unlocks[0]));
			Assert.True(shows("You have not unlocked any extra features."));
		} finally {
			Screen.SetResolution(w, h, full);
			QualitySettings.currentLevel = q;
			AudioListener.volume = listener;
		}
	}

	/// The help menu's four page buttons show the four pages.
	[Fact]
	public void helpShowsFourPages () {
		load(Host.MENU_SCENE);
		click("Help");
		string[] pages = { "Gameplay", "Controls", "Special Features", "Credits" };
		// Gameplay, index 0, is pressed last, so each press follows a different page and must
		// change the image; page i draws the texture help + i.
		foreach (int i in new[] { 1, 2, 3, 0 }) {
			click(pages[i]);
			Assert.Equal("help" + i, GUI.controls[styled("helpImage")].text);
		}
	}

	/// Only a newer version offers the update page; a server error or an HTML page is no update, also where the decimal separator is a comma.
	[Fact]
	public void updateCheckOffersUpdatePage () {
		// needsUpdate is a private static of VersionUpdater, so it is cleared by reflection before
		// and after, and an update found here cannot show in other tests.
		FieldInfo needsUpdate = typeof(VersionUpdater).GetField("needsUpdate", BindingFlags.NonPublic | BindingFlags.Static);
		string url = GameData.WEB_VERSION_URL;
		// Binding to port 0 lets the system choose a free port, which HttpListener takes once the
		// probe stops.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string server = "http://127.0.0.1:" + ((IPEndPoint) probe.LocalEndpoint).Port + "/";
		probe.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(server);
		string asked = null;
		string answer = null;
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Answers one request: a null answer sends status 500 with body 2.0, a version above the
		// others, so only the status can rule out that case; other answers are sent with status
		// 200.
		void serve (IAsyncResult ar) {
			HttpListenerContext c = listener.EndGetContext(ar);
			asked = c.Request.RawUrl;
			c.Response.StatusCode = answer == null ? 500 : 200;
			c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer ?? "2.0"));
			c.Response.Close();
		}
		try {
			needsUpdate.SetValue(null, false);
			// German culture reads a dot as a group separator, so a culture-dependent parse would
			// read 1.2 as 12.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			listener.Start();
			load(Host.MENU_SCENE);
			GameData.WEB_VERSION_URL = server;
			VersionUpdater updater = find<VersionUpdater>();
			// The check at the top of each round covers the answer of the round before: no update
			// after the 500, <html> or 1.2; the answer 1.3 is checked by the click below.
			foreach (string a in new[] { null, "<html>", "1.2", "1.3" }) {
				Assert.False(shows("Get The Update!"));
				answer = a;
				listener.BeginGetContext(serve, null);
				updater.checkUpdateAsync();
				Host.frames(1);
			}
			Assert.Equal("/?version=1.2", asked);
			click("Get The Update!");
			Assert.Contains("OpenURL " + GameData.WEB_UPDATE_URL + "?version=1.2", Debug.messages);
		} finally {
			GameData.WEB_VERSION_URL = url;
			CultureInfo.CurrentCulture = culture;
			needsUpdate.SetValue(null, false);
			listener.Close();
		}
	}

	/// The demo's Quit opens the after-demo page and quits; the level select opens the buy page.
	[Fact]
	public void demoOpensBuyAndAfterDemoPages () {
		load(Host.MENU_SCENE);
		click("Start Game");
		click("Buy Full Version!");
		Assert.Contains("OpenURL " + GameData.FULL_GAME_STORE_URL, Debug.messages);
		click("Back to Main Menu");
		click("Quit");
		Assert.Contains("OpenURL " + GameData.OPEN_AFTER_DEMO_URL, Debug.messages);
		Assert.True(Application.quitRequested);
	}
}
