/*
 * Instantiates the theme's leftEdgeLower prefab and names it LeftEdgeLower. For every theme other
 * than cave_Theme, it sets the stroke_2 sprite matching the colour variant. If the theme has no
 * such prefab, it returns null with no warning.
 */
using UnityEngine;

public class GL_LeftEdgeLower : TilePiece 
{
	public GL_LeftEdgeLower ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/leftEdgeLower" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "LeftEdgeLower";

		// The cave piece is returned with the sprite its prefab was saved with.
		if ( theme == Theme.cave_Theme ) 
		{
			
			
		} 
		
		else 
		{
			// For example, Color0 and a theme named T give T_terrain_stroke_2_variant0. Any
			// variant without a case leaves the sprite unchanged.
			tk2dSprite sprite = newSegment.GetComponent<tk2dSprite>();
			switch ( variant ) {
			case Variant.Color0:
				sprite.SetSprite( _name + "_terrain_stroke_2_variant0" );
				break;
			case Variant.Color1:
				sprite.SetSprite( _name + "_terrain_stroke_2_variant1" );
				break;
			case Variant.Color2:
				sprite.SetSprite( _name + "_terrain_stroke_2_variant2" );
				break;
			case Variant.Color3:
				sprite.SetSprite( _name + "_terrain_stroke_2_variant3" );
				break;
			case Variant.Color4:
				sprite.SetSprite( _name + "_terrain_stroke_2_variant4" );
				break;
			case Variant.Color5:
				sprite.SetSprite( _name + "_terrain_stroke_2_variant5" );
				break;
			}
		}

		return newSegment;


	}
}
