/*
 * Loads the theme's caveBottom prefab, names the copy CaveBottomEdge, and returns it unchanged by
 * the variant. If Resources has no such prefab, it returns null.
 */
using UnityEngine;

public class GL_CaveBottomEdge : TilePiece 
{
	public  GL_CaveBottomEdge ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/caveBottom" );
		
		if ( segment == null )
		{
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "CaveBottomEdge";

		return newSegment;


	}
}
