// Stand-in for Logger: a logging helper that OilMan.cs names but that no first-commit file declares (its origin is
// unknown); LogError goes to Debug.LogError.
using UnityEngine;

public static class Logger
{
	public static void LogError(object message) { Debug.LogError(message); }
}
