using UnityEngine;

/// <summary>
/// Speaks the end of a mission: a record, a medal or a failure.
/// </summary>
[System.Serializable]
public class AnnouncerAudioHandler : MonoBehaviour {
	public AudioClip missionRecordSound;
	public AudioClip missionSuccessSound;
	public AudioClip missionFailSound;

	public void playSound (AudioClip clip) {
		audio.PlayOneShot(clip);
	}
}
