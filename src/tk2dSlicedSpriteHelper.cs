/*
 * Sets a sliced sprite's visible width without shrinking its slices below minWidth. At or above
 * minWidth the width goes into dimensions and x scale is 1. Below it, dimensions hold minWidth and
 * x scale shrinks, so with minWidth 40 and width 20 the sprite is 40 wide at scale 0.5. Only x is
 * changed; the y and z parts of scale are kept.
 */
using UnityEngine;

// USe this to programmatically resize a slicedsprite
public class tk2dSlicedSpriteHelper : MonoBehaviour
{
	public tk2dSlicedSprite slicedSprite;

    // the sliced sprite wont resize past this point
	public float minWidth;
	
    private float _width;
	void Awake()
	{
        // assign from self if null
        if (slicedSprite == null)
            slicedSprite = this.GetComponent<tk2dSlicedSprite>();

        // store initial width
		_width = slicedSprite.dimensions.x;
	}
	
    // resize sliced sprite width
	public float Width
	{
		get { return _width; }
		
		set
		{
            // prevent unnecessary changes
			if(value == _width)
				return;
			
			_width = value;
			
			Vector2 size = slicedSprite.dimensions;
			Vector3 scale = slicedSprite.scale;
			
            // if value is less than minimum allowed
			if(_width < minWidth)
			{
                // set dimensions to the minimum ignoring scale
				size.x = minWidth;
				slicedSprite.dimensions = size;
				
                // adjust x scale to create desired width
				scale.x = _width/minWidth;
				slicedSprite.scale = scale;
			}
			else
			{
                // set x scale to default
				scale.x = 1;
				slicedSprite.scale = scale;
			
                // set dimensions
				size.x  = _width;
				slicedSprite.dimensions = size;
			}
		}
	}
}
