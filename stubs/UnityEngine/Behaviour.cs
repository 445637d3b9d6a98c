// Stand-in for Unity 4's engine (UnityEngine): Behaviour (a component that can be enabled and disabled).

namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_gameObject != null && !m_gameObject.m_isAsset && !m_destroyed) Engine.OnEnabledChanged(this, value);
			}
		}
		internal bool enabledRaw { get { return m_enabled; } set { m_enabled = value; } }
	}
}
