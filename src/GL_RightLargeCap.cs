/*
 * Returns null for cave_Theme. For every other theme, it instantiates the rightLargeCap prefab,
 * names the copy RightLargeCap, and sets the right big-cap sprite for the chosen colour variant.
 */
using UnityEngine;

public class GL_RightLargeCap : TilePiece 
{
	public GL_RightLargeCap ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		// Cave levels exit here before any Resources lookup or instantiation.
		if ( theme == Theme.cave_Theme ) 
		{
			return null;			
		} 
		
		else 
		{
			string _name = null;
			
			_name = theme.ToString();
			
			
			var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/rightLargeCap" );

			var newSegment = ( GameObject ) GameObject.Instantiate( segment );
			newSegment.name = "RightLargeCap";

			tk2dSprite sprite = newSegment.GetComponent<tk2dSprite>();
			// For example, Color2 with a theme named T becomes T_terrain_bigcap_right_variant2. A
			// variant outside Color0 to Color5 keeps the prefab's own sprite.
			switch ( variant ) {
			case Variant.Color0:
				sprite.SetSprite( _name + "_terrain_bigcap_right_variant0" );
				break;
			case Variant.Color1:
				sprite.SetSprite( _name + "_terrain_bigcap_right_variant1" );
				break;
			case Variant.Color2:
				sprite.SetSprite( _name + "_terrain_bigcap_right_variant2" );
				break;
			case Variant.Color3:
				sprite.SetSprite( _name + "_terrain_bigcap_right_variant3" );
				break;
			case Variant.Color4:
				sprite.SetSprite( _name + "_terrain_bigcap_right_variant4" );
				break;
			case Variant.Color5:
				sprite.SetSprite( _name + "_terrain_bigcap_right_variant5" );
				break;
			}

			return newSegment;

		}
	}
}
