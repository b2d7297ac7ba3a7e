// Stand-in for Unity's math types (UnityEngine): vectors, quaternions, planes and rays, Mathf and Random.
// System.Numerics does the quaternion arithmetic; Euler angles follow Unity's Z, X, Y order.
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 Numerics => new N.Vector3(x, y, z);
		internal float this[int i] => i == 0 ? x : i == 1 ? y : z;

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 back => new Vector3(0, 0, -1);

		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		internal static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
	}

	public struct Vector2Int
	{
		public int x, y;
		public Vector2Int(int x, int y) { this.x = x; this.y = y; }
	}

	public struct Quaternion
	{
		const float Deg = MathF.PI / 180f;
		N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }

		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg));
		public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.Numerics), angle * Deg));
		public static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));
		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, t));
		/// <summary>
		/// Every product is normalized here, unlike Unity, which returns the raw product.
		/// </summary>
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(N.Quaternion.Normalize(a.q * b.q));
		public static Vector3 operator *(Quaternion r, Vector3 v) => new Vector3(N.Vector3.Transform(v.Numerics, r.q));

		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 z = forward.normalized, x = Vector3.Cross(up, z).normalized, y = Vector3.Cross(z, x);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.x, x.y, x.z, 0, y.x, y.y, y.z, 0, z.x, z.y, z.z, 0, 0, 0, 0, 1)));
		}

		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
				float x = MathF.Asin(Math.Clamp(-f.y, -1f, 1f));
				bool locked = MathF.Abs(f.y) > 0.9999f;
				float y = locked ? MathF.Atan2(-r.z, r.x) : MathF.Atan2(f.x, f.z);
				float z = locked ? 0 : MathF.Atan2(r.y, u.y);
				return new Vector3(Wrap(x), Wrap(y), Wrap(z));
			}
		}
		static float Wrap(float radians) => (radians / Deg + 360f) % 360f;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) => origin + direction * distance;
	}

	public struct Plane
	{
		Vector3 normal;
		float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }

		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, normal);
			enter = MathF.Abs(along) < 1e-6f ? 0 : -(Vector3.Dot(ray.origin, normal) + distance) / along;
			return enter > 0;
		}
	}

	public static class Mathf
	{
		public static float Max(float a, float b) => Math.Max(a, b);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		/// <summary>
		/// Never 1 here, unlike Unity, whose Random.value includes both 0 and 1.
		/// </summary>
		public static float value => (float)random.NextDouble();
		public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
	}
}
