/*
 * Instantiates the theme's tunnelRightEdge prefab and names the copy RightEdge. For themes other
 * than cave_Theme, it sets the stroke_2 sprite chosen by the colour variant. If the prefab is
 * missing, it returns null without a warning.
 */
using UnityEngine;

public class GL_Tunnel_RightEdge : TilePiece 
{
	public GL_Tunnel_RightEdge ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/tunnelRightEdge" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "RightEdge";

		// With cave_Theme, no sprite is set, and the prefab's built-in look is kept.
		if ( theme == Theme.cave_Theme ) 
		{
			
			
		} 
		
		else 
		{
			// The sprite is named by the theme plus _terrain_stroke_2_variant and the index;
			// Color5 gives T_terrain_stroke_2_variant5. Other values make no change.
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
