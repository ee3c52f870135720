/*
 * Instantiates the theme's ladder background prefab and names it Ladder_Background, ignoring the
 * variant. If the theme has no such prefab, it returns null without logging anything.
 */
using UnityEngine;

public class GL_Ladder_Background : TilePiece 
{
	public GL_Ladder_Background ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/ladder_Background" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "Ladder_Background";

		return newSegment;


	}
}
