/*
 * Instantiates the theme's leftEdgeUpper prefab and names it LeftEdgeUpper. Except under
 * cave_Theme, it recolours the piece by setting the stroke_2 sprite for the chosen variant on its
 * tk2dSprite. If the prefab is missing, it returns null silently.
 */
using UnityEngine;

public class GL_LeftEdgeUpper : TilePiece 
{
	public GL_LeftEdgeUpper ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/leftEdgeUpper" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "LeftEdgeUpper";

		// The cave theme keeps the prefab's sprite, and the variant goes unused.
		if ( theme == Theme.cave_Theme ) 
		{
			
			
		} 
		
		else 
		{
			// Each variant maps to a suffix index; Color3 under theme T becomes
			// T_terrain_stroke_2_variant3. Variants outside Color0 to Color5 set nothing.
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
