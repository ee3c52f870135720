/*
 * Instantiates the theme's topper prefab, names it Topper, and for any theme other than cave_Theme
 * sets the topper sprite matching the colour variant. If the prefab is missing, it returns null
 * silently.
 */
using UnityEngine;

public class GL_Topper : TilePiece 
{
	public GL_Topper()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/topper" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "Topper";

		// For cave_Theme, the prefab's own sprite stays, and the variant has no effect.
		if ( theme == Theme.cave_Theme ) 
		{
			
			
		} 
		
		else 
		{
			// The sprite name joins the theme name, _terrain_topper_variant, and the variant
			// index; for example, Color0 gives T_terrain_topper_variant0. Variants beyond Color5
			// change nothing.
			tk2dSprite sprite = newSegment.GetComponent<tk2dSprite>();
			switch ( variant ) {
			case Variant.Color0:
				sprite.SetSprite( _name + "_terrain_topper_variant0" );
				break;
			case Variant.Color1:
				sprite.SetSprite( _name + "_terrain_topper_variant1" );
				break;
			case Variant.Color2:
				sprite.SetSprite( _name + "_terrain_topper_variant2" );
				break;
			case Variant.Color3:
				sprite.SetSprite( _name + "_terrain_topper_variant3" );
				break;
			case Variant.Color4:
				sprite.SetSprite( _name + "_terrain_topper_variant4" );
				break;
			case Variant.Color5:
				sprite.SetSprite( _name + "_terrain_topper_variant5" );
				break;
			}
		}

		return newSegment;


	}
}
