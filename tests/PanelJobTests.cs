// Jobs 14 to 25 of ../shared/PLAN.md: the menu's panels, sound, effects, small behaviours, Arabic text, cloud data, SetMonster.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class PanelJobTests : GameTest
{
	/// <summary>
	/// Prefab at index i of the Ground tile's mMineItem list; index 0 supplies both the enemy whose
	/// blood burst is spawned and the prefab that SetMonster clones.
	/// </summary>
	static GameObject Mine(int i) { return Get<PlaneCtrl>("Ground").mMineItem[i]; }
	static string Sprite(string name) { return Get<UISprite>(name).spriteName; }

	[Fact]
	public void CarSelectSwipesToALockedCarBuysItAndPlaysIt()
	{
		Run("click MenuPanel BtnCharacter");
		Assert.Equal("1/3", Label("CountLabel"));
		// The mouse goes down at x 300 and up at x 200, a 100-pixel drag to the left spread over
		// some 40 frames; after it the car on show must be priced $0.99.
		Run("mouse down 300 100", "frames 2", "mouse move 200 100", "frames 40", "mouse up 200 100", "frames 2");
		Assert.Equal("$0.99", Label("PriceLabel"));
		// With PurchaseSucceeds at its launch value the purchase is refused and the count stays
		// 1/3; once it is set to true, the same click buys the car and the count becomes 2/3.
		Run("click CharacterPanel CharacterSel");
		Assert.Contains("car002 refused", Output.ToString());
		Assert.Equal("1/3", Label("CountLabel"));
		SDKManager.PurchaseSucceeds = true;
		Run("click CharacterPanel CharacterSel");
		Assert.Equal("2/3", Label("CountLabel"));
		// The owned flag of car 002 is cleared in memory only, so the restore must find one
		// purchase and write 002,True back into the saved Characters string.
		Game.characterData["002"] = "False";
		Run("click CharacterPanel ButtonClose", "click MenuPanel BtnSetting", "click SettingPanel ButtonRestore");
		Assert.Contains("restore purchases: 1 found", Output.ToString());
		Assert.Contains("002,True", PlayerPrefs.GetString("Characters"));
		// The same drag brings the bought car back on show; selecting it and letting one frame
		// pass puts its Blue Car material on the player.
		Run("click SettingPanel ButtonClose", "click MenuPanel BtnCharacter", "mouse down 300 100", "frames 2", "mouse move 200 100", "frames 40", "mouse up 200 100", "frames 2");
		Run("click CharacterPanel CharacterSel", "frames 1");
		Assert.Equal("Blue Car", Game.mPlayer.GetComponent<Renderer>().material.name);
	}

	[Fact]
	public void SettingsSaveSoundAndBatteryAndApplySoundAgainAtLaunch()
	{
		// Sound and battery are each toggled once from a fresh launch, so both saved flags read 1
		// and the listener is off with volume 0; the mail button only leaves a log line.
		Run("click MenuPanel BtnSetting", "click SettingPanel ButtonSound", "click SettingPanel ButtonBattery", "click SettingPanel ButtonMail");
		Assert.False(Camera.main.GetComponent<AudioListener>().enabled);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("ButtonIcons_05", Sprite("SoundIcon"));
		Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("SoundOff"), PlayerPrefs.GetInt("BatterySave") });
		Assert.Contains("help mail opened", Output.ToString());
		Run("click SettingPanel ButtonClose");
		Assert.NotNull(Find("MenuPanel"));
		// Only the data folder survives Launch, so finding the listener off and the volume at 0
		// again means the saved SoundOff is applied at start-up.
		Launch();
		Assert.False(Camera.main.GetComponent<AudioListener>().enabled);
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void PauseStopsTimeAndResumesAfterARealTimeCount()
	{
		// A key press and one frame start the run that shows the pause button; pausing stops time
		// at timeScale 0 and shows an interstitial.
		Run("key", "frames 1", "click GamePanel BtnGamePause");
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("interstitial shown", Output.ToString());
		Run("click PausePanel BtnUnPause");
		// Time is stopped, so the count must run on real time: each of 3, 2 and 1 is read 30
		// frames into its turn and 35 more frames finish the turn; after the three turns, 195
		// frames, timeScale is back at 1 and the pause panel is gone.
		foreach (string n in new[] { "3", "2", "1" })
		{
			Frames(30);
			Assert.Equal(n, Label("UnPauseLabel"));
			Frames(35);
		}
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Find("PausePanel"));
	}

	[Fact]
	public void RecordingPanelRecordsAClipAndOffersItsButtons()
	{
		// The first press starts recording, turning the icon to ButtonIcons_36 with no share
		// button yet; the second stops it, turns the icon back and brings the share button.
		Run("click MenuPanel BtnEveryPlay", "click EveryPlayPanel ButtonEPRecordStartStop");
		Assert.Equal("ButtonIcons_36", Sprite("RecordIcon"));
		Assert.Null(Find("ButtonRecordShare"));
		Run("click EveryPlayPanel ButtonEPRecordStartStop");
		Assert.Equal("ButtonIcons_35", Sprite("RecordIcon"));
		Assert.NotNull(Find("ButtonRecordShare"));
		Run("click EveryPlayPanel ButtonEPEverplayFeed", "click EveryPlayPanel ButtonEPShare", "click EveryPlayPanel ButtonEPFace");
		// Stopping also opens clip sharing, so the sharing line appears twice: once after the stop
		// and once for the share button, with the feed line between them.
		Assert.Contains("started\n[SDK] recording stopped\n[SDK] clip sharing shown\n[SDK] clip feed shown\n[SDK] clip sharing shown\n[SDK] face camera permission", Output.ToString());
	}

	[Fact]
	public void NewGamePanelShowsOneGameAndItsButtonsOpenStoreLinksAndClose()
	{
		Game.ShowNewGame();
		// Reseeding after ShowNewGame and before the frame fixes the random pick made in that
		// frame, which with seed 1 shows NewGame1 only.
		UnityEngine.Random.InitState(1);
		Frames(1);
		Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }.Select(i => Find("NewGame" + i) != null));
		// The panel is shown again before each click because every button, Close included, must
		// remove it.
		foreach (string b in new[] { "Play1", "Play2", "Play3", "Close" })
		{
			Game.ShowNewGame();
			Run("click NewGamePanel Button" + b);
			Assert.Null(Find("NewGamePanel"));
		}
		// Exactly three distinct https OpenURL lines: each Play button opens its own link and
		// Close adds none beyond them.
		Assert.Equal(3, Output.ToString().Split('\n').Where(l => l.StartsWith("[Application] OpenURL https://")).Distinct().Count());
	}

	[Fact]
	public void MenuButtonsOpenTheirPanelsAndHideTheMenu()
	{
		// Each entry pairs a menu button with the panel it opens; closing that panel at the end of
		// the pass brings the menu back for the next click.
		foreach (string s in new[] { "BtnCharacter CharacterPanel", "BtnSetting SettingPanel", "BtnEveryPlay EveryPlayPanel" })
		{
			string[] w = s.Split(' ');
			Run("click MenuPanel " + w[0]);
			Assert.NotNull(Find(w[1]));
			Assert.Null(Find("MenuPanel"));
			Run("click " + w[1] + " ButtonClose");
		}
	}

	[Fact]
	public void SoundPlaysEveryTypeAndTheHubStopsMutesPausesAndFades()
	{
		GameObject hub = Find("_Audio");
		// Every sound type is played once; the hub's playing sources must then carry clips named
		// after the types plus _SFX, in the enum's order.
		foreach (GameSoundType t in Enum.GetValues<GameSoundType>()) SoundManager.Instance.PlaySoundByType(t);
		Assert.Equal(Enum.GetNames<GameSoundType>().Select(n => n + "_SFX"), hub.GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name));
		Audio.PauseSFX(true);
		Assert.DoesNotContain(hub.GetComponents<AudioSource>(), a => a.isPlaying);
		// The paused sources are kept, not removed; stopping EnemyDie removes its source by the
		// next frame, leaving 8, and StopAllSFX then removes the rest.
		Audio.StopSFX("EnemyDie");
		Frames(1);
		Assert.Equal(8, hub.GetComponents<AudioSource>().Length);
		Audio.StopAllSFX();
		Frames(1);
		Assert.Empty(hub.GetComponents<AudioSource>());
		AudioMixer mixer = (AudioMixer)Resources.Load("Audio/Mixer/MasterMixer");
		// Muting writes -80 to the mixer's SFXVolume and unmuting puts back the -10 set just
		// before, while MusicVolume keeps its -5.
		Audio.SFXVolume(-10);
		Audio.MusicVolume(-5);
		Audio.MuteSFX(true);
		mixer.GetFloat("SFXVolume", out float muted);
		Audio.MuteSFX(false);
		mixer.GetFloat("SFXVolume", out float sfx);
		mixer.GetFloat("MusicVolume", out float music);
		Assert.Equal((-80f, -10f, -5f), (muted, sfx, music));
		// UIBanner is started at volume 1 and faded out: 15 frames later it is at about 0.5, and
		// 20 frames after that the hub has no source left, so the faded source is removed.
		AudioSource s = Audio.PlaySFX("UIBanner", 1f, -1);
		Audio.FadeAudio(s, Audio.FadeTypes.Out, 0.5f);
		Frames(15);
		Assert.Equal(0.5f, s.volume, 2);
		Frames(20);
		Assert.Null(hub.GetComponent<AudioSource>());
	}

	[Fact]
	public void EffectsAreMadeRunAndClearedUnderTheirParents()
	{
		GameObject building = Place("Building", new Vector3(50, 0, 0));
		BuildingItem item = building.GetComponent<BuildingItem>();
		Effects.Create("Effects/BuildingDestructionEmitter", Vector3.zero, false);
		GameObject blood = Effects.Create(item.mCivilian.GetComponent<CivilianItem>().blood, Vector3.zero, false);
		GameObject debris = Effects.AddDestruction(building);
		// AddDestruction builds debris holding three particle systems of 30 particles each.
		Assert.Equal(new[] { 30, 30, 30 }, debris.GetComponentsInChildren<ParticleSystem>().Select(p => p.particleCount));
		Civilians.Create(item.mCivilian, Vector3.zero);
		building.GetComponent<RandomAudioClip>().Play();
		Assert.StartsWith("Crash", building.GetComponent<AudioSource>().clip.name);
		AudioSource music = Get<AudioSource>("MusicManager");
		// PlayMusic raises the music over 70 frames into the range 0.25 to 0.45; OffMusic then
		// lowers it over 60 frames below half of that without reaching silence.
		MusicManager.mInstance.PlayMusic();
		Frames(70);
		float up = music.volume;
		MusicManager.mInstance.OffMusic();
		Frames(60);
		Assert.InRange(up, 0.25f, 0.45f);
		Assert.InRange(music.volume, 0.01f, up / 2);
		// The 130 frames of music fading were also enough for the debris to remove itself.
		Assert.True(debris == null);
		ParticleSystem ps = blood.GetComponent<ParticleSystem>();
		Assert.False(ps.IsAlive());
		// Replayed with ParticlesIgnoreTimeScale added, the blood still emits after 20 frames at
		// timeScale 0.
		blood.GetComponent<EffectPlayInChildren>().PlayInChildren();
		blood.AddComponent<ParticlesIgnoreTimeScale>();
		Time.timeScale = 0;
		Frames(20);
		Assert.True(ps.particleCount > 0);
		// After the resets and one frame, each holder's only Transform is its own, since
		// GetComponentsInChildren counts the holder itself.
		Effects.Reset();
		Civilians.Reset();
		Frames(1);
		Assert.Single(Find("_Effects").GetComponentsInChildren<Transform>());
		Assert.Single(Find("_Civilians").GetComponentsInChildren<Transform>());
	}

	[Fact]
	public void SmallBehavioursMoveScaleRotateAndRemoveTheirObjects()
	{
		BuildingItem item = Place("Building", Vector3.zero).GetComponent<BuildingItem>();
		// Turned 90 degrees about y, the burst's forward is world +x, which is where its
		// BlastScript part must be after 30 frames, at x 2.
		GameObject burst = UnityEngine.Object.Instantiate(Mine(0).GetComponent<EnemyItem>().blood, Vector3.zero, Quaternion.Euler(0, 90, 0));
		GameObject coin = UnityEngine.Object.Instantiate(item.mPickUpCoin);
		GameObject civilian = Civilians.Create(item.mCivilian, Vector3.zero);
		Frames(30);
		Assert.True(Vector3.Distance(new Vector3(2, 0, 0), burst.GetComponentsInChildren<BlastScript>()[0].transform.position) < 1e-3f);
		// Thirty frames in, the civilian is stretched to 1.2 in height and the coin has turned 90
		// degrees.
		Assert.Equal(1.2f, civilian.transform.localScale.y, 3);
		Assert.Equal(90f, Quaternion.Angle(Quaternion.identity, coin.transform.rotation), 1);
		// After 100 frames in all the burst has removed itself and the civilian is back to height
		// 1.
		Frames(70);
		Assert.True(burst == null);
		Assert.Equal(1f, civilian.transform.localScale.y);
		// SetHook joins the chain's first joint to the given body, and StopBall raises the ball's
		// drag to 10.
		ChainBall chain = Get<ChainBall>("ChainBall");
		Rigidbody hook = item.gameObject.AddComponent<Rigidbody>();
		chain.SetHook(hook);
		chain.StopBall();
		Assert.Same(hook, chain.mChainFirstJoint.connectedBody);
		Assert.Equal(10f, chain.mBall.drag);
		// With true as the last argument, Create adds an EffectDestruction to the new effect.
		Assert.NotNull(Effects.Create("Effects/BuildingDestructionEmitter", Vector3.zero, true).GetComponent<EffectDestruction>());
	}

	[Fact]
	public void ArabicTextIsShownFixed()
	{
		// The example label must end with a word, then the same word with its letters in reverse
		// order.
		Assert.Equal("٢ ةنيدم", Get<TextMesh>("ArabicTitle").text);
		Assert.Equal("ءدبلل طغضا", Get<GUIText>("ArabicText").text);
		Assert.EndsWith("مرحبا\n\nWill appear correctly as:\nابحرم", Get<GUIText>("ArabicExample").text);
	}

	[Fact]
	public void CloudDataKeepsStringsAndBytes()
	{
		iCloudGameData cloud = iCloudGameData.Instance;
		cloud.Init();
		cloud.SetGameData("best", "42");
		// The bytes include 0 and 7, so reading them back shows that the text round trip in the
		// cloud store keeps control characters.
		byte[] bytes = { 0, 7, 65, 100 }, read = null;
		cloud.SetGameDataByte("save", bytes);
		cloud.GetGameDataByte("save", b => read = b);
		Assert.Equal(bytes, read);
		Assert.Equal("42", cloud.GetGameData("best"));
		// An unknown key reads back as the string null, which is also logged as empty data.
		Assert.Equal("null", cloud.GetGameData("none"));
		Assert.Contains("Initialization Success!", Output.ToString());
		Assert.Contains("none===data is empty", Output.ToString());
	}

	[Fact]
	public void SetMonsterPlacesACloneTenUnitsAwayFacingTheCar()
	{
		// The clone must stand on the car's level with no height difference, exactly 10 units
		// away, and face the car within 0.001.
		Game.SetMonster(Mine(0));
		Transform tank = Find("Tank").transform;
		Vector3 toCar = Game.mPlayer.transform.position - tank.position;
		Assert.Equal(0f, toCar.y);
		Assert.Equal(10f, toCar.magnitude, 3);
		Assert.True(Vector3.Distance(toCar.normalized, tank.forward) < 1e-3f);
	}
}
