/*
 * Copies its public color, scale and dimensions fields onto a tk2d sprite, sliced sprite or text
 * mesh on the same object, in the editor as well as in play. Start pushes color and scale but
 * reads dimensions back from the sliced sprite. LateUpdate then writes any field that differs from
 * the component, so changes to these fields show up each frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class tk2dAnimationAdapter : MonoBehaviour
{
	tk2dBaseSprite sprite;
	tk2dSlicedSprite slicedSprite;
	tk2dTextMesh text;
	
	public bool ignoreScale;
	public Color color = Color.white;
	public Color colorChildren = Color.white;
	public Vector3 scale = Vector3.one;
	public Vector2 dimensions = Vector2.zero;
	
	void Start()
	{
		// Found only if not already cached.
		if(sprite == null) sprite = GetComponent<tk2dBaseSprite>();
		if(slicedSprite == null) slicedSprite = GetComponent<tk2dSlicedSprite>();
		if(text == null) text = GetComponent<tk2dTextMesh>();
		
		if(sprite != null)
		{
			sprite.color = color;
			if(!ignoreScale)
				sprite.scale = scale;
		}
		if(slicedSprite != null)
		{
			slicedSprite.color = color;
			if(!ignoreScale)
				slicedSprite.scale = scale;
			// Dimensions flow the other way at start, so the sliced sprite's own size is where the
			// field starts.
			dimensions = slicedSprite.dimensions;
		}
		if(text != null)
		{
			text.color = color;
		}
	}
	
	void LateUpdate () 
	{
		if(sprite != null)
		{
			// A value is written only when it differs from the component's current value.
			if(!sprite.color.Equals(color)) sprite.color = color;
		}
		if(sprite != null && sprite.scale != scale && !ignoreScale) sprite.scale = scale;
		
		if(slicedSprite != null)
		{
			if(!color.Equals(slicedSprite.color)) slicedSprite.color = color;
			if(!scale.Equals(slicedSprite.scale) && !ignoreScale) slicedSprite.scale = scale;
			if(!dimensions.Equals(slicedSprite.dimensions)) slicedSprite.dimensions = dimensions;
		}
		if(text != null)
		{
			if(!color.Equals(text.color)) text.color = color;
			if(!scale.Equals(text.scale) && !ignoreScale) text.scale = scale;
		}
		
		// Goes through direct children only, and sets every child sprite's color every frame with
		// no comparison.
		foreach (Transform t in transform)
		{
			tk2dBaseSprite s = t.gameObject.GetComponent<tk2dBaseSprite>();
			if(s != null) s.color = colorChildren;
		}

		
	}
}
