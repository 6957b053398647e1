/*
 * Draws a scrollable grid of campaign level cards and starts the chosen level through the
 * game-state object. onShow scrolls toward the last played level, whose id startLevel stores in
 * PlayerPrefs. OnGUI lays out the rows and scrolls automatically while the mouse hovers near the
 * top or bottom edge of the box. createLevelButton draws each card with its name, icon, best
 * medal, saved record and a Top 5 toggle. The Top 5 dialog is shared by all cards, and while it is
 * open the level, buy and back buttons only close it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[ExecuteInEditMode]
[Serializable]
public class CampaignMenuHandler : AbstractMenuHandler
{
	public GameObject nextMenu;

	public GameObject mainMenu;

	public GameObject gameState;

	public Texture blackBox;

	public Texture[] levelIcons;

	public Texture[] levelIconsDemo;

	public Texture[] medals;

	public Texture buttonBg;

	public Texture buttonMinigameBg;

	private double mouseScrollSpeed;

	private float scrollBoxSize;

	public static double LEVEL_BUTTON_SIZE_X = 280.0;

	public static double LEVEL_BUTTON_SIZE_Y = 260.0;

	public static bool LEVEL_LOCKING = true;

	public static int LEVEL_BUTTONS_PER_ROW = 3;

	private Vector2 scrollPosition;

	public DialogTop5 top5Dialog;

	public Texture headerImage;

	public Texture headerBg;

	public CampaignMenuHandler()
	{
		this.mouseScrollSpeed = 110.0;
		this.scrollBoxSize = 500f;
		this.top5Dialog = new DialogTop5();
	}

	public override void onShow()
	{
		// The subtraction and division are integer operations that truncate toward zero, so stored
		// ids 0 to 4 give row 0. Id 7 gives (7-2)/3 = 1 row, which is 260 px.
		float scrollY = Mathf.Floor((this.getLastPlayedLevelId() - 2) / 3) * (float)LEVEL_BUTTON_SIZE_Y;
		// A stored id below -4 would give a negative row, so the offset is clamped to the top.
		if (scrollY < 0f)
		{
			scrollY = 0f;
		}
		this.scrollPosition.y = scrollY;
	}

	public virtual void OnGUI()
	{
		if (GameData.isDemoRelease())
		{
			// In the demo all levels go in one row. This overwrites the static value for every
			// instance.
			LEVEL_BUTTONS_PER_ROW = (int)GameData.getLevelAmount();
		}
		// With 3 buttons per row the width is 3*280+50 = 890.
		double boxWidth = LEVEL_BUTTON_SIZE_X * LEVEL_BUTTONS_PER_ROW + 50.0;
		MenuBuilder.startMenu(this.headerImage, this.headerBg, boxWidth, -30);
		// Input measures y from the bottom of the screen and GUI measures it from the top, so y is
		// flipped. Both coordinates are then divided by the menu scale to match the scaled layout.
		int mouseY = (int)((Screen.height - Input.mousePosition.y) / MenuBuilder.getScale());
		int mouseX = (int)(Input.mousePosition.x / MenuBuilder.getScale());
		// Hover scrolling is off while the dialog is open or the menu is animating. It also
		// ignores the rightmost 25 px of the box.
		if (!this.top5Dialog.isEnabled() && !MenuBuilder.isAnimating() && mouseX > (float)MenuBuilder.getMenuStartX() && mouseX < (float)MenuBuilder.getMenuStartX() + boxWidth - 25.0)
		{
			// The top band runs from 30 px above the box to its first tenth (50 px of 500). There
			// the view scrolls up by 110 px per second, since the speed is scaled by deltaTime.
			if (mouseY > MenuBuilder.getMenuStartY() - 30 && mouseY < (float)MenuBuilder.getMenuStartY() + this.scrollBoxSize / 10f)
			{
				this.scrollPosition.y = (float)(this.scrollPosition.y - this.mouseScrollSpeed * Time.deltaTime);
			}
			else if (mouseY < (float)MenuBuilder.getMenuStartY() + this.scrollBoxSize + 30f && mouseY > (float)MenuBuilder.getMenuStartY() + this.scrollBoxSize / 10f * 9f)
			{
				// The bottom band runs from the last tenth (450 px) to 30 px below the box and
				// scrolls down at the same speed.
				this.scrollPosition.y = (float)(this.scrollPosition.y + this.mouseScrollSpeed * Time.deltaTime);
			}
		}
		// The returned position is stored back, so drags and wheel scrolling carry over to the
		// next frame.
		this.scrollPosition = GUILayout.BeginScrollView(this.scrollPosition, GUILayout.Width((float)boxWidth), GUILayout.Height(this.scrollBoxSize));
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		int i;
		for (i = 0; i < GameData.getLevelAmount(); i++)
		{
			if (i % LEVEL_BUTTONS_PER_ROW == 0 && i > 0)
			{
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
			}
			this.createLevelButton(GameData.getLevels()[i]);
		}
		// Pads the last row with blank slots. With 7 levels and 3 per row, 7 % 3 = 1, so 2 slots
		// of 280 px are added.
		if (i % LEVEL_BUTTONS_PER_ROW > 0)
		{
			int emptySlots = LEVEL_BUTTONS_PER_ROW - i % LEVEL_BUTTONS_PER_ROW;
			while (emptySlots > 0)
			{
				GUILayout.Space((float)LEVEL_BUTTON_SIZE_X);
				emptySlots--;
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndScrollView();
		MenuBuilder.createSpace(30);
		if (GameData.isDemoRelease())
		{
			// The negative space pulls the buy button upward over the layout.
			MenuBuilder.createSpace(-250);
			if (MenuBuilder.createButton("Buy Full Version!"))
			{
				if (this.top5Dialog.isEnabled())
				{
					this.top5Dialog.disable();
				}
				else
				{
					GameData.openBuyGamePage();
				}
			}
		}
		if (MenuBuilder.createButton("Back to Main Menu"))
		{
			if (this.top5Dialog.isEnabled())
			{
				this.top5Dialog.disable();
			}
			else
			{
				MenuManager.changeMenu(this.mainMenu);
			}
		}
		MenuBuilder.endMenu();
		// The dialog is drawn after endMenu so it appears over the menu. The scale is removed
		// after it, so the demo label uses raw screen pixels.
		this.top5Dialog.draw();
		MenuBuilder.removeScale();
		if (GameData.isDemoRelease())
		{
			UIBuilder.createShadedLabel(new Rect(Screen.width / 2 - 300, Screen.height - 50, 600f, 40f), "This demo contains 2 levels, the Full game contains all the levels.", "largeText");
		}
	}

	public virtual void createLevelButton(LevelData dat)
	{
		object gameStateScript = this.gameState.GetComponent("GameStateScript");
		GUILayout.BeginVertical();
		GUILayout.Label(string.Empty, "levelButtonBg");
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		MenuBuilder.createShadedLabel(" " + dat.printableName, LEVEL_BUTTON_SIZE_X * 0.5, "largeText");
		Texture icon;
		if (GameData.isDemoRelease())
		{
			// Icons are indexed by level id, so each icon array needs an entry for every id.
			icon = this.levelIconsDemo[dat.id];
		}
		else
		{
			icon = this.levelIcons[dat.id];
		}
		if (MenuBuilder.createImageButton(icon, "levelIconButton", this.isOpen(dat)))
		{
			this.startLevel(dat);
		}
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		// The best medal value from HighScores is used directly as an index into the medal
		// textures.
		GUILayout.Label(this.medals[HighScores.getBestMedal(dat.id)]);
		GUILayout.Space(-15f);
		object savedResult = UnityRuntimeServices.Invoke(gameStateScript, "getSavedResultAsString", new object[]
		{
			dat.id
		}, typeof(MonoBehaviour));
		// A null saved result means the level has no record yet. In that case the record lines and
		// the Top 5 button are left out.
		if (!RuntimeServices.EqualityOperator(savedResult, null))
		{
			MenuBuilder.createShadedLabel("Record:", LEVEL_BUTTON_SIZE_X / 3.0, "LargeText");
			GUILayout.Space(-5f);
			MenuBuilder.createShadedLabel((string)RuntimeServices.Coerce(RuntimeServices.Invoke(gameStateScript, "getSavedResultAsString", new object[]
			{
				dat.id
			}), typeof(string)), LEVEL_BUTTON_SIZE_X / 3.0, "LargeText");
			GUILayout.Space(10f);
			// Toggles the shared dialog for this level.
			if (MenuBuilder.createSmallButton("Top 5", "verysmallButton", -55.0))
			{
				if (!this.top5Dialog.isEnabled())
				{
					this.top5Dialog.enable(dat);
				}
				else
				{
					this.top5Dialog.disable();
				}
			}
		}
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		if (this.isOpen(dat))
		{
			string caption = "Go for Gold";
			int bestMedal = HighScores.getBestMedal(dat.id);
			// A best medal of 0 shows "Improve Your Time", 3 shows "Start Level", and any other
			// value shows "Go for Gold".
			if (bestMedal == 0)
			{
				caption = "Improve Your Time";
			}
			else if (bestMedal == 3)
			{
				caption = "Start Level";
			}
			if (MenuBuilder.createButton(caption, false))
			{
				this.startLevel(dat);
			}
		}
		else
		{
			MenuBuilder.createButtonLocked("LOCKED");
		}
		GUILayout.Space(30f);
		GUILayout.EndVertical();
	}

	/// <summary>
	/// If the dialog is open, a click only closes it. Otherwise an open level is set as selected on
	/// GameStateScript, its id is saved for onShow, and the menu switches to nextMenu.
	/// </summary>
	private void startLevel(LevelData dat)
	{
		if (this.top5Dialog.isEnabled())
		{
			this.top5Dialog.disable();
		}
		else if (this.isOpen(dat))
		{
			object gameStateScript = this.gameState.GetComponent("GameStateScript");
			UnityRuntimeServices.Invoke(gameStateScript, "setSelectedLevel", new object[]
			{
				dat
			}, typeof(MonoBehaviour));
			this.setLastPlayedLevelId(dat.id);
			MenuManager.changeMenu(this.nextMenu);
		}
	}

	private bool isOpen(LevelData dat)
	{
		// Level 0 is always playable. Other levels open when locking is off or HighScores reports
		// the previous level as unlocked.
		if (dat.id == 0)
		{
			return true;
		}
		return !LEVEL_LOCKING || HighScores.isPreviousLevelUnlocked(dat.id);
	}

	public int getLastPlayedLevelId()
	{
		// Returns 0 until a level has been played.
		return PlayerPrefs.GetInt("LAST_PLAYED_LEVEL", 0);
	}

	public void setLastPlayedLevelId(int to)
	{
		PlayerPrefs.SetInt("LAST_PLAYED_LEVEL", to);
	}
}
