/*
 * Absolute-position counterparts of MenuBuilder widgets. They draw with GUI into rectangles the
 * caller supplies, not through auto-layout, and keep a static skin and audio player of their own.
 */
using UnityEngine;
using System;

[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class UIBuilder : MonoBehaviour {	
	public static GUISkin skin;
	public static UIAudioPlayer audioPlayer;

	protected static int BUTTON_WIDTH = 250;
	protected static int BUTTON_HEIGHT = 40;

	protected static int SMALL_BUTTON_WIDTH = 150;

	public static bool createButton (Rect place, string name) {
		bool pressed = GUI.Button(place, "");
		// Rect is a struct, so shifting place 30 right and 5 up moves only the label, not the
		// button.
		place.x += 30;
		place.y -= 5;
		UIBuilder.createShadedLabel(place, name, "largeText");
		return pressed;
	}

	public static bool createImageButton (Rect place, Texture tex, string style) {
		return UIBuilder.createImageButton(place, tex, style, true);
	}
	
	public static bool createImageButton (Rect place, Texture tex, String style, Boolean clickable) {
		bool pressed;
		pressed = GUI.Button(place, tex, style);
		return pressed;
	}

	public static void createListBg (Rect place) {
		GUI.Box(place, "", "menuListBG");
	}
	
	/// <summary>
	/// All three labels share one rectangle, stacking the shade styles under the main text.
	/// </summary>
	public static void createShadedLabel (Rect place, string text, string elementPrefix) {
		GUI.Label(place, text, elementPrefix + "TopShade");
		GUI.Label(place, text, elementPrefix + "BottomShade");
		GUI.Label(place, text, elementPrefix);
	}
}
