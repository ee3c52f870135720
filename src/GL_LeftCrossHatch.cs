/*
 * Builds the left cross-hatch piece for every theme except cave_Theme. For cave_Theme it returns
 * null before touching Resources. For other themes it instantiates the leftCrossHatch prefab,
 * names it LeftCrossHatch, and applies the cross-hatch sprite for the colour variant.
 */
using UnityEngine;

public class GL_LeftCrossHatch : TilePiece 
{

	public GL_LeftCrossHatch ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		// The cave check comes first, so a cave level never loads or instantiates this prefab,
		// even if one exists in its folder.
		if ( theme == Theme.cave_Theme ) 
		{
			return null;			
		} 
		
		else 
		{
			string _name = null;
			
			_name = theme.ToString();
			
			
			var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/leftCrossHatch" );
			
			// A non-cave theme without the prefab also yields null, silently.
			if ( segment == null )
			{
				return null;
			}

			var newSegment = ( GameObject ) GameObject.Instantiate( segment );
			newSegment.name = "LeftCrossHatch";

			tk2dSprite sprite = newSegment.GetComponent<tk2dSprite>();
			// For example, Color1 with theme T selects T_terrain_crosshatch_left_variant1.
			// Variants with no case keep the prefab's sprite.
			switch ( variant ) {
			case Variant.Color0:
				sprite.SetSprite( _name + "_terrain_crosshatch_left_variant0" );
				break;
			case Variant.Color1:
				sprite.SetSprite( _name + "_terrain_crosshatch_left_variant1" );
				break;
			case Variant.Color2:
				sprite.SetSprite( _name + "_terrain_crosshatch_left_variant2" );
				break;
			case Variant.Color3:
				sprite.SetSprite( _name + "_terrain_crosshatch_left_variant3" );
				break;
			case Variant.Color4:
				sprite.SetSprite( _name + "_terrain_crosshatch_left_variant4" );
				break;
			case Variant.Color5:
				sprite.SetSprite( _name + "_terrain_crosshatch_left_variant5" );
				break;
			}
		
			return newSegment;

		}
	}
}
