/*
 * Instantiates the theme's caveBackground prefab and names it CaveBackground, with no sprite or
 * colour changes. If the prefab is missing for the current theme, it returns null without a
 * warning.
 */
using UnityEngine;

public class GL_CaveBackground : TilePiece 
{
	public GL_CaveBackground ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/caveBackground" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "CaveBackground";

		return newSegment;


	}
}
