// Stand-in for Unity 4's engine (UnityEngine): Input (keys, mouse button 0, touches), fed through Engine.KeyDown,
// KeyUp, MouseDown, MouseUp, TouchBegin, TouchEnd... Each fed event takes effect in the next frame; GetKeyDown/Up,
// GetMouseButtonDown/Up and a touch's Began/Ended phase are true for that one frame. Mouse and touches are separate.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal enum EventKind { KeyDown, KeyUp, MouseDown, MouseUp, MouseMove, TouchBegin, TouchMove, TouchEnd }

		static readonly object s_lock = new object();
		static readonly List<(EventKind kind, int code, Vector3 pos)> s_queue = new List<(EventKind, int, Vector3)>();
		static readonly HashSet<int> s_held = new HashSet<int>(), s_down = new HashSet<int>(), s_up = new HashSet<int>();
		static bool s_mouseHeld, s_mouseDown, s_mouseUp;
		static Vector3 s_mousePosition;
		static bool s_touching, s_touchChanged;
		static Touch s_touch;
		static readonly List<Touch> s_touches = new List<Touch>();

		internal static void Queue(EventKind kind, int code, Vector3 pos) { lock (s_lock) s_queue.Add((kind, code, pos)); }

		// Start of a frame: apply the fed events, up to the first one touching a key/button/finger changed already.
		internal static void BeginFrame()
		{
			lock (s_lock)
			{
				HashSet<int> changed = new HashSet<int>();
				int n = 0;
				for (; n < s_queue.Count; n++)
				{
					(EventKind kind, int code, Vector3 pos) = s_queue[n];
					int id = kind <= EventKind.KeyUp ? code : kind <= EventKind.MouseMove ? -1 : -2;
					if (kind != EventKind.MouseMove && kind != EventKind.TouchMove && !changed.Add(id)) break;
					switch (kind)
					{
						case EventKind.KeyDown: if (s_held.Add(code)) s_down.Add(code); break;
						case EventKind.KeyUp: if (s_held.Remove(code)) s_up.Add(code); break;
						case EventKind.MouseDown: s_mousePosition = pos; if (!s_mouseHeld) { s_mouseHeld = true; s_mouseDown = true; } break;
						case EventKind.MouseUp: s_mousePosition = pos; if (s_mouseHeld) { s_mouseHeld = false; s_mouseUp = true; } break;
						case EventKind.MouseMove: s_mousePosition = pos; break;
						case EventKind.TouchBegin: s_touching = true; s_touchChanged = true; s_touch = new Touch(0, new Vector2(pos.x, pos.y), TouchPhase.Began); break;
						case EventKind.TouchMove: if (s_touching && !s_touchChanged) { s_touchChanged = true; s_touch = new Touch(0, new Vector2(pos.x, pos.y), TouchPhase.Moved); } break;
						case EventKind.TouchEnd: if (s_touching) { s_touching = false; s_touchChanged = true; s_touch = new Touch(0, new Vector2(pos.x, pos.y), TouchPhase.Ended); } break;
					}
				}
				s_queue.RemoveRange(0, n);
				s_touches.Clear();
				if (s_touching || s_touchChanged) s_touches.Add(s_touch);
			}
		}

		// End of a frame: the one-frame states end; a held finger becomes Stationary.
		internal static void EndFrame()
		{
			lock (s_lock)
			{
				s_down.Clear(); s_up.Clear();
				s_mouseDown = s_mouseUp = false;
				if (s_touching) s_touch = new Touch(0, s_touch.position, TouchPhase.Stationary);
				s_touchChanged = false;
				s_touches.Clear();
			}
		}

		internal static void Clear()
		{
			lock (s_lock)
			{
				s_queue.Clear(); s_held.Clear(); s_down.Clear(); s_up.Clear();
				s_mouseHeld = s_mouseDown = s_mouseUp = false;
				s_mousePosition = default(Vector3);
				s_touching = s_touchChanged = false;
				s_touches.Clear();
			}
		}

		public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 ? s_mouseHeld : s_held.Contains((int)key); }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 ? s_mouseDown : s_down.Contains((int)key); }
		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Mouse0 ? s_mouseUp : s_up.Contains((int)key); }
		public static bool anyKey { get { return s_held.Count > 0 || s_mouseHeld; } }
		public static bool anyKeyDown { get { return s_down.Count > 0 || s_mouseDown; } }

		public static bool GetMouseButton(int button) { return button == 0 && s_mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }
		public static Vector3 mousePosition { get { return s_mousePosition; } }

		public static int touchCount { get { return s_touches.Count; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }
		public static Touch[] touches { get { return s_touches.ToArray(); } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static float GetAxis(string axisName) { return 0f; }
	}
}
