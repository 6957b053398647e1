using UnityEngine;

/// <summary>
/// The overall volume, kept in PlayerPrefs and applied to the audio listener.
/// </summary>
[System.Serializable]
public class MasterVolume {
	public static float getVolume () {
		return PlayerPrefs.GetFloat("MASTER_VOLUME", 1);
	}

	public static void setVolume (float to) {
		PlayerPrefs.SetFloat("MASTER_VOLUME", to);
		updateListeners();
	}

	public static void updateListeners () {
		AudioListener.volume = getVolume();
	}
}
