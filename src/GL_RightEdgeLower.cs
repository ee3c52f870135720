/*
 * Builds the right lower edge for non-cave themes and returns null for cave_Theme. It instantiates
 * the theme's rightEdgeLower prefab, names it RightEdgeLower, and applies the stroke_2 sprite for
 * the colour variant.
 */
using UnityEngine;

public class GL_RightEdgeLower : TilePiece 
{
	public GL_RightEdgeLower ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		// The cave check runs before the Resources lookup, so cave levels never load this prefab.
		if ( theme == Theme.cave_Theme ) 
		{
			return null;			
		} 
		
		else 
		{
			string _name = null;
			
			_name = theme.ToString();
			
			
			var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/rightEdgeLower" );
			
			// Starting from null means a missing prefab falls through to the final return and
			// yields null, with no warning.
			GameObject newSegment = null;

			if ( segment != null )
			{
				newSegment = ( GameObject ) GameObject.Instantiate( segment );
				newSegment.name = "RightEdgeLower";

				tk2dSprite sprite = newSegment.GetComponent<tk2dSprite>();
				// For example, Color0 under theme T sets T_terrain_stroke_2_variant0. An unlisted
				// variant leaves the sprite as loaded.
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
}
