// Stand-in for the Unity engine (part of stubs/UnityEngine/): the frame loop, scene loading, time,
// input, prefs and resources, and the host's side (marked below) that plays the engine's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> live = new List<Component>();
		internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		internal static List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static string pendingScene;
		static bool loading;
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// A message method of any visibility, in the script's class or a base class; argc -1 takes any.
		internal static MethodInfo Method(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && (argc < 0 ? x.GetParameters().Length <= 1 : x.GetParameters().Length == argc));
			return methods[(type, name, argc)] = m;
		}

		static void Invoke(MethodInfo m, Object target, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException, " (" + m.DeclaringType.Name + "." + m.Name + ")"); }
		}

		// A script's exception is logged and the engine goes on, as in the engine.
		static void Report(Exception e, string where)
		{
			Host.Errors.Add(e.ToString());
			Console.WriteLine(e.GetType().Name + ": " + e.Message + where);
		}

		static void Call(Behaviour b, string name)
		{
			MethodInfo m = b is MonoBehaviour ? Method(b.GetType(), name, 0) : null;
			if (m != null) Invoke(m, b, null);
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool found = false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo m = Method(b.GetType(), name, -1);
				if (m == null) continue;
				found = true;
				Invoke(m, b, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			return found;
		}

		internal static void Refresh(GameObject go)
		{
			foreach (Transform t in go.transform.Hierarchy())
				foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToArray()) Refresh(b);
		}

		// Awake when the object is first active; OnEnable and OnDisable on each change.
		internal static void Refresh(Behaviour b)
		{
			if (loading || b.owner.isAsset || b.destroyed || b.owner.destroyed) return;
			if (b.owner.activeInHierarchy && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
			bool active = b.owner.activeInHierarchy, run = active && b.enabled;
			if (run != b.running) { b.running = run; Call(b, run ? "OnEnable" : "OnDisable"); }
			if (!active) routines.RemoveAll(r => r.owner == b);
		}

		internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component from, Component to)>();
			foreach (Transform t in source.transform.Hierarchy())
			{
				GameObject g = t.gameObject, copy = new GameObject(g.name) { tag = g.tag, active = g.active };
				map[g] = copy;
				map[t] = copy.transform;
				if (t != source.transform) copy.transform.SetParentLocal((Transform)map[t.parent]);
				copy.transform.localPosition = t.localPosition;
				copy.transform.localRotation = t.localRotation;
				copy.transform.localScale = t.localScale;
				foreach (Component c in g.components.Where(c => !(c is Transform)))
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					map[c] = n;
					pairs.Add((c, n));
					copy.Attach(n);
				}
			}
			foreach (var (from, to) in pairs) CopyFields(from, to, from.GetType(), map);
			GameObject root = (GameObject)map[source];
			root.name += "(Clone)";
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = rotation ?? source.transform.rotation;
			if (!root.isAsset) Refresh(root);
			return (T)map[original];
		}

		// Copies what the engine serializes: public and [SerializeField] fields of scripts, the
		// state of the engine's own components, and enabled.
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
			for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((t.Namespace == "UnityEngine" || f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
						f.SetValue(to, Copy(f.GetValue(from), map));
		}

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object c) ? c : o;
				case Array a:
					Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
					return array;
				case System.Collections.IList l when value.GetType().IsGenericType:
					var list = (System.Collections.IList)Activator.CreateInstance(value.GetType());
					foreach (object x in l) list.Add(Copy(x, map));
					return list;
			}
			Type type = value.GetType();
			// Here a value of any other type, such as a Dictionary, is shared by reference between
			// the original and the clone. Unity does not serialize such fields, so its clone keeps
			// the value that its own field initializer made.
			if (!type.IsClass || type.Assembly != typeof(Engine).Assembly || !type.IsDefined(typeof(SerializableAttribute))) return value;
			object copy = RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, copy, type, map);
			return copy;
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject g)
			{
				var all = g.transform.Hierarchy().Select(t => t.gameObject).ToList();
				var behaviours = all.SelectMany(x => x.components.OfType<Behaviour>()).ToList();
				foreach (Behaviour b in behaviours) if (b.running) { b.running = false; Call(b, "OnDisable"); }
				foreach (Behaviour b in behaviours) if (b.awoken) Call(b, "OnDestroy");
				g.transform.parent?.children.Remove(g.transform);
				foreach (GameObject x in all)
				{
					x.destroyed = true;
					objects.Remove(x);
					foreach (Component c in x.components) { c.destroyed = true; live.Remove(c); }
				}
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is Behaviour b && b.running) { b.running = false; Call(b, "OnDisable"); }
				if (c is Behaviour d && d.awoken) Call(d, "OnDestroy");
				c.destroyed = true;
				c.owner.components.Remove(c);
				live.Remove(c);
			}
			else o.destroyed = true;
			invokes.RemoveAll(i => i.owner == null);
			routines.RemoveAll(r => r.owner == null);
		}

		static void LoadScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
			loading = true;
			try { scenes[name](); }
			finally { loading = false; }
			foreach (Behaviour b in live.OfType<Behaviour>().ToArray()) Refresh(b);
		}

		// Runs the routine on to its next yield; false when it has ended.
		internal static bool Step(Coroutine c)
		{
			try { if (!c.routine.MoveNext()) return false; }
			catch (Exception e) { Report(e, string.Empty); return false; }
			// Only WaitForSeconds delays the routine here. Any other yielded value, such as null
			// or an inner routine, resumes it on the next frame, whereas Unity waits until a
			// yielded inner coroutine has finished.
			c.wakeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			return true;
		}

		// One frame: Start before the first Update, then Update, particles, Invoke, coroutines,
		// LateUpdate, and the destroys that are due.
		internal static void Frame(float dt)
		{
			if (pendingScene != null) LoadScene();
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			// Here this adds up the steps the host passes to Frame rather than reading a clock, so
			// it can run ahead of or behind wall time; in Unity it is the real time since startup.
			Time.realtimeSinceStartup += dt;
			MonoBehaviour[] scripts = live.OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour m in scripts) if (m.running && !m.started) { m.started = true; Call(m, "Start"); }
			foreach (MonoBehaviour m in scripts) if (m.running && m.started) Call(m, "Update");
			foreach (ParticleSystem p in live.OfType<ParticleSystem>().ToArray()) if (p.gameObject.activeInHierarchy) p.Step(Time.deltaTime);
			foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (i.owner != null) Invoke(Method(i.owner.GetType(), i.method, 0), i.owner, null);
			}
			foreach (Coroutine c in routines.ToArray())
				if (c.frame != Time.frameCount && routines.Contains(c) && c.wakeAt <= Time.time && !Step(c)) routines.Remove(c);
			foreach (MonoBehaviour m in scripts) if (m.running && m.started) Call(m, "LateUpdate");
			for (var due = DueDestroys(); due.Count > 0; due = DueDestroys())
				foreach (var d in due) DestroyNow(d.obj);
			Input.anyKeyDown = false;
			Input.buttonDown = Input.buttonUp = false;
		}

		static List<(Object obj, float at)> DueDestroys()
		{
			var due = destroyQueue.Where(d => d.at <= Time.time).ToList();
			destroyQueue.RemoveAll(d => d.at <= Time.time);
			return due;
		}
	}

	/// <summary>The host's side: what the engine's editor, player loop, physics and input give.</summary>
	public static class Host
	{
		/// <summary>While set, new objects are prefab assets: they get no messages until instantiated.</summary>
		public static bool BuildingAssets;
		/// <summary>Exceptions that scripts threw; the engine logs them and goes on.</summary>
		public static List<string> Errors = new List<string>();

		public static void AddScene(string name, Action build) { Engine.scenes[name] = build; }
		public static void AddResource(string path, Object asset) { Engine.resources[path] = asset; }
		public static void Frame(float dt = 1f / 60f) { Engine.Frame(dt); }
		public static void Key() { Input.anyKeyDown = true; }

		public static void Mouse(bool down, bool up, Vector3 position)
		{
			Input.mousePosition = position;
			if (down) Input.anyKeyDown = Input.buttonDown = Input.button = true;
			if (up) { Input.buttonUp = true; Input.button = false; }
		}

		/// <summary>The physics engine's trigger contact: OnTriggerEnter on both, each with the other's Collider.</summary>
		public static void Contact(GameObject a, GameObject b)
		{
			Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
			// Only a Collider on each object is checked here; in Unity a trigger message also
			// needs one collider set as a trigger and a Rigidbody on one of the two objects.
			if (ca == null || cb == null) { Console.WriteLine("no contact: both objects need a Collider"); return; }
			Engine.Send(a, "OnTriggerEnter", cb);
			Engine.Send(b, "OnTriggerEnter", ca);
		}

		public static IEnumerable<GameObject> Objects { get { return Engine.objects.Where(g => g.activeInHierarchy).ToList(); } }

		/// <summary>Forgets every object, scene, resource and pref, as a new process of the engine.</summary>
		public static void Reset()
		{
			Engine.objects.Clear(); Engine.live.Clear(); Engine.destroyQueue.Clear(); Engine.invokes.Clear(); Engine.routines.Clear();
			Engine.scenes.Clear(); Engine.resources.Clear(); Engine.pendingScene = null; Errors.Clear();
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = Time.unscaledDeltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
			Input.mousePosition = Vector3.zero; Input.anyKeyDown = Input.button = Input.buttonDown = Input.buttonUp = false;
			AudioListener.volume = 1;
			PlayerPrefs.data = null;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Input
	{
		internal static bool button, buttonDown, buttonUp;
		public static bool anyKeyDown { get; internal set; }
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 can be down here, so 1 and 2 always give false, unlike Unity, which also
		/// reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Object o) ? o : null; }
	}

	public static class Application
	{
		/// <summary>
		/// The frame loop here does not use it: frames come only when the host calls Host.Frame,
		/// with the step the host chooses.
		/// </summary>
		public static int targetFrameRate;
		/// <summary>The host only plays; there is no edit mode.</summary>
		public static bool isPlaying => true;
		/// <summary>GAME_DATA_PATH when set, else a folder in the user's local data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		/// <summary>
		/// Prints the link instead of opening it in the system browser as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
	}

	public static class QualitySettings { public static int vSyncCount; }
	/// <summary>
	/// Fixed, assignable values here; in Unity these report the current window or screen size in
	/// pixels and are read-only.
	/// </summary>
	public static class Screen { public static int width = 640, height = 360; }

	/// <summary>Prefs kept in persistentDataPath/PlayerPrefs.json; Save writes them.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> data;
		static string file;

		static Dictionary<string, object> Data
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (data != null && path == file) return data;
				file = path;
				data = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
						data[kv.Key] = kv.Value.ValueKind == JsonValueKind.Number ? kv.Value.GetInt32() : (object)kv.Value.GetString();
				return data;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Data[key] = value; }
		public static void SetString(string key, string value) { Data[key] = value; }
		public static void Save()
		{
			string json = JsonSerializer.Serialize(Data);
			File.WriteAllText(file, json);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The scene loads at the start of the next frame, as in the engine.</summary>
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
	}
}
