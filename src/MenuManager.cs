/*
 * Switches between menu GameObjects so that at most one AbstractMenuHandler stays enabled, and
 * hands MenuBuilder its skin and audio player. On Awake it shows firstMenu, or
 * firstMenuLevelSelect when startFrom asks for it. It then resets startFrom so that later loads
 * begin at the splash menu.
 */
using UnityEngine;

[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class MenuManager : MonoBehaviour {

	public static int START_FROM_SPLASH = 0;
	public static int START_FROM_LEVEL_SELECT = 1;

	public static int startFrom = START_FROM_SPLASH;

	private static AbstractMenuHandler activeMenu;

	public UIAudioPlayer audioPlayer;

	// Use this for initialization
	public void Awake () {

		MenuBuilder.audioPlayer = audioPlayer;

		changeMenu(this.firstMenu);

		if (startFrom == START_FROM_LEVEL_SELECT) {
			changeMenu(this.firstMenuLevelSelect);
		}

		MenuBuilder.skin = skin;

		startFrom = START_FROM_SPLASH;
	}

	public static void setStartFrom(int to) {
		startFrom = to;
	}
	
	public static void changeMenu(GameObject to) {
		if (activeMenu != null) {
			activeMenu.enabled = false;
			// onHide and onShow are called by name through Invoke with no delay.
			activeMenu.Invoke("onHide",0);
		}
		activeMenu = ((AbstractMenuHandler) to.GetComponent(typeof(AbstractMenuHandler)));
		if (activeMenu == null)
			Debug.LogWarning("Menu script not found from " + to);
			else {
			activeMenu.enabled = true;
			activeMenu.Invoke("onShow",0);
			MenuBuilder.startMenuAnimation();
		}
	}

	public static void hideAllMenus() {
		activeMenu.enabled = false;
		activeMenu = null;
	}

	public GameObject firstMenu;
	
	public GameObject firstMenuLevelSelect;

	public GUISkin skin;
}
