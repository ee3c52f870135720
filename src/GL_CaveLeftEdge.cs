/*
 * Instantiates the theme's caveLeftEdge prefab and names it CaveLeftEdge; the variant is ignored.
 * Themes without this prefab get null back, with no warning logged.
 */
using UnityEngine;

public class GL_CaveLeftEdge : TilePiece 
{
	public GL_CaveLeftEdge ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/caveLeftEdge" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "CaveLeftEdge";

		return newSegment;


	}
}
