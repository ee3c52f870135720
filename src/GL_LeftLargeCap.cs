/*
 * Instantiates the theme's leftLargeCap prefab and names it LeftLargeCap. For non-cave themes, it
 * sets the left big-cap sprite for the colour variant on its tk2dSprite. If the theme lacks the
 * prefab, it returns null without a warning.
 */
using UnityEngine;

public class GL_LeftLargeCap : TilePiece 
{

	public GL_LeftLargeCap ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/leftLargeCap" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "LeftLargeCap";

		// For cave_Theme, the cap keeps the prefab's sprite, and the variant is not read.
		if ( theme == Theme.cave_Theme ) 
		{
		} 
		
		else 
		{
			// For example, Color2 under theme T becomes T_terrain_bigcap_left_variant2. A variant
			// outside the six listed cases leaves the sprite as loaded.
			tk2dSprite sprite = newSegment.GetComponent<tk2dSprite>();
			switch ( variant ) {
			case Variant.Color0:
				sprite.SetSprite( _name + "_terrain_bigcap_left_variant0" );
				break;
			case Variant.Color1:
				sprite.SetSprite( _name + "_terrain_bigcap_left_variant1" );
				break;
			case Variant.Color2:
				sprite.SetSprite( _name + "_terrain_bigcap_left_variant2" );
				break;
			case Variant.Color3:
				sprite.SetSprite( _name + "_terrain_bigcap_left_variant3" );
				break;
			case Variant.Color4:
				sprite.SetSprite( _name + "_terrain_bigcap_left_variant4" );
				break;
			case Variant.Color5:
				sprite.SetSprite( _name + "_terrain_bigcap_left_variant5" );
				break;
			}
		}

		return newSegment;


	}
}
