/*
 * Instantiates the current theme's bottom-left spike corner prefab and names the copy
 * spike_BottomLeftCorner; the variant argument is ignored. If Resources has no prefab at that
 * path, it logs two warnings and returns null.
 */
using UnityEngine;

public class GL_Spike_BottomLeftCorner : TilePiece 
{
	public GL_Spike_BottomLeftCorner ()
	: base()
	{
	}

	public override GameObject Create( Variant variant, Theme theme )
	{
		string _name = null;

		_name = theme.ToString();
		
		
		// The folder name is the Theme enum member's name, so a renamed enum member also needs its
		// folder renamed.
		var segment = Resources.Load( "Prefabs/Environments/" + _name + "/Segments/spike_BottomLeftCorner" );
		
		if ( segment == null )
		{
			Debug.LogWarning( "Could not find Prefabs/Environments/" + _name + "/Segments/spike_BottomLeftCorner segment." );
			Debug.LogWarning( "Piece will not appear on model." );
			return null;
		}

		var newSegment = ( GameObject ) GameObject.Instantiate( segment );
		newSegment.name = "spike_BottomLeftCorner";
		return newSegment;


	}
}
