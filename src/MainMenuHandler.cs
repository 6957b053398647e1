using UnityEngine;

/// <summary>
/// The hub the other menus return to: level select, setup, help, the update page and Quit.
/// </summary>
[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class MainMenuHandler : AbstractMenuHandler {
	public GameObject campaignMenu;
	public GameObject setupMenu;
	public GameObject helpMenu;
	public VersionUpdater versionUpdater;

	public Texture headerImage;
	public Texture headerBg;

	public void OnGUI () {
		MenuBuilder.startMenu(headerImage, headerBg, 480.0f, 0);
		if (MenuBuilder.createButton("Start Game"))
			MenuManager.changeMenu(campaignMenu);
		if (MenuBuilder.createButton("Setup"))
			MenuManager.changeMenu(setupMenu);
		if (MenuBuilder.createButton("Help"))
			MenuManager.changeMenu(helpMenu);
		// Shown only once the update check has found a newer version.
		if (versionUpdater.isUpdateAvailable() && MenuBuilder.createButton("Get The Update!"))
			versionUpdater.openWebUpdate();
		if (MenuBuilder.createButton("Quit")) {
			if (GameData.isDemoRelease())
				GameData.openAfterDemoPage();
			Application.Quit();
		}
		MenuBuilder.endMenu();
	}
}
