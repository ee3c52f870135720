/*
 * Instantiates the theme's tunnelTopper prefab and names it Topper, the same name GL_Topper gives
 * its piece. For non-cave themes, it applies the tunnel topper sprite for the colour variant. If
 * the prefab is missing, it returns null.
 */
using UnityEngine;

public class GL_Tunnel_Topper : TilePiece 
{
	public GL_Tunnel_Topper ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/tunnelTopper" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "Topper";

		// A cave tunnel topper keeps its prefab sprite regardless of the variant.
		if ( theme == Theme.cave_Theme ) 
		{
			
			
		} 
		
		else 
		{
			// For example, Color1 with a theme T selects T_terrain_tunnel_topper_variant1. An
			// unlisted variant keeps the prefab's sprite.
			tk2dSprite sprite = newSegment.GetComponent<tk2dSprite>();
			switch ( variant ) {
			case Variant.Color0:
				sprite.SetSprite( _name + "_terrain_tunnel_topper_variant0" );
				break;
			case Variant.Color1:
				sprite.SetSprite( _name + "_terrain_tunnel_topper_variant1" );
				break;
			case Variant.Color2:
				sprite.SetSprite( _name + "_terrain_tunnel_topper_variant2" );
				break;
			case Variant.Color3:
				sprite.SetSprite( _name + "_terrain_tunnel_topper_variant3" );
				break;
			case Variant.Color4:
				sprite.SetSprite( _name + "_terrain_tunnel_topper_variant4" );
				break;
			case Variant.Color5:
				sprite.SetSprite( _name + "_terrain_tunnel_topper_variant5" );
				break;
			}
		}

		return newSegment;


	}
}
