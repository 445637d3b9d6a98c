// Stand-in for Unity 4's engine (UnityEngine): AsyncOperation (what LoadLevelAsync returns; done once the level is loaded).
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;
		public bool isDone { get { return m_isDone; } }
		public float progress { get { return m_isDone ? 1f : 0f; } }
	}
}
