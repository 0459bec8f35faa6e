// Stand-in for NGUI's controls (UIButton, UIToggle, UIInput, UIProgressBar, UISlider, UIScrollView):
// they keep the state the game sets and reads. A touch reaches them as OnClick, as from NGUI's
// UICamera: a toggle flips its value.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	private string mNormalSprite;

	/// <summary>Also shows the sprite on the button's own UISprite, when it has one.</summary>
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			if (gameObject.FindComponent(typeof(UISprite)) is UISprite sprite)
			{
				sprite.spriteName = value;
			}
		}
	}
}

public class UIToggle : MonoBehaviour
{
	private bool mValue;

	public bool value
	{
		get { return mValue; }
		set { Set(value, true); }
	}

	public void Set(bool state, bool notify = true)
	{
		mValue = state;
	}

	void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}
}

public class UIInput : MonoBehaviour
{
	public string value { get; set; } = string.Empty;

	/// <summary>Closes the keyboard; there is none here.</summary>
	public void RemoveFocus()
	{
	}
}

public class UIProgressBar : MonoBehaviour
{
	private float mValue = 1f;

	/// <summary>Kept between 0 and 1.</summary>
	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollView : MonoBehaviour
{
}
