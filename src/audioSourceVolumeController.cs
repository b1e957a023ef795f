/*
 * Mutes this object's AudioSource when the saved setting for its sound category is off; the
 * setting is rechecked at start and whenever the app pauses or resumes.
 */
using UnityEngine;

[System.Serializable]
public class audioSourceVolumeController : MonoBehaviour {
	
	public AudioSourceTypes audioType;
	
	private AudioSource audioSource;
	
	public virtual void Start() {
		audioSource = (AudioSource)this.gameObject.GetComponent(typeof(AudioSource));
		// Without an AudioSource the component removes itself, and the guard in SetVolume covers
		// the call that still follows.
		if(!audioSource) {
			Destroy(this);
		}
		SetVolume();
	}
	
	public virtual void OnApplicationPause(bool pause) {
		SetVolume();
	}
	
	public virtual void SetVolume() {
		bool volZero = false;
		// Only a saved value of exactly 1 counts as on, so a missing key also mutes.
		if(audioType == AudioSourceTypes.SoundEffect && (PlayerPrefs.GetInt("sound_effects_on") != 1)) {
			volZero = true;
		}
		
		if(audioType == AudioSourceTypes.Music && (PlayerPrefs.GetInt("music_on") != 1)) {
			volZero = true;
		}
	
		if(audioSource) audioSource.mute = volZero;
	}
}
