// Stand-in for Unity 4's engine (UnityEngine): AnimationState, one clip playing (or not) inside an Animation.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal readonly Animation m_Animation;
		internal bool m_Enabled;
		internal bool m_JustStarted;        // events at the start time fire on the first step
		internal float m_FadeOut = -1f;     // seconds left until a cross-faded-out state stops; < 0: not fading
		internal float m_FadeTotal;
		WrapMode m_WrapMode = WrapMode.Default;

		internal AnimationState(Animation animation, AnimationClip clip, string name)
		{
			m_Animation = animation; this.clip = clip; this.name = name;
		}

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public int layer { get; set; }
		public float weight { get; set; }

		// Setting true starts playing from the current time; false stops without rewinding.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (value && !m_Enabled) { m_JustStarted = true; if (weight == 0f) weight = 1f; }
				m_Enabled = value;
				m_FadeOut = -1f;
			}
		}

		// Default falls back to the clip's, then the Animation's; Once if none is set.
		public WrapMode wrapMode
		{
			get
			{
				if (m_WrapMode != WrapMode.Default) return m_WrapMode;
				if (clip != null && clip.wrapMode != WrapMode.Default) return clip.wrapMode;
				if (m_Animation != null && m_Animation.wrapMode != WrapMode.Default) return m_Animation.wrapMode;
				return WrapMode.Once;
			}
			set { m_WrapMode = value; }
		}

		// Bone masks: nothing is animated, so they only need to exist.
		public void AddMixingTransform(Transform mix) { }
		public void RemoveMixingTransform(Transform mix) { }

		internal void Start()
		{
			if (!m_Enabled) { time = 0f; m_JustStarted = true; }
			m_Enabled = true;
			m_FadeOut = -1f;
			weight = 1f;
		}

		// Stopping rewinds.
		internal void Stop()
		{
			m_Enabled = false;
			m_FadeOut = -1f;
			time = 0f;
			weight = 0f;
		}

		// Advances by dt, collecting the events passed, in order; a Once clip stops at its end.
		internal void Step(float dt, List<AnimationEvent> passed)
		{
			float len = clip.length;
			float prev = time, cur = time + dt * speed;
			bool fromStart = m_JustStarted;
			m_JustStarted = false;
			WrapMode mode = wrapMode;
			List<AnimationEvent> events = clip != null ? clip.EngineEvents : null;

			if (speed >= 0f)
			{
				if ((mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 0f && cur >= len)
				{
					Collect(events, prev, len, fromStart, passed);
					cur %= len;
					Collect(events, 0f, cur, true, passed);
					time = cur;
				}
				else
				{
					Collect(events, prev, cur < len || mode == WrapMode.ClampForever ? cur : len, fromStart, passed);
					time = cur;
					if (mode != WrapMode.ClampForever && mode != WrapMode.Loop && mode != WrapMode.PingPong && cur >= len) Stop();
				}
			}
			else
			{
				// backwards: events in [cur, prev)
				if (events != null)
					for (int i = events.Count - 1; i >= 0; i--)
						if (events[i].time < prev && events[i].time >= cur) passed.Add(events[i]);
				time = cur;
				if (cur <= 0f)
				{
					if (mode == WrapMode.Loop || mode == WrapMode.PingPong) time = len > 0f ? cur % len + len : 0f;
					else if (mode != WrapMode.ClampForever) Stop();
				}
			}

			if (m_Enabled && m_FadeOut >= 0f)
			{
				m_FadeOut -= dt;
				weight = m_FadeTotal > 0f ? Mathf.Clamp01(m_FadeOut / m_FadeTotal) : 0f;
				if (m_FadeOut <= 0f) Stop();
			}
		}

		static void Collect(List<AnimationEvent> events, float from, float to, bool includeFrom, List<AnimationEvent> passed)
		{
			if (events == null) return;
			foreach (AnimationEvent e in events)
				if ((e.time > from || (includeFrom && e.time == from)) && e.time <= to) passed.Add(e);
		}
	}
}
