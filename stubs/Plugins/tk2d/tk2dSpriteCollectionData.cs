/*
 * Stand-in for 2D Toolkit's tk2dSpriteCollectionData: a sprite collection, kept as its list of
 * sprite definitions. No textures are loaded, so unloading them does nothing. Only the members
 * the game calls, and the name lookup the stand-in sprites use.
 */
using System;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public tk2dSpriteCollectionData inst
	{
		get { return this; }
	}

	// Names the collection lacks are added as blank definitions (missing art), so each keeps its id.
	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++)
		{
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
				return i;
		}
		tk2dSpriteDefinition blank = new tk2dSpriteDefinition();
		blank.name = name;
		Array.Resize(ref spriteDefinitions, spriteDefinitions.Length + 1);
		spriteDefinitions[spriteDefinitions.Length - 1] = blank;
		return spriteDefinitions.Length - 1;
	}

	public void UnloadTextures()
	{
	}

	public void ResetPlatformData()
	{
	}
}
