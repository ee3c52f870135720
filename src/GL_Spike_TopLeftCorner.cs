/*
 * Instantiates the current theme's top-left spike corner prefab and names the copy
 * Spike_TopLeftCorner; the variant argument is ignored. If the prefab is missing from Resources,
 * it logs two warnings and returns null rather than a piece.
 */
using UnityEngine;

public class GL_Spike_TopLeftCorner : TilePiece 
{
	public GL_Spike_TopLeftCorner ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		// The folder comes from theme.ToString(), so each Theme member needs its own Segments
		// folder holding spike_TopLeftCorner.
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/spike_TopLeftCorner" );
		
		if ( segment == null )
		{
			Debug.LogWarning( "Could not find Prefabs/Environments/" + _name + "/Segments/spike_TopLeftCorner segment." );
			Debug.LogWarning( "Piece will not appear on model." );
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "Spike_TopLeftCorner";
		return newSegment;


	}
}
