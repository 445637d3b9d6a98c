// Stand-in for Unity 4's engine (UnityEngine): Touch, one finger on the screen (Input.GetTouch; none is ever fed).
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}
}
