/*
 * Hides the mouse cursor by turning Screen.showCursor off.
 */
using UnityEngine;

[System.Serializable]
public class MouseTools {
	public static void hideCursor () {
		Screen.showCursor = false;
	}
}
