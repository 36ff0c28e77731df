// Jobs 2 to 13 of ../shared/PLAN.md: a run, its smashing, enemies, pickups and river, and the panels after it.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayJobTests : GameTest
{
	static Transform Car { get { return Game.mPlayer.transform; } }
	static float Blood { get { return Game.gamePanel.mBloodBar.sliderValue; } }
	/// <summary>
	/// True while a source on the _Audio hub has the clip named after the sound plus _SFX.
	/// </summary>
	static bool Sound(string clip) { return Find("_Audio").GetComponents<AudioSource>().Any(a => a.clip.name == clip + "_SFX"); }
	/// <summary>
	/// Names of everything below g; Skip(1) drops g itself, which GetComponentsInChildren returns
	/// first.
	/// </summary>
	static string[] Under(GameObject g) { return g.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name).ToArray(); }
	static GameObject Named(GameObject g, string name) { g.name = name; return g; }
	/// <summary>
	/// A building placed far off at z 900, used only for the civilian and pickup prefabs it refers
	/// to.
	/// </summary>
	static BuildingItem Prefabs { get { return Place("Building", new Vector3(0, 0, 900)).GetComponent<BuildingItem>(); } }
	/// <summary>
	/// Starts a run, adds the given score, then hurts the car by its full health to end the run.
	/// </summary>
	static void GameOver(int score = 0) { Run("key", "frames 1"); Game.AddScore(score); Game.mPlayer.Hurt(Game.mPlayer.healthMax); }

	[Fact]
	public void KeyStartsTheRun()
	{
		AudioSource music = Get<AudioSource>("MusicManager");
		// Five idle frames, then a key press and one frame switch from the menu to the run, with
		// its panel and a score of 0.
		Run("frames 5", "key", "frames 1");
		Assert.Equal(GameState.GameRun, Game.mGameState);
		Assert.Null(Find("MenuPanel"));
		Assert.NotNull(Find("GamePanel"));
		Assert.Null(Find("MenuMusic"));
		Assert.Equal("0", Label("ScoreLabel"));
		float size = Camera.main.orthographicSize, volume = music.volume;
		Frames(30);
		// Thirty frames into the run the camera size has grown by at least 0.5 without passing
		// 8.25, and the music plays louder than at the start.
		Assert.InRange(Camera.main.orthographicSize, size + 0.5f, 8.25f);
		Assert.True(music.isPlaying && music.volume > volume);
	}

	[Fact]
	public void CarDrivesTurnsWhileHeldAndTheCameraFollowsAndShakes()
	{
		// Thirty frames with TurnLeft held turn the car to face mostly -x, with heading.x below
		// -0.9.
		Run("key", "frames 1", "press TurnLeft down", "frames 30");
		Vector3 heading = Car.forward, position = Car.position;
		Assert.True(heading.x < -0.9f);
		// Once released, the heading must not change at all while the car covers about 4 units in
		// 30 frames, with CamRoot following it within 0.5 on the ground plane.
		Run("press TurnLeft up", "frames 30");
		Assert.True(Car.forward == heading);
		Assert.InRange(Vector3.Distance(Car.position, position), 3.9f, 4.1f);
		Assert.InRange(Vector3.Distance(Find("CamRoot").transform.position, new Vector3(Car.position.x, 0, Car.position.z)), 0, 0.5f);
		Vector3 camera = Find("Main Camera").transform.localPosition;
		// Shaking moves the Main Camera off its local position by the next frame.
		CamShake.cs.Shake(1);
		Frames(1);
		Assert.True(Find("Main Camera").transform.localPosition != camera);
	}

	[Fact]
	public void GroundGrowsAheadWithStyledTilesBuildingsAndMinesAndDropsFarTiles()
	{
		PlaneCtrl[] Tiles() { return Host.Objects.Select(g => g.GetComponent<PlaneCtrl>()).Where(p => p != null).ToArray(); }
		// Seed 5 gives the grass style; the 9 starting tiles carry no enemies or planes.
		Launch(5);
		Assert.Equal(GameStyle.StyleGrass, Game.mGameStyle);
		Assert.Equal(9, Tiles().Length);
		Assert.DoesNotContain(Host.Objects, g => g.GetComponent<EnemyItem>() != null || g.GetComponent<PlaneItem>() != null);
		Run("key", "frames 150");
		// After 150 frames the row at z 60 has 3 grass tiles, each plain Ground clone holding a
		// building or tree and at least one tile an enemy or plane, while the row at z -30 has
		// been dropped.
		PlaneCtrl[] row = Tiles().Where(t => t.transform.position.z == 60).ToArray();
		Assert.Equal(3, row.Length);
		Assert.All(row, t => Assert.Equal("StyleGrass", t.meshRenderer.material.name));
		Assert.All(row.Where(t => t.name == "Ground(Clone)"), t => Assert.Contains(t.GetComponentsInChildren<Destructible>(), d => d is BuildingItem or TreeItem));
		Assert.Contains(row, t => t.GetComponentsInChildren<EnemyItem>().Any() || t.GetComponentsInChildren<PlaneItem>().Any());
		Assert.DoesNotContain(Tiles(), t => t.transform.position.z == -30);
	}

	[Fact]
	public void BallSmashesABuildingThatSinksAndALightHouseThatStays()
	{
		GameObject building = Named(Place("Building", new Vector3(0, 0, 20)), "Target"), house = Named(Place("House", new Vector3(10, 0, 20)), "Light");
		// The contact scores 5, plays the building's crash sound, lets 2 to 4 civilians out and
		// puts an emitter under _Effects.
		Run("frames 1", "contact Ball Target");
		Assert.Equal(5, GameManager.Score);
		Assert.True(building.GetComponent<AudioSource>().isPlaying);
		Assert.InRange(Under(Find("_Civilians")).Length, 2, 4);
		ParticleSystem emitter = Find("BuildingDestructionEmitter").GetComponent<ParticleSystem>();
		Assert.Equal("_Effects", emitter.transform.parent.name);
		// Sampling the height each frame for 60 frames and keeping the whole values shows the
		// building sinking past 0, -1, -2 and -3.
		float[] heights = Enumerable.Range(0, 60).Select(i => { Frames(1); return building.transform.position.y; }).ToArray();
		Assert.Equal(new[] { 0f, -1f, -2f, -3f }, heights.Where(y => y == (int)y).Distinct().Take(4).ToArray());
		// 180 more frames remove the building and another 61 remove the emitter.
		Frames(180);
		Assert.True(building == null);
		Frames(61);
		Assert.True(emitter == null);
		// The light house adds just 1 point, 5 to 6, and stays at height 0.
		Run("contact Ball Light", "frames 60");
		Assert.Equal(6, GameManager.Score);
		Assert.True(house != null && house.transform.position.y == 0);
	}

	[Fact]
	public void BallSmashesStatuesTreesCiviliansAndEnemies()
	{
		GameObject civilian = Prefabs.mCivilian;
		Named(Place("Statue", new Vector3(5, 0, 5)), "Target1");
		Named(Place("Tree", new Vector3(-5, 0, 5)), "Target2");
		// A statue and a tree give 3 points between them; both vanish and each leaves a
		// Destruction clone under _Effects.
		Run("frames 1", "contact Ball Target1", "contact Ball Target2", "frames 1");
		Assert.Equal(3, GameManager.Score);
		Assert.Null(Find("Target1"));
		Assert.Null(Find("Target2"));
		Assert.Equal(2, Under(Find("_Effects")).Count(n => n == "Destruction(Clone)"));
		GameObject man = Civilians.Create(civilian, new Vector3(0, 0, 10)), woman = Civilians.Create(civilian, new Vector3(0, 0, 20));
		// Civilians walk along +z: the man placed at z 10 is at about 15 after 60 frames.
		Frames(60);
		Assert.Equal(15, man.transform.position.z, 1);
		Frames(60);
		float z = woman.transform.position.z;
		// By now the woman is past z 27 and has stopped, her z unchanged over the last 31 frames;
		// the contact removes the man, raising the score to 4 with the EnemyDie sound and blood.
		Run("frames 30", "contact Ball Civilian", "frames 1");
		Assert.True(z > 27 && woman.transform.position.z == z);
		Assert.True(man == null);
		Assert.Equal(4, GameManager.Score);
		Assert.True(Sound("EnemyDie"));
		Assert.NotNull(Find("Blood"));
		// The river plane, mPlanes[1], is placed at z 30; its contact with the civilian removes
		// her.
		Object.Instantiate(PlaneManager.pm.mPlanes[1], new Vector3(0, 0, 30), Quaternion.identity);
		Run("contact Civilian River", "frames 1");
		Assert.True(woman == null);
		// The soldier adds 2 points, 4 to 6.
		Named(Place("Soldier", new Vector3(5, 0, -5)), "Target3");
		Run("frames 1", "contact Ball Target3", "frames 1");
		Assert.Null(Find("Target3"));
		Assert.Equal(6, GameManager.Score);
	}

	[Fact]
	public void TankAimsAndFiresAndBulletsHurtTheCarUntilTheAlertSounds()
	{
		Run("key", "frames 1");
		// The tank starts 8 units to the car's +x and the aircraft 8 units to its -x; facing
		// records how far the aircraft points at the car before any frame.
		GameObject tank = Place("Tank", Car.position + new Vector3(8, 0, 0)), plane = Place("Aircraft", Car.position + new Vector3(-8, 0, 0));
		float facing = Vector3.Dot(plane.transform.forward, (Car.position - plane.transform.position).normalized);
		Frames(2);
		Transform turret = tank.GetComponent<EnemyItem>().mFireBody;
		// Two frames later the tank has moved toward the car, its turret points at it with a dot
		// above 0.95, the aircraft points closer to it and is turned 3 degrees, and two bullets
		// are out.
		Assert.True(tank.transform.position.x < Car.position.x + 8);
		Assert.True(Vector3.Dot(turret.forward, (Car.position - turret.position).normalized) > 0.95f);
		Assert.True(Vector3.Dot(plane.transform.forward, (Car.position - plane.transform.position).normalized) > facing);
		Assert.Equal(3f, Quaternion.Angle(Quaternion.identity, plane.transform.rotation), 1);
		Assert.Equal(2, Under(Find("_Projectiles")).Count(n => n == "Bullet(Clone)"));
		Run("contact Bullet Car");
		// The bar is health over a maximum of 20, as the pickup test's (5 + count) / 20 after 15
		// damage shows: one bullet costs 1, leaving 0.95, and the alert appears only after the
		// further 17.5, which leaves 1.5.
		Assert.Equal(0.95f, Blood, 3);
		Assert.Null(Find("AlertSound"));
		Game.mPlayer.Hurt(17.5f);
		Assert.NotNull(Find("AlertSound"));
	}

	[Fact]
	public void PickupsPayCoinsBloodAndPower()
	{
		BuildingItem prefabs = Prefabs;
		Run("key", "frames 60");
		Object.Instantiate(prefabs.mPickUpCoin);
		// The coin pickup adds 1 coin, saved at once to PlayerPrefs.json in the test's data
		// folder, and removes itself.
		Run("contact Car Coin", "frames 1");
		Assert.Equal(1, GameManager.Coin);
		Assert.Contains("\"Coin\":1", File.ReadAllText(DataFile("PlayerPrefs.json")));
		Assert.Null(Find("Coin"));
		// 15 damage leaves 5 of 20; a health pickup of 5 or 10 makes the bar (5 + count) / 20, for
		// example 0.5 for a count of 5.
		Game.mPlayer.Hurt(15);
		Health health = Object.Instantiate(prefabs.mPickUpHealth).GetComponent<Health>();
		Run("contact Car Health");
		Assert.Contains(health.count, new[] { 5, 10 });
		Assert.Equal((5f + health.count) / 20, Blood, 3);
		// The power bar is below full before the pickup and full after it.
		float power = Get<UISlider>("PowerBar").sliderValue;
		Object.Instantiate(prefabs.mPickUpPower);
		Run("contact Car Power");
		Assert.True(power < 1 && Get<UISlider>("PowerBar").sliderValue == 1);
	}

	[Fact]
	public void RiverCostsTheFullHealthAndEndsTheRun()
	{
		Run("key", "frames 1");
		// The river is placed right on the car; contact takes the whole bar, fails the run,
		// removes the river and leaves a WaterBurst.
		GameObject river = Object.Instantiate(PlaneManager.pm.mPlanes[1], Car.position, Quaternion.identity);
		Run("frames 1", "contact Car River", "frames 1");
		Assert.Equal(0, Blood);
		Assert.Equal(GameState.GameFail, Game.mGameState);
		Assert.True(river == null);
		Assert.NotNull(Find("WaterBurst"));
	}

	[Fact]
	public void GameOverFillsTheEndPanelWithBannersPhotoShareAndInterstitial()
	{
		// Seed 2 fixes the random draws made from here on.
		UnityEngine.Random.InitState(2);
		GameOver(12);
		Assert.Equal("12", Label("EndScoreLabel"));
		Assert.Equal("TOP 12", Label("HighScoreLabel"));
		Assert.Equal(12, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal("Free Gift", Label("GiftLabel"));
		// The gift banner starts at x -1500; at 20 frames it has neither arrived nor sounded, and
		// at 25 it sits at x 0 with UIBanner playing.
		Assert.Equal(-1500, Find("BannerGift").transform.localPosition.x);
		Frames(20);
		Assert.False(Sound("UIBanner"));
		Frames(5);
		Assert.Equal(0, Find("BannerGift").transform.localPosition.x);
		Assert.True(Sound("UIBanner"));
		// The share photo is saved as Share.png and shown 640 wide at once, while ShareUI appears
		// only after 50 more frames.
		Assert.True(File.Exists(DataFile("Share.png")));
		Assert.Equal(640, ((Texture2D)Get<UITexture>("SharePhoto").mainTexture).width);
		Assert.Null(Find("ShareUI"));
		Frames(50);
		Assert.NotNull(Find("ShareUI"));
		// The first and second game overs show no interstitial; after two replays the third one
		// does.
		for (int i = 0; i < 2; i++)
		{
			Assert.DoesNotContain("[SDK] interstitial shown", Output.ToString());
			Run("click EndPanel BtnGameReplay", "frames 2");
			GameOver();
		}
		Assert.Contains("[SDK] interstitial shown", Output.ToString());
	}

	[Fact]
	public void EndPanelButtonsReplayEarnRateRankAndShare()
	{
		GameOver(4);
		// Watching the ad pays 20 coins, rating saves appraise as 1, the rank button shows
		// leaderboards and the share text carries the score 4 and the Share.png picture.
		Run("click EndPanel ButtonAds", "click EndPanel BtnRate", "click EndPanel BtnGameRank", "click EndPanel BtnGameShare");
		Assert.Equal(20, GameManager.Coin);
		Assert.Equal("Earn 20", Game.endPanel.adsLabel.text);
		Assert.Equal(1, PlayerPrefs.GetInt("appraise"));
		Assert.Contains("[SDK] leaderboards shown", Output.ToString());
		Assert.Contains("Top is 4\" link https://", Output.ToString());
		Assert.Contains("picture " + DataFile("Share.png"), Output.ToString());
		GameManager old = Game;
		// Replay builds a new GameManager in the ready state and counts one game played; the new
		// game panel waits 6 more frames.
		Run("click EndPanel BtnGameReplay", "frames 2");
		Assert.NotSame(old, Game);
		Assert.Equal(GameState.GameReady, Game.mGameState);
		Assert.Equal(1, GameManager.GameTimes);
		Assert.Null(Find("NewGamePanel"));
		Frames(6);
		Assert.NotNull(Find("NewGamePanel"));
	}

	[Fact]
	public void FreeGiftPaysAHundredCoinsOnceAndTheNextWaitGrows()
	{
		GameOver();
		Assert.Equal("Free Gift", Label("GiftLabel"));
		// The box is open after 30 frames but pays only after 30 more: 100 coins, shown as 100@,
		// with a spins count saved as the string 1.
		Run("click EndPanel ButtonGift", "click GiftPanel PrizeButton", "frames 30");
		Assert.True(Game.giftPanel.prizeBox.open);
		Assert.Equal(0, GameManager.Coin);
		Run("frames 30");
		Assert.Equal(100, GameManager.Coin);
		Assert.Equal("100@", Label("GiftCoinLabel"));
		Assert.Equal("1", PlayerPrefs.GetString("TotalSpinsCount"));
		// Closing leaves a next wait of 3 minutes on the end panel and hides its gift button.
		Run("click GiftPanel CloseButton");
		Assert.Equal("FREE GIFT IN TIME 3 M", Game.endPanel.giftLable.text);
		Assert.False(Game.endPanel.giftButton.activeSelf);
	}

	[Fact]
	public void PrizeDrawBuysANewCarToPlayOrDoesNothingWithoutCoins()
	{
		// 100 coins pay for one draw and leave 0; after 50 frames a second car is unlocked and the
		// tip names it as new.
		Game.UpdateCoin(100);
		GameOver();
		Run("click EndPanel ButtonGacha", "click PrizePanel PrizeButton");
		Assert.Equal(0, GameManager.Coin);
		Run("frames 50");
		string tip = Label("PrizePanelTip");
		Assert.Equal(2, Game.GetUnlockCharacterNum());
		Assert.Equal("new! " + Game.prizePanel.characters.Single(c => c.id != "001" && Game.IsUnLockById(c.id)).name, tip);
		// Playing it puts a material whose name is in the tip on the car.
		Run("click PrizePanel PlayButton", "frames 2");
		Assert.Contains(Game.mPlayer.GetComponent<MeshRenderer>().material.name, tip);
		// A second draw with no coins left keeps the box shut and shows no tip, and trying again
		// plays the wrong-button sound.
		GameOver();
		Run("click EndPanel ButtonGacha", "click PrizePanel PrizeButton", "frames 50");
		Assert.False(Game.prizePanel.prizeBox.open);
		Assert.Null(Find("PrizePanelTip"));
		Run("click PrizePanel PrizeAgainButton");
		Assert.True(Sound("UIButtonWrong"));
	}
}
