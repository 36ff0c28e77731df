/*
 * Pause overlay. Show freezes the game by setting timeScale to 0 and requests an interstitial ad;
 * the resume button runs a 3-2-1 countdown coroutine before restoring normal time and closing.
 */
using UnityEngine;
using System.Collections;

public class PausePanel : MonoBehaviour
{

	public UIButton unPauseButton;
	public UILabel unPauseLable;
	private void Start ()
	{
	}

	public void Show ()
	{
		Time.timeScale = 0.0f;
		this.unPauseButton.gameObject.SetActive (true);
		this.unPauseLable.gameObject.SetActive (false);
		gameObject.SetActive (true);
		SDKManager.Instance.ShowInterstitial ();
	}
	

	
	private void BtnUnPause() {
		Debug.Log("unPause");
		// Started by name, which must match the unPause coroutine.
		StartCoroutine("unPause");
	}
	
	private IEnumerator unPause()
	{
		this.unPauseButton.gameObject.SetActive (false);
		this.unPauseLable.gameObject.SetActive (true);
		unPauseLable.text = "3";

		// With timeScale at 0, scaled waits would not elapse, so each step waits one real second
		// on realtimeSinceStartup.
		float pauseEndTime = Time.realtimeSinceStartup + 1.0f;
		while( Time.realtimeSinceStartup < pauseEndTime ){
            yield return null;
        }
		
		unPauseLable.text = "2";
		pauseEndTime = Time.realtimeSinceStartup + 1.0f;
		while( Time.realtimeSinceStartup < pauseEndTime ){
            yield return null;
        }
		
		unPauseLable.text = "1";
		pauseEndTime = Time.realtimeSinceStartup + 1.0f;
		while( Time.realtimeSinceStartup < pauseEndTime ){
            yield return null;
        }
		
		// Time resumes only after the full three seconds.
		Time.timeScale = 1f;
		gameObject.SetActive (false);
		
	}
	
}
