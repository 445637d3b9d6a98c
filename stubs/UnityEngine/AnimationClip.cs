// Stand-in for Unity 4's engine (UnityEngine): AnimationClip (a name, a length, a wrap mode and its AnimationEvents) and
// AnimationEvent. Nothing is animated; Animation plays clips by time only.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		// Length in seconds; a clip no file describes is 1 second long (set through the prefab's Animation clip list).
		float m_Length = 1f;
		readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public AnimationClip() { }

		public float length { get { return m_Length; } internal set { m_Length = value < 0f ? 0f : value; } }
		public WrapMode wrapMode { get; set; }

		// Unity copies the event into the clip, so one AnimationEvent object can be filled and added again.
		public void AddEvent(AnimationEvent evt)
		{
			if (evt == null) return;
			AnimationEvent copy = evt.Copy();
			int i = m_Events.Count;
			while (i > 0 && m_Events[i - 1].time > copy.time) i--;
			m_Events.Insert(i, copy);
		}

		// Sorted by time, for Animation.
		internal List<AnimationEvent> EngineEvents { get { return m_Events; } }
	}

	public sealed class AnimationEvent
	{
		public string functionName = "";
		public float time;

		public AnimationEvent() { }

		internal AnimationEvent Copy()
		{
			return new AnimationEvent { functionName = functionName, time = time };
		}
	}
}
