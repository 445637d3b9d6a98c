// Stand-in for NGUI (UITweener): the base of the tweens. Played, or enabled, it waits `delay` seconds and then moves
// its factor in a straight line from 0 to 1 (forward) or from 1 to 0 (back) over `duration` seconds, handing each
// step to the tween. A Once tween stops at the end, tells the UIPlayTween that played it and sends `callWhenFinished`
// to `eventReceiver`; a PingPong tween turns round at each end and never stops.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, PingPong }

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public GameObject eventReceiver;
	public string callWhenFinished;

	// Set by the UIPlayTween that plays this tween.
	internal Action<UITweener> onFinished;

	float m_fFactor = 0f;
	bool m_bForward = true;
	float m_fWait = 0f;

	public float tweenFactor { get { return m_fFactor; } set { m_fFactor = Mathf.Clamp01(value); } }

	public void Play(bool forward)
	{
		m_bForward = forward;
		m_fWait = delay;
		enabled = true;
	}

	// Back to `from`, to run forward from there.
	public void ResetToBeginning()
	{
		m_fFactor = 0f;
		m_bForward = true;
		m_fWait = delay;
		OnUpdate(0f);
	}

	void OnEnable() { m_fWait = delay; }

	void Update()
	{
		if (m_fWait > 0f) { m_fWait -= Time.deltaTime; return; }
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		m_fFactor = Mathf.Clamp01(m_fFactor + (m_bForward ? step : -step));
		OnUpdate(m_fFactor);
		if (m_fFactor != (m_bForward ? 1f : 0f)) return;
		if (style == Style.PingPong) { m_bForward = !m_bForward; return; }
		enabled = false;
		if (onFinished != null) onFinished(this);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}

	// Applies the factor (0..1) to what the tween moves.
	protected abstract void OnUpdate(float factor);
}
