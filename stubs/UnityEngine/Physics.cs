// Stand-in for the Unity engine (not Unity): rigid bodies, box colliders, contacts and raycasts. Bodies
// are integrated from their forces, drag, gravity and constraints; colliders are boxes along the world
// axes; contacts send their messages but push nothing apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force,
		Acceleration,
		Impulse,
		VelocityChange
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public class Rigidbody : Component
	{
		private const float angularDrag = 0.05f;
		public float mass = 1;
		public float drag;
		public Vector3 velocity;
		internal Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		private Vector3 acceleration;
		private Vector3 angularAcceleration;

		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic)
				Apply (ref velocity, ref acceleration, force, mode);
		}

		public void AddRelativeForce (Vector3 force, ForceMode mode = ForceMode.Force)
		{
			AddForce (transform.rotation * force, mode);
		}

		public void AddTorque (float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic)
				Apply (ref angularVelocity, ref angularAcceleration, new Vector3 (x, y, z), mode);
		}

		/// <summary>
		/// AddTorque also comes through here, so torque in Force or Impulse mode is divided by
		/// mass. Unity divides it by the inertia tensor instead.
		/// </summary>
		private void Apply (ref Vector3 speed, ref Vector3 rate, Vector3 amount, ForceMode mode)
		{
			if (mode == ForceMode.Force)
				rate += amount / mass;
			else if (mode == ForceMode.Acceleration)
				rate += amount;
			else
				speed += mode == ForceMode.Impulse ? amount / mass : amount;
		}

		internal void Integrate (float dt)
		{
			if (!isKinematic)
			{
				ConstantForce constant = GetComponent<ConstantForce> ();
				if (constant && constant.enabled)
					acceleration += constant.force / mass;
				if (useGravity)
					acceleration += Physics.gravity;
				velocity = Freeze ((velocity + acceleration * dt) / (1 + drag * dt), 1);
				angularVelocity = Freeze ((angularVelocity + angularAcceleration * dt) / (1 + angularDrag * dt), 8);
				transform.position += velocity * dt;
				if (angularVelocity.magnitude > 0)
					transform.rotation = Quaternion.AngleAxis (angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			}
			acceleration = Vector3.zero;
			angularAcceleration = Vector3.zero;
		}

		/// <summary>
		/// Zeroes the axes that the constraints freeze: position flags from shift 1, rotation from 8.
		/// </summary>
		private Vector3 Freeze (Vector3 v, int shift)
		{
			int flags = (int)constraints / shift;
			return new Vector3 ((flags & 2) != 0 ? 0 : v.x, (flags & 4) != 0 ? 0 : v.y, (flags & 8) != 0 ? 0 : v.z);
		}
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}

	/// <summary>
	/// A box of the given size, centred on its transform.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = new Vector3 (1, 1, 1);

		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody found = t.GetComponent<Rigidbody> ();
					if (found)
						return found;
				}
				return null;
			}
		}

		internal bool Overlaps (Collider other)
		{
			Vector3 gap = transform.position - other.transform.position;
			Vector3 reach = (size + other.size) / 2;
			return Math.Abs (gap.x) < reach.x && Math.Abs (gap.y) < reach.y && Math.Abs (gap.z) < reach.z;
		}

		/// <summary>
		/// Where a ray from outside the box enters it, or -1.
		/// </summary>
		internal float Entry (Ray ray)
		{
			Vector3 low = transform.position - size / 2, high = transform.position + size / 2;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { low.x, low.y, low.z }, hi = { high.x, high.y, high.z };
			for (int axis = 0; axis < 3; axis++)
			{
				if (d [axis] == 0)
				{
					if (o [axis] < lo [axis] || o [axis] > hi [axis])
						return -1;
					continue;
				}
				float a = (lo [axis] - o [axis]) / d [axis], b = (hi [axis] - o [axis]) / d [axis];
				near = Math.Max (near, Math.Min (a, b));
				far = Math.Min (far, Math.Max (a, b));
			}
			return near >= 0 && near <= far ? near : -1;
		}
	}

	public class Collision
	{
		public Collider collider;

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}

		public Transform transform
		{
			get { return collider.transform; }
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		private static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)> ();
		private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)> ();
		private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();

		public static void IgnoreCollision (Collider collider1, Collider collider2)
		{
			ignoredPairs.Add ((collider1, collider2));
			ignoredPairs.Add ((collider2, collider1));
		}

		public static void IgnoreLayerCollision (int layer1, int layer2)
		{
			ignoredLayers.Add ((layer1, layer2));
			ignoredLayers.Add ((layer2, layer1));
		}

		/// <summary>
		/// The nearest collider that the ray enters within the distance, triggers included.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider collider in Colliders ())
			{
				float distance = collider.Entry (ray);
				if (distance >= 0 && distance <= maxDistance && distance < hitInfo.distance)
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, distance = distance, collider = collider };
			}
			return hitInfo.collider != null;
		}

		private static List<Collider> Colliders ()
		{
			return EngineHost.ActiveObjects ().SelectMany (o => o.GetComponents<Collider> ()).Where (c => c.enabled).ToList ();
		}

		internal static void Clear ()
		{
			ignoredPairs.Clear ();
			ignoredLayers.Clear ();
			contacts.Clear ();
		}

		/// <summary>
		/// Integrates the bodies, moves the agents, then sends the messages of contacts begun and ended.
		/// </summary>
		internal static void Step (float dt)
		{
			foreach (GameObject o in EngineHost.ActiveObjects ())
			{
				foreach (Rigidbody body in o.GetComponents<Rigidbody> ())
					body.Integrate (dt);
				foreach (NavMeshAgent agent in o.GetComponents<NavMeshAgent> ())
					agent.Move (dt);
			}
			List<Collider> colliders = Colliders ();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders [i], b = colliders [j];
					Rigidbody bodyA = a.body, bodyB = b.body;
					if ((bodyA || bodyB) && bodyA != bodyB && !ignoredPairs.Contains ((a, b))
						&& !ignoredLayers.Contains ((a.gameObject.layer, b.gameObject.layer)) && a.Overlaps (b))
						touching.Add ((a, b));
				}
			}
			HashSet<(Collider, Collider)> before = contacts;
			contacts = touching;
			foreach ((Collider a, Collider b) in touching.Where (pair => !before.Contains (pair)))
			{
				if (a.isTrigger || b.isTrigger)
					Send ("OnTriggerEnter", a, b, a, b);
				else
					Send ("OnCollisionEnter", a, b, new Collision { collider = a }, new Collision { collider = b });
			}
			// Only trigger pairs get an exit message. Unity also sends OnCollisionExit, plus
			// OnCollisionStay and OnTriggerStay on every step while touching, and this stub sends
			// none of these.
			foreach ((Collider a, Collider b) in before.Where (pair => !touching.Contains (pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger)))
			{
				if (a && b)
					Send ("OnTriggerExit", a, b, a, b);
			}
		}

		private static void Send (string message, Collider a, Collider b, object aboutA, object aboutB)
		{
			a.gameObject.Deliver (message, aboutB);
			b.gameObject.Deliver (message, aboutA);
		}
	}
}
