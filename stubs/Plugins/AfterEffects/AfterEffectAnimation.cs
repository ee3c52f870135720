/*
 * Stand-in for the After Effects importer's AfterEffectAnimation: a clip that keeps its frame,
 * time scale and direction and plays itself in Update with Time.deltaTime. Nothing is drawn. It
 * raises OnEnterFrame for each frame it reaches and OnComplete when it runs out; a clip with no
 * duration (a placeholder) completes on the first Update after Play. Only the members the game calls.
 */
using System;
using UnityEngine;

public class AfterEffectAnimation : MonoBehaviour
{
	public event Action<AfterEffectAnimation> OnComplete;
	public event Action<int> OnEnterFrame;

	public float timeScale = 1f;
	// Length in seconds at time scale 1, and the number of the last frame.
	public float duration;
	public int lastFrame;
	public int currentFrame;
	public AEWrapMode wrapMode = AEWrapMode.Once;
	public bool PlayBackwards;

	// Told before OnComplete, so the owning controller moves on before the game's handlers run.
	internal Action<AfterEffectAnimation> completed;

	bool playing;
	bool paused;
	float time;
	int enteredFrame;
	// Counts Play calls, so an Update stops stepping when a handler restarts the clip.
	int plays;

	public bool IsPlaying
	{
		get { return playing; }
	}

	public void Play()
	{
		currentFrame = PlayBackwards ? lastFrame : 0;
		GoToCurrentFrameForced();
		playing = true;
		paused = false;
		plays++;
	}

	public void Stop()
	{
		playing = false;
		paused = false;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	// Moves the play time to currentFrame; that frame is entered again on the next Update.
	public void GoToCurrentFrameForced()
	{
		time = lastFrame > 0 ? duration * currentFrame / lastFrame : 0f;
		enteredFrame = PlayBackwards ? currentFrame + 1 : currentFrame - 1;
	}

	void Update()
	{
		if (!playing || paused)
			return;
		time += (PlayBackwards ? -1f : 1f) * Time.deltaTime * timeScale;
		bool ended = PlayBackwards ? time <= 0f : time >= duration;
		if (ended && wrapMode == AEWrapMode.Loop && duration > 0f)
		{
			time = PlayBackwards ? time + duration : time - duration;
			enteredFrame = PlayBackwards ? lastFrame + 1 : -1;
			ended = false;
		}
		time = Mathf.Clamp(time, 0f, duration);
		currentFrame = duration > 0f ? Mathf.Min(lastFrame, (int)(time / duration * lastFrame)) : (PlayBackwards ? 0 : lastFrame);

		// Every frame passed since the last Update is entered in order.
		int run = plays;
		int step = PlayBackwards ? -1 : 1;
		while (PlayBackwards ? enteredFrame > currentFrame : enteredFrame < currentFrame)
		{
			enteredFrame += step;
			if (OnEnterFrame != null)
				OnEnterFrame(enteredFrame);
			if (!playing || plays != run)
				return;
		}

		if (ended)
		{
			playing = false;
			if (completed != null)
				completed(this);
			if (OnComplete != null)
				OnComplete(this);
		}
	}
}
