/*
 * Stand-in for 2D Toolkit's tk2dSlicedSprite: a sprite drawn as nine slices. It keeps its
 * dimensions, anchor and borders. Only the members the game calls.
 */
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions;
	public Anchor anchor = Anchor.LowerLeft;
	public float borderTop;
	public float borderRight;
	public float borderBottom;
	public float borderLeft;
}
