using UnityEngine;

/// <summary>
/// The race's screen: medal limits and the 3-2-1-Go countdown, the clock and live place,
/// "Paused", and the result screen with the Top 5. Draws nothing outside a race.
/// </summary>
[System.Serializable]
public class InGameUIScript : MonoBehaviour {
	public Texture texTop5;
	public Texture[] texTrucks;
	public Texture[] texMedals;

	private static string[] MEDAL_NAMES = { "Gold", "Silver", "Bronze", "No medal" };

	private float countdownStart = -10;
	private DialogTop5 top5Dialog;
	private string playerName = string.Empty;

	/// <summary>
	/// Starts a run: the countdown lasts three seconds, and the result screen closes.
	/// </summary>
	public void start321Go () {
		GameStateScript.main.setInStartCountdown(true);
		GameStateScript.main.setInResultScreen(false);
		countdownStart = Time.time;
	}

	public void Update () {
		if (GameStateScript.main.isInStartCountdown() && Time.time - countdownStart >= 3)
			GameStateScript.main.setInStartCountdown(false);
	}

	public void OnGUI () {
		GameStateScript state = GameStateScript.main;
		if (!state.isInGame())
			return;
		// The clock and the medal times are the race scene's own, on this object.
		GameStateScript scene = (GameStateScript) GetComponent(typeof(GameStateScript));
		if (state.isInResultScreen()) {
			drawResultScreen(state, scene.currentTime);
			return;
		}
		float sinceStart = Time.time - countdownStart;
		if (state.isInStartCountdown()) {
			for (int i = 0; i < 3; i++)
				UIBuilder.createShadedLabel(new Rect(20, 100 + i * 30, 300, 30), MEDAL_NAMES[i] + ": " + GameStateScript.getTimeAsString(scene.medalTimes[i]), "largeText");
			UIBuilder.createShadedLabel(new Rect(Screen.width / 2 - 20, Screen.height / 2 - 20, 100, 40), "" + (3 - (int) sinceStart), "largeText");
		} else if (sinceStart < 4) {
			UIBuilder.createShadedLabel(new Rect(Screen.width / 2 - 20, Screen.height / 2 - 20, 100, 40), "Go!", "largeText");
		}
		UIBuilder.createShadedLabel(new Rect(20, 20, 300, 30), "Time: " + GameStateScript.getTimeAsString(scene.currentTime), "largeText");
		UIBuilder.createShadedLabel(new Rect(20, 50, 300, 30), "Place: " + state.playerCurrentPlace, "largeText");
		if (state.isPaused())
			UIBuilder.createShadedLabel(new Rect(Screen.width / 2 - 50, Screen.height / 2 - 20, 200, 40), "Paused", "largeText");
	}

	private void drawResultScreen (GameStateScript state, float time) {
		float x = Screen.width / 2 - 460;
		UIBuilder.createListBg(new Rect(x, 100, 400, 460));
		UIBuilder.createShadedLabel(new Rect(x + 30, 120, 350, 40), "Time: " + GameStateScript.getTimeAsString(time), "largeText");
		// A mission ends the run without a result, so without a medal.
		if (state.resultAmount > 0) {
			int medal = state.playerPlace - 1;
			GUI.Label(new Rect(x + 30, 170, 64, 64), texMedals[medal]);
			UIBuilder.createShadedLabel(new Rect(x + 110, 180, 250, 40), MEDAL_NAMES[medal], "largeText");
		}
		if (state.didUnlockLevel())
			UIBuilder.createShadedLabel(new Rect(x + 30, 240, 350, 40), "New level unlocked!", "largeText");

		if (top5Dialog == null) {
			top5Dialog = new DialogTop5();
			top5Dialog.ui = this;
			top5Dialog.continuePossibility = false;
		}
		top5Dialog.enable(state.selectedLevel);
		top5Dialog.draw();
		// A time that made the Top 5 waits for its name.
		if (HighScores.currentHighScore.isPending) {
			UIBuilder.createShadedLabel(new Rect(x + 30, 290, 350, 40), "Your name:", "largeText");
			string typed = GUI.TextField(new Rect(x + 30, 330, 300, 30), playerName, 20);
			if (typed != playerName) {
				playerName = typed;
				HighScores.setCurrentHighScoreName(typed);
			}
		}

		if (UIBuilder.createButton(new Rect(x + 30, 380, 250, 40), "Retry"))
			Application.LoadLevel(state.selectedLevel.scene);
		LevelData next = GameData.getNextLevel(state.selectedLevel.id);
		if (next != null && state.isLevelOpen(next.id) && UIBuilder.createButton(new Rect(x + 30, 430, 250, 40), "Next Level")) {
			state.setSelectedLevel(next);
			Application.LoadLevel(next.scene);
		}
		if (UIBuilder.createButton(new Rect(x + 30, 480, 250, 40), "Back to level select")) {
			MenuManager.setStartFrom(MenuManager.START_FROM_LEVEL_SELECT);
			Application.LoadLevel("MenuBgScene3D");
		}
	}
}
