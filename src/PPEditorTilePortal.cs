/*
 * Links portal tiles in pairs, possibly across sheets. A tap hands the portal to the tools config.
 * SetDestination, called with the second portal, first unlinks every portal that points at either
 * one. It then points each of the two at the other, so every link is two-way.
 */
using UnityEngine;
using System.Collections.Generic;

public class PPEditorTilePortal : PPEditorTile {

	/// <summary>
	/// Supplies the portalID that, with sheetID, forms this portal's WorldPortalID.
	/// </summary>
	public ConfigObjectManager.ConfigPortal portalInfo;
	
	// Use this for initialization
	public void EarlyStart () {
		Start ();
	}

	void Start () {
		base.Start();
	}

	void gameObjectPressed(GameObject sender) {
		pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().PortalSelected(this);
	}

	#region Changing Portal Destinations
	
	//note that this method assumes that the source portal should always be the receiver
	//and the destination will be in the parameter
	public void SetDestination(PPEditorTilePortal destinationPortal) {

		//find all portals that already point to the source portal and clear them
		List<HAN.WorldPortalID> existingSources = pageControllerComponent.project.sourcePortalsForPortalWithID(new HAN.WorldPortalID(this.sheetID, portalInfo.portalID));
		// Null means no portal points here, so there is nothing to clear.
		if (existingSources != null) {
			foreach (HAN.WorldPortalID id in existingSources) {
				// (-1, -1) marks a portal as having no destination.
				pageControllerComponent.project.SetDestinationForPortalWithID(id, new HAN.WorldPortalID(-1, -1));
			}
		}

		//find all portals that already point to the destination portal and clear them
		existingSources = pageControllerComponent.project.sourcePortalsForPortalWithID(
			new HAN.WorldPortalID(destinationPortal.sheetID, destinationPortal.portalInfo.portalID));
		if (existingSources != null) {
			foreach (HAN.WorldPortalID id in existingSources) {
				pageControllerComponent.project.SetDestinationForPortalWithID(id, new HAN.WorldPortalID(-1, -1));
			}
		}
		
		//now set the source and destination appropriately
		pageControllerComponent.project.SetDestinationForPortalWithID(
			 new HAN.WorldPortalID(this.sheetID, portalInfo.portalID),
			 new HAN.WorldPortalID(destinationPortal.sheetID, destinationPortal.portalInfo.portalID)
		   );	
		// Example: linking portal 4 on sheet 1 with portal 7 on sheet 2 first resets anything
		// pointing at (1,4) or (2,7), then sets (1,4) to (2,7) and (2,7) to (1,4).
		pageControllerComponent.project.SetDestinationForPortalWithID(
			new HAN.WorldPortalID(destinationPortal.sheetID, destinationPortal.portalInfo.portalID),
			 new HAN.WorldPortalID(this.sheetID, portalInfo.portalID)
		   );							
		
		UpdateDisplay();
	}
	
	#endregion
}
