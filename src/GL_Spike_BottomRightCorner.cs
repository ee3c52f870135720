/*
 * Instantiates the current theme's bottom-right spike corner prefab and names the copy
 * spike_BottomRightCorner; the colour variant plays no part. If the prefab is missing, it logs two
 * warnings and returns null.
 */
using UnityEngine;

public class GL_Spike_BottomRightCorner : TilePiece 
{
	public GL_Spike_BottomRightCorner ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		// The path is built from theme.ToString(); for example, cave_Theme looks under
		// Prefabs/Environments/cave_Theme/Segments.
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/spike_BottomRightCorner" );
		
		if ( segment == null )
		{
			Debug.LogWarning( "Could not find Prefabs/Environments/" + _name + "/Segments/spike_BottomRightCorner segment." );
			Debug.LogWarning( "Piece will not appear on model." );
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "spike_BottomRightCorner";
		return newSegment;


	}
}
