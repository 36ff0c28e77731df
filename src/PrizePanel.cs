/*
 * Runs a coin-paid prize draw: the prize button spends coins, opens the box and 0.8 seconds later
 * calls SplashEffect, which draws a random character, unlocks it and labels the result. OnEnable
 * and the retry button restore the closed-box layout and destroy any shown character. The spawned
 * character, drawn id and prize text persist for the play and share buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrizePanel : MonoBehaviour {

    public GameObject prizeLight;
    public GameObject prizeBoxAncthor;
    public GameObject effect;
    public PrizeBox prizeBox;

    public GameObject BtnPre;
    public GameObject BtnBehind;
    public UILabel buttomTip;

    // 额外奖励
    public List<Character> characters;

    public TweenAlpha splash;

    /// <summary>
    /// Character prefabs keyed by id, filled in Start; a duplicate id in characters makes Add
    /// throw.
    /// </summary>
    Dictionary<string, Character> characterPrefabs = new Dictionary<string, Character>();
    Character character;
    string prizeTxt = string.Empty;
    /// <summary>
    /// Ids eligible for a draw: every listed character except id "001".
    /// </summary>
    List<string> randSeeds;
    /// <summary>
    /// Set once a draw has happened; PlayButton uses it to choose between starting a game and
    /// opening the end panel.
    /// </summary>
    bool randCharacter = false;
    string randCharacterId;

    void Start()
    {
        characterPrefabs.Clear();

        randSeeds = new List<string>();

        foreach (Character it in characters)
        {
            characterPrefabs.Add(it.id, it);

            if (it.id != "001")
            {
                randSeeds.Add(it.id);
            }
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        effect.SetActive(false);

        prizeBox.gameObject.SetActive(true);
        prizeLight.SetActive(true);
        prizeBoxAncthor.SetActive(true);

        splash.enabled = false;
        splash.gameObject.SetActive(false);

        BtnPre.SetActive(true);
        BtnBehind.SetActive(false);

        buttomTip.gameObject.SetActive(false);

        if (character != null)
        {
            Destroy(character.gameObject);
        }
    }

    void OnDisable()
    {
        if (prizeLight)
        {
            prizeLight.SetActive(false);
        }

        if (prizeBoxAncthor)
        {
            prizeBoxAncthor.SetActive(false);
        }

        if (effect)
        {
            effect.SetActive(false);
        }

        if (character != null)
        {
            Destroy(character.gameObject);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!prizeBox.open)
            {
            }
        }
    }

    void SplashEffect()
    {
        splash.gameObject.SetActive(true);
        splash.enabled = true;
        splash.Reset();
        RandPrize();
    }

    void RandPrize()
    {
        effect.SetActive(true);

        // character
        if (character != null)
        {
            Destroy(character.gameObject);
        }

        // Random.Range with ints excludes the upper bound, so with three seeds it picks index 0, 1
        // or 2; randSeeds must not be empty.
        randCharacterId = randSeeds[Random.Range(0, randSeeds.Count)];

        character = Instantiate(characterPrefabs[randCharacterId]);
        character.transform.parent = prizeBoxAncthor.transform;
        character.transform.localPosition = new Vector3(0f, -0.1f, 0f);

        character.SpeedUp();

        // Checked before the unlock below, so the label reads "Oh!" for a repeat and "new!" for a
        // first draw.
        if (GameManager.Instance.IsUnLockById(randCharacterId))
        {
            prizeTxt = "Oh! " + characterPrefabs[randCharacterId].name;
        }
        else
        {
            prizeTxt = "new! " + characterPrefabs[randCharacterId].name;
        }

        GameManager.Instance.UnLockCharacterById(randCharacterId);

        character.isLock = false;
        character.UpdateCharacter();
        randCharacter = true;

        buttomTip.gameObject.SetActive(true);
        buttomTip.text = prizeTxt;
        SoundManager.Instance.PlaySoundByType(GameSoundType.UIGachaResult);

        BtnPre.SetActive(false);
        BtnBehind.SetActive(true);
    }

    void PrizeButton()
    {
        // 金币不足
        if (GameManager.Coin < GameManager.mGachaGold)
        {
            return;
        }

        // The open check stops a second tap from charging again while the box is already open.
        if (!prizeBox.open)
        {
            prizeBox.OpenBox();
            // SplashEffect, and so the draw, runs 0.8 seconds later, while the coins are taken at
            // once.
            Invoke("SplashEffect", 0.8f);
            GameManager.Instance.UpdateCoin(-GameManager.mGachaGold);
        }
    }

    void PrizeAgainButton()
    {
        // 金币不足
        if (GameManager.Coin < GameManager.mGachaGold)
        {
            SoundManager.Instance.PlaySoundByType(GameSoundType.UIButtonWrong);
            return;
        }


        effect.SetActive(false);

        prizeBox.gameObject.SetActive(true);
        prizeLight.SetActive(true);
        prizeBoxAncthor.SetActive(true);

        splash.enabled = false;
        splash.gameObject.SetActive(false);

        BtnPre.SetActive(true);
        BtnBehind.SetActive(false);

        buttomTip.gameObject.SetActive(false);

        if (character != null)
        {
            Destroy(character.gameObject);
        }


        // If the box is still reported open after the reset, no draw starts and no coins are
        // spent.
        if (!prizeBox.open)
        {
            prizeBox.OpenBox();
            Invoke("SplashEffect", 0.8f);
            GameManager.Instance.UpdateCoin(-GameManager.mGachaGold);
        }
    }

    void PlayButton()
    {
        if (randCharacter)
        {
            // After a draw, the drawn character becomes current, is saved and the game restarts;
            // otherwise the end panel opens.
            Hide();
            GameManager.mCurrentCharId = randCharacterId;
            GameManager.Instance.SaveData();
            GameManager.Instance.GameReset();
        }
        else
        {
            Hide();
            GameManager.Instance.endPanel.Show();
        }
    }

    void ShareButton()
    {
        string appID = "https://play.google.com/store/apps/details?id=com.meltavik.smashytown";
        SDKManager.Instance.DF_ShareWithPic("Smashy Town! " + prizeTxt, appID, string.Empty);
    }

    void CloseButton()
    {
        gameObject.SetActive(false);

        GameManager.Instance.endPanel.Show();
    }
}
