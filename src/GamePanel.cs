/*
 * In-game HUD with health and power sliders, score text and badges earned at fixed score
 * thresholds. Other code pushes values in through the Update* methods, and the health update also
 * switches the low-health alert sound object on GameManager.
 */
using UnityEngine;

public class GamePanel : MonoBehaviour
{
	public UISlider mBloodBar;
	public UISlider mPowerBar;
	public UILabel mScoreLabel;
	
	public GameObject mBloodBarIcon;
	public GameObject mPowerBarIcon;
	
	public GameObject[] mBadges;
	
	/// <summary>
	/// Ascending thresholds; reaching threshold x lights mBadges[x].
	/// </summary>
	private int[] badgeNum = new int[] {15, 45, 100, 160, 260, 400, 680};
	
	private void Start ()
	{
		this.init ();
	}
	
	private void init ()
	{
		
		// The bars start full only when a player exists at Start.
		if (GameManager.Instance.mPlayer != null) {
			mBloodBar.sliderValue = 1.0f;
			mPowerBar.sliderValue = 1.0f;
		}
		
	}
	
	void UpdateBadges(int score){
		
		// Hides every badge, then lights them in order and stops at the first unmet threshold:
		// score 100 lights three (15, 45, 100), and 99 lights two.
		for(int i=0; i<mBadges.Length;i++){
			mBadges[i].SetActive(false);
		}
		
		for(int x=0; x<badgeNum.Length; x++){
			if(score >= badgeNum[x]){
				mBadges[x].SetActive(true);
			} else {
				break;
			}
		}
	}
	
	public void UpdateScoreLable (int score)
	{
		mScoreLabel.text = string.Empty + score;
		UpdateBadges(score);
	}
	
	public void UpdateBloodBar (float value, bool anim = false)
	{
		mBloodBar.sliderValue = value;
		// The alert plays only while health is above 0 and below 0.1 during a run; at zero or in
		// other states it is switched off.
		if(value < 0.1f && value > 0 & GameManager.Instance.mGameState == GameState.GameRun) {
			GameManager.Instance.alertSound.SetActive(true);
		} else {
			GameManager.Instance.alertSound.SetActive(false);
		}
		
		// Passing anim true replays the icon pulse from its start.
		if(anim) {
			mBloodBarIcon.GetComponent<TweenScale> ().Reset ();
			mBloodBarIcon.GetComponent<TweenScale> ().enabled = true;
		}
		
	}
	
	public void UpdatePowerBar (float value, bool anim = false)
	{
		mPowerBar.sliderValue = value;
		
		if(anim) {
			mPowerBarIcon.GetComponent<TweenScale> ().Reset ();
			mPowerBarIcon.GetComponent<TweenScale> ().enabled = true;
		}
	}
	
	public void Show ()
	{
		gameObject.SetActive (true);
		
	}
	
	public void Hide ()
	{
		gameObject.SetActive (false);
	}
	
	//Pause button
	public void BtnGamePause ()
	{
		GameManager.Instance.pausePanel.Show ();
	}
}
