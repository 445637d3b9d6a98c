// Stand-in for Unity 4's engine (UnityEngine): Time. Frames are a fixed 1/60 s of game time, so runs repeat.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.kDeltaTime; } }
		public static float time { get { return (float)Engine.s_time; } }
		public static int frameCount { get { return Engine.s_frame; } }
	}
}
