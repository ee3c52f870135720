/*
 * Stand-in for NGUI's TweenHeight: changes a widget's height to a target (see UITweener). Only the
 * members the game calls.
 */
using UnityEngine;

public class TweenHeight : UITweener
{
	public int from;
	public int to;

	UIWidget mWidget;

	protected override void Sample(float factor)
	{
		if (mWidget != null)
		{
			mWidget.height = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
		}
	}

	public static TweenHeight Begin(UIWidget widget, float duration, int height)
	{
		TweenHeight tween = Begin<TweenHeight>(widget.gameObject, duration);
		tween.mWidget = widget;
		tween.from = widget.height;
		tween.to = height;
		return tween;
	}
}
