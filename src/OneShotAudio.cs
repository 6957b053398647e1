using UnityEngine;

/// <summary>
/// Plays a clip once from a sound object of its own, destroyed when the clip ends.
/// </summary>
[System.Serializable]
public class OneShotAudio {
	/// <summary>
	/// pitchVariation spreads the pitch either side of 1, e.g. 0.05 gives 0.95 to 1.05.
	/// </summary>
	public static AudioSource Play (AudioClip clip, Vector3 position, float volume, float pitchVariation) {
		GameObject obj = new GameObject("One shot audio");
		obj.transform.position = position;
		AudioSource source = (AudioSource) obj.AddComponent(typeof(AudioSource));
		source.clip = clip;
		source.volume = volume;
		source.pitch = Random.Range(1 - pitchVariation, 1 + pitchVariation);
		source.Play();
		Object.Destroy(obj, clip.length);
		return source;
	}
}
