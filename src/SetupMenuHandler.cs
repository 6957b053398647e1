/*
 * Draws a settings menu through MenuBuilder each GUI frame. It holds volume sliders, resolution,
 * quality and fullscreen steppers, a code field for unlocking extra features, the current unlock
 * list and a button back to the main menu. Unlock data is read from and written to the
 * GameStateScript component on gameState by name, through the UnityScript runtime. Slider and text
 * values live in fields between frames, because the immediate-mode widgets keep no state of their
 * own.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class SetupMenuHandler : AbstractMenuHandler {
	public GameObject mainMenu;
	protected float mainVolume;
	protected float musicVolume;
	protected string extraFeatureCode;
	public GameObject gameState;

	public Texture headerImage;
	public Texture headerBg;
	
	public SetupMenuHandler () {
		this.mainVolume = MasterVolume.getVolume();
		this.musicVolume = BGMusicPlayer.getMusicVolume();
		this.extraFeatureCode = "Write code here";
	}
	
	public void OnGUI () {
		int i = 0;

		object state = gameState.GetComponent("GameStateScript");
		UnlockData[] data = (UnlockData[]) RuntimeServices.Coerce(UnityRuntimeServices.Invoke(state, "getAllUsersUnlocks", new object[0], typeof(MonoBehaviour)), typeof(UnlockData[]));

		MenuBuilder.startMenu(headerImage, headerBg, 480.0f,-40);

		// The list background grows 17 pixels per unlock, e.g. three give 310 + 51 = 361; the
		// negative space then lets widgets draw over it.
		int height = 310 + data.Length * 17;
		GUILayout.Box("", "menuListBG",GUILayout.Width(480),GUILayout.Height(height));
		GUILayout.Space(height * -1);

		float val;
		// -1 means the slider did not move, so only real changes update the setting.
		val = (float) MenuBuilder.createHorizontalSlider("Master Volume:", this.mainVolume);
		if (val != -1) {
			this.mainVolume = val;
			MasterVolume.setVolume(val);
		}
		val = (float) MenuBuilder.createHorizontalSlider("Music Volume:", this.musicVolume);
		if (val != -1) {
			this.musicVolume = val;
			BGMusicPlayer.setMusicVolume(this.musicVolume);
		}
		
		GUILayout.Space(-8);
		val = MenuBuilder.createArrowButton("Resolution: ", Screen.width + "x" + Screen.height, "+", "-");
		if (val != 0) {
			// Finds the current size in Screen.resolutions, using index 0 when it is not listed,
			// and steps one entry only if the result stays inside the array.
			int selectedResIndex = 0;
			Resolution[] resolutions = Screen.resolutions;
			for (i = 0; i < resolutions.Length; i++) {
				if (Screen.width == resolutions[i].width) {
					if (Screen.height == resolutions[i].height) {
						Debug.Log(("Current resolution is = " + resolutions[i].width + "x" + resolutions[i].height) + " Index number is " + i);
						selectedResIndex = i;
						break;
					}
				}
			}
			if ((resolutions.Length > (selectedResIndex + val) && (selectedResIndex + val) > -1)) {
				Screen.SetResolution(resolutions[selectedResIndex + (int) val].width, resolutions[selectedResIndex + (int) val].height, Screen.fullScreen);
			}
		}
		val = MenuBuilder.createArrowButton("Quality: ", "" + QualitySettings.currentLevel, "+", "-");
		if (val != 0 ) {
			if (val > 0)
				QualitySettings.IncreaseLevel();
			else
				QualitySettings.DecreaseLevel();
		}

		// Either button reapplies the current size, with plus choosing fullscreen and minus
		// windowed.
		val = MenuBuilder.createArrowButton("Fullscreen: ", Screen.fullScreen ? "On" : "Off", "+", "-");
		if (val != 0 ) {
			if (val > 0)
				Screen.SetResolution(Screen.width, Screen.height, true);
			else
				Screen.SetResolution(Screen.width, Screen.height, false);
		}

		string res = null;
		// Runs only on frames where the text changed; all code comparisons ignore case.
		res = MenuBuilder.createTextField("Unlock extra features:", this.extraFeatureCode, 25);
		if (res != null) {
			this.extraFeatureCode = res;

			// A match with any GameData unlock code records that unlock, except in a demo release,
			// where the field shows a message instead.
			for (i = 0; i < GameData.unlocks.Length; i++) {
				if (res.ToUpper() == GameData.unlocks[i].code.ToUpper()) {
					if (!GameData.isDemoRelease()) {
						UnityRuntimeServices.Invoke(state, "setUnlock", new object[] { GameData.unlocks[i] }, typeof(MonoBehaviour));
						this.extraFeatureCode = "UNLOCKED!";
						MenuBuilder.audioPlayer.playPressSound();
					} else {
						this.extraFeatureCode = "Only in full game!";
					}
				}
			}
			// Fixed developer codes clear every unlock, unlock all levels, or mark all levels gold
			// and save.
			if (res.ToUpper() == "DEVRESET") {
				for (i = 0; i < GameData.unlocks.Length; i++) {
					UnityRuntimeServices.Invoke(state, "clearUnlock", new object[] { GameData.unlocks[i] }, typeof(MonoBehaviour));
				}
				this.extraFeatureCode = "CLEARED ALL";
				MenuBuilder.audioPlayer.playPressSound();
				
			}
			if (res.ToUpper() == "DEVIWANTITALLNOW") {
				HighScores.unlockAllLevels();
				this.extraFeatureCode = "UNLOCKED ALL";
				MenuBuilder.audioPlayer.playPressSound();
			}
			if (res.ToUpper() == "DEVIWANTALLGOLDNOW") {
				HighScores.makeAllLevelsGold();
				HighScores.save();
				this.extraFeatureCode = "ALL GOLD";
				MenuBuilder.audioPlayer.playPressSound();
			}
		}

		GUILayout.BeginHorizontal();
			GUILayout.Space(280);
			GUILayout.BeginVertical();
				// Lists unlocked features in a column indented 280 pixels.
				if (data.Length != 0) {
					GUILayout.Label("Unlocked extra features:");
					for (i = 0; i < data.Length; i++) {
						GUILayout.Label("+ " + data[i].name);
					}
				} else {
					GUILayout.Label("You have not unlocked any extra features.");
				}
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		MenuBuilder.createSpace(20);
		if (MenuBuilder.createButton("Back to Main Menu")) {
			MenuManager.changeMenu(mainMenu);
		}
		MenuBuilder.endMenu();
		
	}

	/// <summary>
	/// Behaves like MenuBuilder.createTextField, returning null when the text is unchanged.
	/// </summary>
	public string createTextField (string name, string val, int size) {
		GUILayout.BeginHorizontal();
			MenuBuilder.createShadedLabel(name, 150,"largeText");
			string newVal = GUILayout.TextField (val, size);
		GUILayout.EndHorizontal();
		if  (!newVal.Equals(val)) {
			MenuBuilder.audioPlayer.playSelectSound();
			return newVal;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Returns the moved value, or -1 when unchanged, and always draws the label.
	/// </summary>
	public double createSlider (string name, float val) {
		GUILayout.BeginHorizontal();
			MenuBuilder.createShadedLabel(name, 150,"largeText");
			double newVal = GUILayout.HorizontalSlider (val, 0.0f, 1.0f);
		GUILayout.EndHorizontal();
		if  (newVal != val) {
			MenuBuilder.audioPlayer.playSelectSound();
			return newVal;
		} else {
			return -1;
		}
	}
}
