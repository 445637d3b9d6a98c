// Stand-in for Unity 4's engine (UnityEngine): Collider, BoxCollider, SphereCollider, CapsuleCollider: world bounds
// (an axis-aligned box from the transform's position, rotation and scale) for Physics' plain tests.
// Prefab form: { "type": "BoxCollider", "isTrigger": true, "center": [0,1,0], "size": [1,2,1] },
// { "type": "SphereCollider", "radius": 0.5 }, { "type": "CapsuleCollider", "radius": 0.5, "height": 2, "direction": 1 }.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		// Collider is a Component (not a Behaviour) in Unity 4, with its own enabled flag.
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// World axis-aligned bounds.
		public Bounds bounds { get { return EngineBounds(); } }

		// The Rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		internal virtual Bounds EngineBounds() { return new Bounds(transform.position, Vector3.zero); }

		// Bounds of a local box (center, size) carried into the world by the transform (rotation and lossy scale).
		internal Bounds EngineBoxBounds(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Quaternion rot = t.rotation;
			Vector3 s = t.lossyScale, e = size * 0.5f;
			Vector3 ax = rot * new Vector3(e.x * s.x, 0f, 0f), ay = rot * new Vector3(0f, e.y * s.y, 0f), az = rot * new Vector3(0f, 0f, e.z * s.z);
			Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			return new Bounds(t.TransformPoint(center), ext * 2f);
		}

		internal static float EngineMaxAbs(float a, float b) { return Math.Max(Math.Abs(a), Math.Abs(b)); }

		// In the physics world: enabled, on an active, live scene object.
		internal bool EngineLive { get { return enabled && this && gameObject != null && !gameObject.m_isAsset && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds EngineBounds() { return EngineBoxBounds(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Bounds EngineBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;     // 0: X, 1: Y, 2: Z axis
		internal override Bounds EngineBounds()
		{
			float h = Math.Max(height, radius * 2f);
			Vector3 size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
			size[Mathf.Clamp(direction, 0, 2)] = h;
			return EngineBoxBounds(center, size);
		}
	}
}
