/*
 * Stand-in for NGUI's TweenWidth: changes a widget's width to a target (see UITweener). Only the
 * members the game calls.
 */
using UnityEngine;

public class TweenWidth : UITweener
{
	public int from;
	public int to;

	UIWidget mWidget;

	protected override void Sample(float factor)
	{
		if (mWidget != null)
		{
			mWidget.width = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
		}
	}

	public static TweenWidth Begin(UIWidget widget, float duration, int width)
	{
		TweenWidth tween = Begin<TweenWidth>(widget.gameObject, duration);
		tween.mWidget = widget;
		tween.from = widget.width;
		tween.to = width;
		return tween;
	}
}
