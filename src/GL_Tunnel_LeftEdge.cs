/*
 * Instantiates the theme's tunnelLeftEdge prefab and names the copy LeftEdge. Outside cave_Theme,
 * it applies the stroke_2 sprite for the colour variant, the same sprite family the left and right
 * edge pieces use. If the prefab is missing, it returns null silently.
 */
using UnityEngine;

public class GL_Tunnel_LeftEdge : TilePiece 
{
	public GL_Tunnel_LeftEdge ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/tunnelLeftEdge" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "LeftEdge";

		// Cave tunnels keep the prefab's sprite, so the variant is ignored there.
		if ( theme == Theme.cave_Theme ) 
		{
			
			
		} 
		
		else 
		{
			// For example, Color2 under a theme T sets T_terrain_stroke_2_variant2. A variant that
			// matches no case leaves the sprite untouched.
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
