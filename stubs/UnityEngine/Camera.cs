// Stand-in for Unity 4's engine (UnityEngine): Camera (Camera.main, projection settings, and world/viewport/screen point
// conversions with a plain perspective or orthographic mapping over Screen.width x Screen.height). Nothing is drawn.
// Prefab form: { "type": "Camera", "orthographic": true, "orthographicSize": 1, "depth": 1, "cullingMask": 32 }.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float m_Aspect = -1f;

		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0.02f);

		// Width over height; the screen's until set.
		public float aspect
		{
			get { return m_Aspect > 0f ? m_Aspect : (Screen.height > 0 ? (float)Screen.width / Screen.height : 1f); }
			set { m_Aspect = value; }
		}
		public void ResetAspect() { m_Aspect = -1f; }

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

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

		public static Camera[] allCameras
		{
			get { return Array.FindAll(Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o), c => c.enabled); }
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

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Math.Max(1, Screen.width), position.y / Math.Max(1, Screen.height), position.z));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Math.Max(1, Screen.width), position.y / Math.Max(1, Screen.height), position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
		}

		// Half the visible height at distance z in front of the camera.
		float HalfHeightAt(float z)
		{
			if (orthographic) return orthographicSize;
			float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return Math.Abs(h) < 1e-6f ? 1e-6f : h;
		}
	}
}
