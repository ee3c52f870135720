/*
 * Instantiates the theme's leftSmallCap prefab and names it LeftSmallCap. Except under cave_Theme,
 * it applies the left small-cap sprite chosen by the colour variant. If the prefab is missing, it
 * returns null with no warning logged.
 */
using UnityEngine;

public class GL_LeftSmallCap : TilePiece 
{

	public GL_LeftSmallCap ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/leftSmallCap" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "LeftSmallCap";

		// No sprite is set for the cave theme, so the prefab's sprite is what appears.
		if ( theme == Theme.cave_Theme ) 
		{			
			
		} 
		
		else 
		{
			// The chosen sprite is the theme name plus _terrain_smallcap_left_variant and the
			// index; Color5 with theme T gives T_terrain_smallcap_left_variant5. Unlisted variants
			// change nothing.
			tk2dSprite sprite = newSegment.GetComponent<tk2dSprite>();
			switch ( variant ) {
			case Variant.Color0:
				sprite.SetSprite( _name + "_terrain_smallcap_left_variant0" );
				break;
			case Variant.Color1:
				sprite.SetSprite( _name + "_terrain_smallcap_left_variant1" );
				break;
			case Variant.Color2:
				sprite.SetSprite( _name + "_terrain_smallcap_left_variant2" );
				break;
			case Variant.Color3:
				sprite.SetSprite( _name + "_terrain_smallcap_left_variant3" );
				break;
			case Variant.Color4:
				sprite.SetSprite( _name + "_terrain_smallcap_left_variant4" );
				break;
			case Variant.Color5:
				sprite.SetSprite( _name + "_terrain_smallcap_left_variant5" );
				break;
			}
		}

		return newSegment;


	}
}
