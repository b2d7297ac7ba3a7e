// Stand-in for Unity's physics (UnityEngine): box colliders, overlap and mouse-ray queries, and rigidbodies
// under gravity that land on static colliders, lose their spin by friction and fall asleep.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 Center => transform.TransformPoint(center);
		internal Vector3 Half => Vector3.Scale(size * 0.5f, transform.lossyScale);
		internal Vector3[] Axes => new[] { transform.right, transform.up, transform.forward };
	}

	/// <summary>
	/// Collision carries no data here, unlike Unity's, which gives the contacts and the other
	/// collider.
	/// </summary>
	public class Collision { }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezeAll = 126,
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public float mass = 1, drag, angularDrag = 0.05f;
		public Vector3 velocity, angularVelocity;
		public RigidbodyConstraints constraints;
		bool sleeping, touching;

		public bool IsSleeping() => sleeping;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			sleeping = false;
			velocity += force / mass;
		}

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			var box = GetComponent<BoxCollider>();
			float side = box == null ? 1 : box.Half.x * 2;
			sleeping = false;
			angularVelocity += torque / (mass * side * side / 6);
		}

		internal void Step(float dt)
		{
			if (sleeping || constraints == RigidbodyConstraints.FreezeAll) return;
			velocity = (velocity + Physics.gravity * dt) * MathF.Max(0, 1 - drag * dt);
			angularVelocity *= MathF.Max(0, 1 - angularDrag * dt);
			velocity = Constrain(velocity, RigidbodyConstraints.FreezePositionX);
			angularVelocity = Constrain(angularVelocity, RigidbodyConstraints.FreezeRotationX);
			transform.position += velocity * dt;
			if (angularVelocity.magnitude > 0)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * 180 / MathF.PI, angularVelocity) * transform.rotation;
			Land(dt);
		}

		Vector3 Constrain(Vector3 v, RigidbodyConstraints firstFlag)
		{
			for (int i = 0; i < 3; i++)
				if ((constraints & (RigidbodyConstraints)((int)firstFlag << i)) != 0) v = Vector3.Scale(v, new Vector3(i == 0 ? 0 : 1, i == 1 ? 0 : 1, i == 2 ? 0 : 1));
			return v;
		}

		static bool OnBody(Transform t) => t != null && (t.GetComponent<Rigidbody>() != null || OnBody(t.parent));

		/// <summary>Stops a falling body on the top of a static, axis-aligned box below it.</summary>
		void Land(float dt)
		{
			var box = GetComponent<BoxCollider>();
			if (box == null || box.isTrigger) return;
			Vector3 c = box.Center, h = box.Half;
			var axes = box.Axes;
			float lowest = c.y - Enumerable.Range(0, 3).Sum(i => MathF.Abs(axes[i].y) * h[i]);
			BoxCollider ground = null;
			foreach (var other in PlayerLoop.Found<BoxCollider>())
			{
				Vector3 oc = other.Center, oh = other.Half;
				if (other.isTrigger || OnBody(other.transform)) continue;
				if (MathF.Abs(c.x - oc.x) > oh.x || MathF.Abs(c.z - oc.z) > oh.z || lowest > oc.y + oh.y + 0.001f || velocity.y > 0) continue;
				transform.position += Vector3.up * (oc.y + oh.y - lowest);
				velocity.y = 0;
				ground = other;
			}
			if (ground != null)
			{
				float friction = MathF.Max(0, 1 - 8 * dt);
				velocity = new Vector3(velocity.x * friction, 0, velocity.z * friction);
				angularVelocity *= friction;
				if (!touching)
				{
					PlayerLoop.Broadcast(gameObject, "OnCollisionEnter", new Collision());
					PlayerLoop.Broadcast(ground.gameObject, "OnCollisionEnter", new Collision());
				}
				sleeping = velocity.magnitude < 0.05f && angularVelocity.magnitude < 0.05f;
			}
			touching = ground != null;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>Colliders read their transforms directly, so there is nothing to sync.</summary>
		public static void SyncTransforms() { }

		public static void Simulate(float step)
		{
			foreach (var body in PlayerLoop.Found<Rigidbody>().ToArray()) body.Step(step);
		}

		public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int layerMask)
		{
			var axes = new[] { orientation * Vector3.right, orientation * Vector3.up, orientation * Vector3.forward };
			int count = 0;
			foreach (var box in PlayerLoop.Found<BoxCollider>())
				if (count < results.Length && (layerMask & 1 << box.gameObject.layer) != 0 && Overlaps(center, halfExtents, axes, box))
					results[count++] = box;
			return count;
		}

		/// <summary>Separating-axis test of two oriented boxes.</summary>
		static bool Overlaps(Vector3 center, Vector3 half, Vector3[] axes, BoxCollider box)
		{
			Vector3 otherHalf = box.Half, between = box.Center - center;
			var otherAxes = box.Axes;
			foreach (var l in axes.Concat(otherAxes).Concat(axes.SelectMany(a => otherAxes.Select(b => Vector3.Cross(a, b)))))
				if (l.magnitude > 1e-4f && MathF.Abs(Vector3.Dot(between, l)) > Radius(half, axes, l) + Radius(otherHalf, otherAxes, l) + 1e-4f)
					return false;
			return true;
		}

		static float Radius(Vector3 half, Vector3[] axes, Vector3 l) => Enumerable.Range(0, 3).Sum(i => half[i] * MathF.Abs(Vector3.Dot(axes[i], l)));

		/// <summary>The nearest non-trigger box that the ray enters.</summary>
		internal static Collider Pick(Ray ray)
		{
			Collider nearest = null;
			float nearestDistance = float.PositiveInfinity;
			foreach (var box in PlayerLoop.Found<BoxCollider>().Where(b => !b.isTrigger))
			{
				Vector3 toCenter = box.Center - ray.origin, half = box.Half;
				var axes = box.Axes;
				float enter = 0, exit = float.PositiveInfinity;
				for (int i = 0; i < 3 && enter <= exit; i++)
				{
					float e = Vector3.Dot(axes[i], toCenter), f = Vector3.Dot(axes[i], ray.direction);
					if (MathF.Abs(f) < 1e-6f)
					{
						if (MathF.Abs(e) > half[i]) exit = -1;
						continue;
					}
					float t1 = (e - half[i]) / f, t2 = (e + half[i]) / f;
					enter = MathF.Max(enter, MathF.Min(t1, t2));
					exit = MathF.Min(exit, MathF.Max(t1, t2));
				}
				if (enter <= exit && enter < nearestDistance)
				{
					nearest = box;
					nearestDistance = enter;
				}
			}
			return nearest;
		}
	}
}
