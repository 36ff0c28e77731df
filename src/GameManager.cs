/*
 * Acts as the scene's singleton controller. Awake sets Instance, the frame rate and the SDK,
 * creates the fade object if none exists, then loads saved data from PlayerPrefs, spawns the
 * chosen character and shows the menu. Update starts a run on the first key press while in
 * GameReady, and GameOver moves to GameFail and swaps the panels, camera zoom and music. Coins,
 * the high score, the current character and the unlock table are persisted through PlayerPrefs.
 * The free-spin wait is also kept there, as a file-time timestamp plus a spin counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
public class GameManager : MonoBehaviour
{
	[System.Serializable]
	public class PlayerData
	{
		public string id = "001";
		public bool unlocked;
		public PlayerCtrl prefab;
		public string price = string.Empty;
	}

	public static GameManager Instance;
	public GameState mGameState ;
	public GameStyle mGameStyle;
	/// <summary>
	/// Static, so it survives the scene reload done by GameReset. LoadData overwrites it from
	/// PlayerPrefs, and InitPlayer uses it as a key into characterPrefabs.
	/// </summary>
	public static string mCurrentCharId = "001";
	public static int mGachaGold = 100;
	public static bool SoundOff;
	public static bool BatterySave;
	/// <summary>
	/// Not saved to PlayerPrefs, so it counts finished games since launch and keeps its value
	/// across scene reloads.
	/// </summary>
	public static int GameTimes;

	public PlayerCtrl mPlayer;
	public GameObject mBlackFade;
	public MenuPanel menuPanel;
	public GamePanel gamePanel;
	public EndPanel endPanel;
	public PausePanel pausePanel;
	public CharacterPanel characterPanel;
	public PrizePanel prizePanel;
	public GiftPanel giftPanel;
	public SettingPanel settingPanel;
	public EveryPlayPanel everyPlayPanel;
	public NewGamePanel newGamePanel;

	public GameObject menuMusic;
	public GameObject alertSound;

	[HideInInspector]
	public bool debug = false;

	private int highScore;
	private int score;

	private int coin;

	public UILabel coinLabel;
	public List<PlayerData> mPlayerPrefabs;
	public static int HighScore
	{
		get{ return Instance.highScore;}
		set
		{
			Instance.highScore = value;
		}
	}

	public static int Score{
		get{ 
			return Instance.score;
		}
		set{
			Instance.score = value;
			Instance.gamePanel.UpdateScoreLable (value);
		}
	}

	public static int Coin{
		get{return Instance.coin;}
		set{
			// The scale tween on the label's parent is restarted only when the amount really
			// changes, so setting the same value again does not pulse the label.
			if (Instance.coin != value) {
				Instance.coinLabel.gameObject.transform.parent.GetComponent<TweenScale> ().Reset ();
				Instance.coinLabel.gameObject.transform.parent.GetComponent<TweenScale> ().enabled = true;

			}


			Instance.coin = value;
			Instance.coinLabel.text = Coin.ToString()+"@";
		}
	}
	/// <summary>
	/// Spawn distance used by SetMonster; monsters appear exactly this far from the player on the
	/// XZ plane.
	/// </summary>
	private float rote = 10f;

	Dictionary<string,PlayerCtrl> characterPrefabs = new Dictionary<string, PlayerCtrl>();
	/// <summary>
	/// Maps character id to "True" or "False" as strings, the form bool.ToString gives and the one
	/// IsUnLockById and GetUnlockCharacterNum compare against.
	/// </summary>
	[HideInInspector]	
	public Hashtable characterData = new Hashtable();
	/// <summary>
	/// Sentinel meaning "not yet read from PlayerPrefs"; GetTimeToNextSpin replaces it on first use
	/// and keeps the cached string afterwards.
	/// </summary>
	string lastFreeSpinDate = "NULLDATE";
	void Awake()
	{
		
		Instance = this;
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 0;
		SDKManager.Instance.InitSDK ();

		if (GameObject.Find ("BlackFade") == null) {
			GameObject fade=GameObject.Instantiate(mBlackFade) as GameObject;
			fade.name = "BlackFade";
		}
		Initialize ();
	}

	void Initialize()
	{
		Projectiles.Initialize();
		Effects.Initialize();
		Civilians.Initialize();
		// Range(0,2) returns 0 or 1, so half the time a random style 0 to 4 replaces the inspector
		// value.
		if (UnityEngine.Random.Range (0, 2) < 1) {
			mGameStyle = (GameStyle)(UnityEngine.Random.Range(0,5));
		}
		LoadData ();
		InitGame ();
		menuMusic.SetActive (true);
	}

	void InitGame()
	{
		mGameState = GameState.GameReady;
		InitPlayer ();
		menuPanel.Show ();

		if (GameObject.Find ("BlackFade") != null) {
			GameObject.Find ("BlackFade").GetComponent<BlackFade>().Fade();
		}
		// After the first game over, the scene reload reaches here with GameTimes equal to 1, so
		// the remote-config "new game" panel is offered only once per launch.
		if (GameTimes == 1) {
			
			Invoke ("ShowNewGame",0.1f);
		}
	}

	public void ShowNewGame()
	{
		string isOpen = SDKCombo.Instance.UM_GetConfigParamForKey ("NewGame_Show");

		if (isOpen != string.Empty) {
			
			if (isOpen.Equals ("on")) {
				newGamePanel.gameObject.SetActive (true);
			}
		}
	}
	public void InitPlayer(){
		if (mPlayer != null) {
			mPlayer.ClearChainBall();
			Destroy (mPlayer.gameObject);
		}
		// LoadData must have filled characterPrefabs first, and the saved CurrentCharId must be
		// one of the mPlayerPrefabs ids, or the lookup throws.
		mPlayer = Instantiate(characterPrefabs[mCurrentCharId]);
		mPlayer.transform.parent = this.transform;
		mPlayer.transform.position = Vector3.zero;
	}

	void Update()
	{
		// Presses over a UI widget or while the character panel is open must not start a run.
		if( UICamera.hoveredObject != null || Instance.characterPanel.gameObject.activeSelf)
			return ;
		if( Input.anyKeyDown && mGameState == GameState.GameReady)	{
			StartGame ();
		}
	}

	public PlayerCtrl GetPlayerCtrl()
	{
		return mPlayer;
	}

	public void SetMonster(GameObject mon)
	{
		
		// The random point is normalized to length 1 and scaled by rote. For example, direction
		// (0.6, 0.8) becomes (6, 8), giving a spawn at player + (6, 0, 8) that faces the player.
		Vector2 dir = (UnityEngine.Random.insideUnitCircle).normalized;
		dir *= rote;
		Vector3 posi = mPlayer.transform.position + new Vector3 (dir.x, 0, dir.y);
		GameObject monster = Instantiate (mon, posi, Quaternion.identity) as GameObject;
		monster.transform.LookAt (mPlayer.transform);
	}

	public void AddScore(int v)
	{
		Score += v;
	}
	public void UpdateCoin(int v)
	{
		Coin += v;
		// Coins are saved on every pickup, not only through SaveData.
		PlayerPrefs.SetInt ("Coin", Coin);
		PlayerPrefs.Save ();
	}

	public void StartGame()
	{
		mGameState = GameState.GameRun;
		menuPanel.Hide ();
		gamePanel.Show ();
		Score = 0;
		CamRoot.Instance.ZoomOut ();
		menuMusic.SetActive (false);
		MusicManager.mInstance.PlayMusic ();
	}

	public void GameReset()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene ("game");
	}

	public void GameOver()
	{
		CamShake.cs.Shake (0.8f);
		mGameState = GameState.GameFail;
		gamePanel.Hide ();
		endPanel.Show ();
		CamRoot.Instance.ZoomIn ();
		MusicManager.mInstance.OffMusic ();
		alertSound.SetActive (false);
		GameTimes++;
		// GameTimes is incremented first, so the interstitial appears on the 3rd, 6th, 9th… game
		// over.
		if (GameTimes % 3 == 0) {
			SDKManager.Instance.ShowInterstitial ();
		}
	}

	public void LoadData()
	{
		characterData.Clear ();
		characterPrefabs.Clear ();
		// Inspector defaults are loaded first; the saved string below then overrides them per id,
		// and any saved id not in the list is added by the Hashtable indexer.
		foreach (PlayerData data in mPlayerPrefabs) {
			
			characterPrefabs.Add (data.id, data.prefab);
			characterData.Add (data.id, data.unlocked.ToString ());
		}
		string CharactersInfo = PlayerPrefs.GetString ("Characters");

		if (!CharactersInfo.Equals (string.Empty)) {
			// Saved format is "id,value;id,value", e.g. "001,True;002,False", as written by
			// SaveData.
			string[] data = CharactersInfo.Split (';');
			string[] dataItem;
			foreach (string item in data) {
				dataItem = item.Split (',');
				characterData [dataItem [0]] = dataItem [1];
			}
		}


		mCurrentCharId = PlayerPrefs.GetString("CurrentCharId","001");
		Coin = PlayerPrefs.GetInt("Coin",0);
		HighScore = PlayerPrefs.GetInt("HighScore",0);
		SoundOff = PlayerPrefs.GetInt ("SoundOff") > 0 ? true : false;
		BatterySave = PlayerPrefs.GetInt ("BatterySave") > 0 ? true : false;
		// Saving right away writes the merged unlock table and the defaults back to PlayerPrefs.
		SaveData ();
	}

	public void SaveData()
	{
		PlayerPrefs.SetString ("CurrentCharId", mCurrentCharId);
		PlayerPrefs.SetInt ("Coin", Coin);

		string CharactersInfo = string.Empty;

		foreach (DictionaryEntry item  in characterData) {
			CharactersInfo += item.Key.ToString () + "," + item.Value.ToString () + ";";
		}
		// Removes the trailing separator, turning "001,True;002,False;" into "001,True;002,False".
		CharactersInfo = CharactersInfo.Substring (0, CharactersInfo.Length - 1);
		PlayerPrefs.SetString ("Characters", CharactersInfo);

		PlayerPrefs.Save();
	}

	public void UnLockCharacterById(string id)
	{
		if (characterData != null) {
			// A new id gets added here as well, not only an existing one overwritten; the change
			// is persisted at once.
			characterData [id] = "True";
		}
		SaveData ();
	}
	public bool IsUnLockById(string id)
	{
		
		if(characterData!=null && characterData[id].Equals("True"))
			return true;

		return false;
	}
	public int GetUnlockCharacterNum()
	{
		int count = 0;
		foreach (DictionaryEntry item  in characterData) {
			if(item.Value.ToString().Equals("True"))
				count++;
		}
		return count;
	}
	/// <summary>
	/// Returns the time left before a free spin; the result goes below zero once the wait has
	/// passed. The wait depends on TotalSpinsCount: 3, 6, 30, 60 and 180 minutes for counts up to
	/// 5, then 360.
	/// </summary>
	public TimeSpan GetTimeToNextSpin ()
	{
		string totalSpinsCountData = PlayerPrefs.GetString("TotalSpinsCount", "0");

		if (lastFreeSpinDate == "NULLDATE") {
			lastFreeSpinDate = PlayerPrefs.GetString ("LastFreeSpinDate", string.Empty);
		}

		// No timestamp saved yet. With at most one spin counted, the spin is free now; otherwise
		// the clock starts from now and 359 minutes are returned.
		if (lastFreeSpinDate == string.Empty) {

			int count = int.Parse (totalSpinsCountData);

			if (count <= 1) {
				return TimeSpan.FromMinutes (0);
			} else {
				SetLastFreeSpinDateAsNow ();
				return TimeSpan.FromMinutes (359);
			}
		}
		DateTime lastFreeSpinDateTime;
		try {
			 // The timestamp is stored as a DateTime file time in UTC; an unparsable string
			 // restarts the clock as if a spin had just been taken.
			 lastFreeSpinDateTime = DateTime.FromFileTimeUtc (Convert.ToInt64 (lastFreeSpinDate));
		} catch (FormatException) {

			SetLastFreeSpinDateAsNow();
			return TimeSpan.FromMinutes(359);
		}
        
		DateTime now = getNowTime ();
		TimeSpan t = now.Subtract (lastFreeSpinDateTime);
		t = ClampTimeSpan (t);
		int count2 = int.Parse (totalSpinsCountData);
		// Example: count 3 with 10 minutes elapsed gives 30 − 10 = 20 minutes left.
		if (count2 <= 1) {
			return TimeSpan.FromMinutes (3) - t;
		} else if (count2 == 2) {
			return TimeSpan.FromMinutes (6) - t;
		} else if (count2 == 3) {
			return TimeSpan.FromMinutes (30) - t;
		} else if (count2 == 4) {
			return TimeSpan.FromMinutes (60) - t;
		} else if (count2 == 5) {
			return TimeSpan.FromMinutes (180) - t;
		} else {
			return TimeSpan.FromMinutes (360) - t;
		}
	}

	private TimeSpan ClampTimeSpan(TimeSpan t)
	{
		// Elapsed time more than one second negative means the clock went backwards. The timestamp
		// is then reset to now and zero elapsed is returned, so the full wait starts over.
		if (t.TotalSeconds >= -1) {
			return t;
		}
		
		DateTime dt = getNowTime ();
		string lastFreeSpinDate2 = dt.ToFileTimeUtc().ToString();
		
		
		PlayerPrefs.SetString("LastFreeSpinDate", lastFreeSpinDate2);
		
		PlayerPrefs.Save();
		
		
		lastFreeSpinDate = lastFreeSpinDate2;

		return TimeSpan.FromMinutes (0);
	}

	public void SetLastFreeSpinDateAsNow()
	{
		// Each call counts one more spin, which moves the next wait up the ladder in
		// GetTimeToNextSpin; the counter is stored as a string.
		int count = int.Parse (PlayerPrefs.GetString ("TotalSpinsCount", "0"));
		count++;

		PlayerPrefs.SetString ("TotalSpinsCount", count.ToString (string.Empty));

		DateTime dt = getNowTime ();
		string lastFreeSpinDate2 = dt.ToFileTimeUtc().ToString();
		
		
		PlayerPrefs.SetString("LastFreeSpinDate", lastFreeSpinDate2);
		
		PlayerPrefs.Save();
		
		
		lastFreeSpinDate = lastFreeSpinDate2;


	}

	public DateTime getNowTime()
	{


		// Any exception from UnbiasedTime falls back to the device's UTC clock, so callers always
		// get a UTC time.
		try {

			DateTime addResult = UnbiasedTime.Instance.Now();
			
			return addResult.ToUniversalTime();

		}catch{}

		return 	DateTime.UtcNow;
	}

	public void CaptureScreen(UITexture photo)
	{
		CaptureCam.Instance.Capture ();
		CaptureCam.Instance.WriteCapture("Share.png",photo);
	}
	public void SharePhoto()
	{
		string IosFile = string.Empty;
        
		string path = Path.Combine(Application.persistentDataPath,"Share.png");
	}
}
