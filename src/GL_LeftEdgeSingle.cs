/*
 * Instantiates the theme's leftEdgeSingle prefab and names the copy LeftEdgeSingle. Outside
 * cave_Theme, it swaps the tk2dSprite to the stroke_2 sprite for the chosen colour variant. If the
 * prefab is missing, it returns null silently.
 */
using UnityEngine;

public class GL_LeftEdgeSingle : TilePiece 
{

	public GL_LeftEdgeSingle ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/leftEdgeSingle" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "LeftEdgeSingle";

		// Under cave_Theme, the variant is ignored, and the prefab's own sprite shows.
		if ( theme == Theme.cave_Theme ) 
		{
			
			
		} 
		
		else 
		{
			// The sprite name is theme name plus suffix; Color4 with theme T gives
			// T_terrain_stroke_2_variant4. An unmatched variant keeps the prefab's sprite.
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
