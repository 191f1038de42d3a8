// Stand-in for the Unity engine, not Unity's code: vectors, rotations, colours and random numbers.
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static float Distance(Vector2 a, Vector2 b) { return N.Vector2.Distance(new N.Vector2(a.x, a.y), new N.Vector2(b.x, b.y)); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }

		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.n + b.n); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.n - b.n); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.n * d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(N.Vector3.Lerp(a.n, b.n, Mathf.Clamp(t, 0f, 1f))); }

		// turns current towards target by at most maxRadiansDelta, its length by at most maxMagnitudeDelta
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			float from = current.n.Length(), to = target.n.Length();
			if (from == 0f || to == 0f) return target;
			N.Vector3 a = current.n / from, b = target.n / to;
			float angle = (float)System.Math.Acos(Mathf.Clamp(N.Vector3.Dot(a, b), -1f, 1f));
			float sin = (float)System.Math.Sin(angle);
			N.Vector3 dir = b;
			if (angle > maxRadiansDelta && sin > 1e-6f) {
				dir = (a * (float)System.Math.Sin(angle - maxRadiansDelta) + b * (float)System.Math.Sin(maxRadiansDelta)) / sin;
			}
			float length = from + Mathf.Clamp(to - from, -maxMagnitudeDelta, maxMagnitudeDelta);
			return new Vector3(dir * length);
		}
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		internal Quaternion(N.Quaternion q) { this.q = q; }

		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

		// z, then x, then y, in degrees
		public static Quaternion Euler(Vector3 euler)
		{
			float r = (float)System.Math.PI / 180f;
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(euler.y * r, euler.x * r, euler.z * r));
		}

		// a rotation whose forward is the given direction, with up kept up
		public static Quaternion LookRotation(Vector3 forward)
		{
			if (forward.n.LengthSquared() == 0f) return identity;
			N.Vector3 z = N.Vector3.Normalize(forward.n);
			N.Vector3 x = N.Vector3.Cross(N.Vector3.UnitY, z);
			x = x.LengthSquared() < 1e-12f ? N.Vector3.UnitX : N.Vector3.Normalize(x);
			N.Vector3 y = N.Vector3.Cross(z, x);
			N.Matrix4x4 m = new N.Matrix4x4(x.X, x.Y, x.Z, 0f, y.X, y.Y, y.Z, 0f, z.X, z.Y, z.Z, 0f, 0f, 0f, 0f, 1f);
			return new Quaternion(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(m)));
		}

		// in degrees
		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = System.Math.Abs(N.Quaternion.Dot(a.q, b.q));
			return (float)(System.Math.Acos(System.Math.Min(dot, 1f)) * 2.0 * 180.0 / System.Math.PI);
		}

		internal Quaternion inverse() { return new Quaternion(N.Quaternion.Inverse(q)); }

		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }
		public static Vector3 operator *(Quaternion r, Vector3 v) { return new Vector3(N.Vector3.Transform(v.n, r.q)); }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		/// <summary>
		/// Pure yellow here, while Unity's Color.yellow is (1, 0.92, 0.016, 1).
		/// </summary>
		public static Color yellow { get { return new Color(1f, 1f, 0f, 1f); } }
		public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	// GUI.matrix is only set, so a matrix holds nothing
	public struct Matrix4x4
	{
		/// <summary>
		/// Ignores all its arguments, while Unity's TRS builds a translation, rotation and scale
		/// matrix.
		/// </summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4(); }
	}

	/// <summary>
	/// value comes from NextDouble and so never reaches 1, while Unity's Random.value can return 1.
	/// </summary>
	public static class Random
	{
		static System.Random random = new System.Random();

		// the same seed gives the same run
		public static int seed { set { random = new System.Random(value); } }

		// max left out
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

		// in [0, 1]
		public static float value { get { return (float)random.NextDouble(); } }
	}
}
