// The rules the jobs rest on: spin waits, saved cars, badges, tiles, buildings, gift label, prizes, swipes, caps, audio, cloud values, new-game priorities.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each case writes the PlayerPrefs keys it depends on before calling into the game, then reads the
/// same keys back to check what the game stored.
/// </summary>
public class RuleTests : GameTest
{
	static string Ticks(double minutesAgo) { return DateTime.UtcNow.AddMinutes(-minutesAgo).ToFileTimeUtc().ToString(); }
	/// <summary>
	/// Returns a count-long mask that is true only at the 1-based position n, so Only(2, 3) gives
	/// false, true, false; an n outside 1..count gives all false.
	/// </summary>
	static bool[] Only(int n, int count) { return Enumerable.Range(1, count).Select(i => i == n).ToArray(); }

	// ago: minutes since the stored date ("" none, negative: clock gone back, "x" unreadable); reset: the date is set to now.
	[Theory]
	[InlineData("1", "", 0, false)]
	[InlineData("2", "", 359, true)]
	[InlineData("1", "0", 3, false)]
	[InlineData("2", "0", 6, false)]
	[InlineData("3", "0", 30, false)]
	[InlineData("4", "20", 40, false)]
	[InlineData("5", "0", 180, false)]
	[InlineData("9", "0", 360, false)]
	[InlineData("3", "-90", 30, true)]
	[InlineData("2", "x", 359, true)]
	public void SpinWaitFollowsCountAndStoredDate(string count, string ago, double minutes, bool reset)
	{
		// A numeric ago becomes a file-time string; "" and "x" fail to parse and are stored as
		// they are, so the game sees an empty or unreadable date.
		string date = double.TryParse(ago, out double m) ? Ticks(m) : ago;
		PlayerPrefs.SetString("TotalSpinsCount", count);
		PlayerPrefs.SetString("LastFreeSpinDate", date);
		// The 0.05-minute (3-second) window allows for time passing before the wait is read. For
		// example, count "2" stored just now must give a wait just under 6 minutes.
		Assert.InRange(Game.GetTimeToNextSpin().TotalMinutes, minutes - 0.05, minutes);
		string stored = PlayerPrefs.GetString("LastFreeSpinDate");
		// When a reset is expected, the stored value must parse as a file time within 5 seconds of
		// now; otherwise the string must come back unchanged.
		if (reset) Assert.InRange((DateTime.UtcNow - DateTime.FromFileTimeUtc(long.Parse(stored))).TotalSeconds, 0, 5);
		else Assert.Equal(date, stored);
	}

	[Fact]
	public void SavedUnlocksOverrideDefaultsAndAreSavedBack()
	{
		PlayerPrefs.SetString("Characters", "002,True");
		PlayerPrefs.SetString("CurrentCharId", "002");
		PlayerPrefs.SetInt("Coin", 5);
		PlayerPrefs.Save();
		Launch();
		Assert.True(Game.IsUnLockById("001") && Game.IsUnLockById("002"));
		Assert.False(Game.IsUnLockById("003"));
		// Sorting the split entries makes the comparison independent of the order in which the
		// game writes them.
		Assert.Equal(new[] { "001,True", "002,True", "003,False" }, PlayerPrefs.GetString("Characters").Split(';').OrderBy(s => s));
		Assert.Equal("002", PlayerPrefs.GetString("CurrentCharId"));
		Assert.Equal(5, PlayerPrefs.GetInt("Coin"));
	}

	[Fact]
	public void UnlockingACarCountsAndLasts()
	{
		Assert.Equal(1, Game.GetUnlockCharacterNum());
		Assert.False(Game.IsUnLockById("003"));
		Game.UnLockCharacterById("003");
		// Relaunching proves the unlock was written to storage rather than only held in memory.
		Launch();
		Assert.True(Game.IsUnLockById("003"));
		Assert.Equal(2, Game.GetUnlockCharacterNum());
	}

	/// <summary>
	/// The data puts badge 1 at 15, badge 2 at 45 and badge 7 at 680; one point below each
	/// threshold shows one badge fewer.
	/// </summary>
	[Theory]
	[InlineData(14, 0)]
	[InlineData(15, 1)]
	[InlineData(44, 1)]
	[InlineData(45, 2)]
	[InlineData(679, 6)]
	[InlineData(680, 7)]
	public void BadgesShowUpToTheScoreReached(int score, int badges)
	{
		Run("key", "frames 1");
		// Raising the score to 1000 and then lowering it checks that badges follow the current
		// score, not the highest score reached.
		GameManager.Score = 1000;
		GameManager.Score = score;
		Assert.Equal(Enumerable.Range(1, 7).Select(i => i <= badges), Enumerable.Range(1, 7).Select(i => Find("Badge" + i) != null));
	}

	/// <summary>
	/// Moves the car, runs one frame and compares the PlaneCtrl objects created in that frame with
	/// the expected space-separated "x,z" cells.
	/// </summary>
	static void Step(float x, float z, string cells)
	{
		List<GameObject> before = Host.Objects.ToList();
		Game.mPlayer.transform.position = new Vector3(x, 0, z);
		Frames(1);
		// Dividing a position by 30 turns world units into grid cells, so x = 60 becomes 2.
		IEnumerable<string> added = Host.Objects.Except(before).Where(g => g.GetComponent<PlaneCtrl>() != null).Select(g => g.transform.position.x / 30 + "," + g.transform.position.z / 30);
		Assert.Equal(cells.Split(' ').OrderBy(s => s), added.OrderBy(s => s));
	}

	[Fact]
	public void CellStepsAddARowOfThreeTiles()
	{
		// Each step starts where the previous one ended. The diagonal third step lists "-2,-2"
		// twice, so the corner tile must be created twice.
		Step(20, 0, "2,-1 2,0 2,1");
		Step(20, 20, "0,2 1,2 2,2");
		Step(-20, -20, "-2,-1 -2,0 -2,-2 -1,-2 0,-2 -2,-2");
	}

	[Fact]
	public void TilesFartherThan45FromTheCarAreRemoved()
	{
		Game.mPlayer.transform.position = new Vector3(10, 0, 10);
		// With the car at (10, 10), T1 and T2 lie exactly 45 away and must stay, while T3 and T4
		// lie 45.5 away and must go. The limit is therefore inclusive.
		var at = new Dictionary<string, Vector3> { ["T1"] = new Vector3(55, 0, 10), ["T2"] = new Vector3(10, 0, -35), ["T3"] = new Vector3(55.5f, 0, 10), ["T4"] = new Vector3(10, 0, -35.5f) };
		foreach (var t in at) UnityEngine.Object.Instantiate(Find("Ground"), t.Value, Quaternion.identity).name = t.Key;
		Frames(2);
		Assert.NotNull(Find("T1"));
		Assert.NotNull(Find("T2"));
		Assert.Null(Find("T3"));
		Assert.Null(Find("T4"));
		// The renamed copies are not counted, so exactly nine tiles named "Ground" must remain.
		Assert.Equal(9, Host.Objects.Count(g => g.name == "Ground"));
	}

	[Fact]
	public void LightBuildingsScoreOnceHeavyOnesSinkStepByStep()
	{
		Place("House", new Vector3(0, 0, 60)).name = "H";
		GameObject b = Place("Building", new Vector3(0, 5, 90));
		b.name = "B";
		Frames(1);
		// The second contact on the house and the 60 frames after it must leave the score at 1 and
		// the house at height 0.
		Run("contact Ball H", "contact Ball H", "frames 60");
		Assert.Equal(1, GameManager.Score);
		Assert.Equal(0f, Find("H").transform.position.y);
		Run("contact Ball B", "contact Ball B");
		// Two contacts on the building add 5, taking the score from 1 to 6.
		Assert.Equal(6, GameManager.Score);
		var ys = new List<float>();
		// The 600-frame cap makes a building that never sinks fail the check instead of looping
		// forever. Heights are recorded until Find("B") returns null.
		for (int i = 0; i < 600 && Find("B") != null; i++) { ys.Add(b.transform.position.y); Frames(1); }
		Assert.Null(Find("B"));
		Assert.Equal(-7f, b.transform.position.y);
		Assert.Equal(ys.OrderByDescending(y => y), ys);
		// Range(-6, 12) reversed runs from 5 down to -6, so every whole-unit height between the
		// start and the final -7 must be passed through.
		Assert.Equal(Enumerable.Range(-6, 12).Select(i => (float)i).Reverse(), ys.Where(y => y == (int)y).Distinct());
	}

	[Theory]
	[InlineData("6", 1.0, "FREE GIFT IN TIME 5 H 59 M")]
	[InlineData("4", 0, "FREE GIFT IN TIME 1 H 0 M")]
	[InlineData("1", 0, "FREE GIFT IN TIME 3 M")]
	[InlineData("1", 10, "Free Gift")]
	public void GiftLabelCountsHoursAndMinutes(string count, double ago, string label)
	{
		PlayerPrefs.SetString("TotalSpinsCount", count);
		// The extra 0.01 minutes puts the date just in the past, so the wait is a fraction under a
		// whole minute and is shown rounded up. For example, 360 - 1.01 = 358.99 reads "5 H 59 M",
		// and 2.99 reads "3 M" with no hour part.
		PlayerPrefs.SetString("LastFreeSpinDate", Ticks(ago + 0.01));
		Run("key", "frames 1");
		Game.GameOver();
		Assert.Equal(label, Game.endPanel.giftLable.text);
		// The gift button is active exactly when the label reads "Free Gift".
		Assert.Equal(label == "Free Gift", Game.endPanel.giftButton.activeSelf);
	}

	[Fact]
	public void PrizeDrawsNeverGiveTheFirstCarAndGiftsPayLess()
	{
		// Three draws take 300 of these coins and leave 99. That is too few for the fourth draw,
		// which changes neither the coins nor the tip.
		Game.UpdateCoin(399);
		Game.prizePanel.Show();
		var seen = new List<string>();
		for (int i = 0; i < 3; i++)
		{
			Run(i == 0 ? "click PrizePanel PrizeButton" : "click PrizePanel PrizeAgainButton", "frames 60");
			string tip = Label("PrizePanelTip"), car = tip.Substring(tip.IndexOf(' ') + 1);
			// The tip opens with "new! " for a car not drawn before and "Oh! " for a repeat, and
			// the unlock count grows by one for each distinct car.
			Assert.Equal(seen.Contains(car) ? "Oh! " : "new! ", tip.Substring(0, tip.IndexOf(' ') + 1));
			Assert.DoesNotContain("Red Car", car);
			seen.Add(car);
		}
		Assert.Equal(99, GameManager.Coin);
		Assert.Equal(1 + seen.Distinct().Count(), Game.GetUnlockCharacterNum());
		Run("click PrizePanel PrizeAgainButton", "frames 60");
		Game.prizePanel.Hide();
		Game.prizePanel.Show();
		Run("click PrizePanel PrizeButton", "frames 60");
		Assert.Equal(99, GameManager.Coin);
		Assert.Null(Find("PrizePanelTip"));
		for (int i = 0; i < 2; i++)
		{
			int before = GameManager.Coin;
			Game.giftPanel.Show();
			Run("click GiftPanel PrizeButton", "frames 60");
			int paid = GameManager.Coin - before;
			Assert.Equal(paid + "@", Label("GiftCoinLabel"));
			// The first gift pays exactly 100 and the second pays 20 to 44, and the label shows
			// the amount followed by "@". After both gifts the stored spin count reads "2".
			if (i == 0) Assert.Equal(100, paid); else Assert.InRange(paid, 20, 44);
			Game.giftPanel.Hide();
		}
		Assert.Equal("2", PlayerPrefs.GetString("TotalSpinsCount"));
	}

	static string Swipe(int dx)
	{
		// Drags horizontally from x 300 by dx pixels, then waits 90 frames before reading the car
		// name shown.
		Run("mouse down 300 100", "frames 1", "mouse move " + (300 + dx) + " 100", "frames 1", "mouse up " + (300 + dx) + " 100", "frames 90");
		return Label("CharacterName");
	}

	[Fact]
	public void SwipesStopAtTheFirstAndLastCar()
	{
		Run("click MenuPanel BtnCharacter");
		// Left drags go Red, Blue, Green and stop at Green; right drags go back and stop at Red.
		Assert.Equal(new[] { "Blue Car", "Green Car", "Green Car", "Blue Car", "Red Car", "Red Car" }, new[] { -100, -100, -100, 100, 100, 100 }.Select(Swipe));
	}

	[Fact]
	public void AnUnpaidPurchaseLeavesTheCarLocked()
	{
		Run("click MenuPanel BtnCharacter");
		Swipe(-100);
		// Selecting the locked second car shows its price and the 1-of-3 unlocked count, but
		// leaves it locked and keeps 001 as the current car.
		Run("click CharacterPanel CharacterSel", "frames 2");
		Assert.False(Game.IsUnLockById("002"));
		Assert.Equal("1/3", Label("CountLabel"));
		Assert.Equal("$0.99", Label("PriceLabel"));
		Assert.Equal("001", GameManager.mCurrentCharId);
	}

	[Fact]
	public void PlayerCapsBloodAndPowerAndEndsTheGameOnce()
	{
		// Damage taken before the game starts neither fails the game nor counts a game.
		Game.mPlayer.Hurt(100);
		Frames(2);
		Assert.Equal(GameState.GameReady, Game.mGameState);
		Assert.Equal(0, GameManager.GameTimes);
		Launch();
		Run("key", "frames 30");
		Game.mPlayer.Hurt(5);
		// A hurt of 5 leaving the bar at 0.75 means blood runs from 0 to 20. The adds below must
		// clamp both bars at 1, and two fatal hurts count only one game.
		Assert.Equal(0.75f, Get<UISlider>("BloodBar").sliderValue);
		Game.mPlayer.AddBlood(10);
		Game.mPlayer.AddPower(100);
		Assert.Equal(1f, Get<UISlider>("BloodBar").sliderValue);
		Assert.Equal(1f, Get<UISlider>("PowerBar").sliderValue);
		Game.mPlayer.Hurt(100);
		Game.mPlayer.Hurt(100);
		Assert.Equal(GameState.GameFail, Game.mGameState);
		Assert.Equal(1, GameManager.GameTimes);
	}

	[Fact]
	public void MuteKeepsTheLevelAndFadesReachTheirTargets()
	{
		var mixer = Resources.Load("Audio/Mixer/MasterMixer") as UnityEngine.Audio.AudioMixer;
		Func<float> level = () => { mixer.GetFloat("SFXVolume", out float v); return v; };
		Audio.SFXVolume(-10);
		Audio.MuteSFX(true);
		// Muting sets -80 dB and keeps the level from before. A second mute must not overwrite it,
		// and a volume set while muted applies on unmute.
		Assert.Equal(-80f, level());
		Audio.MuteSFX(true);
		Audio.MuteSFX(false);
		Assert.Equal(-10f, level());
		Audio.MuteSFX(true);
		Audio.SFXVolume(-5);
		Assert.Equal(-80f, level());
		Audio.MuteSFX(false);
		Assert.Equal(-5f, level());
		AudioSource a = Audio.PlaySFX("UIBanner", 0.8f, -1), b = Audio.PlaySFX("UIBanner", 0.8f, -1), c = Audio.PlaySFX("UIBanner", 1f, -1);
		Audio.FadeAudio(a, Audio.FadeTypes.In, 0.5f);
		Audio.FadeAudio(b, Audio.FadeTypes.Out, 0.5f);
		Audio.FadeAudio(c, Audio.FadeTypes.To, 0.5f, 0.4f);
		// Fade-in starts from 0 and rises to the source's own 0.8. After 75 frames, the faded-out
		// source and every FadeAudio component must be gone.
		Assert.Equal(0f, a.volume);
		Frames(15);
		Assert.InRange(a.volume, 0.3f, 0.5f);
		Assert.InRange(b.volume, 0.3f, 0.5f);
		Frames(60);
		Assert.Equal(0.8f, a.volume);
		Assert.Equal(0.4f, c.volume, 0.0001f);
		Assert.Equal(new[] { a, c }, Audio.audio.GetComponents<AudioSource>().Where(s => s.clip.name == "UIBanner_SFX"));
		Assert.Empty(Audio.audio.GetComponents<FadeAudio>());
	}

	[Fact]
	public void CloudValuesReadAsTextNumberBytesOrEmpty()
	{
		var text = new iCloudData("k", "2.5");
		Assert.Equal("2.5", text.stringValue);
		Assert.Equal(2.5f, text.floatValue);
		// Comma-separated text reads as bytes, and the literal "null" marks an empty value whose
		// readers give null or 0.
		Assert.Equal(new byte[] { 1, 2, 255 }, new iCloudData("b", "1,2,255").bytesValue);
		var none = new iCloudData("n", "null");
		Assert.True(none.IsEmpty);
		Assert.Null(none.stringValue);
		Assert.Equal(0f, none.floatValue);
		Assert.Null(none.bytesValue);
	}

	// Seeds 19, 130, 72 roll 65, 64, 34 against the weights 65,35,0: the third, weighted 0, never shows.
	[Theory]
	[InlineData(19, 2)]
	[InlineData(130, 1)]
	[InlineData(72, 1)]
	public void NewGamePanelPicksByPriority(int seed, int shown)
	{
		GameManager.GameTimes = 1;
		Game.GameReset();
		Frames(1);
		// Seeding after the reset frame fixes the random draws in the seven frames that follow, so
		// each seed shows the same single panel.
		UnityEngine.Random.InitState(seed);
		Frames(7);
		Assert.Equal(Only(shown, 3), Enumerable.Range(1, 3).Select(i => Find("NewGame" + i) != null));
	}
}
