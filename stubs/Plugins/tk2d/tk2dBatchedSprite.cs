/*
 * Stand-in for 2D Toolkit's tk2dBatchedSprite: one sprite held by a static sprite batcher, with
 * its placement, sprite, colour and (for sliced and tiled sprites) size and borders. Only the
 * members the game calls.
 */
using System;
using UnityEngine;

[Serializable]
public class tk2dBatchedSprite
{
	public enum Type
	{
		Sprite,
		SlicedSprite,
		TiledSprite,
	}

	public Type type = Type.Sprite;
	public string name = "";
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 baseScale = Vector3.one;
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
	public Vector3 localScale = Vector3.one;
	public Matrix4x4 relativeMatrix = Matrix4x4.identity;
	public tk2dBaseSprite.Anchor anchor = tk2dBaseSprite.Anchor.LowerLeft;
	public Vector2 Dimensions;
	public Vector2 SlicedSpriteBorderBottomLeft;
	public Vector2 SlicedSpriteBorderTopRight;
}
