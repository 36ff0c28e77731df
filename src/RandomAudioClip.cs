/*
 * Picks a random clip for the AudioSource on the same object and plays it, in play mode only. Once
 * the clip's length has passed, the source and this component are destroyed.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(AudioSource))]
public class RandomAudioClip : MonoBehaviour {
	
	public AudioSource audioSource;
	public AudioClip[] audioClips;
	
	public bool playOnAwake = true;
	
	void Awake () {
		audioSource = gameObject.GetComponent<AudioSource>();
	}
	
	void Start () {
		if (audioClips == null || audioClips.Length == 0 || !Application.isPlaying) return;
		
		if (playOnAwake) {
			// Random.Range with integers excludes the maximum, so any index from 0 to Length-1 can
			// be chosen.
			audioSource.clip = audioClips[Random.Range(0,audioClips.Length)];
		
			// Playing requires both this component's flag and the source's own playOnAwake flag to
			// be set.
			if (audioSource.playOnAwake) {
				Destroy(audioSource, audioSource.clip.length+0.01f);
				Destroy(this, audioSource.clip.length);
				audioSource.Play();
			}
		}
	}
	
	public void Play() {
		audioSource.clip = audioClips[Random.Range(0,audioClips.Length)];
		
		if (audioSource.playOnAwake) {
			Destroy(audioSource, audioSource.clip.length+0.01f);
			Destroy(this, audioSource.clip.length);
			audioSource.Play();
		}
	}
	
	/// <summary>
	/// Removing this component in play mode also removes its AudioSource.
	/// </summary>
	void OnDestroy () {
		if (Application.isPlaying) Destroy(audioSource);
	}
}
