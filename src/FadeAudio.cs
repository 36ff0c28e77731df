/*
 * Moves one AudioSource's volume linearly from a start value to a target over a duration, using
 * unscaled time. At the end it removes itself, and for Out fades it also destroys the source.
 * Initialize must be called right after the component is added.
 */
using UnityEngine;

public class FadeAudio : MonoBehaviour {
	
	public AudioSource audioSource;
	public Audio.FadeTypes fadeType;
	
	public float duration;
	private float sourceDuration;
	
	public float sourceVolume;
	public float targetVolume;
	public float deltaVolume;
	public float currentVolume;
	
	public void Initialize(AudioSource anAudioSource, Audio.FadeTypes aFadeType, float aDuration, float aTargetVolume){
		audioSource = anAudioSource;
		fadeType = aFadeType;
		
		duration = 0.0f;
		sourceDuration = aDuration;
		
		targetVolume = sourceVolume = audioSource.volume;
		
		if (fadeType == Audio.FadeTypes.Out) {
			targetVolume = 0.0f;
			deltaVolume = targetVolume - sourceVolume;
		}
		
		if (fadeType == Audio.FadeTypes.In) {
			sourceVolume = audioSource.volume = 0.0f;
			deltaVolume = targetVolume - sourceVolume;
		}
		
		if (fadeType == Audio.FadeTypes.To) {
			targetVolume = aTargetVolume;
			deltaVolume = targetVolume - sourceVolume;
		}
	}
	
	void Update () {
		// If the source was destroyed elsewhere, for example by a stop call, the fade simply ends.
		if (audioSource == null) {
			Destroy(this);
			return;
		}
		
		// Unscaled time keeps fades running at timeScale 0; the clamp makes the last step end
		// the fade.
		duration = Mathf.Min(sourceDuration, duration+Time.unscaledDeltaTime);
		
		// For example, an Out fade from 0.8 over 0.5 s gives 0.8 + 0.5 × (-0.8) = 0.4 after 0.25
		// s.
		currentVolume = sourceVolume + ( duration/sourceDuration * deltaVolume );
		
		audioSource.volume = currentVolume;
		
		// Exact equality is reached because the Min clamp sets duration to exactly sourceDuration.
		if (duration == sourceDuration) {
			if (fadeType == Audio.FadeTypes.Out) {
				Destroy(audioSource);
				Destroy(this);
			}
			else {
				Destroy(this);
			}
		}
	}
}
