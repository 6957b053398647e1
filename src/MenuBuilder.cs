/*
 * Static immediate-mode GUI helpers that lay out a centered, sliding menu column from inside
 * OnGUI. A caller runs startMenuAnimation when a menu is shown. Then, each frame, it calls
 * startMenu, any of the create widget methods, and endMenu, which closes the groups startMenu left
 * open. All state is static and shared by every caller: the skin and audio player assigned from
 * outside, the layout extents and slide position y computed by startMenu, and the scale set by
 * applyScale. Text buttons draw an empty button, then step the layout back with negative space and
 * overlay a shaded label.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[System.Serializable]
[UnityEngine.ExecuteInEditMode]
public class MenuBuilder : MonoBehaviour {	
	public static GUISkin skin;
	public static UIAudioPlayer audioPlayer;

	protected static int BUTTON_WIDTH = 250;
	protected static int BUTTON_HEIGHT = 40;

	protected static int SMALL_BUTTON_WIDTH = 150;

	protected static int TEXT_OUTLINE = 2;

	/// <summary>
	/// Eases the slide-in progress that startMenu computes.
	/// </summary>
	public static AnimationCurve menuAnimCurve = AnimationCurve.EaseInOut(0,0, 1,1);

	/// <summary>
	/// Time.time when the current slide-in began; startMenu measures elapsed time from it.
	/// </summary>
	protected static double startTime;
	/// <summary>
	/// Read through getMenuStartY and getMenuStartX; y is the eased offset plus the header height
	/// from startMenu, and x is reset to 0 there.
	/// </summary>
	protected static double y, x;
	protected static int menuWidth, menuHeight, sidePad;
	/// <summary>
	/// Counts widgets since the last startMenu; only createButton and createImageButton increment
	/// it.
	/// </summary>
	protected static int items;
	
	/// <summary>
	/// True from startMenuAnimation until startMenu sees progress pass 1.
	/// </summary>
	protected static bool animating;

	protected static float scale = 1;
	
	public static void startMenuAnimation () {
		startTime = Time.time;
		animating = true;
	}

	public static void applyScale () {
		// Screens shorter than 800 pixels are scaled down to fit a layout sized for 800, e.g.
		// height 600 gives 0.75, pivoting at the horizontal center and a quarter of the height.
		if (Screen.height < 800) {
			float unscale = Screen.height / 800.0f;
			// Resetting the matrix first stops repeated calls from compounding the scale onto the
			// previous one.
			removeScale();
			GUIUtility.ScaleAroundPivot(new Vector2(unscale, unscale), new Vector2(Screen.width * .5f, Screen.height * .25f ));
			scale = unscale;
		} else {
			scale = 1;
		}
	}

	public static void removeScale() {
		GUI.matrix = Matrix4x4.TRS (new Vector3(0,0,0), Quaternion.identity, new Vector3(1,1,1) );
	}
	
	public static void startMenu (Texture headerImage, Texture headerBg, double paddedWidth, double headerOverflowY) {
		
		// Centers a column of paddedWidth, e.g. a 1280-wide screen with 480 leaves 400 on each
		// side.
		sidePad = (int) ((Screen.width - paddedWidth) / 2);
		menuWidth = (int) paddedWidth;
		menuHeight = Screen.height;
		items = 0;
		// Progress runs five times faster than seconds, so the slide completes 0.2 s after
		// startMenuAnimation.
		float p = ((float) (Time.time - startTime)) * 5;

		// Because menuHeight equals Screen.height, the bracket reduces to Screen.height, so y
		// moves from -Screen.height to 0; e.g. at height 720 with the curve at 0.5, y is -360.
		y = (menuHeight * -1) + (menuAnimCurve.Evaluate(p) * ((Screen.height / 2 - menuHeight / 2) + menuHeight));

		if (p > 1) {
			animating = false;
		}
		
		GUI.skin = skin;
		x = 0;
		
		GUILayout.BeginVertical();
			
			// A top margin of one twentieth of the height, mirrored into y so y tracks the content
			// position.
			GUILayout.Space(Screen.height / 20);
			y += Screen.height / 20;

			float backgroundHeight = 0;
			if (headerBg != null) {
				// The background is stretched to screen width with its aspect kept, e.g. a
				// 1024x256 texture on a 1280-wide screen is 320 high.
				backgroundHeight = headerBg.height / ((float) headerBg.width) * Screen.width;
				GUILayout.Label(headerBg, "HeaderLabel");
				// Steps back by the texture height so the header image draws over the background.
				GUILayout.Space((headerBg.height) * -1);
			}
			// With a background, the header image is centered vertically in its scaled height, and
			// the matching negative space below undoes that offset.
			if (backgroundHeight != 0)
				GUILayout.Space(backgroundHeight / 2 - headerImage.height / 2);
			GUILayout.Label(headerImage, "HeaderLabel");
			if (backgroundHeight != 0)
				GUILayout.Space((backgroundHeight / 2 - headerImage.height / 2) * -1);
			// Positive values pull the following layout up; SetupMenuHandler passes -40, which
			// pushes it down 40 and adds 40 to y.
			GUILayout.Space((float) ((headerOverflowY) * -1));
			
			GUILayout.Space(headerImage.height * -1);
			y -= headerOverflowY;

			// Without a background, the reserved header height comes from the header image scaled
			// to screen width.
			if (headerBg == null)
				backgroundHeight = headerImage.height / ((float) headerImage.width ) * Screen.width;
			GUILayout.Space(backgroundHeight);
			y += backgroundHeight;

			// These groups stay open for the widget calls, and endMenu closes them in reverse
			// order.
			GUILayout.BeginHorizontal();
				GUILayout.Space(sidePad);

				GUILayout.BeginVertical();

					applyScale();			

	}
	
	public static bool createButton (string name) {
		return MenuBuilder.createButton(name, true);
	}

	public static bool createButton (string name, bool center) {
		return MenuBuilder.createButton(name, center, null);
	}

	/// <summary>
	/// Every text-button overload ends here; centering adds half the leftover width, e.g. a 480
	/// menu gets 480/2 - 250/2 = 115 pixels.
	/// </summary>
	public static bool createButton (string name, bool center, string style) {
		items++;
		GUILayout.BeginHorizontal();
			if (center)
				GUILayout.Space(menuWidth / 2 - BUTTON_WIDTH / 2);
			bool pressed;
			// A null style falls back to the skin's default button style.
			if (style != null)
				pressed = GUILayout.Button("", style);
			else
				pressed = GUILayout.Button("");
			// Requires audioPlayer to be assigned, which MenuManager.Awake does.
			if (pressed)
				audioPlayer.playPressSound();
			// Steps back to 30 pixels past the button's left edge, so the label lies on top of the
			// empty button.
			GUILayout.Space(BUTTON_WIDTH * -1 + 30);
			MenuBuilder.createShadedLabel(name, BUTTON_WIDTH, "largeText");
		GUILayout.EndHorizontal();
		return pressed;
	}
	
	/// <summary>
	/// Locked buttons still report presses but play no sound and are not counted in items.
	/// </summary>
	public static bool createButtonLocked (string name) {
		GUILayout.BeginHorizontal();
			bool pressed;
			pressed = GUILayout.Button("", "LargeButtonLocked");
			
			GUILayout.Space(BUTTON_WIDTH * -1 + 30);
			MenuBuilder.createShadedLabel(name, BUTTON_WIDTH, "largeText");
		GUILayout.EndHorizontal();
		return pressed;
	}
	
	public static bool createImageButton (Texture tex, string style) {
		return MenuBuilder.createImageButton(tex, style, true);
	}
	
	/// <summary>
	/// clickable only decides whether a press plays the sound; the press is returned either way.
	/// </summary>
	public static bool createImageButton (Texture tex, string style, bool clickable) {
		items++;
		bool pressed;
		pressed = GUILayout.Button(tex, style);
		if (clickable) {
			if (pressed)
				audioPlayer.playPressSound();
		}
		return pressed;
	}
	
	/// <summary>
	/// Returns -1 for the left button, 1 for the right and 0 for neither; the right button is
	/// checked last, so it would win if both reported a press.
	/// </summary>
	public static int createArrowButton (string labelText, string centerText, string rightText, string leftText) {
		int val = 0;
		
		GUILayout.BeginHorizontal();
			MenuBuilder.createShadedLabel(labelText, 270, "largeText");
			if (createSmallButton(leftText, "KnobButton"))
				val = -1;
			MenuBuilder.createShadedLabel(centerText, 65, "smallText");
			if (createSmallButton(rightText, "KnobButton"))
				val = 1;
		GUILayout.EndHorizontal();
		
		return val;
		
	}
	
	/// <summary>
	/// Shows disableText while currentMode is true, otherwise enableText.
	/// </summary>
	public static bool createToggleButton (string labelText, string enableText, string disableText, bool currentMode) {
		GUILayout.BeginHorizontal();
			
			MenuBuilder.createShadedLabel(labelText, 193, "largeText");
			
			string buttonText;
			if (currentMode)
				buttonText = disableText;
			else
				buttonText = enableText;
			
			bool pressed = createKnobButton(buttonText);
		GUILayout.EndHorizontal();
		return pressed;
	}
	
	/// <summary>
	/// Draws the text three times in one spot by stepping back size pixels between labels, so the
	/// TopShade and BottomShade styles sit beneath the main style.
	/// </summary>
	public static void createShadedLabel (string text, double size, string elementPrefix) {
		GUILayout.BeginHorizontal();
			GUILayout.Label(text, elementPrefix + "TopShade", GUILayout.Width((float)size));
			GUILayout.Space((float) (-1 * size));
			GUILayout.Label(text, elementPrefix + "BottomShade", GUILayout.Width((float)size));
			GUILayout.Space((float) (-1 * size));
			GUILayout.Label(text, elementPrefix, GUILayout.Width((float)size));
		GUILayout.EndHorizontal();
	}
	
	public static bool createKnobButton (string name) {
		GUILayout.BeginHorizontal();
			bool pressed = GUILayout.Button("", "KnobButton");
			if (pressed)
				audioPlayer.playPressSound();
			GUILayout.Space(-28);
			MenuBuilder.createShadedLabel(name, 28, "smallText");
		GUILayout.EndHorizontal();
		return pressed;
	}

	public static bool createSmallButton (string name, object styleName) {
		return MenuBuilder.createSmallButton(name, styleName, -23.0);
	}

	/// <summary>
	/// styleName is coerced to GUIStyle through the Boo runtime, so callers may pass a style name
	/// string.
	/// </summary>
	public static bool createSmallButton (string name, object styleName, double offsetX) {
		GUILayout.BeginHorizontal();
			bool pressed = GUILayout.Button("", (GUIStyle)RuntimeServices.Coerce(styleName, typeof(GUIStyle)));
			if (pressed)
				audioPlayer.playPressSound();
			// The default offset of -23 moves the label back over the button.
			GUILayout.Space((float)offsetX);
			GUILayout.BeginVertical();
				
				GUILayout.Space(3);
				MenuBuilder.createShadedLabel(name, 40, "smallText");
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		return pressed;
	}
	
	public static bool createSmallButton (string name) {
		return MenuBuilder.createSmallButton(name, "SmallButton");
	}
	
	public static bool createSmallButtonLocked (string name) {
		bool pressed = GUILayout.Button("", "SmallButtonLocked");
		if (pressed)
			audioPlayer.playPressSound();
		// This button is not wrapped in a horizontal group, so the -31 space steps back inside
		// whatever group encloses it, before the label row.
		GUILayout.Space(-31); 
		GUILayout.BeginHorizontal();
		GUILayout.Space(20);
		MenuBuilder.createShadedLabel(name, SMALL_BUTTON_WIDTH, "smallText");
		GUILayout.EndHorizontal();
		return pressed;
	}

	public static void createSpace (int amount) {
		GUILayout.Space(amount);
	}

	public static string createTextField (string name, string val, int size) {
		GUILayout.BeginHorizontal();
			MenuBuilder.createShadedLabel(name, 150, "largeText");
			String newVal = GUILayout.TextField (val, size);
		GUILayout.EndHorizontal();
		// Returns the new text only when it changed, otherwise null, so callers must test for
		// null.
		if (!newVal.Equals(val)){
			audioPlayer.playSelectSound();
			return newVal;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Returns the new 0..1 value only when it moved, otherwise -1, which lies outside the slider's
	/// range; an empty name skips the label.
	/// </summary>
	public static double createHorizontalSlider (string name, float val) {
		GUILayout.BeginHorizontal();
			if (name != string.Empty) {
				MenuBuilder.createShadedLabel(name, 150, "largeText");
			}
			double newVal = GUILayout.HorizontalSlider (val, 0.0f, 1.0f);
		GUILayout.EndHorizontal();
		if  (newVal != val) {
			audioPlayer.playSelectSound();
			return newVal;
		} else {
			return -1;
		}
	}

	/// <summary>
	/// Same contract as createHorizontalSlider, laid out vertically.
	/// </summary>
	public static double createVerticalSlider (string name, float val) {
		GUILayout.BeginVertical();
			if (name != string.Empty) {
				MenuBuilder.createShadedLabel(name, 150, "largeText");
			}
			double newVal = GUILayout.VerticalSlider (val, 0.0f, 1.0f);
		GUILayout.EndVertical();
		if  (newVal != val) {
			audioPlayer.playSelectSound();
			return newVal;
		} else {
			return -1;
		}
	}
	
	public static double getMenuStartY () {
		return y;
	}

	public static double getMenuStartX () {
		return x;
	}

	public static float getScale () {
		return scale;
	}

	public static bool isAnimating () {
		return animating;
	}

	/// <summary>
	/// Closes the groups startMenu opened, innermost first, with a right pad equal to the left.
	/// </summary>
	public static void endMenu () {
				GUILayout.EndVertical();
				GUILayout.Space(sidePad);
			GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
}
