/*
 * Holds a portal id and a reference to another such tile; it adds nothing to the base tile's
 * Start.
 */
using UnityEngine;

public class PPEditorTilePortalInfo : PPEditorTile {
	public int portalID;
	
	public PPEditorTilePortalInfo destinationPortal;
	
	// Use this for initialization
	void Awake () {
	
	}
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
