// Stand-in for NGUI (AnimationOrTween): the direction a UIPlayTween plays in.

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Forward = 1 }
}
