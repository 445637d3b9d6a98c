// Stand-in for Unity 4's engine (UnityEngine): coroutines and yield instructions (Coroutine, YieldInstruction,
// WaitForSeconds, WaitForEndOfFrame). A coroutine yields null (or any other value) for one frame, WaitForSeconds,
// WaitForEndOfFrame, another Coroutine, a nested IEnumerator, a WWW or an AsyncOperation; it stops with its object.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;          // Coroutine, WWW or AsyncOperation waited for
		internal double m_resumeAt;      // WaitForSeconds
		internal bool m_endOfFrame;
		internal int m_lastFrame = -1;
		internal bool m_done;
		internal Coroutine() { }
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> s_running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.m_destroyed || owner.m_gameObject == null || owner.m_gameObject.m_isAsset || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = owner };
			co.m_stack.Push(routine);
			s_running.Add(co);
			Step(co);
			return co;
		}

		// Runs the coroutine to its next yield.
		static void Step(Coroutine co)
		{
			co.m_lastFrame = Time.frameCount;
			co.m_wait = null; co.m_endOfFrame = false; co.m_resumeAt = 0;
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (System.Exception e) { Finish(co, true); Engine.ReportException(e); return; }
				if (co.m_done) return;
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				if (y is Coroutine other) { if (other.m_done) continue; co.m_wait = other; return; }
				if (y is WaitForSeconds w) { co.m_resumeAt = Engine.s_time + w.m_Seconds; return; }
				if (y is WaitForEndOfFrame) { co.m_endOfFrame = true; return; }
				if (y is WWW || y is AsyncOperation) { co.m_wait = y; return; }
				return; // null or anything else: next frame
			}
		}

		// A coroutine that ends wakes at once whoever waits for it; a stopped one does not (as Unity).
		static void Finish(Coroutine co, bool stopped = false)
		{
			if (co.m_done) return;
			co.m_done = true;
			s_running.Remove(co);
			if (stopped) return;
			foreach (Coroutine w in s_running.ToArray())
				if (w.m_wait == co && !w.m_done) Step(w);
		}

		static bool Ready(Coroutine co)
		{
			if (co.m_wait is Coroutine c) return c.m_done;
			if (co.m_wait is WWW www) return www.isDone;
			if (co.m_wait is AsyncOperation op) return op.isDone;
			return Engine.s_time >= co.m_resumeAt - 1e-6;
		}

		// The frame's coroutine pass (after Update).
		internal static void Tick()
		{
			foreach (Coroutine co in s_running.ToArray())
				if (!co.m_done && !co.m_endOfFrame && co.m_lastFrame < Time.frameCount && Ready(co)) Step(co);
		}

		// After LateUpdate: the ones waiting for WaitForEndOfFrame.
		internal static void TickEndOfFrame()
		{
			foreach (Coroutine co in s_running.ToArray())
				if (!co.m_done && co.m_endOfFrame) Step(co);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_running.ToArray()) if (co.m_owner == (object)owner) Finish(co, true);
		}
		internal static void Clear() { foreach (Coroutine co in s_running) co.m_done = true; s_running.Clear(); }
	}
}
