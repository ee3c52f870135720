/*
 * Controls one map area: whenever the area root is enabled, its next LateUpdate shows or hides the
 * area's contents by visited state, with test mode forcing them visible. It also shows the red
 * outline when the area is the current one and shifts the parent map so that area is centred.
 */
using UnityEngine;

public class MiniMapGroup : MonoBehaviour {

	public GameObject outlineSelected;

	public string canvasName;
	
	private bool checkDirty;
	
	
	private float pixelPerMeter = 30f;
	
	public Vector2 size;
	
	private float convertSize = 10f / 1.2f;
	
	void LateUpdate()
	{
		if(checkDirty)
		{
			checkDirty = false;

			// If this is set to true, then we need to keep center the minimap group again after activating/deactivating it.
			bool visitedByPlayer = false;
			
			// Testmode?
			bool isTestMode = false;
			if(ArcadeGameStart.manager != null)
				if(ArcadeGameStart.manager.isTestMode)
					isTestMode = true;

			// If a canvas group hasn't been visited then hide it.
			if(!GameSaveData.HasVisitedCanvas(canvasName))
			{
				foreach (Transform item in transform) {
					item.gameObject.SetActive(false);
				}
			}
			else
			{
				foreach (Transform item in transform) {
					item.gameObject.SetActive(true);
				}
			}
			
			// Show groups in TestMode
			if(isTestMode)
			{
				foreach (Transform item in transform) {
					item.gameObject.SetActive(true);
				}
			}			

			// Show the selected outline group
			if(CampaignGameStart.manager != null)
			{
				if(CampaignGameStart.manager.currentSheetName == canvasName)
				{
					outlineSelected.SetActive(true);
					visitedByPlayer = true;
				}
				else
				{
					outlineSelected.SetActive(false);
				}
			}
			
			// Show the selected outline group for arcade mode
			if(ArcadeGameStart.manager != null)
			{
				if(ArcadeGameStart.manager.previousSheet == canvasName)
				{
					outlineSelected.SetActive(true);
					visitedByPlayer = true;

				}
				else
				{
					outlineSelected.SetActive(false);
				}
			}
			
			// Make sure that if we move the map, the group stays in place.
			if(visitedByPlayer)
			{ 	 
			 	var trans = transform.parent;
				var pos = transform.localPosition;
			 	// Dividing by convertSize (about 8.33) is the same as multiplying by 0.12. With
			 	// pos.x 10 and size.x 600, x = -(1.2 + 300 / 250) = -2.4; with pos.y 0 and size.y
			 	// 300, y = 0.6.
			 	trans.localPosition = new Vector3(-((pos.x / convertSize) + (size.x / 2) / (pixelPerMeter * convertSize)), -((pos.y / convertSize) - (size.y / 2) / (pixelPerMeter * convertSize)), trans.localPosition.z);
			}
		}
	}
	
	void OnEnable()
	{
		checkDirty = true;
	}
}
