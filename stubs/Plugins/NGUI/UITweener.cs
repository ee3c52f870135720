/*
 * Stand-in for NGUI's UITweener, the base of the Tween* components: Update moves the value from its
 * start to its end over duration seconds of Time.deltaTime, then sets the end value, disables the
 * tween and runs the onFinished callbacks once (current is the tween while they run). Begin reuses
 * the tween already on the object. Only the members the game calls.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class UITweener : MonoBehaviour
{
	public static UITweener current;

	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;

	// Sets the tweened value for a factor from 0 (start) to 1 (end).
	protected abstract void Sample(float factor);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
		{
			tween = go.AddComponent<T>();
		}
		tween.duration = duration;
		tween.mFactor = 0f;
		tween.enabled = true;
		return tween;
	}

	protected void Update()
	{
		mFactor = duration > 0f ? mFactor + Time.deltaTime / duration : 1f;
		if (mFactor < 1f)
		{
			Sample(mFactor);
			return;
		}
		Sample(1f);
		enabled = false;

		// The callbacks run once; one that begins this tween again starts a fresh list.
		List<EventDelegate> finished = onFinished;
		onFinished = new List<EventDelegate>();
		UITweener before = current;
		current = this;
		EventDelegate.Execute(finished);
		current = before;
	}
}
