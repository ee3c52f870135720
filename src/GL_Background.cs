/*
 * Instantiates the theme's background prefab and names it Background. For every theme except
 * cave_Theme, it sets the prefab's tk2dSprite to the wall sprite for the chosen colour variant. If
 * the prefab is missing, it returns null without a warning.
 */
using UnityEngine;

public class GL_Background : TilePiece 
{
	public GL_Background ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/background" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "Background";

		// Cave backgrounds keep whatever sprite their prefab already shows.
		if ( theme == Theme.cave_Theme ) 
		{
			
			
		} 
		
		else 
		{
			// Sprite names are the theme name plus a suffix. For a theme named T and Color3, the
			// sprite becomes T_terrain_wall_variant3. A variant outside Color0 to Color5 leaves
			// the prefab's sprite unchanged.
			tk2dSprite sprite = newSegment.GetComponent<tk2dSprite>();
			switch ( variant ) {
			case Variant.Color0:
				sprite.SetSprite( _name + "_terrain_wall_variant0" );
				break;
			case Variant.Color1:
				sprite.SetSprite( _name + "_terrain_wall_variant1" );
				break;
			case Variant.Color2:
				sprite.SetSprite( _name + "_terrain_wall_variant2" );
				break;
			case Variant.Color3:
				sprite.SetSprite( _name + "_terrain_wall_variant3" );
				break;
			case Variant.Color4:
				sprite.SetSprite( _name + "_terrain_wall_variant4" );
				break;
			case Variant.Color5:
				sprite.SetSprite( _name + "_terrain_wall_variant5" );
				break;
			}
		}

		return newSegment;


	}
}
