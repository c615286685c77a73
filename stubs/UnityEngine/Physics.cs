// Plain stand-in for the Unity engine, written for this project: axis-aligned box colliders, Raycast, trigger/collision enter, Rigidbody and NavMeshAgent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Live() => Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Collider>()).Where(c => c.enabled).ToList();

		// Nearest enabled, non-trigger box on an active object; boxes holding the origin are skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			float best = maxDistance;
			Collider found = null;
			foreach (Collider c in Live())
			{
				if (c.isTrigger) continue;
				c.Box(out Vector3 min, out Vector3 max);
				if (Inside(origin, min, max)) continue;
				float near = 0, far = best;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = Axis(origin, i), v = Axis(d, i), lo = Axis(min, i), hi = Axis(max, i);
					if (Math.Abs(v) < 1e-9f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				if (miss || near > best) continue;
				best = near;
				found = c;
			}
			if (found == null) return false;
			Rigidbody rb = found.attachedRigidbody;
			hitInfo = new RaycastHit { collider = found, point = origin + d * best, transform = rb != null ? rb.transform : found.transform };
			return true;
		}

		static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
		static bool Inside(Vector3 p, Vector3 min, Vector3 max) => p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;

		// Colliders of different roots that begin to overlap: OnTriggerEnter when either is a trigger, else OnCollisionEnter.
		internal static void Pass()
		{
			// Only enter messages are produced, and no Rigidbody is required on either side. Unity
			// also sends Stay and Exit messages and needs a Rigidbody for any trigger or collision
			// event.
			List<Collider> cols = Live();
			int n = cols.Count;
			var min = new Vector3[n];
			var max = new Vector3[n];
			var root = new Transform[n];
			for (int i = 0; i < n; i++)
			{
				cols[i].Box(out min[i], out max[i]);
				root[i] = cols[i].transform.root;
			}
			var now = new HashSet<(Collider, Collider)>();
			var begun = new List<(Collider, Collider, Vector3)>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Vector3 amin = min[i], amax = max[i], bmin = min[j], bmax = max[j];
					if (ReferenceEquals(root[i], root[j]) || !(amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z)) continue;
					Collider a = cols[i], b = cols[j];
					now.Add((a, b));
					if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
						begun.Add((a, b, (new Vector3(Math.Max(amin.x, bmin.x), Math.Max(amin.y, bmin.y), Math.Max(amin.z, bmin.z))
							+ new Vector3(Math.Min(amax.x, bmax.x), Math.Min(amax.y, bmax.y), Math.Min(amax.z, bmax.z))) / 2));
				}
			touching.Clear();
			touching.UnionWith(now);
			foreach ((Collider a, Collider b, Vector3 point) in begun)
			{
				if (a.isTrigger || b.isTrigger)
				{
					Tell(a, "OnTriggerEnter", b);
					Tell(b, "OnTriggerEnter", a);
				}
				else
				{
					Tell(a, "OnCollisionEnter", new Collision(b, point));
					Tell(b, "OnCollisionEnter", new Collision(a, point));
				}
			}
		}

		static void Tell(Collider c, string message, object arg)
		{
			if (c.gameObject.activeInHierarchy)
				foreach (MonoBehaviour b in c.gameObject.comps.OfType<MonoBehaviour>().ToArray()) b.Send(message, arg);
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		// The nearest Rigidbody's transform up the collider's parents, else the collider's own.
		public Transform transform { get; internal set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t is not null; t = t.parentT)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		/// <summary>
		/// Colliders that are not boxes are treated as a fixed unit cube around the position,
		/// rather than their real shape as in Unity.
		/// </summary>
		internal virtual void Box(out Vector3 min, out Vector3 max)
		{
			min = transform.position - Vector3.one * 0.5f;
			max = transform.position + Vector3.one * 0.5f;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;

		/// <summary>
		/// Centre offset, rotation and scale are ignored, while Unity's box follows its center, the
		/// transform's rotation and its lossy scale.
		/// </summary>
		internal override void Box(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.position;
			min = c - size / 2;
			max = c + size / 2;
		}
	}

	/// <summary>
	/// Nothing moves this body. Gravity and velocity are never applied, unlike Unity's physics
	/// simulation.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool freezeRotation { get; set; }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
	}

	public class Collision
	{
		internal Collision(Collider other, Vector3 point)
		{
			Rigidbody rb = other.attachedRigidbody;
			transform = rb != null ? rb.transform : other.transform;
			contacts = new[] { new ContactPoint { point = point } };
		}

		public Transform transform { get; }
		public GameObject gameObject => transform.gameObject;
		public ContactPoint[] contacts { get; }
	}

	// The host moves the object straight toward its destination at speed, facing it.
	public class NavMeshAgent : Behaviour
	{
		Vector3 target;
		bool moving;

		public float speed { get; set; } = 3.5f;
		public Vector3 destination { set { target = value; moving = true; } }

		internal void Move()
		{
			if (!moving) return;
			Vector3 d = target - transform.position;
			var flat = new Vector3(d.x, 0, d.z);
			if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
			float step = speed * Time.deltaTime;
			if (d.magnitude <= step) { transform.position = target; moving = false; }
			else transform.position += d.normalized * step;
		}
	}
}
