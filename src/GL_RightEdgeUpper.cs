/*
 * Loads the theme's rightEdgeUpper prefab, instantiates it as RightEdgeUpper, and sets its
 * tk2dSprite to the stroke_2 sprite for the colour variant. There is no theme branch here, so
 * cave_Theme gets the same recolouring as every other theme.
 */
using UnityEngine;

public class GL_RightEdgeUpper : TilePiece 
{
	public GL_RightEdgeUpper ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/rightEdgeUpper" );

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "RightEdgeUpper";

		tk2dSprite sprite = newSegment.GetComponent<tk2dSprite>();

		// For example, Color3 with a theme named T becomes T_terrain_stroke_2_variant3. A variant
		// outside Color0 to Color5 keeps the prefab's sprite.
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
