/*
 * Fades the attached AudioSource toward 0.45 volume after PlayMusic, or toward 0 after OffMusic,
 * which lowers the volume without stopping playback. Lerp by deltaTime each frame eases the volume
 * gradually.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	public static MusicManager mInstance;
	AudioSource audioSource;
	bool isPlay;
	// Use this for initialization
	void Start () {
		mInstance = this;
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = 0;
		isPlay = false;
	}
	
	public void PlayMusic()
	{
		isPlay = true;
		audioSource.Play ();

	}

	public void OffMusic()
	{
		isPlay = false;
	
	}
	// Update is called once per frame
	void Update () {
		if (isPlay) {
			audioSource.volume = Mathf.Lerp(audioSource.volume,0.45f,Time.deltaTime);
		}else{
			audioSource.volume = Mathf.Lerp(audioSource.volume,0,Time.deltaTime);
		}
	}
}
