// Stand-in for Unity 4's engine (UnityEngine): CharacterController, an upright capsule moved by Move(): it slides along
// and stops at solid (non-trigger) colliders, steps up to stepOffset, and reports CollisionFlags.Below on landing
// on a collider's top, Sides when blocked sideways, Above under a ceiling. Plain boxes, no slopes. It does not collide
// with other CharacterControllers, nor with colliders of its own hierarchy (same root), nor with ignored pairs.
// Prefab form: { "type": "CharacterController", "center": [0,1,0], "radius": 0.5, "height": 2 }.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class CharacterController : Collider
	{
		const float kEps = 1e-4f;

		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float stepOffset { get; set; } = 0.3f;

		// Displacement of the last Move per second.
		public Vector3 velocity { get; private set; }

		internal override Bounds EngineBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * EngineMaxAbs(s.x, s.z);
			float h = Math.Max(height * Math.Abs(s.y), r * 2f);
			return new Bounds(transform.TransformPoint(center), new Vector3(r * 2f, h, r * 2f));
		}

		public CollisionFlags Move(Vector3 motion)
		{
			if (!EngineLive)
			{
				Debug.LogWarning("CharacterController.Move called on inactive controller");
				return CollisionFlags.None;
			}
			List<Bounds> solids = Physics.EngineSolidsFor(this);
			Bounds b = bounds;
			Vector3 offset = Vector3.zero;
			CollisionFlags flags = CollisionFlags.None;

			// Sideways, one axis at a time; a box whose top is within stepOffset above the feet is stepped onto.
			for (int axis = 0; axis <= 2; axis += 2)
			{
				float d = motion[axis];
				if (d == 0f) continue;
				Bounds from = Shift(b, offset);
				Vector3 step = Vector3.zero;
				step[axis] = d;
				Bounds to = Shift(from, step);
				Bounds swept = from;
				swept.Encapsulate(to.min);
				swept.Encapsulate(to.max);
				float climb = 0f;
				foreach (Bounds s in solids)
				{
					if (Overlaps(from, s) || !Overlaps(swept, s)) continue;
					float rise = s.max.y - from.min.y;
					if (rise <= stepOffset + kEps && !Blocked(Shift(to, new Vector3(0f, rise, 0f)), solids, from))
					{
						climb = Math.Max(climb, rise);
						continue;
					}
					flags |= CollisionFlags.Sides;
					float limit = d > 0f ? s.min[axis] - from.max[axis] : s.max[axis] - from.min[axis];
					if (d > 0f) d = Math.Max(0f, Math.Min(d, limit));
					else d = Math.Min(0f, Math.Max(d, limit));
				}
				offset[axis] += d;
				if (climb > 0f) offset.y += climb;
			}

			// Up or down: land on the highest top passed (or just under the feet), stop under a ceiling.
			float dy = motion.y;
			Bounds cur = Shift(b, offset);
			float tol = Math.Min(stepOffset, cur.extents.y);
			if (dy < 0f)
			{
				float best = float.NegativeInfinity;
				foreach (Bounds s in solids)
				{
					if (!OverlapsXZ(cur, s)) continue;
					float top = s.max.y;
					if (top <= cur.min.y + tol && top >= cur.min.y + dy - kEps && top > best) best = top;
				}
				if (!float.IsNegativeInfinity(best)) { dy = best - cur.min.y; flags |= CollisionFlags.Below; }
			}
			else if (dy > 0f)
			{
				foreach (Bounds s in solids)
				{
					if (!OverlapsXZ(cur, s)) continue;
					float bottom = s.min.y;
					if (bottom >= cur.max.y - kEps && bottom <= cur.max.y + dy) { dy = Math.Min(dy, bottom - cur.max.y); flags |= CollisionFlags.Above; }
				}
			}
			offset.y += dy;

			transform.position = transform.position + offset;
			float dt = Time.deltaTime;
			velocity = dt > 0f ? offset / dt : Vector3.zero;
			return flags;
		}

		static Bounds Shift(Bounds b, Vector3 d) { b.center = b.center + d; return b; }

		static bool Blocked(Bounds box, List<Bounds> solids, Bounds start)
		{
			foreach (Bounds s in solids) if (!Overlaps(start, s) && Overlaps(box, s)) return true;
			return false;
		}

		internal static bool Overlaps(Bounds a, Bounds b)
		{
			return OverlapsXZ(a, b) && a.min.y < b.max.y - kEps && a.max.y > b.min.y + kEps;
		}

		static bool OverlapsXZ(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x < bmax.x - kEps && amax.x > bmin.x + kEps && amin.z < bmax.z - kEps && amax.z > bmin.z + kEps;
		}
	}
}
