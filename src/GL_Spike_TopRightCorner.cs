/*
 * Instantiates the current theme's top-right spike corner prefab and names the copy
 * spike_TopRightCorner, starting with a lower-case s. The variant argument is ignored. If the
 * prefab is missing, it logs two warnings and returns null.
 */
using UnityEngine;

public class GL_Spike_TopRightCorner : TilePiece 
{
	public GL_Spike_TopRightCorner ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		// The theme's enum name picks the folder; for example, cave_Theme resolves to
		// Prefabs/Environments/cave_Theme/Segments/spike_TopRightCorner.
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/spike_TopRightCorner" );
		
		if ( segment == null )
		{
			Debug.LogWarning( "Could not find Prefabs/Environments/" + _name + "/Segments/spike_TopRightCorner segment." );
			Debug.LogWarning( "Piece will not appear on model." );
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "spike_TopRightCorner";
		return newSegment;


	}
}
