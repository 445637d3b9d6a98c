/*
 * Gesture callbacks; XF_SlideController calls click, long click and the four swipe directions.
 */
using UnityEngine;

public abstract class XF_IInputEventListener
{
	public abstract void OnClick();
	public abstract void OnLongClick();
	public abstract void OnDubbleClick();
    public abstract void OnUp();
	public abstract void OnDown();
	public abstract void OnLeft();
	public abstract void OnRight();
}
