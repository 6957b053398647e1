/*
 * Checks that race results reach the saved progress: place, medal, record time, the Top 5 table
 * with its names and trucks, and which levels are open. Several tests start a race through
 * raceState and feed times to addResult; the others enter codes on the menu's Setup screen or draw
 * the Top 5 dialog. HighScores.start() is called to load again what was stored, so values read
 * afterwards come from storage.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SavedProgressTest : GameTest {
	/// <summary>
	/// Returns the one GameStateScript that started with the race and is not GameStateScript.main;
	/// Single throws if there is not exactly one such instance.
	/// </summary>
	static GameStateScript raceState () {
		startRace();
		return ((GameStateScript[]) Object.FindObjectsOfType(typeof(GameStateScript))).Single(s => s != GameStateScript.main);
	}

	static void type (string code) {
		// Finds the label first and then the first text field at or after its index, so the code
		// goes into the field that follows that label.
		int label = GUI.controls.FindIndex(c => c.text == "Unlock extra features:");
		GUI.SetInput(GUI.controls.FindIndex(label, c => c.kind == "textfield"), code);
		// Two frames let the screen handle the input before the test checks it.
		Host.frames(2);
	}

	/// A gold result gives place, medal, record, the pending Top 5 entry with its truck and opens level 2.
	[Fact]
	public void finishedRaceIsSaved () {
		GameStateScript race = raceState();
		// The car type is set before the result is added, which is why the Top 5 entry records
		// truck 2.
		GameStateScript.main.setCarType(2);
		Assert.False(race.isLevelOpen(1));
		race.addResult(5, true);
		Assert.Equal(1, GameStateScript.main.playerPlace);
		Assert.Equal(0, HighScores.getBestMedal(0));
		Assert.Equal("0:05:00", race.getSavedResultAsString(0));
		// The Top 5 times hold five slots, and slots without an entry read 0.
		Assert.Equal(new float[] { 5, 0, 0, 0, 0 }, HighScores.getHighScoreTimes(0));
		Assert.Equal(2, HighScores.getHighScoreCars(0)[0]);
		Assert.True(HighScores.currentHighScore.isPending);
		Assert.Equal(0, HighScores.currentHighScore.position);
		Assert.True(race.didUnlockLevel());
		Assert.True(race.isLevelOpen(1));
	}

	[Fact]
	public void savedResultsSurviveRestartUntilReset () {
		GameStateScript race = raceState();
		race.addResult(7, true);
		HighScores.setCurrentHighScoreName("Ann");
		HighScores.start();
		Assert.Equal(7, HighScores.getBestTime(0));
		Assert.Equal(1, HighScores.getBestMedal(0));
		Assert.Equal("Ann", HighScores.getHighScoreNames(0)[0]);
		// After reset, a reload gives best time 0, medal value 3 and a closed level 2.
		GameStateScript.main.reset();
		HighScores.start();
		Assert.Equal(0, HighScores.getBestTime(0));
		Assert.Equal(3, HighScores.getBestMedal(0));
		Assert.False(race.isLevelOpen(1));
	}

	[Fact]
	public void setupCodesUnlockGoldAndClear () {
		load(Host.MENU_SCENE);
		click("Setup");
		Assert.False(HighScores.isPreviousLevelUnlocked(1));
		type("DEVIWANTITALLNOW");
		Assert.True(HighScores.isPreviousLevelUnlocked(1));
		Assert.Contains("UNLOCKED ALL", texts());
		type("DEVIWANTALLGOLDNOW");
		HighScores.start();
		Assert.Equal(0, HighScores.getBestMedal(0));
		Assert.Equal(0, HighScores.getBestMedal(1));
		GameStateScript state = find<GameStateScript>();
		// An unlock is set by hand so that DEVRESET can be seen to clear it.
		state.setUnlock(GameData.unlocks[0]);
		type("DEVRESET");
		Assert.False(state.hasUnlock(GameData.unlocks[0]));
		Assert.Contains("CLEARED ALL", texts());
	}

	/// A result without medal opens nothing, a slower one keeps the record, one past five others misses the Top 5.
	[Fact]
	public void worseResultsKeepRecordTop5AndLocks () {
		GameStateScript race = raceState();
		race.addResult(12, true);
		Assert.Equal(4, GameStateScript.main.playerPlace);
		Assert.False(race.didUnlockLevel());
		Assert.False(race.isLevelOpen(1));
		race.addResult(7, true);
		race.addResult(9, true);
		Assert.False(race.didUnlockLevel());
		Assert.Equal(7, HighScores.getBestTime(0));
		Assert.Equal(7, GameStateScript.main.bestTime);
		Assert.Equal(1, HighScores.getBestMedal(0));
		// The third argument is the time: 8, 10 and 13 join 7, 9 and 12. With five times already
		// stored, 13 is sixth and gets no pending entry.
		HighScores.newSavedResult(0, 0, 8, 1, true);
		HighScores.newSavedResult(0, 0, 10, 2, true);
		HighScores.newSavedResult(0, 0, 13, 3, true);
		Assert.False(HighScores.currentHighScore.isPending);
		Assert.Equal(new float[] { 7, 8, 9, 10, 12 }, HighScores.getHighScoreTimes(0));
	}

	[Fact]
	public void top5DialogShowsNameOnceGiven () {
		load(Host.MENU_SCENE);
		// The second argument, 2, is the truck that the dialog shows as truckIcon2.
		HighScores.newSavedResult(0, 2, 5, 0, false);
		DialogTop5 dialog = new DialogTop5 { ui = find<InGameUIScript>() };
		dialog.enable(GameData.getLevels()[0]);
		Assert.Subset(draw(dialog).ToHashSet(), new[] { "No name", "0:05:00", "truckIcon2" }.ToHashSet());
		HighScores.setCurrentHighScoreName("Ann");
		// The dialog is drawn again after the name is set, so the new name replaces "No name".
		string[] shown = draw(dialog);
		Assert.Contains("Ann", shown);
		Assert.DoesNotContain("No name", shown);
	}
}
