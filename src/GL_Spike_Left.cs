/*
 * Instantiates the current theme's left spike prefab and names the copy Spike_Left; the colour
 * variant is not used. If the theme has no such prefab, it logs two warnings and returns null, so
 * callers must accept a null piece.
 */
using UnityEngine;

public class GL_Spike_Left : TilePiece 
{
	public GL_Spike_Left ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		// The path uses the theme's enum member name, so cave_Theme loads
		// Prefabs/Environments/cave_Theme/Segments/spike_Left.
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/spike_Left" );
		
		if ( segment == null )
		{
			Debug.LogWarning( "Could not find Prefabs/Environments/" + _name + "/Segments/spike_Left segment." );
			Debug.LogWarning( "Piece will not appear on model." );
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "Spike_Left";
		return newSegment;


	}
}
