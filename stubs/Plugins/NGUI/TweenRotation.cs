/*
 * Stand-in for NGUI's TweenRotation: turns the object's local rotation to a target (see
 * UITweener); in between, the rotation is the componentwise blend of the two. Only the members the
 * game calls.
 */
using UnityEngine;

public class TweenRotation : UITweener
{
	public Quaternion from;
	public Quaternion to;

	protected override void Sample(float factor)
	{
		if (factor >= 1f)
		{
			transform.localRotation = to;
			return;
		}
		transform.localRotation = new Quaternion(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor),
			Mathf.Lerp(from.z, to.z, factor), Mathf.Lerp(from.w, to.w, factor));
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation tween = Begin<TweenRotation>(go, duration);
		tween.from = go.transform.localRotation;
		tween.to = rot;
		return tween;
	}
}
