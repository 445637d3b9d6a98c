// Stand-in for Unity 4's engine (UnityEngine): Debug, writing to the console ("[Warning] ", "[Error] " prefixes).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object s_lock = new object();
		static void Write(string prefix, object message)
		{
			lock (s_lock) Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("[Warning] ", message); }
		public static void LogError(object message) { Write("[Error] ", message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}
}
