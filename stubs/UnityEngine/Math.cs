// Stand-in for the Unity engine (UnityEngine): plain, no renderer. The value types and math helpers the
// scripts use: Vector2, Vector3, Quaternion (Euler angles in Unity's Z-X-Y order), Color, Color32, Rect,
// Mathf, Random (seeded, so runs repeat).
using System;

namespace UnityEngine
{
	public struct Vector2 : IEquatable<Vector2>
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public bool Equals(Vector2 other) { return x.Equals(other.x) && y.Equals(other.y); }
	}

	public struct Vector3 : IEquatable<Vector3>
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static bool operator ==(Vector3 a, Vector3 b) { float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z; return dx * dx + dy * dy + dz * dz < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public bool Equals(Vector3 other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z); }
		public override bool Equals(object other) { return other is Vector3 v && Equals(v); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
	}

	// A rotation. Unity's Euler order: around z, then x, then y (q = qy * qx * qz).
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion Euler(Vector3 euler)
		{
			double hx = euler.x * Math.PI / 360.0, hy = euler.y * Math.PI / 360.0, hz = euler.z * Math.PI / 360.0;
			double sx = Math.Sin(hx), cx = Math.Cos(hx), sy = Math.Sin(hy), cy = Math.Cos(hy), sz = Math.Sin(hz), cz = Math.Cos(hz);
			// qy * qx
			double ax = cy * sx, ay = sy * cx, az = -sy * sx, aw = cy * cx;
			// (qy * qx) * qz
			return new Quaternion(
				(float)(ax * cz + ay * sz),
				(float)(ay * cz - ax * sz),
				(float)(aw * sz + az * cz),
				(float)(aw * cz - az * sz));
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// Euler angles in degrees, each in 0..360 (rounded to 1e-4 so 90 stays 90).
		public Vector3 eulerAngles
		{
			get
			{
				double qx = x, qy = y, qz = z, qw = w;
				double n = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
				if (n < 1e-12) return Vector3.zero;
				qx /= n; qy /= n; qz /= n; qw /= n;
				double sinX = 2.0 * (qw * qx - qy * qz);
				double ex, ey, ez;
				if (Math.Abs(sinX) < 0.999999)
				{
					ex = Math.Asin(sinX);
					ey = Math.Atan2(2.0 * (qx * qz + qw * qy), 1.0 - 2.0 * (qx * qx + qy * qy));
					ez = Math.Atan2(2.0 * (qx * qy + qw * qz), 1.0 - 2.0 * (qx * qx + qz * qz));
				}
				else
				{
					ex = Math.PI / 2.0 * Math.Sign(sinX);
					ey = Math.Atan2(-2.0 * (qx * qz - qw * qy), 1.0 - 2.0 * (qy * qy + qz * qz));
					ez = 0.0;
				}
				const double deg = 180.0 / Math.PI;
				return new Vector3(Normalize(ex * deg), Normalize(ey * deg), Normalize(ez * deg));
			}
		}

		internal static float Normalize(double angle)
		{
			angle = Math.Round(angle, 4) % 360.0;
			if (angle < 0) angle += 360.0;
			float f = (float)angle;
			return f >= 360f ? 0f : f;
		}

		internal static float NormalizeAngle(float angle)
		{
			float a = angle % 360f;
			if (a < 0f) a += 360f;
			return a >= 360f ? 0f : a;
		}
	}

	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

		public bool Equals(Color other) { return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a); }
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float width { get; }
		public float height { get; }

		/// <summary>
		/// The x and y arguments are dropped in this stub, so a Rect keeps only its size, unlike
		/// Unity, whose Rect also stores and returns its position.
		/// </summary>
		public Rect(float x, float y, float width, float height) { this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
	}

	// Seeded at start and by Engine.Reset, so a run (and a test) repeats.
	public static class Random
	{
		/// <summary>
		/// The seed is fixed in this stub, unlike Unity, which starts its generator from a
		/// different seed on each run unless a script sets one.
		/// </summary>
		internal const int Seed = 12345;
		static System.Random rng = new System.Random(Seed);

		internal static void Reseed() { rng = new System.Random(Seed); }

		// An int in min..max-1 (max exclusive); min when max <= min.
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive) return minInclusive;
			return rng.Next(minInclusive, maxExclusive);
		}

		// A float in min..max (both inclusive).
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
		}
	}
}
