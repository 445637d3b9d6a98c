// Stand-in for Unity 4's engine (UnityEngine): Time. Frames are a fixed 1/60 s of game time, so runs repeat.
namespace UnityEngine
{
	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch s_clock = System.Diagnostics.Stopwatch.StartNew();

		public static float deltaTime { get { return Engine.kDeltaTime; } }
		public static float smoothDeltaTime { get { return Engine.kDeltaTime; } }
		public static float fixedDeltaTime { get { return Engine.kDeltaTime; } set { } }
		public static float unscaledDeltaTime { get { return Engine.kDeltaTime; } }
		public static float time { get { return (float)Engine.s_time; } }
		public static float fixedTime { get { return (float)Engine.s_time; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.s_time - Engine.s_levelLoadTime); } }
		public static int frameCount { get { return Engine.s_frame; } }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }
	}
}
