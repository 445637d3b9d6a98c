// Stand-in for Unity 4's engine (UnityEngine): Physics (Raycast, CapsuleCast, IgnoreCollision, gravity) and RaycastHit,
// plain: every test is against the colliders' world bounds (axis-aligned boxes), layer masks respected, triggers hit
// (Unity 4's default); a cast ignores colliders it starts inside (as PhysX 2 did). EngineStep, once a frame: rigidbodies
// move, then trigger messages: when a trigger and another collider overlap and one of the two objects has a
// CharacterController or a Rigidbody (Unity's rule), both objects get OnTriggerEnter(Collider other) when it starts and
// OnTriggerExit(Collider other) when it ends (nothing when one of them is destroyed, deactivated or disabled). An object
// made this frame joins from the next step, once its scripts have had Start (Unity's physics runs before Update).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;

		public Collider collider { get { return m_Collider; } }
		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// A pair of colliders compared by reference (destroyed objects compare equal to null).
		struct Pair : IEquatable<Pair>
		{
			public readonly Collider a, b;
			public Pair(Collider x, Collider y)
			{
				if (x.GetInstanceID() <= y.GetInstanceID()) { a = x; b = y; } else { a = y; b = x; }
			}
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b); }
		}

		static HashSet<Pair> s_Ignored = new HashSet<Pair>();
		static HashSet<Pair> s_Contacts = new HashSet<Pair>();

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) return;
			Pair p = new Pair(collider1, collider2);
			if (ignore) s_Ignored.Add(p); else s_Ignored.Remove(p);
		}

		internal static bool EngineIgnored(Collider a, Collider b) { return s_Ignored.Count > 0 && s_Ignored.Contains(new Pair(a, b)); }

		// Forgets ignored pairs and current trigger contacts (Engine.Reset).
		internal static void EngineReset()
		{
			s_Ignored = new HashSet<Pair>();
			s_Contacts = new HashSet<Pair>();
		}

		internal static List<Collider> EngineLiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.EngineLive) list.Add(c);
			}
			return list;
		}

		// Bounds of the solid colliders that block self: not triggers, not CharacterControllers, not of self's own
		// hierarchy, not ignored with self.
		internal static List<Bounds> EngineSolidsFor(Collider self)
		{
			List<Bounds> list = new List<Bounds>();
			Transform root = self.transform.root;
			foreach (Collider c in EngineLiveColliders())
			{
				if (c == self || c.isTrigger || c is CharacterController) continue;
				if (c.transform.root == root || EngineIgnored(self, c)) continue;
				list.Add(c.bounds);
			}
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(origin, Vector3.zero, direction, out hitInfo, distance, layerMask);
		}

		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			Bounds shape = new Bounds(point1, Vector3.zero);
			shape.Encapsulate(point2);
			shape.Expand(radius * 2f);
			return Cast(shape.center, shape.extents, direction, out hitInfo, distance, layerMask);
		}

		// Sweeps a box of the given half extents (zero: a ray) from center along direction; the nearest hit wins.
		static bool Cast(Vector3 center, Vector3 extents, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			float best = float.PositiveInfinity;
			foreach (Collider c in EngineLiveColliders())
			{
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				Bounds b = c.bounds;
				Bounds grown = new Bounds(b.center, b.size + extents * 2f);
				float t;
				if (!grown.EngineRayEnter(center, dir, out t) || t > distance || t >= best) continue;
				best = t;
				Vector3 at = center + dir * t;
				Vector3 point = extents == Vector3.zero ? at : b.ClosestPoint(at);
				hitInfo.m_Collider = c;
				hitInfo.m_Point = point;
			}
			return hitInfo.m_Collider != null;
		}

		// Once a frame (Engine.RunFrame): rigidbodies move, then trigger enter/exit messages.
		internal static void EngineStep()
		{
			float dt = Time.deltaTime;
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
				if (o) ((Rigidbody)o).EngineIntegrate(dt);

			List<Collider> cols = EngineLiveColliders();
			int n = cols.Count;
			Bounds[] bounds = new Bounds[n];
			Rigidbody[] bodies = new Rigidbody[n];
			bool[] moving = new bool[n], started = new bool[n];
			for (int i = 0; i < n; i++)
			{
				bounds[i] = cols[i].bounds;
				bodies[i] = cols[i].attachedRigidbody;
				moving[i] = bodies[i] != null || cols[i] is CharacterController;
				started[i] = Engine.Started(cols[i].gameObject);
			}

			HashSet<Pair> now = new HashSet<Pair>();
			List<Pair> entered = new List<Pair>();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (!moving[i] && !moving[j] || !started[i] || !started[j]) continue;
					if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
					if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
					if (!Overlap(bounds[i], bounds[j]) || EngineIgnored(a, b)) continue;
					Pair p = new Pair(a, b);
					now.Add(p);
					if (!s_Contacts.Contains(p)) entered.Add(p);
				}
			}
			List<Pair> exited = new List<Pair>();
			foreach (Pair p in s_Contacts)
				if (!now.Contains(p) && p.a.EngineLive && p.b.EngineLive) exited.Add(p);
			s_Contacts = now;

			foreach (Pair p in entered) { Send(p.a, "OnTriggerEnter", p.b); Send(p.b, "OnTriggerEnter", p.a); }
			foreach (Pair p in exited) { Send(p.a, "OnTriggerExit", p.b); Send(p.b, "OnTriggerExit", p.a); }
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z;
		}

		// To the collider's object and, when its Rigidbody is on a parent, to that object too.
		static void Send(Collider to, string message, Collider other)
		{
			if (!to || to.gameObject == null) return;
			to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = to.attachedRigidbody;
			if (body != null && !ReferenceEquals(body.gameObject, to.gameObject))
				body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
		}
	}
}
