// Stand-in for Unity 4's engine (UnityEngine): the engine's enums the game uses (Unity's member values).
namespace UnityEngine
{
	public enum KeyCode
	{
		Return = 13, Escape = 27, Space = 32, C = 99, D = 100, F = 102, S = 115, V = 118,
		RightArrow = 275, LeftArrow = 276, Mouse0 = 323
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	[System.Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public enum Space { World = 0, Self = 1 }

	/// <summary>
	/// Only four phases are listed; Unity's TouchPhase also has Canceled, with value 4.
	/// </summary>
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

	public enum FullScreenMovieControlMode { CancelOnInput = 2 }

	public enum FullScreenMovieScalingMode { AspectFit = 1 }

	public enum TextureWrapMode { Repeat = 0 }
}
