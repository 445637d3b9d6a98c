// Stand-in for Unity 4's engine (UnityEngine): Screen, SleepTimeout and SystemInfo (a fixed 1280x720 phone; the device
// id comes from Engine.DeviceUniqueIdentifier).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Engine.DeviceUniqueIdentifier; } }
	}
}
