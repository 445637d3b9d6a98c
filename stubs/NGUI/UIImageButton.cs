// Stand-in for NGUI 3 (UIImageButton): a button that swaps its sprite's name for normal, pressed and disabled.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	// Enabled while its collider is (or when it has none).
	bool isEnabled { get { Collider col = GetComponent<Collider>(); return col == null || col.enabled; } }

	void OnEnable()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		UpdateImage();
	}

	void UpdateImage()
	{
		if (target == null) return;
		SetSprite(isEnabled ? normalSprite : disabledSprite);
	}

	void OnPress(bool pressed)
	{
		if (pressed) SetSprite(pressedSprite);
		else UpdateImage();
	}

	void SetSprite(string sprite)
	{
		if (target == null || string.IsNullOrEmpty(sprite)) return;
		target.spriteName = sprite;
	}
}
