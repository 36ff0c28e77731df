/*
 * Main menu that hides itself and shows the character, settings or recording panel through
 * GameManager's panel references.
 */
using UnityEngine;

public class MenuPanel : MonoBehaviour
{
	void Start ()
	{
	}
	public void Show ()
	{
		gameObject.SetActive (true);
	}
	public void Hide ()
	{
		// Hiding the menu also hides the new-game promo panel.
		GameManager.Instance.newGamePanel.gameObject.SetActive(false);
		gameObject.SetActive (false);
	}
	public void BtnCharacter ()
	{
		GameManager.Instance.menuPanel.Hide ();
		GameManager.Instance.characterPanel.Show ();
	}
	public void BtnSetting ()
	{
		GameManager.Instance.menuPanel.Hide ();
		GameManager.Instance.settingPanel.Show ();
	}
	public void BtnEveryPlay ()
	{
		GameManager.Instance.menuPanel.Hide ();
		GameManager.Instance.everyPlayPanel.Show ();
	}
}
