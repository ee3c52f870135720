/*
 * Stand-in for 2D Toolkit's tk2dSprite: a plain tk2d sprite. AddComponent adds one showing a
 * named sprite of a collection; CreateFromTexture makes a sprite object with its own one-sprite
 * collection (a child object named after the texture). Only the members the game calls.
 */
using UnityEngine;

public class tk2dSprite : tk2dBaseSprite
{
	public static tk2dSprite AddComponent(GameObject go, tk2dSpriteCollectionData spriteCollection, string name)
	{
		return AddComponent<tk2dSprite>(go, spriteCollection, name);
	}

	public static GameObject CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
	{
		string name = texture != null ? texture.name : "Texture";
		GameObject spriteObject = new GameObject("Sprite");
		GameObject collectionObject = new GameObject(name);
		collectionObject.transform.parent = spriteObject.transform;
		tk2dSpriteCollectionData collection = collectionObject.AddComponent<tk2dSpriteCollectionData>();
		spriteObject.AddComponent<tk2dSprite>().SetSprite(collection, name);
		return spriteObject;
	}
}
