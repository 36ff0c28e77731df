// Stand-in for the Unity engine (part of stubs/UnityEngine/): the engine's components and assets that
// the scripts use. No physics, rendering or sound: contacts come from the host, pixels are blank,
// clips are silent; particles are counted, not drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class Collider : Component { }
	public class Rigidbody : Component { public float drag; }
	public class ConfigurableJoint : Component { public Rigidbody connectedBody; }
	public class Light : Behaviour { }
	public class GUIText : Behaviour { public string text; }
	public class TextMesh : Component { public string text; }
	public class Mesh : Object { public Bounds bounds; }
	public class Material : Object { }
	public class MeshFilter : Component { public Mesh mesh; }

	public class Renderer : Component
	{
		public Material material;
		/// <summary>The world bounds of the object's mesh (rotation left out).</summary>
		public Bounds bounds
		{
			get
			{
				Mesh mesh = GetComponent<MeshFilter>()?.mesh;
				if (mesh == null) return new Bounds(transform.position, Vector3.zero);
				return new Bounds(transform.TransformPoint(mesh.bounds.center), Vector3.Scale(mesh.bounds.size, transform.lossyScale));
			}
		}
	}
	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
	}

	public class AudioListener : Behaviour { public static float volume = 1f; }

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, playOnAwake = true;
		public Audio.AudioMixerGroup outputAudioMixerGroup;
		public bool isPlaying { get; private set; }
		bool paused;
		/// <summary>
		/// Play only raises the flag, so isPlaying stays true here until Pause, even for a clip
		/// that does not loop; in Unity it turns false once such a clip has played to its end.
		/// </summary>
		public void Play() { isPlaying = true; paused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
	}

	/// <summary>Counts particles: a playing system emits emissionRate a second (for duration
	/// seconds unless it loops), each lives startLifetime seconds.</summary>
	public class ParticleSystem : Component
	{
		public bool loop = true, playOnAwake = true;
		public float duration = 1f, startLifetime = 1f, emissionRate = 10f;
		List<float> particles = new List<float>();
		bool emitting, paused, begun;
		float elapsed, toEmit;

		public int particleCount { get { return particles.Count; } }
		public bool isStopped { get { return !IsAlive(); } }
		public bool IsAlive() { return emitting || particles.Count > 0 || (!begun && playOnAwake); }
		public void Play() { emitting = true; paused = false; elapsed = 0; }
		public void Stop() { emitting = false; }
		public void Emit(int count) { particles.AddRange(Enumerable.Repeat(startLifetime, count)); }

		/// <summary>Advances by t seconds, then pauses, as the engine does.</summary>
		public void Simulate(float t, bool withChildren, bool restart)
		{
			if (restart) { particles.Clear(); elapsed = 0; }
			Advance(t);
			paused = true;
		}

		internal void Step(float dt)
		{
			if (!begun) { begun = true; if (playOnAwake) Play(); }
			if (!paused) Advance(dt);
		}

		void Advance(float dt)
		{
			particles = particles.Select(p => p - dt).Where(p => p > 0).ToList();
			if (!emitting) return;
			toEmit += emissionRate * dt;
			Emit((int)toEmit);
			toEmit -= (int)toEmit;
			elapsed += dt;
			if (!loop && elapsed >= duration) emitting = false;
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Copies nothing here, so the texture's pixels stay blank; in Unity this copies the given
		/// rectangle of the screen into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		/// <summary>
		/// Does nothing here; in Unity it uploads the changed pixels to the graphics card.
		/// </summary>
		public void Apply() { }

		/// <summary>A real PNG file of the texture's size; its pixels are blank (black).</summary>
		public byte[] EncodeToPNG()
		{
			var deflated = new MemoryStream();
			using (var z = new ZLibStream(deflated, CompressionLevel.Optimal, true)) z.Write(new byte[(width * 3 + 1) * height]);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", deflated.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian(data.Length));
			s.Write(body);
			s.Write(BigEndian((int)~crc));
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { public AudioMixer audioMixer; }

	public class AudioMixer : Object
	{
		AudioMixerGroup[] groups;
		Dictionary<string, float> parameters;

		/// <summary>Host side: a mixer asset with its groups and exposed parameters (0 dB each).</summary>
		public AudioMixer(string name, string[] groupNames, params string[] exposedParameters)
		{
			this.name = name;
			groups = groupNames.Select(g => new AudioMixerGroup { name = g, audioMixer = this }).ToArray();
			parameters = exposedParameters.ToDictionary(p => p, p => 0f);
		}

		public AudioMixerGroup[] FindMatchingGroups(string subPath) { return groups.Where(g => g.name.StartsWith(subPath)).ToArray(); }
		public bool SetFloat(string name, float value)
		{
			if (!parameters.ContainsKey(name)) return false;
			parameters[name] = value;
			return true;
		}
		public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
	}
}
