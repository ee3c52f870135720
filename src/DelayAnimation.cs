/*
 * Times one menu transition in frames. A caller adds a fresh component and calls one method: it
 * activates or deactivates an object, plays an animator state, or plays a state and later hides
 * the animator's object, each after the given number of frames counted from the call (0 acts at
 * once; a fractional count acts on the next whole frame, so 3.3 acts on frame 4). Two delays in
 * one call both count from the call. The component removes itself when its
 * work is done.
 */
using UnityEngine;
using System.Collections;

public class DelayAnimation : MonoBehaviour
{
	private int pending;

	public void ActivateGameObjectWithFrameDelay(GameObject target, float frameDelay)
	{
		StartCoroutine(SetActiveAfter(target, true, frameDelay));
	}

	public void DeActivateGameObjectWithFrameDelay(GameObject target, float frameDelay)
	{
		StartCoroutine(SetActiveAfter(target, false, frameDelay));
	}

	public void ActivateGameObjectWithFrameDelayAndPlay(Animator animator, GameObject target, float frameDelay, string stateName)
	{
		StartCoroutine(ActivateAndPlayAfter(animator, target, frameDelay, stateName));
	}

	public void DelayAnimationWithFrameDelay(Animator animator, string stateName, float frameDelay)
	{
		StartCoroutine(PlayAfter(animator, stateName, frameDelay, -1));
	}

	/// <summary>
	/// Plays the state after frameDelay frames and deactivates the animator's object once
	/// deActivateFrameDelay frames have passed since the call.
	/// </summary>
	public void DelayAnimationWithFrameDelayAndDeActivate(Animator animator, string stateName, float frameDelay, float deActivateFrameDelay)
	{
		StartCoroutine(PlayAfter(animator, stateName, frameDelay, deActivateFrameDelay));
	}

	private IEnumerator SetActiveAfter(GameObject target, bool active, float frameDelay)
	{
		pending++;
		for (float i = 0; i < frameDelay; i++)
		{
			yield return null;
		}
		target.SetActive(active);
		Done();
	}

	private IEnumerator ActivateAndPlayAfter(Animator animator, GameObject target, float frameDelay, string stateName)
	{
		pending++;
		for (float i = 0; i < frameDelay; i++)
		{
			yield return null;
		}
		target.SetActive(true);
		animator.Play(stateName);
		Done();
	}

	private IEnumerator PlayAfter(Animator animator, string stateName, float frameDelay, float deActivateFrameDelay)
	{
		pending++;
		float frame = 0;
		for (; frame < frameDelay; frame++)
		{
			yield return null;
		}
		animator.Play(stateName);
		if (deActivateFrameDelay >= 0)
		{
			for (; frame < deActivateFrameDelay; frame++)
			{
				yield return null;
			}
			animator.gameObject.SetActive(false);
		}
		Done();
	}

	private void Done()
	{
		pending--;
		if (pending == 0)
		{
			Destroy(this);
		}
	}
}
