using UnityEngine;

/// <summary>
/// The full-screen black that fades out as a scene starts; made once and kept across reloads.
/// </summary>
public class BlackFade : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad(gameObject);
	}

	public void Fade () {
		TweenAlpha tween = GetComponent<TweenAlpha>();
		tween.from = 1.0f;
		tween.to = 0.0f;
		tween.Reset();
		tween.enabled = true;
	}
}
