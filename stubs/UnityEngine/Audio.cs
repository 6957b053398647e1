// Stand-in of Unity's engine (UnityEngine) for building and running the game without Unity: sound, played as log lines.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, playOnAwake = true;
		bool playing;
		float startTime;

		// Plays until the clip's length has passed; a looped clip or one of length 0 plays until Stop.
		public bool isPlaying => playing && clip != null && (loop || clip.length <= 0 || Time.time <= startTime + clip.length);
		public void Play()
		{
			if (clip == null) return;
			Debug.Log("Play " + clip.name);
			playing = true;
			startTime = Time.time;
		}
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null) Debug.Log("Play " + clip.name);
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
