/*
 * Runs the free-gift screen, where the player taps a spinning box open and a splash reveals a coin
 * reward. OnEnable resets it to the closed state. PrizeButton opens the box through PrizeBox, and
 * 0.8 seconds later SplashEffect calls RandPrize, which grants coins, advances a stored counter,
 * records the gift time and swaps the before and after buttons.
 */
using System;
using UnityEngine;

public class GiftPanel : MonoBehaviour
{
	
	public GameObject prizeLight;
	public GameObject prizeBoxAncthor;
	public GameObject effect;
	public PrizeBox prizeBox;
	public GameObject BtnPre;
	public GameObject BtnBehind;
	public GameObject giftContent;
	public UILabel giftLabel;
	public UILabel buttomTip;
	public TweenAlpha splash;
	private void Start ()
	{
		
	}
	

	public void Show ()
	{
		gameObject.SetActive (true);
	}
	
	public void Hide ()
	{
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Undoes everything RandPrize showed, so each opening starts closed.
	/// </summary>
	private void OnEnable ()
	{
		this.effect.SetActive(false);
		this.prizeBox.gameObject.SetActive (true);
		this.prizeLight.SetActive (true);
		this.prizeBoxAncthor.SetActive (true);
		this.giftContent.SetActive(false);
		this.splash.enabled = false;
		this.splash.gameObject.SetActive(false);
		this.BtnPre.SetActive(true);
		this.BtnBehind.SetActive(false);
		
		this.buttomTip.gameObject.SetActive(false);
	}




	
	
	private void OnDisable ()
	{
		if (prizeLight) {
			prizeLight.SetActive (false);
		}
		
		if (prizeBoxAncthor) {
			prizeBoxAncthor.SetActive (false);
		}
		if (this.effect) {
			this.effect.SetActive (false);
		}
	}
	
	private void Update ()
	{
		if (Input.GetMouseButtonDown (0) && !prizeBox.open) {
		}
	}
	
	private void SplashEffect ()
	{
		this.splash.gameObject.SetActive(true);
		this.splash.enabled = true;
		this.splash.Reset();
		this.RandPrize();
	}
	
	private void RandPrize ()
	{
		effect.SetActive (true);
		int rand = 30;
		int prizeTime = PlayerPrefs.GetInt ("PrizeStage", 0);
		// The first gift ever pays mGachaGold coins, enough for at least one prize draw; later
		// ones pay 20–44, since int Range excludes its maximum.
		if (prizeTime == 0) {
			rand = GameManager.mGachaGold;
		} else {
			rand = UnityEngine.Random.Range(20, 45);
		}
		prizeTime++;
		GameManager.Instance.UpdateCoin(rand);
		giftLabel.text = rand + "@";
		this.giftContent.SetActive(true);
		this.giftContent.GetComponent<TweenScale> ().Reset();
		this.giftContent.GetComponent<TweenScale> ().enabled = true;
		
		PlayerPrefs.SetInt ("PrizeStage", prizeTime);
		PlayerPrefs.Save ();
		// Records now as the last free-gift time.
		GameManager.Instance.SetLastFreeSpinDateAsNow ();
		
		this.buttomTip.gameObject.SetActive(true);
		SoundManager.Instance.PlaySoundByType (GameSoundType.UIOpenGift);
		this.BtnPre.SetActive(false);
		this.BtnBehind.SetActive(true);
	}
	
	private void PrizeButton() {
		// Ignored once open, so repeated taps do not schedule a second reward.
		if(!prizeBox.open) {
			prizeBox.OpenBox();
			// The delay lets the box tween play before the reward; Invoke runs on scaled time.
			Invoke("SplashEffect", 0.8f);
			
		}
	}
	
	/// <summary>
	/// Play and close both return to the end panel.
	/// </summary>
	private void PlayButton() {
		gameObject.SetActive(false);
		GameManager.Instance.endPanel.Show();
	}
	
	private void CloseButton() {
		gameObject.SetActive(false);	
		GameManager.Instance.endPanel.Show();
	}
	
}
