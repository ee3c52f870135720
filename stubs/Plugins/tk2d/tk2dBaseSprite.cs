/*
 * Stand-in for 2D Toolkit's tk2dBaseSprite: the base of the tk2d sprites. It keeps its sprite
 * collection, sprite id and name, colour, scale and sorting order; nothing is drawn. A sprite
 * name that the collection lacks is added to it as a blank definition, so names keep their ids.
 * Only the members the game calls.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor
	{
		LowerLeft,
		LowerRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		UpperLeft,
	}

	[SerializeField] tk2dSpriteCollectionData collection;
	[SerializeField] int _spriteId;
	[SerializeField] string spriteName;
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	[SerializeField] int sortingOrder;

	public tk2dSpriteCollectionData Collection
	{
		get { return collection; }
		set { collection = value; }
	}

	public int spriteId
	{
		get { return _spriteId; }
		set
		{
			_spriteId = value;
			if (collection != null && value >= 0 && value < collection.spriteDefinitions.Length)
				spriteName = collection.spriteDefinitions[value].name;
		}
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public int SortingOrder
	{
		get { return sortingOrder; }
		set { sortingOrder = value; }
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			if (collection != null && _spriteId >= 0 && _spriteId < collection.spriteDefinitions.Length)
				return collection.spriteDefinitions[_spriteId];
			tk2dSpriteDefinition loose = new tk2dSpriteDefinition();
			loose.name = spriteName;
			return loose;
		}
	}

	public void SetSprite(string name)
	{
		spriteName = name;
		if (collection != null)
			_spriteId = collection.GetSpriteIdByName(name);
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, string name)
	{
		collection = newCollection;
		SetSprite(name);
	}

	// Blank art: the bounds are empty, at the sprite's origin.
	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, Vector3.zero);
	}

	public static T AddComponent<T>(GameObject go, tk2dSpriteCollectionData spriteCollection, string name) where T : tk2dBaseSprite
	{
		T sprite = go.AddComponent<T>();
		sprite.SetSprite(spriteCollection, name);
		return sprite;
	}
}
