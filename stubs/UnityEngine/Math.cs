// Stand-in for the Unity engine's math types (part of the engine stand-in in stubs/UnityEngine/).
// Vectors, quaternions, Mathf, Random, Color, Bounds, Rect and AnimationCurve; left-handed, +Y up, +Z forward.
using System;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude => MathF.Sqrt(x * x + y * y);
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : new Vector2(0f, 0f); } }
		public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
		public static Vector2 operator *(float d, Vector2 v) => new Vector2(v.x * d, v.y * d);
		public override string ToString() =>
			"(" + x.ToString("F1", CultureInfo.InvariantCulture) + ", " + y.ToString("F1", CultureInfo.InvariantCulture) + ")";
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0f; }

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);
		public static Vector3 right => new Vector3(1f, 0f, 0f);

		public float sqrMagnitude => x * x + y * y + z * z;
		public float magnitude => MathF.Sqrt(sqrMagnitude);
		public Vector3 normalized => Normalize(this);

		public static float Magnitude(Vector3 v) => v.magnitude;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) =>
			new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > 1e-5f ? v / m : zero; }
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }

		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) {
			float cm = current.magnitude, tm = target.magnitude;
			if (cm < 1e-6f || tm < 1e-6f) {
				// No direction to rotate: just move the point toward the target.
				Vector3 d = target - current;
				float len = d.magnitude;
				return len <= maxMagnitudeDelta || len < 1e-9f ? target : current + d / len * maxMagnitudeDelta;
			}
			Vector3 cd = current / cm, td = target / tm;
			float mag = cm + Mathf.Clamp(tm - cm, -maxMagnitudeDelta, maxMagnitudeDelta);
			float angle = MathF.Acos(Mathf.Clamp(Dot(cd, td), -1f, 1f));
			if (angle <= maxRadiansDelta) return td * mag;
			Vector3 axis = Cross(cd, td);
			if (axis.magnitude <= 1e-5f) {
				// Opposite directions: any axis perpendicular to current will do.
				axis = Cross(cd, MathF.Abs(cd.x) < 0.9f ? right : up);
			}
			axis = axis.normalized;
			Vector3 dir = cd * MathF.Cos(maxRadiansDelta) + Cross(axis, cd) * MathF.Sin(maxRadiansDelta);
			return dir.normalized * mag;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		public override int GetHashCode() => HashCode.Combine(x, y, z);

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

		static string F(float f) => f.ToString("F1", CultureInfo.InvariantCulture);
		public override string ToString() => "(" + F(x) + ", " + F(y) + ", " + F(z) + ")";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);
		const float Rad2Deg = 180f / MathF.PI, Deg2RadHalf = MathF.PI / 360f;

		public static Quaternion AngleAxis(float degrees, Vector3 axis) {
			Vector3 n = axis.normalized;
			float h = degrees * Deg2RadHalf, s = MathF.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, MathF.Cos(h));
		}

		// Z first, then X, then Y.
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
			Vector3 f = forward.normalized;
			// A zero forward gives identity without a word here; Unity also returns identity, but
			// it logs that the viewing vector is zero.
			if (f.sqrMagnitude < 1e-12f) return identity;
			Vector3 r = Vector3.Cross(up, f);
			if (r.sqrMagnitude < 1e-12f) r = Vector3.Cross(MathF.Abs(f.z) < 0.9f ? Vector3.forward : Vector3.right, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			// Matrix columns are r, u, f; convert to a quaternion.
			float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
			float tr = m00 + m11 + m22;
			Quaternion q;
			if (tr > 0f) {
				float s = MathF.Sqrt(tr + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			} else if (m00 > m11 && m00 > m22) {
				float s = MathF.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			} else if (m11 > m22) {
				float s = MathF.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			} else {
				float s = MathF.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q;
		}

		public static Quaternion Inverse(Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n < 1e-20f) return identity;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static float Angle(Quaternion a, Quaternion b) {
			float d = MathF.Min(MathF.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w), 1f);
			return d > 0.999999f ? 0f : 2f * MathF.Acos(d) * Rad2Deg;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public static class Mathf {
		public const float PI = MathF.PI;
		public const float Deg2Rad = MathF.PI / 180f;
		public static float Abs(float f) => MathF.Abs(f);
		public static int Abs(int i) => System.Math.Abs(i);
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Clamp01(float v) => Clamp(v, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Sin(float f) => MathF.Sin(f);
		public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
		public static int RoundToInt(float f) => (int)MathF.Round(f);

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
			float dt = Time.deltaTime;
			if (dt <= 0f) return current;
			smoothTime = MathF.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime, x = omega * dt;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float temp = (currentVelocity + omega * change) * dt;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if ((target - current > 0f) == (output > target)) { // overshot: stop at the target
				output = target;
				currentVelocity = 0f;
			}
			return output;
		}

		// Classic 2D Perlin gradient noise, scaled into roughly 0..1.
		static readonly int[] perm = MakePerm();
		static int[] MakePerm() {
			var rng = new System.Random(0);
			int[] p = new int[512];
			for (int i = 0; i < 256; i++) p[i] = i;
			for (int i = 255; i > 0; i--) { int j = rng.Next(i + 1); (p[i], p[j]) = (p[j], p[i]); }
			for (int i = 0; i < 256; i++) p[i + 256] = p[i];
			return p;
		}
		static float Grad(int h, float x, float y) {
			switch (h & 7) {
				case 0: return x + y; case 1: return x - y; case 2: return -x + y; case 3: return -x - y;
				case 4: return x; case 5: return -x; case 6: return y; default: return -y;
			}
		}
		static float Fade(float t) => t * t * t * (t * (t * 6f - 15f) + 10f);
		public static float PerlinNoise(float x, float y) {
			float fx = MathF.Floor(x), fy = MathF.Floor(y);
			int xi = (int)((long)fx & 255), yi = (int)((long)fy & 255);
			x -= fx; y -= fy;
			float u = Fade(x), v = Fade(y);
			int a = perm[xi] + yi, b = perm[xi + 1] + yi;
			float n0 = Grad(perm[a], x, y) + u * (Grad(perm[b], x - 1f, y) - Grad(perm[a], x, y));
			float n1 = Grad(perm[a + 1], x, y - 1f) + u * (Grad(perm[b + 1], x - 1f, y - 1f) - Grad(perm[a + 1], x, y - 1f));
			// Clamped to 0..1 here; Unity's result may fall slightly below 0 or above 1.
			return Clamp01(0.5f + 0.5f * (n0 + v * (n1 - n0)));
		}
	}

	public static class Random {
		static System.Random rng = new System.Random();
		/// <summary>
		/// A seed starts System.Random's sequence here, so seeded runs repeat within this host but
		/// give other numbers than Unity's own generator for the same seed.
		/// </summary>
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static float Range(float min, float max) => min + value * (max - min);
		public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));
		public static Vector2 insideUnitCircle {
			get {
				double a = rng.NextDouble() * 2.0 * System.Math.PI, r = System.Math.Sqrt(rng.NextDouble());
				return new Vector2((float)(r * System.Math.Cos(a)), (float)(r * System.Math.Sin(a)));
			}
		}
		public static Vector3 onUnitSphere {
			get {
				double z = rng.NextDouble() * 2.0 - 1.0, a = rng.NextDouble() * 2.0 * System.Math.PI, r = System.Math.Sqrt(1.0 - z * z);
				return new Vector3((float)(r * System.Math.Cos(a)), (float)(r * System.Math.Sin(a)), (float)z);
			}
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new Color(1f, 0f, 0f, 1f);
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	[Serializable]
	public struct Keyframe {
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public class AnimationCurve {
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public float Evaluate(float time) {
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			int last = keys.Length - 1;
			if (time >= keys[last].time) return keys[last].value;
			int i = 1;
			while (keys[i].time < time) i++;
			Keyframe k0 = keys[i - 1], k1 = keys[i];
			float span = k1.time - k0.time;
			// Keys are joined by straight lines here: between (0, 0) and (1, 10), time 0.25 gives
			// 2.5. Unity follows the keys' tangents, and Keyframe(time, value) gives flat ones, so
			// it eases in and out: the same time gives 10 × (3 × 0.25² − 2 × 0.25³) = 1.5625.
			return span <= 0f ? k1.value : k0.value + (k1.value - k0.value) * (time - k0.time) / span;
		}
	}
}
