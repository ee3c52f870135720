/*
 * Stand-in for 2D Toolkit's tk2dStaticSpriteBatcher: keeps a set of batched sprites and its flags.
 * Nothing is drawn, so Build has nothing to do.
 * Only the members the game calls.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dStaticSpriteBatcher : MonoBehaviour
{
	[Flags]
	public enum Flags
	{
		GenerateCollider = 1,
	}

	public tk2dBatchedSprite[] batchedSprites = new tk2dBatchedSprite[0];
	public tk2dSpriteCollectionData spriteCollection;
	[SerializeField] Flags flags = Flags.GenerateCollider;

	public void SetFlag(Flags flag, bool value)
	{
		if (value)
			flags |= flag;
		else
			flags &= ~flag;
	}

	// Would bake the sprites into one mesh; nothing is drawn here.
	public void Build()
	{
	}
}
