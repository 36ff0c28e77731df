/*
 * Builds the game-over screen: records the score and high score, decides which of four sliding
 * banners (rate, coin video, free gift, prize draw) appear, and routes its buttons to other panels
 * and the SDK. Show hides every banner and parks it off screen at x -1500 before each
 * Update*Banner method restarts the tween of the banners it picks. The call order matters, because
 * the ad banner is suppressed whenever the rate banner shows, and the delayed share prompt is
 * skipped when the prize banner shows.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;

public class EndPanel : MonoBehaviour
{
	public GameObject bannerAds;
	public GameObject bannerGift;
	public GameObject bannerPrize;
	public GameObject bannerRate;
	
	public UILabel scoreLabel;
	public UILabel highscoreLabel;
	public GameObject giftButton;
	public GameObject adsButton;
	public GameObject rateButton;
	public UILabel giftLable;
	public UILabel prizeLable;
	public UILabel adsLabel;
	public UILabel rateLabel;
	public UITexture sharePhoto;
	public GameObject shareUI;
	
	private bool showAds;
	private bool showPrize;
	private bool showGift;
	private bool showRate;
	
	private void Start ()
	{
	}
	public void Show ()
	{	
		this.shareUI.SetActive(false);
		// Called before the panel and banners are turned on.
		GameManager.Instance.CaptureScreen (this.sharePhoto);
		this.bannerAds.SetActive(false);
		this.bannerGift.SetActive(false);
		this.bannerPrize.SetActive(false);
		this.bannerRate.SetActive(false);
		this.bannerAds.transform.position = new Vector3(-1500,bannerAds.transform.position.y);
		this.bannerGift.transform.position = new Vector3(-1500, bannerGift.transform.position.y);
		this.bannerPrize.transform.position = new Vector3(-1500, bannerPrize.transform.position.y);
		this.bannerRate.transform.position = new Vector3(-1500, bannerRate.transform.position.y);
		
		gameObject.SetActive (true);
		this.scoreLabel.text = GameManager.Score + string.Empty;
		// The high score is stored only when beaten, but the leaderboard receives it on every
		// Show.
		if (GameManager.Score > GameManager.HighScore) {
			GameManager.HighScore = GameManager.Score;
			PlayerPrefs.SetInt ("HighScore", GameManager.HighScore);
		}
		SDKManager.Instance.SendLeaderboard("YOUR_LEADERBOARD_ID",GameManager.HighScore);
		this.highscoreLabel.text = "TOP " + GameManager.HighScore;
		UpdateRateBanner();
		UpdateAdsBanner();
		UpdateGiftBanner();
		UpdatePrizeBanner();
		GameManager.Instance.SaveData ();
		// Random.Range(0, 2) returns 0 or 1, so the share prompt comes half the time.
		if(showPrize == false && UnityEngine.Random.Range(0, 2) < 1){
			StartCoroutine(ShowShareUI());
		}
	}

	private void UpdateRateBanner(){
		
		// The rate banner needs no earlier rating, a roll of 0–2 out of 0–9 (30%) and fewer than
		// three unlocked characters.
		if (PlayerPrefs.GetInt("appraise") == 0 && UnityEngine.Random.Range(0, 10) < 3 && GameManager.Instance.GetUnlockCharacterNum() < 3)
		{
			this.showRate = true;
		}
		else
		{
			this.showRate = false;
		}
		
		this.rateLabel.text = "Rate Us";
		if (this.showRate)
		{
			// Reset rewinds the tween so the banner slides in from its start.
			this.bannerRate.GetComponent<TweenPosition>().Reset();
			this.bannerRate.GetComponent<TweenPosition>().enabled = true;
			this.bannerRate.SetActive(true);
		}
	}

	
	private void UpdateAdsBanner ()
	{
		
		// The ad banner needs a ready video and an unchosen rate banner, so the two never show
		// together.
		if (this.CanPlayAds() && showRate == false) {
			showAds = true;
			this.adsButton.SetActive (true);
		} else {
			showAds = false;
		}
		
		this.adsLabel.text = "Earn Coin";
		if (showAds) {
			this.bannerAds.GetComponent<TweenPosition> ().Reset ();
			this.bannerAds.GetComponent<TweenPosition> ().enabled = true;
			this.bannerAds.SetActive (true);
		}
	}
	
	private void UpdateGiftBanner ()
	{
		TimeSpan ts = GameManager.Instance.GetTimeToNextSpin ();
		bool isShowButton = true;
		string label = string.Empty;
		if (ts.TotalSeconds > 0) {
			isShowButton = false;
			// Adding a minute rounds the shown minutes up: 4 m 20 s left shows "5 M", and 30 s
			// shows "1 M" rather than 0.
			ts += TimeSpan.FromMinutes(1);
			if (ts.Hours > 0) {
				label = string.Format ("FREE GIFT IN TIME {0} H {1} M", ts.Hours, ts.Minutes);
			} else {
				label = string.Format ("FREE GIFT IN TIME {0} M", ts.Minutes);
			}
			// While waiting, the banner shows 3 times out of 5 with its button hidden; once the
			// gift is ready it always shows, with the button.
			showGift =  UnityEngine.Random.Range (0, 5) < 3 ? true : false;
		} else {
			isShowButton = true;
			label = "Free Gift";
			showGift = true;
		}
		giftButton.SetActive (isShowButton);
		giftLable.text = label;
		if (showGift) {
			this.bannerGift.GetComponent<TweenPosition> ().Reset ();
			this.bannerGift.GetComponent<TweenPosition> ().enabled = true;
			this.bannerGift.SetActive (true);
		}
	}
	
	private void UpdatePrizeBanner ()
	{
		// The prize banner appears whenever coins reach the draw cost mGachaGold.
		if (GameManager.Coin >= GameManager.mGachaGold) {
			showPrize = true;
		} else {
			showPrize = false;
		}
		
		prizeLable.text = "Win A Car";
		if (showPrize) {
			this.bannerPrize.GetComponent<TweenPosition> ().Reset ();
			this.bannerPrize.GetComponent<TweenPosition> ().enabled = true;
			this.bannerPrize.SetActive (true);
		}
	}
	
	private void BannerAnimFinish ()
	{
		SoundManager.Instance.PlaySoundByType (GameSoundType.UIBanner);
	}
	
	private bool CanPlayAds ()
	{
		return SDKManager.Instance.CanPlayVideoAd ();
	}

	public void PlayAdsSuccess ()
	{
		// Grants 20 coins and hides the button until the next Show turns it back on.
		GameManager.Instance.UpdateCoin (20);
		
		adsLabel.text = "Earn " + 20;
		
		adsButton.SetActive (false);
		GameManager.Instance.SaveData ();
		
	}
	
	public void ButtonGacha ()
	{
		this.Hide();
		GameManager.Instance.prizePanel.Show ();
	}
	
	public void ButtonGift ()
	{
		this.Hide();
		GameManager.Instance.giftPanel.Show ();
	}
	
	public void ButtonAds ()
	{
		SDKManager.Instance.UmengGameEvent("BtnAds");
		SDKManager.Instance.PlayVideoAd ();
	}
	
	public void BtnRate ()
	{
		SDKManager.Instance.UmengGameEvent("BtnRate");
		SDKManager.Instance.RateGame ();
		rateButton.SetActive(false);
		// Once stored, this flag keeps UpdateRateBanner from choosing the rate banner again.
		PlayerPrefs.SetInt ("appraise", 1);
    	PlayerPrefs.Save ();
	}
	public void Hide ()
	{
		gameObject.SetActive (false);
	}
	
	public void BtnGameReplay ()
	{
		this.Hide ();
		GameManager.Instance.GameReset();
	}
	
	public void BtnGameRank ()
	{
		SDKManager.Instance.ShowLeaderboards();
	} 
	
	public void BtnGameShare ()
	{
		string gameUrl = "https://play.google.com/store/apps/details?id=com.meltavik.smashytown";
		string sharePath = Path.Combine(Application.persistentDataPath, "Share.png");
		// Shares the high score text and store link with the path of Share.png under persistent
		// data.
		SDKManager.Instance.DF_ShareWithPic("Smashy Town! Top is " + GameManager.HighScore, gameUrl, sharePath);
		
	}
	
	public IEnumerator ShowShareUI(){
		// Waits 1.2 seconds of scaled time before the share UI appears.
		yield return new WaitForSeconds(1.2f);
		this.shareUI.SetActive(true);
	}
	
}
