// Stand-in for Unity 4's engine (UnityEngine): Input (keys and mouse button 0), fed through Engine.KeyDown, KeyUp,
// MouseDown and MouseUp. Each fed event takes effect in the next frame; GetKeyDown/Up and GetMouseButtonDown/Up are
// true for that one frame. No finger is fed (the start and the tests use the mouse), so there are no touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal enum EventKind { KeyDown, KeyUp, MouseDown, MouseUp }

		static readonly object s_lock = new object();
		static readonly List<(EventKind kind, int code, Vector3 pos)> s_queue = new List<(EventKind, int, Vector3)>();
		static readonly HashSet<int> s_held = new HashSet<int>(), s_down = new HashSet<int>(), s_up = new HashSet<int>();
		static bool s_mouseHeld, s_mouseDown, s_mouseUp;
		static Vector3 s_mousePosition;

		internal static void Queue(EventKind kind, int code, Vector3 pos) { lock (s_lock) s_queue.Add((kind, code, pos)); }

		// Start of a frame: apply the fed events, up to the first one touching a key/button changed already.
		internal static void BeginFrame()
		{
			lock (s_lock)
			{
				HashSet<int> changed = new HashSet<int>();
				int n = 0;
				for (; n < s_queue.Count; n++)
				{
					(EventKind kind, int code, Vector3 pos) = s_queue[n];
					if (!changed.Add(kind <= EventKind.KeyUp ? code : -1)) break;
					switch (kind)
					{
						case EventKind.KeyDown: if (s_held.Add(code)) s_down.Add(code); break;
						case EventKind.KeyUp: if (s_held.Remove(code)) s_up.Add(code); break;
						case EventKind.MouseDown: s_mousePosition = pos; if (!s_mouseHeld) { s_mouseHeld = true; s_mouseDown = true; } break;
						case EventKind.MouseUp: s_mousePosition = pos; if (s_mouseHeld) { s_mouseHeld = false; s_mouseUp = true; } break;
					}
				}
				s_queue.RemoveRange(0, n);
			}
		}

		// End of a frame: the one-frame states end.
		internal static void EndFrame()
		{
			lock (s_lock)
			{
				s_down.Clear(); s_up.Clear();
				s_mouseDown = s_mouseUp = false;
			}
		}

		internal static void Clear()
		{
			lock (s_lock)
			{
				s_queue.Clear(); s_held.Clear(); s_down.Clear(); s_up.Clear();
				s_mouseHeld = s_mouseDown = s_mouseUp = false;
				s_mousePosition = default(Vector3);
			}
		}

		public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 ? s_mouseHeld : s_held.Contains((int)key); }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 ? s_mouseDown : s_down.Contains((int)key); }
		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Mouse0 ? s_mouseUp : s_up.Contains((int)key); }
		public static bool anyKey { get { return s_held.Count > 0 || s_mouseHeld; } }

		public static bool GetMouseButton(int button) { return button == 0 && s_mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }
		public static Vector3 mousePosition { get { return s_mousePosition; } }

		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "no finger is on the screen"); }
	}
}
