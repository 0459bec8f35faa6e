// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale, TweenColor,
// TweenRotation). A tween runs in its Update on the engine clock (unscaled time, NGUI's default):
// after its delay it moves from `from` to `to` over its duration, sets the end value, then disables
// itself. Colour and rotation are not drawn here, so those two only run their clock.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay = 0f;

	private float mFactor;
	private bool mStarted;
	private float mLastTime;

	/// <summary>Applies the tween at factor 0 (from) .. 1 (to).</summary>
	protected virtual void Sample(float factor)
	{
	}

	void Update()
	{
		float now = Time.unscaledTime;
		if (!mStarted)
		{
			mStarted = true;
			mLastTime = now + delay;
		}
		if (now < mLastTime)
		{
			return;
		}
		mFactor += duration > 0f ? (now - mLastTime) / duration : 1f;
		mLastTime = now;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			Sample(1f);
			enabled = false;
		}
		else
		{
			Sample(mFactor);
		}
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = 0f;
		Sample(0f);
	}

	public void PlayForward()
	{
		if (!enabled)
		{
			mStarted = false;
			enabled = true;
		}
	}

	internal void Restart()
	{
		ResetToBeginning();
		enabled = true;
		if (duration <= 0f)
		{
			mFactor = 1f;
			Sample(1f);
			enabled = false;
		}
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private float mAlpha = 1f;

	/// <summary>The alpha of the widget or panel on the same object, when it has one.</summary>
	public float value
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			return rect != null ? rect.alpha : mAlpha;
		}
		set
		{
			mAlpha = value;
			UIRect rect = GetComponent<UIRect>();
			if (rect != null)
			{
				rect.alpha = value;
			}
		}
	}

	protected override void Sample(float factor)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	/// <summary>Fades go from its current alpha to alpha over duration, after delay.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay)
	{
		TweenAlpha comp = go.GetComponent<TweenAlpha>();
		comp.from = comp.value;
		comp.to = alpha;
		comp.duration = duration;
		comp.delay = delay;
		comp.Restart();
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenColor : UITweener
{
}

public class TweenRotation : UITweener
{
}
