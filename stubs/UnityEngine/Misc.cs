// Stand-in for Unity 4's engine (UnityEngine): ParticleSystem, GUIText, Projector, Handheld, GUIUtility. They hold their
// values; nothing is drawn or played.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Projector : Behaviour { }

	public static class Handheld
	{
		// Nothing is shown: logs the movie and returns as if it played to the end.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie " + path);
			return true;
		}
	}

	public static class GUIUtility
	{
		// Internal in Unity 4; the game reaches it by reflection (ClipboardHelper) for the clipboard.
		internal static string systemCopyBuffer { get; set; } = "";
	}
}
