/*
 * Stand-in for 2D Toolkit's tk2dTiledSprite: a sprite repeated over an area. It keeps its
 * dimensions and anchor. Only the members the game calls.
 */
using UnityEngine;

public class tk2dTiledSprite : tk2dBaseSprite
{
	public Vector2 dimensions;
	public Anchor anchor = Anchor.LowerLeft;
}
