// Stand-in for Unity 4's engine (UnityEngine): Camera (Camera.main, the settings the game sets, and world/viewport point
// conversions with a plain perspective mapping over Screen.width x Screen.height). Nothing is drawn.
// Prefab form: { "type": "Camera", "fieldOfView": 60, "cullingMask": 32 }.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float m_Aspect = -1f;

		public float fieldOfView { get; set; } = 60f;
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

		// Width over height; the screen's until set.
		public float aspect
		{
			get { return m_Aspect > 0f ? m_Aspect : (Screen.height > 0 ? (float)Screen.width / Screen.height : 1f); }
			set { m_Aspect = value; }
		}

		// The first enabled camera tagged "MainCamera", else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		// Viewport: (0,0) bottom left, (1,1) top right; z: distance in front of the camera in world units.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfH = HalfHeightAt(p.z), halfW = halfH * aspect;
			return new Vector3(p.x / halfW * 0.5f + 0.5f, p.y / halfH * 0.5f + 0.5f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfH = HalfHeightAt(position.z), halfW = halfH * aspect;
			Vector3 p = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z);
			return transform.position + transform.rotation * p;
		}

		// Half the visible height at distance z in front of the camera.
		float HalfHeightAt(float z)
		{
			float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return Math.Abs(h) < 1e-6f ? 1e-6f : h;
		}
	}
}
