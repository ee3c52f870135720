/*
 * Instantiates the theme's ladder bottom prefab and names the copy Ladder_Bottom; the variant
 * argument is not used. If the prefab is missing, it returns null without a warning.
 */
using UnityEngine;

public class GL_Ladder_Bottom : TilePiece 
{
	public GL_Ladder_Bottom ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/ladder_Bottom" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "Ladder_Bottom";

		return newSegment;


	}
}
