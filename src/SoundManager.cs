using UnityEngine;

/// <summary>
/// Plays the game's sounds through the Audio hub, which it starts.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;

	void Awake () {
		Instance = this;
		Audio.Initialize();
	}

	/// <summary>
	/// Applies the saved sound choice at launch, as SettingPanel.ButtonSound does when it changes.
	/// </summary>
	void Start () {
		Camera.main.GetComponent<AudioListener>().enabled = !GameManager.SoundOff;
		AudioListener.volume = GameManager.SoundOff ? 0.0f : 1.0f;
	}

	public void PlaySoundByType (GameSoundType type) {
		Audio.PlaySFX(type.ToString());
	}
}
