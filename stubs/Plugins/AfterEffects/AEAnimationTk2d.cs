/*
 * Stand-in for the After Effects importer's AEAnimationTk2d: an AfterEffectAnimation drawn with
 * tk2d sprites. It keeps the colour it is given; nothing is drawn. Only the members the game calls.
 */
using UnityEngine;

public class AEAnimationTk2d : AfterEffectAnimation
{
	public Color color = Color.white;

	public void SetColor(Color c)
	{
		color = c;
	}
}
