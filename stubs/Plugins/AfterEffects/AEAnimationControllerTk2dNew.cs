/*
 * Stand-in for the After Effects importer's AEAnimationControllerTk2dNew: the controller of
 * AEAnimationControllerTk2d with playing from a frame, a tint colour and a z order factor kept.
 * Nothing is drawn. Only the members the game calls.
 */
using UnityEngine;

public class AEAnimationControllerTk2dNew : AEAnimationControllerTk2d
{
	public float zIndexFactor = 1f;
	public Color tintColor = Color.white;

	public void PlayFromFrame(string name, int frame, bool transitionOnEnd)
	{
		Play(name, true, transitionOnEnd, false);
		currentAnim.currentFrame = frame;
		currentAnim.GoToCurrentFrameForced();
	}

	public void SetTintColor(Color color)
	{
		tintColor = color;
	}

	public void UseOriginalMaterial()
	{
		tintColor = Color.white;
	}
}
