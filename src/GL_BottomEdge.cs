/*
 * Instantiates the theme's bottomEdge prefab, names it BottomEdge, and sets its tk2dSprite to the
 * stroke_1 sprite for the colour variant. Unlike most pieces here, this is done for every theme,
 * including cave_Theme. If the prefab is missing, it returns null.
 */
using UnityEngine;

public class GL_BottomEdge : TilePiece 
{
	public GL_BottomEdge ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/bottomEdge" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "BottomEdge";
		tk2dSprite sprite = newSegment.GetComponent<tk2dSprite>();
		// The variant picks the suffix; for example, Color4 under a theme T selects
		// T_terrain_stroke_1_variant4. An unlisted variant keeps the prefab's sprite.
		switch ( variant ) 
		{
			case Variant.Color0:
				sprite.SetSprite( _name + "_terrain_stroke_1_variant0" );
				break;
			case Variant.Color1:
				sprite.SetSprite( _name + "_terrain_stroke_1_variant1" );
				break;
			case Variant.Color2:
				sprite.SetSprite( _name + "_terrain_stroke_1_variant2" );
				break;
			case Variant.Color3:
				sprite.SetSprite( _name + "_terrain_stroke_1_variant3" );
				break;
			case Variant.Color4:
				sprite.SetSprite( _name + "_terrain_stroke_1_variant4" );
				break;
			case Variant.Color5:
				sprite.SetSprite( _name + "_terrain_stroke_1_variant5" );
				break;
		}

		return newSegment;


	}
}
