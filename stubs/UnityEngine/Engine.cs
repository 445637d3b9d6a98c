// Stand-in for Unity 4's engine (UnityEngine): the player loop. Engine holds the scene's objects and runs frames
// (Start, Update, coroutines, built-in per-frame work, physics, LateUpdate, destroys, scene loads), the
// settings the start passes, input feeding, native messages and scene builders. Tests call Engine.Reset between tests.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Engine
	{
		#region Settings
		public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "RockManData");
		public static string DeviceUniqueIdentifier { get; set; } = "0123456789abcdef";
		public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool QuitRequested { get; set; }
		// Exceptions thrown by game code the engine called (Unity logs them and goes on). Tests may look at them.
		public static readonly List<Exception> Exceptions = new List<Exception>();
		// Unity's Script Execution Order (Project Settings): script type name -> order; lower runs first in each of
		// Start/Update/LateUpdate, the rest (0) in creation order. Kept across Reset, as a project setting.
		public static readonly Dictionary<string, int> ExecutionOrder = new Dictionary<string, int>();
		#endregion

		internal const float kDeltaTime = 1f / 60f;
		internal static double s_time;
		internal static int s_frame;
		static bool s_inFrame;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<(Object obj, double at)> s_pendingDestroy = new List<(Object, double)>();
		static readonly ConcurrentQueue<Action> s_posted = new ConcurrentQueue<Action>();
		static readonly List<(string name, Action build)> s_scenes = new List<(string, Action)>();
		static int s_pendingLevel = -1;
		static readonly List<AsyncOperation> s_pendingLoadOps = new List<AsyncOperation>();
		internal static string s_loadedLevelName = "";

		public static int FrameCount { get { return s_frame; } }

		#region Objects
		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static GameObject[] SceneObjects() { return s_objects.ToArray(); }

		// Non-null while a scene builder runs: as in a Unity scene load, the scene's objects get their Awake/OnEnable
		// only once the whole scene exists (and the builder has set their serialized values).
		static List<Component> s_deferred;

		internal static void AwakeAndEnable(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) return;
			if (s_deferred != null) { s_deferred.Add(c); return; }
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Messages.CallEngine(mb, "Awake");
			}
			if (mb.enabledRaw && !mb.m_onEnableCalled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
			{
				mb.m_onEnableCalled = true;
				Messages.CallEngine(mb, "OnEnable");
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_onEnableCalled) return;
			mb.m_onEnableCalled = false;
			Messages.CallEngine(mb, "OnDisable");
		}

		// go's activeInHierarchy changed: Awake/OnEnable or OnDisable (and stop coroutines) through its subtree.
		internal static void OnHierarchyActiveChanged(GameObject go, bool active)
		{
			if (go.m_activeSelf == false && active) return;
			foreach (Component c in go.m_components.ToArray())
			{
				if (go.activeInHierarchy != active) return;   // a callback changed it again
				if (active) AwakeAndEnable(c);
				else if (c is MonoBehaviour mb) { Disable(mb); Coroutines.StopAll(mb); }
			}
			foreach (Transform child in go.m_transform.m_children.ToArray())
				if (child.m_gameObject.m_activeSelf && !child.m_destroyed) OnHierarchyActiveChanged(child.m_gameObject, active);
		}

		internal static void OnEnabledChanged(Behaviour b, bool enabled)
		{
			if (!(b is MonoBehaviour mb) || !mb.m_gameObject.activeInHierarchy) return;
			if (enabled) AwakeAndEnable(mb); else Disable(mb);
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			lock (s_pendingDestroy) s_pendingDestroy.Add((obj, s_time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				bool wasActive = !go.m_isAsset && go.activeInHierarchy;
				Transform t = go.m_transform;
				if (t.m_parent != null) { t.m_parent.m_children.Remove(t); t.m_parent = null; }
				DestroyTree(go, wasActive);
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb) EndBehaviour(mb);
				c.m_destroyed = true;
				c.m_gameObject?.m_components.Remove(c);
			}
			else obj.m_destroyed = true;
		}

		static void EndBehaviour(MonoBehaviour mb)
		{
			Disable(mb);
			Coroutines.StopAll(mb);
			if (mb.m_awoken) Messages.CallEngine(mb, "OnDestroy");
		}

		static void DestroyTree(GameObject go, bool active)
		{
			if (go.m_destroyed) return;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb) { Disable(mb); Coroutines.StopAll(mb); }
			foreach (Transform child in go.m_transform.m_children.ToArray())
				DestroyTree(child.m_gameObject, active && child.m_gameObject.m_activeSelf);
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) Messages.CallEngine(mb, "OnDestroy");
				c.m_destroyed = true;
			}
			go.m_destroyed = true;
			if (!go.m_isAsset) s_objects.Remove(go);
		}

		static void DestroyPending()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				List<Object> due = new List<Object>();
				lock (s_pendingDestroy)
				{
					for (int i = 0; i < s_pendingDestroy.Count; i++)
						if (s_pendingDestroy[i].at <= s_time + 1e-6) { due.Add(s_pendingDestroy[i].obj); s_pendingDestroy.RemoveAt(i--); }
				}
				if (due.Count == 0) return;
				foreach (Object o in due) if (!o.m_destroyed) DestroyNow(o);
			}
		}
		#endregion

		#region Frame loop
		public static void RunFrame()
		{
			if (s_inFrame) throw new InvalidOperationException("Engine.RunFrame called from inside a frame");
			s_inFrame = true;
			try
			{
				s_frame++;
				s_time = s_frame * (double)kDeltaTime;
				Input.BeginFrame();

				int n = s_posted.Count;
				for (int i = 0; i < n && s_posted.TryDequeue(out Action a); i++) Guard(a);

				foreach (MonoBehaviour mb in LiveBehaviours())
					if (!mb.m_started && Live(mb)) { mb.m_started = true; Messages.CallEngine(mb, "Start"); }
				foreach (MonoBehaviour mb in LiveBehaviours())
					if (Live(mb)) { StartIfNeeded(mb); Messages.CallEngine(mb, "FixedUpdate"); }
				foreach (MonoBehaviour mb in LiveBehaviours())
					if (Live(mb)) { StartIfNeeded(mb); Messages.CallEngine(mb, "Update"); }

				Coroutines.Tick();

				foreach (GameObject go in SceneObjects())
				{
					if (go.m_destroyed || !go.activeInHierarchy) continue;
					foreach (Component c in go.m_components.ToArray())
					{
						if (c is MonoBehaviour || c is Transform || c.m_destroyed) continue;
						if (c is Behaviour b && !b.enabled) continue;
						try { c.EngineFrameUpdate(); } catch (Exception e) { ReportException(e); }
					}
				}

				// Physics: trigger enter/exit once a frame.
				try { Physics.EngineStep(); } catch (Exception e) { ReportException(e); }

				foreach (MonoBehaviour mb in LiveBehaviours())
					if (Live(mb) && mb.m_started) Messages.CallEngine(mb, "LateUpdate");

				Coroutines.TickEndOfFrame();
				DestroyPending();

				if (s_pendingLevel >= 0)
				{
					int level = s_pendingLevel;
					s_pendingLevel = -1;
					LoadLevelNow(level);
				}
				Input.EndFrame();
			}
			finally { s_inFrame = false; }
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds * 60f - 1e-3)); }
		// Runs frames until done() (checked before each frame) or maxSeconds of game time pass. Between frames it
		// sleeps a millisecond of real time, so answers from other threads (sockets, WWW) can arrive meanwhile.
		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			int frames = (int)Math.Ceiling(maxSeconds * 60f - 1e-3);
			for (int i = 0; i < frames; i++)
			{
				if (done()) return true;
				RunFrame();
				System.Threading.Thread.Sleep(1);
			}
			return done();
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.activeInHierarchy)
					foreach (Component c in go.m_components)
						if (c is MonoBehaviour mb) list.Add(mb);
			if (ExecutionOrder.Count == 0) return list;
			List<MonoBehaviour> ordered = new List<MonoBehaviour>(list.Count);
			foreach (MonoBehaviour mb in System.Linq.Enumerable.OrderBy(list, m => ExecutionOrder.TryGetValue(m.GetType().Name, out int o) ? o : 0)) ordered.Add(mb);
			return ordered;
		}
		static bool Live(MonoBehaviour mb) { return !mb.m_destroyed && mb.enabledRaw && mb.m_awoken && mb.m_gameObject.activeInHierarchy; }
		// Whether every live script of go has had its Start.
		internal static bool Started(GameObject go)
		{
			foreach (Component c in go.m_components)
				if (c is MonoBehaviour mb && !mb.m_started && Live(mb)) return false;
			return true;
		}
		static void StartIfNeeded(MonoBehaviour mb) { if (!mb.m_started) { mb.m_started = true; Messages.CallEngine(mb, "Start"); } }

		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { ReportException(e); }
		}

		internal static void ReportException(Exception e)
		{
			lock (Exceptions) Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		// Thread-safe: runs a on the main thread at the start of the next frame.
		public static void Post(Action a) { if (a != null) s_posted.Enqueue(a); }

		// Thread-safe: how a native plug-in answers (UnitySendMessage): delivered at the next frame.
		public static void UnitySendMessage(string gameObjectName, string method, string arg)
		{
			Post(() =>
			{
				GameObject go = GameObject.Find(gameObjectName);
				if (go == null) Debug.LogError("SendMessage: object " + gameObjectName + " not found!");
				else go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
			});
		}
		#endregion

		#region Scenes
		public static void RegisterScene(string name, Action build)
		{
			int i = s_scenes.FindIndex(s => s.name == name);
			if (i >= 0) s_scenes[i] = (name, build); else s_scenes.Add((name, build));
		}

		public static void LoadScene(string name)
		{
			int i = SceneIndex(name);
			if (i < 0) throw new ArgumentException("Scene '" + name + "' is not registered");
			LoadLevelNow(i);
		}

		internal static int SceneIndex(string name) { return s_scenes.FindIndex(s => s.name == name); }

		// Application.LoadLevel*: at the end of the current frame, or at once outside a frame.
		internal static bool RequestLoad(int index, AsyncOperation op)
		{
			if (index < 0 || index >= s_scenes.Count) return false;
			if (op != null) s_pendingLoadOps.Add(op);
			if (s_inFrame || s_loading) s_pendingLevel = index;   // a load asked for while a scene builds waits for the next frame's end
			else LoadLevelNow(index);
			return true;
		}

		static bool s_loading;
		static void LoadLevelNow(int index)
		{
			s_loading = true;
			try { LoadLevelCore(index); } finally { s_loading = false; }
		}
		static void LoadLevelCore(int index)
		{
			foreach (GameObject go in SceneObjects())
				if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroyOnLoad) DestroyNow(go);
			s_loadedLevelName = s_scenes[index].name;
			List<Component> deferred = s_deferred = new List<Component>();
			try { Guard(s_scenes[index].build); }
			finally { s_deferred = null; }
			foreach (Component c in deferred) AwakeAndEnable(c);
			foreach (AsyncOperation op in s_pendingLoadOps) op.m_isDone = true;
			s_pendingLoadOps.Clear();
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.m_destroyed && mb.m_gameObject.activeInHierarchy) Messages.Call(mb, "OnLevelWasLoaded", index);
			DestroyPending();   // what the new scene's Awake destroyed is gone before its first frame (no Start, as in Unity)
		}

		internal static void SendToAll(string method)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.m_destroyed && mb.m_gameObject.activeInHierarchy) Messages.CallEngine(mb, method);
		}
		#endregion

		#region Input feeding (takes effect in the next frame)
		public static void KeyDown(KeyCode key) { Input.Queue(Input.EventKind.KeyDown, (int)key, default(Vector3)); }
		public static void KeyUp(KeyCode key) { Input.Queue(Input.EventKind.KeyUp, (int)key, default(Vector3)); }
		public static void MouseDown(Vector3 pos) { Input.Queue(Input.EventKind.MouseDown, 0, pos); }
		public static void MouseUp(Vector3 pos) { Input.Queue(Input.EventKind.MouseUp, 0, pos); }
		#endregion

		// Destroys every object (scene and DontDestroyOnLoad) and clears coroutines, pending messages, input,
		// time and caches; registered scenes stay.
		public static void Reset()
		{
			if (s_inFrame) throw new InvalidOperationException("Engine.Reset called from inside a frame");
			foreach (GameObject go in SceneObjects())
				if (!go.m_destroyed && go.m_transform.m_parent == null) { try { DestroyNow(go); } catch (Exception e) { Debug.LogError(e.ToString()); } }
			s_objects.Clear();
			Coroutines.Clear();
			lock (s_pendingDestroy) s_pendingDestroy.Clear();
			while (s_posted.TryDequeue(out _)) { }
			s_pendingLevel = -1;
			s_pendingLoadOps.Clear();
			s_loadedLevelName = "";
			s_time = 0; s_frame = 0;
			Input.Clear();
			Resources.ClearCache();
			Physics.EngineReset();
			PlayerPrefs.Reload();
			QuitRequested = false;
			lock (Exceptions) Exceptions.Clear();
		}
	}
}
