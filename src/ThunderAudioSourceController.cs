/*
 * Plays thunder sounds through the AudioSource on the same object, which Awake caches. PlayThunder
 * either picks a random clip from the list or plays a given clip.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class ThunderAudioSourceController : MonoBehaviour {
	// This script should come with an AudioSource automatically
	
	public AudioClip[] thunderSFXClips;
	
	private AudioSource audioController;
	private int randomValue;
	
	public virtual void Awake () {
		audioController = (AudioSource)GetComponent(typeof(AudioSource));
	}
	
	public virtual void PlayThunder() {
		if(thunderSFXClips.Length > 0) {
			// This maps a random value onto an index from 0 to Length-1. With 3 clips, a value of
			// 0.6 gives round(1.2) = 1.
			randomValue = Mathf.RoundToInt(Random.value*(thunderSFXClips.Length-1));
			// A random clip is skipped while anything is still playing, so calls on every frame do
			// not stack up.
			if(!audioController.isPlaying) {
				audioController.PlayOneShot(thunderSFXClips[randomValue]);
			}
		}
	}
	
	public virtual void PlayThunder(AudioClip thunderAudioClip) {
		audioController.PlayOneShot(thunderAudioClip);
	}
	
	public virtual void Stop() {
		audioController.Stop();
	}
}
