using UnityEngine;

/// <summary>
/// Plays the menus' button sounds through the AudioSource on its object.
/// </summary>
[System.Serializable]
public class UIAudioPlayer : MonoBehaviour {
	public AudioClip pressSound;
	public AudioClip selectSound;

	public void playPressSound () {
		audio.PlayOneShot(pressSound);
	}

	public void playSelectSound () {
		audio.PlayOneShot(selectSound);
	}
}
