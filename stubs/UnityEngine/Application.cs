// Stand-in for Unity 4's engine (UnityEngine): Application (scenes through Engine's registered builders, data paths,
// platform Android, Quit, OpenURL logged).
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath
		{
			get { string p = Engine.PersistentDataPath; try { Directory.CreateDirectory(p); } catch (IOException) { } return p.Replace('\\', '/').TrimEnd('/'); }
		}
		// The player's data folder (<app>/Data); the game only builds paths from it.
		public static string dataPath { get { return Path.Combine(System.AppContext.BaseDirectory, "Data").Replace('\\', '/'); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;

		public static string loadedLevelName { get { return Engine.s_loadedLevelName; } }

		public static void LoadLevel(string name) { Load(name, null); }
		public static void LoadLevel(int index) { Load(index, null); }
		public static AsyncOperation LoadLevelAsync(string levelName) { AsyncOperation op = new AsyncOperation(); Load(levelName, op); return op; }

		static void Load(string name, AsyncOperation op)
		{
			int index = Engine.SceneIndex(name);
			if (index < 0) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			Load(index, op);
		}
		static void Load(int index, AsyncOperation op)
		{
			if (!Engine.RequestLoad(index, op))
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
		}

		// Sends OnApplicationQuit to every script and sets Engine.QuitRequested; the start stops running frames.
		public static void Quit()
		{
			if (Engine.QuitRequested) return;
			Engine.QuitRequested = true;
			Engine.SendToAll("OnApplicationQuit");
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}
}
