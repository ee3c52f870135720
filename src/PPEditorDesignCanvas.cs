/*
 * Each frame, checks this canvas's x scale against PPEditorPanelMap.layoutZoomThreshold and, when
 * above it, picks the design sheet whose sample points lie nearest the scroll-view point under the
 * screen centre. Every sheet is first dimmed to inactiveAlpha, and its static tile holder is moved
 * to the NGUI Background layer with sorting order -1. The chosen sheet is then set to full alpha,
 * and its holder goes back to Default with order 2. When the chosen sheet changes, tiles are
 * unhighlighted, designSheetFocused is set and the sheet's callbackTarget receives
 * DesignSheetFocused. Dropping back below the threshold runs a one-time restore of every sheet,
 * hides the config overlay and sends DesignSheetPressed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PPEditorDesignCanvas : MonoBehaviour
{
	public PPEditorController pageController;
	
	/// <summary>
	/// The sheet last announced as focused; comparing against it keeps the focus messages to
	/// changes only, and clearing it forces a fresh announcement.
	/// </summary>
	private GameObject prevClosestSheet = null;
	private GameObject closestSheet = null;
	
	/// <summary>
	/// True while zoomed past the threshold, so the zoom-out restore runs once per crossing rather
	/// than every frame.
	/// </summary>
	private bool zoomThresholdCrossed = false;
	
	public float inactiveAlpha = 0.3f;
	
	public GameObject ClosestSheet {
		get { return closestSheet; }
	}
	public bool ZoomThresholdCrossed {
		get { return zoomThresholdCrossed; }
	}
	
	/// <summary>
	/// Spacing between sample points in the offset tables, in the same units as sheet local
	/// positions.
	/// </summary>
	private float unitLength = 222.0f;
	
	/// <summary>
	/// Sample points relative to a sheet's centre, so a long or large sheet can win from any of its
	/// parts, e.g. Sheet20x60 tests y at -unitLength, 0 and +unitLength, and Sheet40x40 tests the
	/// four points at ±unitLength/2.
	/// </summary>
	private Vector2[] offsets20x20;
	private Vector2[] offsets20x40;
	private Vector2[] offsets20x60;
	private Vector2[] offsets40x20;
	private Vector2[] offsets40x40;
	private Vector2[] offsets60x20;
	
	
	// Use this for initialization
	void Start () {
		prevClosestSheet = null;
		closestSheet = null;
		zoomThresholdCrossed = false;
		
		// Built here rather than in field initializers because they read the instance field
		// unitLength.
		offsets20x20 = new Vector2[] {
			new Vector2(0f, 0f)
		};
		offsets20x40 = new Vector2[] {
			new Vector2(0f, -unitLength/2f), new Vector2(0f, unitLength/2f)
		};
		offsets20x60 = new Vector2[] {
			new Vector2(0f, -unitLength), new Vector2(0f, 0f), new Vector2(0f, unitLength)
		};
		offsets40x20 = new Vector2[] {
			new Vector2(-unitLength/2f, 0f), new Vector2(unitLength/2f, 0f)
		};
		offsets40x40 = new Vector2[] {
			new Vector2(-unitLength/2f, unitLength/2f), new Vector2(unitLength/2f, unitLength/2f), new Vector2(-unitLength/2f, -unitLength/2f), new Vector2(unitLength/2f, -unitLength/2f)
		};
		offsets60x20 = new Vector2[] {
			new Vector2(-unitLength, 0f), new Vector2(0f, 0f), new Vector2(unitLength, 0f)
		};
	}
	
	/// <summary>
	/// With both references cleared, the first zoomed frame after re-enabling always sends a focus
	/// notification.
	/// </summary>
	void OnEnable () {
		prevClosestSheet = null;
		closestSheet = null;
	}
	
	// Update is called once per frame
	void Update () {
		// Zoom is judged by the x scale alone.
		if(this.transform.localScale.x > PPEditorPanelMap.layoutZoomThreshold && pageController.overlayBottomDesign.designSheets != null)
		{
			if(!zoomThresholdCrossed) {
				zoomThresholdCrossed = true;
			}
			
			// Converts the screen centre into the scroll view's space so it can be compared with
			// sheet local positions.
			Vector2 userScreenPoint = this.GetComponent<UIPanPinchZoom>().screenPointToScrollViewPoint(new Vector2(Screen.width/2f, Screen.height/2f));
			
			Vector2[] positionOffsets = null;
			// -1 means no candidate yet, so the first sample point of the first sheet always
			// becomes the initial best.
			float minDistance = -1f;
			float distance;
			Vector2 distanceVector;
			PPEditorSheet sheet = null;
			Transform curTileMap = null;
			
			foreach(GameObject sheetObj in pageController.overlayBottomDesign.designSheets.Values)
			{
				PPEditorSheet sheetRef = sheetObj.GetComponent<PPEditorSheet>();
				Vector2 sheetPositionOffset = new Vector2(sheetObj.transform.localPosition.x, sheetObj.transform.localPosition.y);
			
				//Default everything to inactiveAlpha
				sheetObj.GetComponent<UISprite>().alpha = inactiveAlpha;
				
				// Find a tile map if possible.
				Transform tileMapToChange = null;
				List<GameObject> sheetTileMaps = null;
				// Only the first tile map in a sheet's list is changed; sheets with no entry keep
				// their layer.
				pageController.editorBuilder.tileMaps.TryGetValue(sheetRef.sheetID, out sheetTileMaps);
				if (sheetTileMaps != null) {
					GameObject tileMap = sheetTileMaps[0];
					if(tileMap != null) {
						tileMapToChange = tileMap.transform.FindChild("Static Tiles Holder");
						if(tileMapToChange != null) {
							// Set the layer so that the tiles are set down in the background.
							tileMapToChange.gameObject.layer = LayerMask.NameToLayer("NGUI Background");
							
							MeshRenderer tileMapMeshRenderer = tileMapToChange.GetComponent<MeshRenderer>();
							if (tileMapMeshRenderer != null) {
								tileMapMeshRenderer.sortingOrder = -1;
							}
							
						}
					}
				}
				
				// choose which offsets to use when checking for the most centered sheet
				switch(sheetRef.sheetSize) {
				case SheetSize.Sheet20x20:
					positionOffsets = offsets20x20;
					break;
				case SheetSize.Sheet20x40:
					positionOffsets = offsets20x40;
					break;
				case SheetSize.Sheet20x60:
					positionOffsets = offsets20x60;
					break;
				case SheetSize.Sheet40x20:
					positionOffsets = offsets40x20;
					break;
				case SheetSize.Sheet40x40:
					positionOffsets = offsets40x40;
					break;
				case SheetSize.Sheet60x20:
					positionOffsets = offsets60x20;
					break;
				default:
					UnityEngine.Debug.Log("WARNING: Invalid sheet size! Active sheet calculation may not be accurate.");
					// Unknown sizes fall back to testing the sheet centre only.
					positionOffsets = new Vector2[] { new Vector2(0f, 0f) };
					break;
				}
				
				//Check distance from screen center to each editorSheet's positionOffsets - store the closest one
				distanceVector = new Vector2(0f, 0f);
				distance = float.PositiveInfinity;
	            // Example: a Sheet40x20 at (0,0) with the centre point at (150,0) tests x offsets
	            // -111 and +111, giving distances 261 and 39, so its best is 39. Ties keep the
	            // earlier candidate because the test is strict less-than.
	            foreach(Vector2 offset in positionOffsets) {
	                distanceVector = new Vector2(userScreenPoint.x - (sheetPositionOffset.x + offset.x), userScreenPoint.y - (sheetPositionOffset.y + offset.y));
	                distance = distanceVector.magnitude;
	                if(minDistance == -1f || distance < minDistance) {
	                    minDistance = distance;
	                    closestSheet = sheetObj;
	                    sheet = sheetRef;
						// The holder is captured with the winning sheet so it can be brought
						// forward after the loop.
						curTileMap = tileMapToChange;
				    }
				}
			}
			
			//Don't set closest sheet if there are no more sheets.
			if(closestSheet != null) {
				// Runs every zoomed frame because the loop above dims every sheet, including the
				// current one, each frame.
				closestSheet.GetComponent<UISprite>().alpha = 1.0f;
				
				// else, do nothing as closest sheet is already focused.
				if(closestSheet != prevClosestSheet) {
					pageController.editorBuilder.UnhighlightTiles();
					pageController.designSheetFocused = closestSheet;
					
					// Lets the focused sheet panel know it should re-focus on it.
					PPEditorSheet ppSheet = closestSheet.GetComponent<PPEditorSheet>();
					// DontRequireReceiver means no error is raised if the target has no
					// DesignSheetFocused method.
					ppSheet.callbackTarget.SendMessage("DesignSheetFocused", closestSheet, SendMessageOptions.DontRequireReceiver);
					
					prevClosestSheet = closestSheet;
				}
				
				// If the tilemap is present bring it to front.
				if(curTileMap != null) {
					// Reverses the background push the loop applied to every sheet, leaving only
					// the focused sheet's tiles in front.
					curTileMap.gameObject.layer = LayerMask.NameToLayer("Default");
					MeshRenderer tileMapMeshRenderer = curTileMap.GetComponent<MeshRenderer>();
					if (tileMapMeshRenderer != null) {
						tileMapMeshRenderer.sortingOrder = 2;
					}
				}
			}
		}
		else
		{
			if(zoomThresholdCrossed) //This use to be the if statement around the whole loop code above, put it here so undo hiding code only gets executed once!
			{
				zoomThresholdCrossed = false;
				
				// closestSheet still holds the last focused sheet, and that sheet is the one sent
				// DesignSheetPressed.
				if(closestSheet != null)
				{
					pageController.editorBuilder.UnhighlightTiles();
					pageController.overlayBottomConfig.Hide();
					
					PPEditorSheet ppSheet = closestSheet.GetComponent<PPEditorSheet>();
					ppSheet.callbackTarget.SendMessage("DesignSheetPressed", closestSheet, SendMessageOptions.DontRequireReceiver);
				
					// Restores every sheet to the alpha, layer and sorting order the focused sheet
					// had while zoomed.
					foreach(GameObject sheet in pageController.overlayBottomDesign.designSheets.Values)
					{
						sheet.GetComponent<UISprite>().alpha = 1f;
						
						// Undos all the 'pops' that happened when the users zoomed in.
						PPEditorSheet ppSheetPrime = sheet.gameObject.GetComponent<PPEditorSheet>();
						
						Transform tileMapToChange = null;
						List<GameObject> sheetTileMaps = null;
						pageController.editorBuilder.tileMaps.TryGetValue(ppSheetPrime.sheetID, out sheetTileMaps);
						if (sheetTileMaps != null) {
							GameObject tileMap = sheetTileMaps[0];
							if(tileMap != null) {
								
								tileMapToChange = tileMap.transform.FindChild("Static Tiles Holder");
								if(tileMapToChange != null) {
									// Set the layer so that the tiles are set down on plane.
									tileMapToChange.gameObject.layer = LayerMask.NameToLayer("Default");
									MeshRenderer tileMapMeshRenderer = tileMapToChange.GetComponent<MeshRenderer>();
									if (tileMapMeshRenderer != null) {
										tileMapMeshRenderer.sortingOrder = 2;
									}
								}
							}
						}
						
					}
				}
			}
			// Cleared on every unzoomed frame, so zooming in again re-sends the focus message even
			// for the same sheet.
			prevClosestSheet = null;
		}
	}
}
