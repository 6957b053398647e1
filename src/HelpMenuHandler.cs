/*
 * Help screen with four topic buttons that set an index into helpTextures, so at least four
 * textures are needed. The chosen image is drawn beside the buttons over a 950 by 500 background
 * box. A button returns to the main menu.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class HelpMenuHandler : AbstractMenuHandler
{
	public GameObject mainMenu;

	public int selectedHelp;

	public Texture headerImage;

	public Texture headerBg;

	public Texture[] helpTextures;

	private Vector2 scrollPosition;

	public HelpMenuHandler()
	{
		this.selectedHelp = 0;
	}

	public override void onShow()
	{
		this.scrollPosition.y = 0f;
	}

	public virtual void OnGUI()
	{
		MenuBuilder.startMenu(this.headerImage, this.headerBg, 800.0, -20);
		GUILayout.BeginHorizontal();
		// The -100 space shifts the box left. The -950 space afterward steps back over the box, so
		// the buttons and image draw on top of it.
		GUILayout.Space(-100f);
		GUILayout.Box(string.Empty, "menuListBG", GUILayout.Width(950f), GUILayout.Height(500f));
		GUILayout.Space(-950f);
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		GUILayout.Space(40f);
		GUILayout.Space(40f);
		if (MenuBuilder.createButton("Gameplay", false))
		{
			this.selectedHelp = 0;
			this.scrollPosition.y = 0f;
		}
		GUILayout.Space(10f);
		if (MenuBuilder.createButton("Controls", false))
		{
			this.selectedHelp = 1;
			this.scrollPosition.y = 0f;
		}
		GUILayout.Space(10f);
		if (MenuBuilder.createButton("Special Features", false))
		{
			this.selectedHelp = 2;
			this.scrollPosition.y = 0f;
		}
		GUILayout.Space(10f);
		if (MenuBuilder.createButton("Credits", false))
		{
			this.selectedHelp = 3;
			this.scrollPosition.y = 0f;
		}
		GUILayout.Space(30f);
		if (MenuBuilder.createButton("Return to main menu", false))
		{
			MenuManager.changeMenu(this.mainMenu);
		}
		GUILayout.EndVertical();
		// The help image is picked from selectedHelp, which the buttons set to 0 through 3.
		GUILayout.Label(this.helpTextures[this.selectedHelp], "helpImage");
		GUILayout.EndHorizontal();
		GUILayout.EndHorizontal();
		MenuBuilder.createSpace(10);
		MenuBuilder.endMenu();
	}
}
