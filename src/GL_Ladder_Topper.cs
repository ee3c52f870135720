/*
 * Instantiates the theme's ladder topper prefab and names the copy Ladder_Topper, ignoring the
 * variant. If the prefab is missing, it returns null and logs no warning.
 */
using UnityEngine;

public class GL_Ladder_Topper : TilePiece 
{
	public GL_Ladder_Topper ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/ladder_Topper" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "Ladder_Topper";

		return newSegment;


	}
}
