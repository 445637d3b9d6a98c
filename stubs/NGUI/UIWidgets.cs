// Stand-in for NGUI 3 (UIRect, UIWidget, UISprite, UILabel, UITexture, UIPanel, UIAtlas, UIGrid,
// UIDragScrollView): the widgets hold their values; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
	public int width { get; set; }
	public int height { get; set; }

	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Color mGradientBottom;

	// NGUI keeps "" for null; the text may carry NGUI's [rrggbb]...[-] colour codes.
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
}

public class UIAtlas : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
	// Laying out the children is drawing work; nothing to do here.
	public void Reposition() { }
}

public class UIDragScrollView : MonoBehaviour { }
