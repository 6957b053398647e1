using UnityEngine;

/// <summary>
/// Loops the background music at the music volume kept in PlayerPrefs.
/// </summary>
[System.Serializable]
public class BGMusicPlayer : MonoBehaviour {
	public AudioClip music;

	private static BGMusicPlayer player;

	public void Awake () {
		player = this;
		audio.clip = music;
		audio.loop = true;
		audio.volume = getMusicVolume();
		audio.Play();
	}

	public static float getMusicVolume () {
		return PlayerPrefs.GetFloat("MUSIC_VOLUME", 1);
	}

	public static void setMusicVolume (float to) {
		PlayerPrefs.SetFloat("MUSIC_VOLUME", to);
		// A player destroyed with its scene compares equal to null.
		if (player != null)
			player.audio.volume = to;
	}
}
