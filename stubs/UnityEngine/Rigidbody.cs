// Stand-in for Unity 4's engine (UnityEngine): Rigidbody, plain: each frame a body moves by its velocity
// (plus gravity when useGravity) and lands on the top of a solid (non-trigger) collider below the middle of its own
// colliders (trigger ones too, unlike Unity: an item the game drops with an added Rigidbody stays on the road).
// Its presence also makes its colliders send trigger messages (Physics.EngineStep).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;

		internal void EngineIntegrate(float dt)
		{
			Vector3 v = velocity;
			if (useGravity) v += Physics.gravity * dt;
			Vector3 motion = v * dt;
			if (motion.y < 0f)
			{
				// the collider of the body that meets a solid top first decides where it lands
				foreach (Collider c in GetComponentsInChildren<Collider>())
				{
					if (!c.EngineLive || c is CharacterController || c.attachedRigidbody != this) continue;
					Bounds b = c.bounds;
					foreach (Bounds s in Physics.EngineSolidsFor(c))
					{
						float top = s.max.y;
						if (top <= b.center.y && top >= b.min.y + motion.y
							&& b.min.x < s.max.x && b.max.x > s.min.x && b.min.z < s.max.z && b.max.z > s.min.z)
						{
							motion.y = top - b.min.y;
							v.y = 0f;
						}
					}
				}
			}
			velocity = v;
			if (motion != Vector3.zero) transform.position = transform.position + motion;
		}
	}
}
