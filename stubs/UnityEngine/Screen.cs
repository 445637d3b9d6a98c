// Stand-in for Unity 4's engine (UnityEngine): Screen, SleepTimeout and SystemInfo (a fixed 1280x720 phone; the device
// id comes from Engine.DeviceUniqueIdentifier).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get { return 320f; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get; set; } = true;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Engine.DeviceUniqueIdentifier; } }
		public static string deviceModel { get { return "RockMan Stand-in Phone"; } }
		public static string deviceName { get { return "stand-in"; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		public static int systemMemorySize { get { return 2048; } }
	}
}
