/*
 * Plays the material's movie texture, optionally looping and with its audio. On the two lowest
 * quality levels it swaps in lowQualityMaterial instead and starts nothing from Awake.
 */
using UnityEngine;
[System.Serializable]
public class MovietextureScript : MonoBehaviour {
	public bool playOnAwake;
	public bool loop;
	public bool playSound;
	public Material lowQualityMaterial;
	public void Awake () {
		if (QualitySettings.currentLevel == QualityLevel.Fastest || QualitySettings.currentLevel == QualityLevel.Fast) {
			renderer.material = lowQualityMaterial;
		} else {
			if (loop)
				((MovieTexture) renderer.material.mainTexture).loop = true;

			if (playOnAwake)
				play();

		}
	}
	
	/// <summary>
	/// Expects the material's main texture to be a MovieTexture.
	/// </summary>
	public void play (){
		((MovieTexture) renderer.material.mainTexture).Play();
		
		if (playSound)
			audio.Play();
	}

	public bool isPlaying () {
		return ((MovieTexture) renderer.material.mainTexture).isPlaying;
	}
} 
