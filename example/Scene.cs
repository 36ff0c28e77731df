// The host's part: builds the "game" scene and the Resources assets in code, with blank placeholder
// art (empty meshes of a size, plain materials, silent clips), as the engine's editor would hold them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Builds in code everything the engine would load. BuildAssets fills the static prefab, car and
/// character fields once, and BuildScene then reads them to lay out the "game" scene. Each helper
/// below returns the object or component it made, so calls can nest.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Tag and parent are applied before SetActive, so an object made with active false is already
	/// in place under its parent. For example, Obj(name + "Light", null, false) gives an inactive
	/// root object.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		if (parent != null) g.transform.parent = parent;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// The setter runs right after AddComponent returns, within the same call, so a lambda that
	/// captures locals sees their current values. A null setter leaves the component's defaults.
	/// </summary>
	static T Add<T>(GameObject g, Action<T> set = null) where T : Component
	{
		T c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	// A private field that the engine's inspector would set.
	static void SetField(object target, string field, object value)
	{
		// Searches only instance fields, private ones included, of the target's runtime type. If
		// the name matches none, GetField returns null and SetValue then throws a
		// NullReferenceException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	static Mesh MeshOf(string name, float x, float y, float z)
	{
		// The bounds rest on the origin rather than surrounding it, because the centre is raised
		// by half the height. For Building (6, 12, 6) the centre is (0, 6, 0), and the box spans y
		// 0 to 12 and is 6 wide and 6 deep.
		return new Mesh { name = name, bounds = new Bounds(new Vector3(0, y / 2, 0), new Vector3(x, y, z)) };
	}

	/// <summary>
	/// Every model gets a filter, a renderer and a collider. A model given no material gets a fresh
	/// one named after it, so no two such models share a material.
	/// </summary>
	static GameObject Model(string name, Mesh mesh, Material material = null, string tag = "Untagged", Transform parent = null)
	{
		GameObject g = Obj(name, parent, true, tag);
		Add<MeshFilter>(g, f => f.mesh = mesh);
		Add<MeshRenderer>(g, r => r.material = material ?? new Material { name = name });
		Add<Collider>(g);
		return g;
	}

	/// <summary>
	/// Adds only a ParticleSystem with its timing set, in seconds. Of the effects built here, only
	/// the Destruction children pass false for playOnAwake.
	/// </summary>
	static GameObject Effect(string name, bool loop, float duration, float lifetime, bool playOnAwake = true)
	{
		GameObject g = Obj(name);
		Add<ParticleSystem>(g, p => { p.loop = loop; p.duration = duration; p.startLifetime = lifetime; p.playOnAwake = playOnAwake; });
		return g;
	}

	/// <summary>
	/// AudioClip.Create takes 22050 samples, 1 channel, 44100 Hz and no streaming, so 22050 / 44100
	/// gives a silent mono clip of 0.5 seconds.
	/// </summary>
	static AudioClip Clip(string name) { return AudioClip.Create(name, 22050, 1, 44100, false); }
	/// <summary>
	/// Spreads the keys evenly over time 0 to 1. Curve(1f, 1.2f, 1f) gives keys (0, 1), (0.5, 1.2)
	/// and (1, 1), and Curve(0f, 1f) gives a ramp from (0, 0) to (1, 1).
	/// </summary>
	static AnimationCurve Curve(params float[] values) { return new AnimationCurve(values.Select((v, i) => new Keyframe(i / (float)(values.Length - 1), v)).ToArray()); }

	static UILabel Label(string name, Transform parent, string text = "") { return Add<UILabel>(Obj(name, parent), l => l.text = text); }
	/// <summary>
	/// Each tween starts disabled, so it does not play until some code enables it, as
	/// BlackFade.Fade does. When it finishes, UITweener sends message to receiver if both are set.
	/// </summary>
	static T Tween<T>(GameObject g, float duration, GameObject receiver = null, string message = null) where T : UITweener
	{
		return Add<T>(g, t => { t.duration = duration; t.eventReceiver = receiver; t.callWhenFinished = message; t.enabled = false; });
	}

	/// <summary>
	/// Indexed by the car loop in BuildAssets, which runs i from 0 to 2.
	/// </summary>
	static readonly string[] CarNames = { "Red Car", "Blue Car", "Green Car" };
	/// <summary>
	/// Filled by BuildAssets and read by BuildScene under the keys "Ground", "River" and
	/// "BlackFade".
	/// </summary>
	static Dictionary<string, GameObject> prefabs;
	/// <summary>
	/// This one list is given to both CharacterPanel and PrizePanel, so both panels hold the same
	/// three Character components.
	/// </summary>
	static List<Character> characters;
	static List<GameManager.PlayerData> cars;

	/// <summary>Registers the assets once and the scene builder with the engine.</summary>
	public static void Register()
	{
		// The finally clears the flag even if building throws, so the flag never stays set once
		// Register returns or fails.
		Host.BuildingAssets = true;
		try { BuildAssets(); }
		finally { Host.BuildingAssets = false; }
		// Only the builder is registered here. BuildScene depends on the static fields that
		// BuildAssets has just filled.
		Host.AddScene("game", BuildScene);
	}

	static void BuildAssets()
	{
		prefabs = new Dictionary<string, GameObject>();
		Host.AddResource("Audio/Mixer/MasterMixer", new AudioMixer("MasterMixer", new[] { "SFX", "Music" }, "SFXVolume", "MusicVolume"));
		// Adds one silent clip per GameSoundType name, at the path the enum's summary gives. For
		// example, PickUpCoin becomes "Audio/SFX/PickUpCoin_SFX".
		foreach (string sound in Enum.GetNames(typeof(GameSoundType))) Host.AddResource("Audio/SFX/" + sound + "_SFX", Clip(sound + "_SFX"));

		GameObject emitter = Effect("BuildingDestructionEmitter", true, 6f, 1f);
		Add<EffectDestruction>(emitter);
		Host.AddResource("Effects/BuildingDestructionEmitter", emitter);
		GameObject destruction = Obj("Destruction");
		foreach (string ps in new[] { "DestructionDebris_PS", "DestructionBurst_PS", "DestructionSmoke_PS" })
			Effect(ps, false, 1f, 1f, false).transform.parent = destruction.transform;
		Host.AddResource("Effects/Destruction", destruction);

		GameObject blood = Effect("Blood", false, 0.3f, 0.5f);
		Add<EffectPlayInChildren>(blood, e => e.isAutoPlay = true);
		GameObject muzzle = Effect("MuzzleFlash", false, 0.1f, 0.2f);
		Add<DesGo>(muzzle, d => d.lifeTime = 0.5f);
		GameObject groundBurst = Effect("GroundBurst", false, 0.2f, 0.5f);
		Add<DesGo>(groundBurst, d => d.lifeTime = 1.5f);
		Add<BlastScript>(Obj("Debris", groundBurst.transform), b => b.maxOffset = 2f);
		GameObject waterBurst = Effect("WaterBurst", false, 0.5f, 1f);
		Add<DesGo>(waterBurst, d => d.lifeTime = 2f);

		GameObject coin = Model("Coin", MeshOf("Coin", 1, 1, 0.2f));
		Add<Coin>(coin);
		Add<RotateSelf>(coin, r => { r.mRotAxis = RotAxis.AxisY; r.mRotSpeed = 3f; });
		GameObject health = Model("Health", MeshOf("HealthSmall", 1, 1, 1));
		Add<Health>(health, h => { h.healthSmall = health.GetComponent<MeshFilter>().mesh; h.healthBig = MeshOf("HealthBig", 2, 2, 2); h.meshFilter = health.GetComponent<MeshFilter>(); });
		GameObject power = Model("Power", MeshOf("Power", 1, 1, 1));
		Add<Power>(power, p => { p.meshFilter = power.GetComponent<MeshFilter>(); p.powerMeshs = new List<Mesh> { MeshOf("Bolt", 1, 1, 1), MeshOf("Battery", 1, 2, 1) }; });

		// Tagged "Civilian", whereas the building, house, tree, statue, tank and soldier are
		// tagged "Monster". The blood it holds is the same Blood prefab the soldier and aircraft
		// use.
		GameObject civilian = Model("Civilian", MeshOf("Civilian", 0.5f, 1.8f, 0.5f), null, "Civilian");
		Add<CivilianItem>(civilian, c => { c.mMeshFilter = civilian.GetComponent<MeshFilter>(); c.mCivilianMeshs = new List<Mesh> { MeshOf("Man", 0.5f, 1.8f, 0.5f), MeshOf("Woman", 0.5f, 1.7f, 0.5f) }; c.blood = blood; });
		Add<VoxAnim>(civilian, v => v.ac = Curve(1f, 1.2f, 1f));

		GameObject building = Model("Building", MeshOf("Building", 6, 12, 6), null, "Monster");
		// Building is the only item given the civilian and all three pickups; House sets nothing
		// but its destructionWeight.
		Add<BuildingItem>(building, b => { b.destructionWeight = 10; b.myScore = 5; b.mCivilian = civilian; b.mPickUpCoin = coin; b.mPickUpHealth = health; b.mPickUpPower = power; });
		Add<AudioSource>(building);
		Add<RandomAudioClip>(building, r => { r.audioClips = new[] { Clip("Crash1"), Clip("Crash2") }; r.playOnAwake = false; });
		GameObject house = Model("House", MeshOf("House", 4, 4, 4), null, "Monster");
		Add<BuildingItem>(house, b => b.destructionWeight = 1);
		GameObject tree = Model("Tree", MeshOf("Tree", 2, 5, 2), null, "Monster");
		Add<TreeItem>(tree);
		GameObject statue = Model("Statue", MeshOf("Statue", 2, 4, 2), null, "Monster");
		Add<StaticItem>(statue, s => { s.houseFloor = Model("Floor", MeshOf("Floor", 1, 0.1f, 1)); s.myScore = 2; });

		// The bullet has a collider but no mesh. The tank, soldier and aircraft all fire this one
		// prefab, and its onGroundExp is the GroundBurst effect.
		GameObject bullet = Obj("Bullet");
		Add<Collider>(bullet);
		Add<Bullet>(bullet, b => { b.lifeTime = 3f; b.flySpeed = 12f; b.onGroundExp = groundBurst; });
		GameObject tank = Model("Tank", MeshOf("Tank", 3, 2, 4), null, "Monster");
		Transform turret = Obj("Turret", tank.transform).transform;
		GameObject tankFire = Obj("FirePoint", turret);
		// The fire point sits 1.5 up and 2 forward in the turret's space, and holds the shot
		// sound, which is set not to play on awake.
		tankFire.transform.localPosition = new Vector3(0, 1.5f, 2f);
		Add<AudioSource>(tankFire, a => { a.clip = Clip("Shot"); a.playOnAwake = false; });
		Add<EnemyItem>(tank, e => { e.mFireBody = turret; e.mFirePoint = new List<Transform> { tankFire.transform }; e.mBullet = bullet; e.muzzleFlash = muzzle; e.mIsLookAtPlayer = true; e.mLookAtArea = 12f; e.sourceRateOfFire = 1.5f; e.isEnableTankAI = true; e.blood = groundBurst; e.myScore = 3; });
		GameObject soldier = Model("Soldier", MeshOf("Soldier", 0.5f, 1.8f, 0.5f), null, "Monster");
		// Unlike the tank and aircraft, the soldier fires from its own transform and has an empty
		// fire point list.
		Add<EnemyItem>(soldier, e => { e.mFireBody = soldier.transform; e.mFirePoint = new List<Transform>(); e.mBullet = bullet; e.isHuman = true; e.blood = blood; e.myScore = 2; });
		GameObject aircraft = Model("Aircraft", MeshOf("Aircraft", 4, 1, 4));
		GameObject planeFire = Obj("FirePoint", aircraft.transform);
		Add<PlaneItem>(aircraft, p => { p.mFireBody = aircraft.transform; p.mFirePoint = new List<Transform> { planeFire.transform }; p.mBullet = bullet; p.muzzleFlash = muzzle; p.blood = blood; p.mLookAtArea = 12f; p.sourceRateOfFire = 2f; });

		// Creates one plain material per GameStyle name in declaration order, so styles[0] to
		// styles[4] are Desert, Grass, Dark, Hallow and Tree. The field assignments below depend
		// on that order.
		Material[] styles = Enum.GetNames(typeof(GameStyle)).Select(n => new Material { name = n }).ToArray();
		// Every tile starts with the desert material showing, and its six PlaneCtrl item lists
		// start empty, so callers fill only the lists they need.
		Func<string, Mesh, string, GameObject> tile = (name, mesh, tag) =>
		{
			GameObject g = Model(name, mesh, styles[0], tag);
			Add<PlaneCtrl>(g, p =>
			{
				p.meshRenderer = g.GetComponent<MeshRenderer>();
				p.materialDesert = styles[0]; p.materialGrass = styles[1]; p.materialDark = styles[2]; p.materialHallow = styles[3]; p.materialTree = styles[4];
				p.mBuildingItemDesert = new List<GameObject>(); p.mBuildingItemGrass = new List<GameObject>(); p.mBuildingItemDark = new List<GameObject>();
				p.mBuildingItemHallow = new List<GameObject>(); p.mBuildingItemTree = new List<GameObject>(); p.mMineItem = new List<GameObject>();
			});
			return g;
		};
		// Each tile is 30 by 30, which matches the 30-unit spacing of the grid of copies in
		// BuildScene.
		GameObject ground = tile("Ground", MeshOf("Ground", 30, 0.1f, 30), "Ground");
		PlaneCtrl groundCtrl = ground.GetComponent<PlaneCtrl>();
		groundCtrl.mBuildingItemDesert.AddRange(new[] { building, house, statue });
		groundCtrl.mBuildingItemGrass.AddRange(new[] { building, tree, house });
		groundCtrl.mBuildingItemDark.AddRange(new[] { building, statue });
		groundCtrl.mBuildingItemHallow.AddRange(new[] { house, tree });
		groundCtrl.mBuildingItemTree.AddRange(new[] { tree, building });
		groundCtrl.mMineItem.AddRange(new[] { tank, soldier, aircraft });
		// The river's PlaneCtrl lists all stay empty, and it adds PlaneRiver with the water burst.
		// It is tagged "Water", while the ground tile is tagged "Ground".
		GameObject river = tile("River", MeshOf("River", 30, 0.1f, 30), "Water");
		Add<PlaneRiver>(river, r => r.explosionWater = waterBurst);
		prefabs["Ground"] = ground;
		prefabs["River"] = river;

		GameObject chainBall = Obj("ChainBall");
		GameObject chain = Obj("Chain", chainBall.transform);
		Add<Rigidbody>(chain);
		GameObject ball = Model("Ball", MeshOf("Ball", 2, 2, 2), null, "Untagged", chainBall.transform);
		// The ball hangs 3 units behind the chain ball's root, and the ball and the chain each
		// have their own Rigidbody.
		ball.transform.localPosition = new Vector3(0, 0, -3f);
		Add<Rigidbody>(ball);
		Add<Ball>(ball);
		// Add returns the new joint, so the joint on the chain becomes mChainFirstJoint.
		// PlayerCtrl.Start later copies this prefab 2 units behind the car and hooks it to the
		// car's Rigidbody.
		Add<ChainBall>(chainBall, c => { c.mChainFirstJoint = Add<ConfigurableJoint>(chain); c.mBall = ball.GetComponent<Rigidbody>(); });

		cars = new List<GameManager.PlayerData>();
		characters = new List<Character>();
		Material locked = new Material { name = "Locked" };
		// Builds each of the three cars twice with the same paint: once as a drivable car with a
		// Rigidbody and PlayerCtrl, and once as a spinning model for car select and the prize
		// draw.
		for (int i = 0; i < 3; i++)
		{
			// Ids run "001", "002" and "003", and the same id links each PlayerData to its
			// Character.
			string id = "00" + (i + 1);
			Material paint = new Material { name = CarNames[i] };
			GameObject car = Model("Car", MeshOf("Car", 2, 1.5f, 3), paint, "Player");
			Add<Rigidbody>(car);
			// mChainBall is private, so it is set by reflection. The Rigidbody added just before
			// is the one PlayerCtrl.Start passes to SetHook.
			SetField(Add<PlayerCtrl>(car), "mChainBall", chainBall.GetComponent<ChainBall>());
			// Only the first car starts unlocked, with an empty price; the other two are priced
			// "$0.99".
			cars.Add(new GameManager.PlayerData { id = id, unlocked = i == 0, prefab = car.GetComponent<PlayerCtrl>(), price = i == 0 ? string.Empty : "$0.99" });
			GameObject model = Model(CarNames[i], MeshOf("Car", 2, 1.5f, 3), paint);
			Add<RotateSelf>(model, r => r.mRotAxis = RotAxis.AxisY);
			// The setter reads i while Add runs, before the loop advances, so each Character gets
			// its own id and price.
			Character c = Add<Character>(model, m => { m.id = id; m.priceFormat = i == 0 ? string.Empty : "$0.99"; });
			// lockMaterial is private as well. Character.UpdateCharacter shows it while isLock is
			// set and shows the car's paint otherwise.
			SetField(c, "lockMaterial", locked);
			characters.Add(c);
		}

		// BlackFade's Awake keeps this object across reloads. Its one-second alpha tween stays off
		// until Fade runs it from 1 to 0.
		GameObject fade = Obj("BlackFade");
		Add<BlackFade>(fade);
		Tween<TweenAlpha>(fade, 1f);
		prefabs["BlackFade"] = fade;
	}

	// The prize and gift panels share one layout: a 3D box that opens, a light, an effect, a splash.
	static T BoxPanel<T>(string name, Transform ui) where T : MonoBehaviour
	{
		// The panel starts hidden under the UI root, while the light and the box anchor are
		// inactive root objects of their own.
		GameObject panel = Obj(name, ui, false);
		GameObject light = Obj(name + "Light", null, false);
		GameObject anchor = Obj(name + "Anchor", null, false);
		GameObject box = Obj(name + "Box", anchor.transform);
		GameObject mesh = Obj(name + "BoxMesh", box.transform);
		Add<MeshFilter>(mesh);
		GameObject effect = Obj(name + "Effect", anchor.transform, false);
		Add<ParticleSystem>(effect);
		Add<ParticlesIgnoreTimeScale>(effect);
		Add<PrizeBox>(box, b =>
		{
			// When the gift mesh's half-second scale from 1 to 1.5 ends, UITweener sends
			// "DestoryBox" to the box that holds PrizeBox.
			b.meshScale = Tween<TweenScale>(mesh, 0.5f, box, "DestoryBox");
			b.meshScale.to = Vector3.one * 1.5f;
			b.prizeEffect = effect.GetComponent<ParticleSystem>();
			b.meshGift = mesh;
			b.giftMeshs = new List<Mesh> { MeshOf("GiftA", 1, 1, 1), MeshOf("GiftB", 1, 1, 1) };
			b.giftObjMeshs = new List<GameObject> { Obj(name + "Ribbon1", box.transform), Obj(name + "Ribbon2", box.transform) };
		});
		GameObject splash = Obj(name + "Splash", panel.transform, false);
		T script = Add<T>(panel);
		// The compiler knows T only as a MonoBehaviour, so dynamic resolves these member names at
		// run time. PrizePanel and GiftPanel must each have fields with these names and compatible
		// types, or the assignment throws.
		dynamic s = script;
		s.prizeLight = light;
		s.prizeBoxAncthor = anchor;
		s.effect = Obj(name + "Shine", panel.transform, false);
		s.prizeBox = box.GetComponent<PrizeBox>();
		s.BtnPre = Obj(name + "BtnPre", panel.transform);
		s.BtnBehind = Obj(name + "BtnBehind", panel.transform, false);
		s.buttomTip = Label(name + "Tip", panel.transform);
		s.splash = Tween<TweenAlpha>(splash, 0.3f);
		return script;
	}

	/// <summary>
	/// Lays out the scene from the assets in this order: the camera, the managers, the 3 by 3 tile
	/// grid, and then the UI panels that are wired into GameManager.
	/// </summary>
	static void BuildScene()
	{
		GameObject camRoot = Obj("CamRoot");
		Add<CamRoot>(camRoot);
		// Tagged MainCamera so that Camera.main finds it, which SoundManager.Start needs in order
		// to reach the AudioListener added below. Placed at (-20, 30, -20), it faces the origin.
		GameObject cam = Obj("Main Camera", camRoot.transform, true, "MainCamera");
		cam.transform.localPosition = new Vector3(-20, 30, -20);
		cam.transform.LookAt(Vector3.zero);
		Add<Camera>(cam);
		Add<AudioListener>(cam);
		Add<CamShake>(cam, c => c.ac = Curve(0f, 1f));
		Add<CaptureCam>(cam);

		GameObject music = Obj("MusicManager");
		Add<AudioSource>(music, a => { a.clip = Clip("Theme"); a.loop = true; a.playOnAwake = false; });
		Add<MusicManager>(music);
		Add<SoundManager>(Obj("SoundManager"));
		Add<iCloudGameData>(Obj("iCloudGameData"));
		Add<PlaneManager>(Obj("PlaneManager"), p => p.mPlanes = new List<GameObject> { prefabs["Ground"], prefabs["River"] });
		// Places nine Ground copies at x and z of -30, 0 and 30. Each is renamed "Ground" to drop
		// the "(Clone)" suffix, so Shell.Find returns the first of the nine.
		for (int x = -1; x <= 1; x++)
			for (int z = -1; z <= 1; z++)
				UnityEngine.Object.Instantiate(prefabs["Ground"], new Vector3(x * 30, 0, z * 30), Quaternion.identity).name = "Ground";

		Add<Fix3dTextCS>(Obj("ArabicTitle"), f => { f.text = "مدينة 2"; f.gameObject.AddComponent<TextMesh>(); });
		Add<FixGUITextCS>(Obj("ArabicText"), f => { f.text = "اضغط للبدء"; f.gameObject.AddComponent<GUIText>(); });
		Add<SetArabicTextExample>(Obj("ArabicExample"), f => { f.text = "مرحبا"; f.gameObject.AddComponent<GUIText>(); });

		Transform ui = Obj("UI Root").transform;
		GameObject gm = Obj("GameManager");
		GameManager game = gm.AddComponent<GameManager>();
		game.mBlackFade = prefabs["BlackFade"];
		game.mPlayerPrefabs = cars;
		// The menu music and the alert sound sit on inactive root objects, each with its own
		// AudioSource and clip.
		game.menuMusic = Obj("MenuMusic", null, false);
		Add<AudioSource>(game.menuMusic, a => a.clip = Clip("Menu"));
		game.alertSound = Obj("AlertSound", null, false);
		Add<AudioSource>(game.alertSound, a => a.clip = Clip("Alert"));
		GameObject coinIcon = Obj("CoinIcon", ui);
		// The coin icon's pop is a 0.3 s scale tween from 1.3 back to 1, which stays off until it
		// is enabled.
		Tween<TweenScale>(coinIcon, 0.3f).from = Vector3.one * 1.3f;
		game.coinLabel = Label("CoinLabel", coinIcon.transform);

		game.menuPanel = Add<MenuPanel>(Obj("MenuPanel", ui));

		Transform panel = Obj("GamePanel", ui, false).transform;
		game.gamePanel = Add<GamePanel>(panel.gameObject, p =>
		{
			p.mBloodBar = Add<UISlider>(Obj("BloodBar", panel));
			p.mPowerBar = Add<UISlider>(Obj("PowerBar", panel));
			p.mScoreLabel = Label("ScoreLabel", panel);
			p.mBloodBarIcon = Obj("BloodIcon", panel);
			p.mPowerBarIcon = Obj("PowerIcon", panel);
			Tween<TweenScale>(p.mBloodBarIcon, 0.3f).from = Vector3.one * 1.3f;
			Tween<TweenScale>(p.mPowerBarIcon, 0.3f).from = Vector3.one * 1.3f;
			// Creates seven badges, "Badge1" to "Badge7", all hidden at the start.
			p.mBadges = Enumerable.Range(1, 7).Select(i => Obj("Badge" + i, panel, false)).ToArray();
		});
		// The two turn buttons differ only in isLeft; the right one keeps the default.
		Add<TrunBt>(Obj("TurnLeft", panel), t => t.isLeft = true);
		Add<TrunBt>(Obj("TurnRight", panel));

		panel = Obj("EndPanel", ui, false).transform;
		game.endPanel = Add<EndPanel>(panel.gameObject, p =>
		{
			Func<string, GameObject> banner = name =>
			{
				GameObject b = Obj(name, panel);
				// Each banner slides in from x = -1500 over 0.4 s and then sends
				// "BannerAnimFinish" to the EndPanel object.
				TweenPosition t = Tween<TweenPosition>(b, 0.4f, panel.gameObject, "BannerAnimFinish");
				t.from = new Vector3(-1500, 0, 0);
				return b;
			};
			p.bannerAds = banner("BannerAds");
			p.bannerGift = banner("BannerGift");
			p.bannerPrize = banner("BannerPrize");
			p.bannerRate = banner("BannerRate");
			p.scoreLabel = Label("EndScoreLabel", panel);
			p.highscoreLabel = Label("HighScoreLabel", panel);
			p.adsButton = Obj("AdsButton", p.bannerAds.transform);
			p.giftButton = Obj("GiftButton", p.bannerGift.transform);
			p.rateButton = Obj("RateButton", p.bannerRate.transform);
			p.adsLabel = Label("AdsLabel", p.bannerAds.transform);
			p.giftLable = Label("GiftLabel", p.bannerGift.transform);
			p.prizeLable = Label("PrizeLabel", p.bannerPrize.transform);
			p.rateLabel = Label("RateLabel", p.bannerRate.transform);
			p.sharePhoto = Add<UITexture>(Obj("SharePhoto", panel));
			p.shareUI = Obj("ShareUI", panel, false);
		});

		panel = Obj("PausePanel", ui, false).transform;
		game.pausePanel = Add<PausePanel>(panel.gameObject, p =>
		{
			p.unPauseButton = Add<UIButton>(Obj("UnPauseButton", panel));
			p.unPauseLable = Label("UnPauseLabel", panel);
		});

		panel = Obj("CharacterPanel", ui, false).transform;
		game.characterPanel = Add<CharacterPanel>(panel.gameObject, p =>
		{
			p.playerPrefabs = characters;
			p.characterAnchor = Obj("CharacterAnchor", null, false).transform;
			p.characterLight = Add<Light>(Obj("CharacterLight", null, false));
			p.characterName = Label("CharacterName", panel);
			p.playButton = Obj("PlayButton", panel);
			p.priceLabel = Label("PriceLabel", panel);
			p.playIcon = Obj("PlayIcon", panel);
			p.countLabel = Label("CountLabel", panel);
			p.unLockEffect = Obj("UnLockEffect", panel, false);
		});

		game.prizePanel = BoxPanel<PrizePanel>("PrizePanel", ui);
		// prizePanel is typed as PrizePanel, so its characters list is set directly rather than
		// through dynamic.
		game.prizePanel.characters = characters;
		game.giftPanel = BoxPanel<GiftPanel>("GiftPanel", ui);
		game.giftPanel.giftContent = Obj("GiftContent", game.giftPanel.transform, false);
		// The gift content grows from zero to full size over 0.3 s once its tween is enabled.
		Tween<TweenScale>(game.giftPanel.giftContent, 0.3f).from = Vector3.zero;
		game.giftPanel.giftLabel = Label("GiftCoinLabel", game.giftPanel.giftContent.transform);

		panel = Obj("SettingPanel", ui, false).transform;
		game.settingPanel = Add<SettingPanel>(panel.gameObject, p =>
		{
			p.SoundIcon = Add<UISprite>(Obj("SoundIcon", panel));
			p.Batterybg = Add<UISprite>(Obj("BatteryBg", panel));
		});

		panel = Obj("EveryPlayPanel", ui, false).transform;
		game.everyPlayPanel = Add<EveryPlayPanel>(panel.gameObject, p =>
		{
			p.buttonFaceCam = Obj("ButtonFaceCam", panel);
			p.buttonRecordShare = Obj("ButtonRecordShare", panel);
			p.record = Add<UISprite>(Obj("RecordIcon", panel));
		});

		panel = Obj("NewGamePanel", ui, false).transform;
		game.newGamePanel = Add<NewGamePanel>(panel.gameObject, p =>
		{
			p.obj1 = Obj("NewGame1", panel);
			p.obj2 = Obj("NewGame2", panel);
			p.obj3 = Obj("NewGame3", panel);
		});
	}
}
