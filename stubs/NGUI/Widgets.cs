// Stand-in for NGUI's widgets and panels (UIRect, UIWidget, UISprite, UI2DSprite, UILabel, UIPanel,
// AnimatedAlpha). Nothing is drawn: each component keeps the state the game sets and reads.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	private float mAlpha = 1f;

	public virtual float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value; }
	}
}

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		Center
	}

	/// <summary>Sizes the widget to its art; there is no art here.</summary>
	public void MakePixelPerfect()
	{
	}
}

public class UISprite : UIWidget
{
	public string spriteName { get; set; }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D { get; set; }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = string.Empty;
}

public class UIPanel : UIRect
{
	public Vector2 clipOffset { get; set; }
	public Vector4 baseClipRegion { get; set; }
}

/// <summary>Passes its alpha to the widget or panel on the same object each frame.</summary>
public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	void OnEnable()
	{
		LateUpdate();
	}

	void LateUpdate()
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null)
		{
			rect.alpha = alpha;
		}
	}
}
