/*
 * Shows the truck selection screen. Each image button passes a truck id to
 * GameStateScript.setCarType and then loads the selected level's scene. A middle column of extra
 * trucks appears only when at least one of the three unlocks is held, which also widens the menu
 * from 780 to 1000. In the demo the extra buttons are drawn but do not start a game.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[ExecuteInEditMode]
[Serializable]
public class CarMenuHandler : AbstractMenuHandler
{
	public GameObject mainMenu;

	public GameObject gameState;

	public Texture headerImage;

	public Texture headerBg;

	/// <summary>
	/// These are the truck ids passed to setCarType.
	/// </summary>
	public static int NORRONOR_TRUCK = 0;

	public static int PRIVOTRO_TRUCK = 1;

	public static int SCHOOLBUS_TRUCK = 2;

	public static int PIGGY_TRUCK = 3;

	public static int FORMULA_TRUCK = 4;

	public override void Awake()
	{
		base.Awake();
		// onHide is empty in this class, so this call currently has no effect.
		this.onHide();
	}

	public override void onShow()
	{
	}

	public override void onHide()
	{
	}

	public virtual void OnGUI()
	{
		// Nothing is drawn while a scene is loading, for example after startGame has called
		// LoadLevel.
		if (Application.isLoadingLevel)
		{
			return;
		}
		bool showExtras = this.hasAnyUnlocks();
		MenuBuilder.startMenu(this.headerImage, this.headerBg, (!showExtras) ? 780.0 : 1000.0, 0);
		object gameStateScript = this.gameState.GetComponent("GameStateScript");
		GUILayout.BeginHorizontal();
		if (MenuBuilder.createImageButton(null, "carSelectImagePrivotro"))
		{
			UnityRuntimeServices.Invoke(gameStateScript, "setCarType", new object[]
			{
				PRIVOTRO_TRUCK
			}, typeof(MonoBehaviour));
			this.startGame();
		}
		if (showExtras)
		{
			GUILayout.BeginVertical();
			// Because of short-circuit evaluation, the Formula button is drawn only when unlock 2
			// is held. The demo check comes after the button, so the button shows but does
			// nothing.
			if (RuntimeServices.ToBool(RuntimeServices.Invoke(gameStateScript, "hasUnlock", new object[]
			{
				GameData.unlocks[2]
			})) && MenuBuilder.createImageButton(null, "carSelectImageExtraFormula") && !GameData.isDemoRelease())
			{
				UnityRuntimeServices.Invoke(gameStateScript, "setCarType", new object[]
				{
					FORMULA_TRUCK
				}, typeof(MonoBehaviour));
				this.startGame();
			}
			if (RuntimeServices.ToBool(RuntimeServices.Invoke(gameStateScript, "hasUnlock", new object[]
			{
				GameData.unlocks[1]
			})))
			{
				if (MenuBuilder.createImageButton(null, "carSelectImageExtraPiggy") && !GameData.isDemoRelease())
				{
					UnityRuntimeServices.Invoke(gameStateScript, "setCarType", new object[]
					{
						PIGGY_TRUCK
					}, typeof(MonoBehaviour));
					this.startGame();
				}
			}
			else
			{
				// When Piggy is locked, this space holds its 100 px slot so the column keeps its
				// layout.
				GUILayout.Space(100f);
			}
			if (RuntimeServices.ToBool(RuntimeServices.Invoke(gameStateScript, "hasUnlock", new object[]
			{
				GameData.unlocks[0]
			})))
			{
				string style = "carSelectImageExtraSchoolbus";
				if (GameData.isDemoRelease())
				{
					// The demo uses a variant style named with a "Demo" suffix.
					style = style + "Demo";
				}
				if (MenuBuilder.createImageButton(null, style) && !GameData.isDemoRelease())
				{
					UnityRuntimeServices.Invoke(gameStateScript, "setCarType", new object[]
					{
						SCHOOLBUS_TRUCK
					}, typeof(MonoBehaviour));
					this.startGame();
				}
			}
			GUILayout.EndVertical();
		}
		if (MenuBuilder.createImageButton(null, "carSelectImageNorronor"))
		{
			UnityRuntimeServices.Invoke(gameStateScript, "setCarType", new object[]
			{
				NORRONOR_TRUCK
			}, typeof(MonoBehaviour));
			this.startGame();
		}
		GUILayout.EndHorizontal();
		MenuBuilder.createSpace(20);
		if (MenuBuilder.createButton("Back to Main Menu"))
		{
			MenuManager.changeMenu(this.mainMenu);
		}
		MenuBuilder.endMenu();
	}

	/// <summary>
	/// Checks unlocks 2, 1 and 0 in that order and stops at the first one held. It returns the
	/// result of the last check made.
	/// </summary>
	public virtual bool hasAnyUnlocks()
	{
		object gameStateScript = this.gameState.GetComponent("GameStateScript");
		object hasUnlock = RuntimeServices.Invoke(gameStateScript, "hasUnlock", new object[]
		{
			GameData.unlocks[2]
		});
		if (!RuntimeServices.ToBool(hasUnlock))
		{
			hasUnlock = RuntimeServices.Invoke(gameStateScript, "hasUnlock", new object[]
			{
				GameData.unlocks[1]
			});
		}
		if (!RuntimeServices.ToBool(hasUnlock))
		{
			hasUnlock = RuntimeServices.Invoke(gameStateScript, "hasUnlock", new object[]
			{
				GameData.unlocks[0]
			});
		}
		return RuntimeServices.UnboxBoolean(hasUnlock);
	}

	public virtual void startGame()
	{
		object gameStateScript = this.gameState.GetComponent("GameStateScript");
		// Reads the scene from gameStateScript.main.selectedLevel through dynamic property lookups
		// and passes it to Application.LoadLevel.
		UnityRuntimeServices.Invoke(typeof(Application), "LoadLevel", new object[]
		{
			RuntimeServices.GetProperty(RuntimeServices.GetProperty(RuntimeServices.GetProperty(gameStateScript, "main"), "selectedLevel"), "scene")
		}, typeof(MonoBehaviour));
	}
}
