// Stand-in for Unity 4's engine (UnityEngine): Touch, one finger on the screen (Input.GetTouch).
namespace UnityEngine
{
	public struct Touch
	{
		internal int m_FingerId;
		internal Vector2 m_Position;
		internal Vector2 m_PositionDelta;
		internal TouchPhase m_Phase;

		// For the engine's input feeding.
		internal Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			m_FingerId = fingerId; m_Position = position; m_PositionDelta = Vector2.zero; m_Phase = phase;
		}

		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
		public Vector2 deltaPosition { get { return m_PositionDelta; } }
		public TouchPhase phase { get { return m_Phase; } }
		public int tapCount { get { return 1; } }
	}
}
