using UnityEngine;

[System.Serializable]
public class StringTools {
	/// <summary>
	/// True when any of the list's entries is found inside text.
	/// </summary>
	public static bool stringContainsAny (string text, string[] list) {
		foreach (string part in list) {
			if (text.Contains(part))
				return true;
		}
		return false;
	}
}
