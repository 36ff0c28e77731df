/*
 * Static audio service that plays every sound as an AudioSource component added to one persistent
 * "_Audio" object, each routed to the SFX or Music group of a mixer loaded from Resources.
 * Initialize must run first, because it finds or creates that object and caches the mixer and both
 * groups. The play methods add a source, set its group, clip and volume, may schedule its
 * destruction, and start it. The stop methods destroy those components, matching them by clip name
 * or by mixer group. Muting saves the mixer's exposed volume parameter and sets it to -80 until
 * unmute restores it; fades add one FadeAudio component per source to the same object.
 */
using UnityEngine;
using UnityAudio = UnityEngine.Audio;
using System.Collections.Generic;

public static class Audio {
	/// <summary>
	/// In fades from zero up to the source's current volume, Out fades to zero and then destroys
	/// the source, and To fades to a given volume.
	/// </summary>
	public enum FadeTypes {In, Out, To};
	
	public static AudioListener listener;
	/// <summary>
	/// Null until Initialize runs; the play, stop and find methods use it without checking.
	/// </summary>
	public static GameObject audio = null;
		
	static UnityAudio.AudioMixer defaultMixer;
	static UnityAudio.AudioMixerGroup sfxGroup;
	static UnityAudio.AudioMixerGroup musicGroup;
	
	public static bool allMuted = false;
	static bool sfxMuted;
	static bool musicMuted;
	
	static float storedSFXVolume;
	static float storedMusicVolume;
	
	public static bool debugNoAudio = false;
	
	public static void Initialize () {
		// An existing "_Audio" object is reused, and its own AudioListener is fetched rather than
		// a new one added.
		audio = GameObject.Find("_Audio");
		if (audio == null) {
			audio = new GameObject("_Audio");
			listener = audio.AddComponent<AudioListener>();
		}
		else
		{
			listener = audio.GetComponent<AudioListener>();
		}

		defaultMixer = Resources.Load("Audio/Mixer/MasterMixer") as UnityAudio.AudioMixer;
		// FindMatchingGroups returns an array, so indexing [0] throws if the mixer has no matching
		// group.
		sfxGroup = defaultMixer.FindMatchingGroups("SFX")[0];
		musicGroup = defaultMixer.FindMatchingGroups("Music")[0];
			
		// Keeps the host object, and every source added to it, alive across scene loads.
		Object.DontDestroyOnLoad(audio);
		Debug.Log("[Audio] Available...");
	}
	
	/// <summary>
	/// aVolume is written directly to the mixer's exposed parameter, so it uses the mixer's units,
	/// the same scale as the -80 used for muting. While muted, the value is only stored, and
	/// unmuting applies it.
	/// </summary>
	public static void MusicVolume(float aVolume) {
		// Before Initialize this does nothing.
		if (defaultMixer == null) return;
		
		if (musicMuted) {
			storedMusicVolume = aVolume;
		} else {
			defaultMixer.SetFloat("MusicVolume", aVolume);
		}
	}
	
	public static void SFXVolume(float aVolume) {
		if (defaultMixer == null) return;
		
		if (sfxMuted) {
			storedSFXVolume = aVolume;
		} else {
			defaultMixer.SetFloat("SFXVolume", aVolume);
		}
	}
	
	/// <summary>
	/// allMuted only records the last call; the SFX and music mute states stay independent and can
	/// change separately afterwards.
	/// </summary>
	public static void MuteAll(bool aState) {
		allMuted = aState;
		MuteSFX(aState);
		MuteMusic(aState);
	}
	
	public static void PauseAll(bool aState) {
		PauseSFX(aState);
		PauseMusic(aState);
	}
	
	public static void StopAll() {		
		StopAllSFX();
		StopAllMusic();
	}
	
	public static void MuteSFX(bool aState) {
		Debug.Log("[Audio] MuteSFX(). Mute was: " + aState);
		if (defaultMixer == null) return;
		// Repeating the current state returns early, so a second mute cannot overwrite the saved
		// volume with -80.
		if (sfxMuted == aState) return;
		
		if (aState) {
			// The live volume is saved before being forced to -80, so MuteSFX(false) can restore
			// it.
			defaultMixer.GetFloat("SFXVolume", out storedSFXVolume);
			defaultMixer.SetFloat("SFXVolume", -80.0f);
		} else {
			defaultMixer.SetFloat("SFXVolume", storedSFXVolume);
		}
		sfxMuted = aState;
	}
	
	public static void MuteMusic(bool aState) {
		Debug.Log("[Audio] MuteMusic(). Mute was: " + aState);
		if (defaultMixer == null) return;
		if (musicMuted == aState) return;
		
		if (aState) {
			defaultMixer.GetFloat("MusicVolume", out storedMusicVolume);
			defaultMixer.SetFloat("MusicVolume", -80.0f);
		} else {
			defaultMixer.SetFloat("MusicVolume", storedMusicVolume);
		}
		musicMuted = aState;
	}
	
	
	public static void PauseSFX(bool aState) {
		// Scans AudioSources across the whole scene, not just the host object, and pauses or
		// resumes only those routed to the SFX group.
		AudioSource[] audioSources = Object.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		
		foreach(AudioSource source in audioSources)
		{
			if (source.outputAudioMixerGroup == sfxGroup) {
				if (aState) {
					source.Pause();
				} else {
					source.UnPause();
				}
			}
		}
	}
	
	public static void PauseMusic(bool aState) {
		AudioSource[] audioSources = Object.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		
		foreach(AudioSource source in audioSources)
		{
			if (source.outputAudioMixerGroup == musicGroup) {
				if (aState) {
					source.Pause();
				} else {
					source.UnPause();
				}
			}
		}
	}
	
	public static void StopSFX(string aSFXName) {
		AudioSource[] components = audio.GetComponents<AudioSource>();
		// Appends the "_SFX" suffix so that the name matches clips loaded by PlaySFX(string), e.g.
		// "Jump" matches "Jump_SFX". Destroy takes effect at the end of the frame.
		string clipName = aSFXName + "_SFX";
		foreach(AudioSource a in components) {
			if (a.clip.name == clipName) {
				Object.Destroy(a);
			}
		}
	}
	
	public static void StopMusic(string aMusicName) {
		AudioSource[] components = audio.GetComponents<AudioSource>();
		string clipName = aMusicName + "_MSC";
		foreach (AudioSource a in components) {
			if (a.clip.name == clipName) {
				Object.Destroy(a);
			}
		}
	}
	
	/// <summary>
	/// Unlike PauseSFX, this acts only on sources attached to the host object.
	/// </summary>
	public static void StopAllSFX() {
		AudioSource[] components = audio.GetComponents<AudioSource>();
		
		foreach (AudioSource c in components) {
			if (c.outputAudioMixerGroup == sfxGroup) {
				Object.Destroy(c);
			}	
		}
	}
	
	public static void StopAllMusic() {
		AudioSource[] components = audio.GetComponents<AudioSource>();
		
		foreach (AudioSource c in components) {
			if (c.outputAudioMixerGroup == musicGroup) {
				Object.Destroy(c);
			}	
		}
	}
	
	public static AudioSource PlaySFX(AudioClip anAudioClip) {
		return PlaySFX(anAudioClip, 1.0f, 0);
	}
	
	/// <summary>
	/// For aLoop, 0 plays the clip once and destroys the source after one clip length. A positive n
	/// loops and destroys the source after n lengths; for example, a 2 s clip with aLoop 3 loops
	/// and is removed at 6 s. A negative value loops until it is stopped. The method returns null
	/// when debugNoAudio is set.
	/// </summary>
	public static AudioSource PlaySFX(AudioClip anAudioClip, float aVolume, int aLoop) {
		if (debugNoAudio) return null;
		AudioSource source = audio.AddComponent<AudioSource>();
			source.outputAudioMixerGroup = sfxGroup;
			source.clip = anAudioClip;
			source.volume = aVolume;
		if (aLoop != 0) {
			source.loop = true;
		}
		if (aLoop >= 0) {
			Object.Destroy(source, anAudioClip.length*Mathf.Max(1,aLoop));
		}
		source.Play();
		return source;
	}

	public static AudioSource PlaySFX(string aSFXName) {
		return PlaySFX(aSFXName, 1.0f, 0);
	}
	
	public static AudioSource PlaySFX(string aSFXName, float aVolume) {
		return PlaySFX(aSFXName, aVolume, 0);
	}
	
	public static AudioSource PlaySFX(string aSFXName, float aVolume, int aLoop) {
		if (debugNoAudio) return null;
		
		// Loads from "Audio/SFX/<name>_SFX"; if the clip is missing, a message is logged and null
		// is returned.
		AudioClip clip = Resources.Load("Audio/SFX/" + aSFXName + "_SFX") as AudioClip;
		if (clip == null) {
			Debug.Log("[Audio] PlaySFX(). No such clip. Name was: " + aSFXName+"_SFX");
			return null;
		}
		AudioSource source = audio.AddComponent<AudioSource>();
			source.outputAudioMixerGroup = sfxGroup;
			source.clip = clip;
			source.volume = aVolume;
		if (aLoop != 0) {
			source.loop = true;
		}
		if (aLoop >= 0) {
			Object.Destroy(source, clip.length*Mathf.Max(1,aLoop));
		}
		source.Play();
		return source;
	}
	
	public static AudioSource PlayMusic(string aMusicName) {
		// Music defaults to aLoop -1, so it loops with no scheduled destruction.
		return PlayMusic(aMusicName, 1.0f, -1);
	}
	
	public static AudioSource PlayMusic(string aMusicName, float aVolume) {
		return PlayMusic(aMusicName, aVolume, -1);
	}
	
	public static AudioSource PlayMusic(string aMusicName, float aVolume, int aLoop) {
		if (debugNoAudio) return null;
		
		AudioClip clip = Resources.Load("Audio/Music/" + aMusicName + "_MSC") as AudioClip;
		if (clip == null) {
			Debug.Log("[Audio] PlayMusic(). No such clip. Name was: " + aMusicName+"_MSC");
			return null;
		}
		AudioSource source = audio.AddComponent<AudioSource>();
			source.outputAudioMixerGroup = musicGroup;
			source.clip = clip;
			source.volume = aVolume;
		if (aLoop != 0) {
			source.loop = true;
		}
		if (aLoop >= 0) {
			Object.Destroy(source, clip.length*Mathf.Max(1,aLoop));
		}
		source.Play();
		return source;
	}
	
	
	/// <summary>
	/// Needs the exact clip name, including its suffix. When nothing matches it returns an empty
	/// list, and the fade then does nothing.
	/// </summary>
	public static List<AudioSource> FindAudioSource (string aClipName) {
		List<AudioSource> nodes = new List<AudioSource>();
		AudioSource[] components = audio.GetComponents<AudioSource>();
		
		foreach (AudioSource a in components) {
			if (a.clip.name == aClipName) {
				nodes.Add(a);
			}
		}
		
		return nodes;
	}
	
	public static void FadeAudio(string aClipName) {
		// The default fade is Out over 0.5 s; Out ignores the 1.0 target.
		FadeAudio(FindAudioSource(aClipName), FadeTypes.Out, 0.5f, 1.0f);
	}
	
	public static void FadeAudio(string aClipName, FadeTypes aFadeType, float aDuration) {
		FadeAudio(FindAudioSource(aClipName), aFadeType, aDuration, 1.0f);
	}
	
	public static void FadeAudio(string aClipName, FadeTypes aFadeType, float aDuration, float aTargetVolume) {
		FadeAudio(FindAudioSource(aClipName), aFadeType, aDuration, aTargetVolume);
	}
	
	public static void FadeAudio(AudioSource anAudioSource) {
		List<AudioSource> sources = new List<AudioSource>();
		sources.Add(anAudioSource);
		FadeAudio(sources, FadeTypes.Out, 0.5f, 1.0f);
	}
	
	public static void FadeAudio(AudioSource anAudioSource, FadeTypes aFadeType, float aDuration) {
		List<AudioSource> sources = new List<AudioSource>();
		sources.Add(anAudioSource);
		FadeAudio(sources, aFadeType, aDuration, 1.0f);
	}
	
	public static void FadeAudio(AudioSource anAudioSource, FadeTypes aFadeType, float aDuration, float aTargetVolume) {
		List<AudioSource> sources = new List<AudioSource>();
		sources.Add(anAudioSource);
		FadeAudio(sources, aFadeType, aDuration, aTargetVolume);
	}
	
	/// <summary>
	/// Each source gets its own FadeAudio on the host object, so fading the same source twice
	/// creates two components that both set its volume.
	/// </summary>
	public static void FadeAudio(List<AudioSource> anAudioSourceList, FadeTypes aFadeType, float aDuration, float aTargetVolume) {
		if (debugNoAudio) return;
		
		foreach (AudioSource a in anAudioSourceList) {
			FadeAudio f = audio.AddComponent<FadeAudio>();
			f.Initialize(a, aFadeType, aDuration, aTargetVolume);
		}
	}

}
