// Stand-in for NGUI (UIPlayTween): Play(forward) plays the tweens of `tweenGroup` on its own object, forward or back
// (the other way round when playDirection is Reverse), and once all of them have finished sends `callWhenFinished` to
// `eventReceiver` -- how the panels reach OnAnimationEnd. With no tween of that group there is nothing to play and
// nothing is sent.
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public class UIPlayTween : MonoBehaviour
{
	public int tweenGroup = 0;
	public Direction playDirection = Direction.Forward;
	public GameObject eventReceiver;
	public string callWhenFinished;

	readonly List<UITweener> m_listPlaying = new List<UITweener>();

	public void Play(bool forward)
	{
		if (playDirection == Direction.Reverse) forward = !forward;
		m_listPlaying.Clear();
		foreach (UITweener tween in GetComponents<UITweener>())
			if (tween.tweenGroup == tweenGroup) m_listPlaying.Add(tween);
		foreach (UITweener tween in m_listPlaying)
		{
			tween.onFinished = OnTweenFinished;
			tween.Play(forward);
		}
	}

	void OnTweenFinished(UITweener tween)
	{
		if (m_listPlaying.Remove(tween) && m_listPlaying.Count == 0 && eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}
}
