// Stand-in for NGUI 3 (UIPlayTween): Play(forward) plays the UITweeners of `tweenGroup` on `tweenTarget` (its own
// object by default; with its children when includeChildren), reversed when playDirection is Reverse, and when all
// of them have finished sends `callWhenFinished` to `eventReceiver` (how the panels reach OnAnimationEnd).
// Differences from NGUI: `trigger` defaults to None (the game plays its tweens from code), and when no tween of the
// group is found the notification is still sent, at the start of the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public class UIPlayTween : MonoBehaviour
{
	public static UIPlayTween current;

	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Trigger trigger = Trigger.None;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;
	public bool resetIfDisabled = false;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren = false;
	public GameObject eventReceiver;
	public string callWhenFinished;

	UITweener[] mTweens;
	int mActive = 0;
	Action mOnFinished;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(true); }
	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (trigger == Trigger.OnPress || (trigger == Trigger.OnPressTrue && isPressed) || (trigger == Trigger.OnPressFalse && !isPressed))
			Play(isPressed);
	}
	void OnActivate(bool isActive)
	{
		if (!enabled) return;
		if (trigger == Trigger.OnActivate || (trigger == Trigger.OnActivateTrue && isActive) || (trigger == Trigger.OnActivateFalse && !isActive))
			Play(isActive);
	}

	public void Play(bool forward)
	{
		mActive = 0;
		GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;

		if (!NGUITools.GetActive(go))
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			NGUITools.SetActive(go, true);
		}

		mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		if (playDirection == Direction.Reverse) forward = !forward;
		if (mOnFinished == null) mOnFinished = OnFinished;

		// Count the group first, so that a tween ending at once (already at its end) can't notify before the others play.
		List<UITweener> group = new List<UITweener>();
		foreach (UITweener tw in mTweens) if (tw != null && tw.tweenGroup == tweenGroup) group.Add(tw);
		int matched = group.Count;
		mActive = matched;
		foreach (UITweener tw in group)
		{
			if (playDirection == Direction.Toggle)
			{
				tw.AddOnFinishedOnce(mOnFinished);
				tw.Toggle();
			}
			else
			{
				if (resetOnPlay || (resetIfDisabled && !tw.enabled))
				{
					tw.Play(forward);
					tw.ResetToBeginning();
				}
				tw.AddOnFinishedOnce(mOnFinished);
				tw.Play(forward);
			}
		}

		if (matched == 0)
		{
			if (mTweens.Length == 0 && disableWhenFinished != DisableCondition.DoNotDisable && tweenTarget != null)
				NGUITools.SetActive(tweenTarget, false);
			Engine.Post(Notify);
		}
	}

	void Update()
	{
		if (disableWhenFinished == DisableCondition.DoNotDisable || mTweens == null) return;
		bool isFinished = true, properDirection = true;
		foreach (UITweener tw in mTweens)
		{
			if (tw == null || tw.tweenGroup != tweenGroup) continue;
			if (tw.enabled) { isFinished = false; break; }
			if ((int)tw.direction != (int)disableWhenFinished) properDirection = false;
		}
		if (isFinished)
		{
			if (properDirection && tweenTarget != null) NGUITools.SetActive(tweenTarget, false);
			mTweens = null;
		}
	}

	void OnFinished()
	{
		if (--mActive <= 0 && current == null)
		{
			mActive = 0;
			Notify();
		}
	}

	void Notify()
	{
		if (this == null || current != null) return;
		current = this;
		try
		{
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
		finally { current = null; }
	}
}
