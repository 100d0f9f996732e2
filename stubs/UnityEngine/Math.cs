// Stand-in for the Unity engine's math types (Vector2/3, Quaternion, Mathf, Random, Ray,
// RaycastHit, Color): only the members the game's scripts call, with Unity's documented results.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = from.magnitude * to.magnitude;
			return d < 1e-15f ? 0 : (float)(Math.Acos(Mathf.Clamp(Dot(from, to) / d, -1, 1)) * 180 / Math.PI);
		}
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		static Quaternion AngleAxis(float degrees, Vector3 axis)
		{
			double h = degrees * Math.PI / 360;
			float s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}

		/// <summary>Unity's order: z first, then x, then y.</summary>
		public static Quaternion Euler(Vector3 e)
		{
			return AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, new Vector3(1, 0, 0)) * AngleAxis(e.z, Vector3.forward);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			// A near-zero forward gives identity silently. Unity also returns identity but logs
			// that the viewing vector is zero.
			if (forward.magnitude < 1e-6f) return identity;
			Vector3 f = forward.normalized;
			float yaw = (float)(Math.Atan2(f.x, f.z) * 180 / Math.PI);
			float pitch = (float)(-Math.Asin(Mathf.Clamp(f.y, -1, 1)) * 180 / Math.PI);
			return Euler(new Vector3(pitch, yaw, 0));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
			float wa = 1 - t, wb = t;
			if (dot < 0.9995f)
			{
				double th = Math.Acos(dot), s = Math.Sin(th);
				wa = (float)(Math.Sin((1 - t) * th) / s);
				wb = (float)(Math.Sin(t * th) / s);
			}
			Quaternion r = new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
			float m = (float)Math.Sqrt(r.x * r.x + r.y * r.y + r.z * r.z + r.w * r.w);
			return new Quaternion(r.x / m, r.y / m, r.z / m, r.w / m);
		}
	}

	public static class Mathf
	{
		public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static int Clamp(int v, int min, int max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Abs(float v) { return Math.Abs(v); }
		public static float Floor(float v) { return (float)Math.Floor(v); }
		public static float Ceil(float v) { return (float)Math.Ceiling(v); }
		public static int FloorToInt(float v) { return (int)Math.Floor(v); }
	}

	/// <summary>int Range excludes max, float Range includes it. InitState seeds it (tests).</summary>
	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(rng.NextDouble());
				return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
			}
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
	}
}
