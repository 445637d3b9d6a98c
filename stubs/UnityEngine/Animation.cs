// Stand-in for Unity 4's engine (UnityEngine): legacy Animation (clips by name, Play/CrossFade/Blend/Stop/IsPlaying,
// AnimationEvents sent by SendMessage as play time passes them). Nothing is animated; only time runs.
//
// Prefab form (a prefab JSON component): the clips the Animation holds, in order, the first being the default clip:
//   { "type": "Animation", "clips": ["Run:0.8", "Jump", "res:Model/Player/RockMan@Attack:0.5"],
//     "wrapMode": "Loop", "playAutomatically": false }
// An entry is "Name[:length]" (a clip of this Animation, named Name) or "res:Path[:length]" (the shared clip asset
// Resources.Load(Path, typeof(AnimationClip)) returns, whose name is the state name; a character's AnimationClip field
// set to "res:Path" is the same clip, and the AnimationEvents the game adds to it fire here). Length in seconds,
// 1 when not given. "clip" may name the default clip instead ("res:Path"). playAutomatically (default true) plays the
// default clip on the first frame when nothing else was played.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		[SerializeField] string[] clips;

		List<AnimationState> m_States;
		Animation m_StatesOwner;            // a clone made by copying fields rebuilds its own states
		string[] m_ParsedClips;
		AnimationClip m_Clip;
		bool m_Started;                     // played, stopped or auto-played once
		WrapMode m_WrapMode = WrapMode.Default;

		public bool playAutomatically { get; set; } = true;

		public AnimationClip clip
		{
			get { States(); return m_Clip; }
			set { States(); m_Clip = value; if (value != null && GetState(value.name) == null) AddClip(value, value.name); }
		}

		// Setting it sets every state's wrap mode, as in Unity.
		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; foreach (AnimationState s in States()) s.wrapMode = value; }
		}

		public AnimationState this[string name] { get { return GetState(name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null || newName == null) return;
			List<AnimationState> states = States();
			AnimationState old = GetState(newName);
			if (old != null) states.Remove(old);
			states.Add(new AnimationState(this, clip, newName));
		}

		public bool Play()
		{
			AnimationClip c = clip;
			return c != null && Play(c.name);
		}

		// Stops the other states of its layer; a state already playing goes on without rewinding (Unity).
		public bool Play(string animation)
		{
			m_Started = true;
			AnimationState s = GetState(animation);
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState o in States())
				if (o != s && o.layer == s.layer) o.Stop();
			s.Start();
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }

		// Fades the state in and the other states of its layer out over fadeLength seconds.
		public void CrossFade(string animation, float fadeLength)
		{
			m_Started = true;
			AnimationState s = GetState(animation);
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			foreach (AnimationState o in States())
			{
				if (o == s || o.layer != s.layer || !o.m_Enabled) continue;
				if (fadeLength <= 0f) o.Stop();
				else if (o.m_FadeOut < 0f || o.m_FadeOut > fadeLength) { o.m_FadeOut = fadeLength; o.m_FadeTotal = fadeLength; }
			}
			s.Start();
		}

		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			m_Started = true;
			AnimationState s = GetState(animation);
			if (s == null) return;
			s.Start();
			s.weight = targetWeight;
		}

		public void Stop() { m_Started = true; foreach (AnimationState s in States()) s.Stop(); }

		public bool IsPlaying(string name) { AnimationState s = GetState(name); return s != null && s.m_Enabled; }

		AnimationState GetState(string name)
		{
			if (name == null) return null;
			foreach (AnimationState s in States()) if (s.name == name) return s;
			return null;
		}

		// The states, built from the serialized clip list the first time they are needed on this instance.
		List<AnimationState> States()
		{
			if (m_States != null && m_StatesOwner == this && m_ParsedClips == clips) return m_States;
			List<AnimationState> keep = m_States != null && m_StatesOwner == this ? m_States : null;
			AnimationClip keepClip = m_StatesOwner == this ? m_Clip : null;
			m_States = new List<AnimationState>();
			m_StatesOwner = this;
			m_ParsedClips = clips;
			m_Clip = keepClip;
			if (clips != null)
			{
				foreach (string entry in clips)
				{
					AnimationClip c = ParseClip(entry);
					if (c == null) continue;
					if (GetState(c.name) == null) m_States.Add(new AnimationState(this, c, c.name));
					if (m_Clip == null) m_Clip = c;
				}
			}
			if (keep != null)
				foreach (AnimationState s in keep) if (GetState(s.name) == null) m_States.Add(s);
			if (m_Clip != null && GetState(m_Clip.name) == null) m_States.Add(new AnimationState(this, m_Clip, m_Clip.name));
			if (m_WrapMode != WrapMode.Default) foreach (AnimationState s in m_States) s.wrapMode = m_WrapMode;
			return m_States;
		}

		// "Name[:length]" or "res:Path[:length]".
		static AnimationClip ParseClip(string entry)
		{
			if (string.IsNullOrEmpty(entry)) return null;
			string body = entry;
			float length = -1f;
			int colon = body.LastIndexOf(':');
			float parsed;
			if (colon > 0 && float.TryParse(body.Substring(colon + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
			{
				length = parsed;
				body = body.Substring(0, colon);
			}
			AnimationClip c;
			if (body.StartsWith("res:", StringComparison.Ordinal))
			{
				c = Resources.Load(body.Substring(4), typeof(AnimationClip)) as AnimationClip;
				if (c == null) { Debug.LogWarning("Animation: no clip " + body); return null; }
			}
			else
			{
				c = new AnimationClip();
				c.name = body;
			}
			if (length >= 0f) c.length = length;
			return c;
		}

		// Per frame: auto-play, then each playing state's time; events passed are sent to this GameObject.
		internal override void EngineFrameUpdate()
		{
			List<AnimationState> states = States();
			if (!m_Started)
			{
				m_Started = true;
				if (playAutomatically && m_Clip != null && !states.Exists(s => s.m_Enabled)) Play(m_Clip.name);
			}
			List<AnimationEvent> passed = new List<AnimationEvent>();
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.m_Enabled) continue;
				passed.Clear();
				s.Step(Time.deltaTime, passed);
				foreach (AnimationEvent e in passed)
				{
					if (this == null || gameObject == null || !gameObject.activeInHierarchy) return;
					if (!string.IsNullOrEmpty(e.functionName)) gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
