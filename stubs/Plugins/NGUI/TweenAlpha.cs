/*
 * Stand-in for NGUI's TweenAlpha: fades the alpha of the widget or panel on the object (or, failing
 * that, the first under it) to a target (see UITweener). Only the members the game calls.
 */
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from;
	public float to;

	UIRect mRect;

	protected override void Sample(float factor)
	{
		if (mRect != null)
		{
			mRect.alpha = Mathf.Lerp(from, to, factor);
		}
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.mRect = go.GetComponentInChildren<UIRect>();
		tween.from = tween.mRect != null ? tween.mRect.alpha : 1f;
		tween.to = alpha;
		return tween;
	}
}
