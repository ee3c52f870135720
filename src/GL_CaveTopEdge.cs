/*
 * Loads the prefab named caveTopper, not caveTopEdge, from the theme's Segments folder and names
 * the copy CaveTopEdge. If the prefab is missing, it returns null.
 */
using UnityEngine;

public class GL_CaveTopEdge : TilePiece 
{
	public GL_CaveTopEdge ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/caveTopper" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "CaveTopEdge";

		return newSegment;


	}
}
