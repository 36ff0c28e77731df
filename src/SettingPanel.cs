/*
 * Settings screen that toggles sound and battery saving, storing each flag in GameManager and
 * persisting it to PlayerPrefs as 1 or 0, then refreshing the matching button sprite. Show must
 * run to sync the sprites with the stored flags, and closing returns to the menu panel. Restore
 * and mail buttons pass straight to the SDK manager.
 */
using UnityEngine;

public class SettingPanel: MonoBehaviour {

    public UISprite SoundIcon;
    public UISprite Batterybg;

    // Use this for initialization
    void Start () {
    }

    public void Show()
    {
        gameObject.SetActive(true);
        SoundIcon.spriteName = GameManager.SoundOff ? "ButtonIcons_05" : "ButtonIcons_04";
        Batterybg.spriteName = GameManager.BatterySave ? "ButtonBlink" : "ButtonBackgrounds_01";
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        GameManager.Instance.menuPanel.Show();
    }

    void ButtonLanguage()
    {
    }

    void ButtonSound()
    {
        GameManager.SoundOff = !GameManager.SoundOff;
        PlayerPrefs.SetInt("SoundOff", GameManager.SoundOff ? 1 : 0);
        PlayerPrefs.Save();
        // Sound on enables the main camera's listener and sets full volume; off does the reverse,
        // and Camera.main must exist or this throws.
        if (!GameManager.SoundOff)
        {
            Camera.main.GetComponent<AudioListener>().enabled = true;
            AudioListener.volume = 1.0f;
        }
        else
        {
            Camera.main.GetComponent<AudioListener>().enabled = false;
            AudioListener.volume = 0.0f;
        }

        SoundIcon.spriteName = GameManager.SoundOff ? "ButtonIcons_05" : "ButtonIcons_04";
    }

    void ButtonBattery()
    {
        GameManager.BatterySave = !GameManager.BatterySave;
        PlayerPrefs.SetInt("BatterySave", GameManager.BatterySave ? 1 : 0);
        PlayerPrefs.Save();
        Batterybg.spriteName = GameManager.BatterySave ? "ButtonBlink" : "ButtonBackgrounds_01";
    }

    void ButtonRestore()
    {
        SDKManager.Instance.ResortProduct();
    }

    void ButtonMail()
    {
        SDKManager.Instance.sendHelpToEmail();
    }

    void ButtonClose()
    {
        Hide();
    }
}
