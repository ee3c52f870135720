/*
 * Stand-in for 2D Toolkit's tk2dSpriteAnimationClip and its frames: a named run of sprite frames
 * played at fps frames a second. Only the members the game calls.
 */
using System;

[Serializable]
public class tk2dSpriteAnimationClip
{
	public string name;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
}

// One frame of a clip; the game only counts them.
[Serializable]
public class tk2dSpriteAnimationFrame
{
}
