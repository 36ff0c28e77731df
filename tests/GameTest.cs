// Test host: each test gets its own data folder (GAME_DATA_PATH), fresh game statics and a fresh
// engine, then loads the scene that example/ builds and runs its first frame, as the program does.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	// The game's and the stand-ins' static fields as a new process has them; a singleton made at
	// start is made anew.
	static readonly (FieldInfo, object)[] statics = typeof(GameManager).Assembly.GetTypes()
		.Where(t => t.Namespace == null && !t.Name.Contains('<'))
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

	readonly string dataPath = Directory.CreateTempSubdirectory("game-test").FullName;
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter Output = new StringWriter();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Console.SetOut(Output);
		Launch();
	}

	/// <summary>A new process of the game: only the data folder is kept.</summary>
	protected void Launch(int seed = 1)
	{
		foreach (var (field, value) in statics)
			field.SetValue(null, value != null && value.GetType() == field.DeclaringType ? Activator.CreateInstance(value.GetType(), true) : value);
		Host.Reset();
		UnityEngine.Random.InitState(seed);
		Scene.Register();
		SceneManager.LoadScene("game");
		Host.Frame();
	}

	protected static GameManager Game { get { return GameManager.Instance; } }
	protected static void Run(params string[] lines) { foreach (string line in lines) Shell.Run(line); }
	protected static void Frames(int n) { Run("frames " + n); }
	protected static GameObject Find(string name) { return Shell.Find(name); }
	protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
	protected static string Label(string name) { return Get<UILabel>(name).text; }
	protected string DataFile(string name) { return Path.Combine(dataPath, name); }

	/// <summary>A prefab as the tiles hold it, placed in the scene like PlaneCtrl does.</summary>
	protected static GameObject Place(string prefab, Vector3 position)
	{
		PlaneCtrl tile = Get<PlaneCtrl>("Ground");
		GameObject original = tile.mBuildingItemGrass.Concat(tile.mBuildingItemDesert).Concat(tile.mMineItem).First(g => g.name == prefab);
		return UnityEngine.Object.Instantiate(original, position, Quaternion.identity);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}
}
