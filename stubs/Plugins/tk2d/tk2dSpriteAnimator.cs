/*
 * Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays one clip at a time and keeps the current
 * clip and frame, stepped in Update with Time.deltaTime; nothing is drawn. A clip name it lacks
 * gets a placeholder clip with no frames, which stops on the first Update after it is played.
 * Only the members the game calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();

	tk2dSpriteAnimationClip currentClip;
	int currentFrame;
	float clipTime;
	bool playing;

	public tk2dSpriteAnimationClip CurrentClip
	{
		get { return currentClip; }
	}

	public int CurrentFrame
	{
		get { return currentFrame; }
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		foreach (tk2dSpriteAnimationClip clip in clips)
		{
			if (clip.name == name)
				return clip;
		}
		tk2dSpriteAnimationClip placeholder = new tk2dSpriteAnimationClip();
		placeholder.name = name;
		clips.Add(placeholder);
		return placeholder;
	}

	public void Play(string name)
	{
		Play(GetClipByName(name));
	}

	public void Play(tk2dSpriteAnimationClip clip)
	{
		currentClip = clip;
		PlayFromFrame(0);
	}

	public void PlayFromFrame(int frame)
	{
		if (currentClip == null)
			return;
		SetFrame(frame);
		playing = true;
	}

	public void SetFrame(int frame)
	{
		currentFrame = frame;
		clipTime = currentClip != null && currentClip.fps > 0f ? frame / currentClip.fps : 0f;
	}

	public void Stop()
	{
		playing = false;
	}

	public bool IsPlaying(string name)
	{
		return playing && currentClip != null && currentClip.name == name;
	}

	public bool IsPlaying(tk2dSpriteAnimationClip clip)
	{
		return playing && clip != null && currentClip == clip;
	}

	// Past the last frame the clip stops, with CurrentFrame at the frame count.
	void Update()
	{
		if (!playing)
			return;
		clipTime += Time.deltaTime;
		currentFrame = Mathf.Min((int)(clipTime * currentClip.fps), currentClip.frames.Length);
		if (currentFrame >= currentClip.frames.Length)
			playing = false;
	}
}
