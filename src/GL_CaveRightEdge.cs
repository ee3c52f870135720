/*
 * Instantiates the theme's caveRightEdge prefab and names the copy CaveRightEdge, leaving its
 * sprite as built. If the theme lacks the prefab, it returns null silently.
 */
using UnityEngine;

public class GL_CaveRightEdge : TilePiece 
{
	public GL_CaveRightEdge ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/caveRightEdge" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "CaveRightEdge";

		return newSegment;


	}
}
