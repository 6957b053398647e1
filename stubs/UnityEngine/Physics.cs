// Stand-in of Unity's engine (UnityEngine) for building and running the game without Unity: plain physics, bodies falling onto one flat ground at y = 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		internal Vector3 v, av;
		internal bool sleeping;
		public float mass = 1f;
		public bool isKinematic, useGravity = true;

		// Setting a velocity or adding a force wakes the body.
		public Vector3 velocity { get { return v; } set { v = value; sleeping = false; } }
		public Vector3 angularVelocity { get { return av; } set { av = value; sleeping = false; } }
		public void Sleep() => sleeping = true;
		public void WakeUp() => sleeping = false;
		public bool IsSleeping() => sleeping;
		public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
		/// <summary>
		/// Torque is divided by mass in this stub; Unity divides it by the body's inertia tensor,
		/// so shape and size change the spin there.
		/// </summary>
		public void AddTorque(Vector3 torque) => angularVelocity += torque / mass * Time.fixedDeltaTime;
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f)
		{
			Vector3 d = transform.position - explosionPosition;
			float distance = d.magnitude;
			if (distance > explosionRadius) return;
			d.y += upwardsModifier;
			velocity += d.normalized * (explosionForce / mass * Time.fixedDeltaTime * (1 - distance / explosionRadius));
		}
		// The topmost body among this one and those of its ancestors.
		internal Rigidbody Root()
		{
			Rigidbody root = this;
			for (var t = transform.parent; t != null; t = t.parent)
			{
				var b = t.GetComponent<Rigidbody>();
				if (b != null) root = b;
			}
			return root;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled { get; set; } = true;
		internal virtual float reach => 0;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
				{
					var b = t.GetComponent<Rigidbody>();
					if (b != null) return b;
				}
				return null;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float reach => radius;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override float reach => size.y / 2;
	}

	public class Collision
	{
		public ContactPoint[] contacts = new ContactPoint[0];
		public Vector3 relativeVelocity;
		public Collider collider;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "Default": return 0;
				case "TransparentFX": return 1;
				case "Ignore Raycast": return 2;
				case "Water": return 4;
				// Layers a project defines itself are unknown to this stub and give -1, which
				// Unity returns only for a name no layer has.
				default: return -1;
			}
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static Collider terrain;
		static readonly HashSet<Collider> touching = new HashSet<Collider>(ReferenceEqualityComparer.Instance);
		static readonly HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();

		// The ground: a collider named "Terrain" at y = 0, outside the scene list.
		internal static Collider Terrain
		{
			get
			{
				if (terrain == null) terrain = new GameObject("Terrain", false).AddComponent<Collider>();
				return terrain;
			}
		}

		// Only the ground, on the Default layer, is hit: where a downward ray crosses y = 0 within the distance, when the mask takes that layer.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = -5)
		{
			Vector3 d = direction.normalized;
			if (d.y >= 0 || origin.y < 0 || (layerMask & 1) == 0) return new RaycastHit[0];
			float t = origin.y / -d.y;
			if (t > distance) return new RaycastHit[0];
			return new[] { new RaycastHit { point = new Vector3(origin.x + d.x * t, 0, origin.z + d.z * t), normal = Vector3.up, distance = t, collider = Terrain } };
		}

		// Host hook: one physics step, called after each FixedUpdate.
		public static void Simulate(float step)
		{
			var objects = Object.Scene.Where(g => g.active).ToArray();
			var bodies = objects.SelectMany(g => g.components).OfType<Rigidbody>().Where(b => !b.destroyed).ToArray();
			foreach (var b in bodies)
			{
				if (b.Root() != b || b.sleeping || b.isKinematic) continue;
				if (b.useGravity) b.v += gravity * step;
				Transform t = b.transform;
				t.position += b.v * step;
				t.rotation = Quaternion.Euler(b.av * (Mathf.Rad2Deg * step)) * t.rotation;
			}
			// A child's body moves with its root's, as if jointed.
			foreach (var b in bodies)
			{
				var root = b.Root();
				if (root != b) b.v = root.v;
			}

			var before = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);
			foreach (var c in Colliders(objects).Where(c => !c.isTrigger).ToArray())
			{
				if (c.destroyed) continue;
				var body = c.attachedRigidbody;
				if (body == null) continue;
				var root = body.Root();
				if (root.sleeping || root.isKinematic) continue;
				if (!before.ContainsKey(root)) before[root] = root.v;
				Vector3 p = c.transform.position;
				var hit = new Collision
				{
					contacts = new[] { new ContactPoint { point = new Vector3(p.x, 0, p.z), normal = Vector3.up, thisCollider = c, otherCollider = Terrain } },
					relativeVelocity = before[root],
					collider = Terrain
				};
				if (p.y - c.reach <= 0)
				{
					root.transform.position += new Vector3(0, c.reach - p.y, 0);
					if (root.v.y < 0) root.v.y = 0;
					if (touching.Add(c)) c.gameObject.SendMessage("OnCollisionEnter", hit);
					c.gameObject.SendMessage("OnCollisionStay", hit);
				}
				else if (touching.Remove(c)) c.gameObject.SendMessage("OnCollisionExit", hit);
			}
			touching.RemoveWhere(c => c.destroyed);

			var all = Colliders(objects).ToArray();
			// Only sphere triggers are checked, by centre distance against the radius, and only
			// OnTriggerEnter is sent, to the trigger's object; Unity checks every trigger shape,
			// sends OnTriggerEnter to both objects and also sends OnTriggerStay and OnTriggerExit.
			foreach (var trigger in all.OfType<SphereCollider>().Where(s => s.isTrigger))
				foreach (var other in all)
				{
					if (trigger.destroyed || other.destroyed || other.isTrigger || other.gameObject == trigger.gameObject || other.attachedRigidbody == null) continue;
					if (Vector3.Distance(trigger.transform.position, other.transform.position) >= trigger.radius) inside.Remove((trigger, other));
					else if (inside.Add((trigger, other))) trigger.gameObject.SendMessage("OnTriggerEnter", other);
				}
			inside.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
		}
		static IEnumerable<Collider> Colliders(GameObject[] objects)
		{
			return objects.SelectMany(g => g.components).OfType<Collider>().Where(c => !c.destroyed && c.enabled);
		}
	}
}
