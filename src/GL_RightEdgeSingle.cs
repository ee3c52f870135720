/*
 * Returns null for cave_Theme. For any other theme, it instantiates the rightEdgeSingle prefab
 * from that theme's Segments folder, names it RightEdgeSingle, and sets its tk2dSprite to the
 * stroke_2 sprite for the colour variant.
 */
using UnityEngine;

public class GL_RightEdgeSingle : TilePiece 
{
	public GL_RightEdgeSingle ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		// The cave check comes before any loading, so cave levels never create this piece.
		if ( theme == Theme.cave_Theme ) 
		{
			return null;			
		} 
		
		else 
		{
			string _name = null;
			
			_name = theme.ToString();
			
			
			var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/rightEdgeSingle" );

			var newSegment = ( GameObject ) GameObject.Instantiate( segment );
			newSegment.name = "RightEdgeSingle";

			tk2dSprite sprite = newSegment.GetComponent<tk2dSprite>();
			// For example, Color4 with theme T selects T_terrain_stroke_2_variant4. Variants
			// without a case leave the sprite unchanged.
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

			return newSegment;

		}
	}
}
