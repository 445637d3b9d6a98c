// Stand-in for NGUI (TweenAlpha, TweenPosition, TweenScale, TweenColor): what each tween moves, from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The alpha of a UIPanel or UIWidget on the object, or else below it.
	protected override void OnUpdate(float factor)
	{
		UIRect rect = GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = from * (1f - factor) + to * factor; }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	// The colour of a UIWidget on the object, or else below it.
	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>() ?? GetComponentInChildren<UIWidget>();
		if (widget != null) widget.color = Color.Lerp(from, to, factor);
	}
}
