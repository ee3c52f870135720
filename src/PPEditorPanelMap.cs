/*
 * Keeps a grid of placed sheets for an editor panel, each recorded by its top-left cell in
 * sheetPlacements, and answers whether a sheet of a given size fits at a cell. During a drag,
 * showAvailabilityForLocation_ForSheet drops the dragged sheet's own record, checks the fit, tints
 * overlapping sheets red, shrinks neighbouring ones and places an outline. addSheetToCanvas then
 * reads the outline position back into a cell, tweens the sheet there and records it. While the
 * panel is zoomed past layoutZoomThreshold in an edit mode, Update picks the sheet with a cell
 * centre nearest the screen centre, dims the others and raises its render layer.
 */
using UnityEngine; // Used for various base component types (MonoBehaviour, Color, Vector)
using System.Collections;
using System.Collections.Generic; // Used for lists (List) and hash tables (Dictionary)
using HAN;

public class PPEditorPanelMap : MonoBehaviour
{

	public const int gridSize = 220; // Represents 1x1 block.

 	public const int gridIntervalInBlocks = 20; // Represents the interval in which a sheet can be placed.

	/// <summary>
	/// Multiplier used only by blocksToCoordinates, so a column or row of 3 becomes 33.
	/// </summary>
	public const float gridSizeInBlocks = 11f;

	/// <summary>
	/// Static, so one value is shared by every panel. Update compares it with this panel's
	/// localScale.x, and the single-tap handler compares it with the scroll view's scale.
	/// </summary>
	public static float layoutZoomThreshold = 2.64f;

	public Color outlineDragColor;
	public Color outlineTapColor;
	/// <summary>
	/// Seconds for the drop tween. The pinch tweens run for a third of it, and finishedAddingSheet
	/// waits this plus 0.1 s.
	/// </summary>
	private float animationDuration = 0.1f;
	/// <summary>
	/// Scale for a pinched 60x20 or 20x60 sheet. pinchSheets scales the difference from 1 by 1.5, 2
	/// or 3 for smaller sheets.
	/// </summary>
	public float pinchScale = 0.97f;

	/// <summary>
	/// Spacing between cell centres in the offset tables: gridSize plus 2. It equals the outline
	/// width used for a one-cell sheet.
	/// </summary>
	private float unitLength = gridSize + 2f;
	/// <summary>
	/// Each table lists one cell-centre offset per cell of that sheet size, spread evenly around
	/// the sheet's local position. Update measures these points against the screen centre.
	/// </summary>
	private Vector2[] offsets20x20;
	private Vector2[] offsets20x40;
	private Vector2[] offsets20x60;
	private Vector2[] offsets40x20;
	private Vector2[] offsets40x40;
	private Vector2[] offsets60x20;

	public PPEditorController pageController;
	public GameObject sheetOutline;
	/// <summary>
	/// Each entry is a placed sheet and its top-left cell; the sheet covers cells to the right and
	/// downward, with y decreasing. A sheet should appear once, so every add is preceded by
	/// removeSheetPlacement.
	/// </summary>
	public List<PPSheetPlacement> sheetPlacements;

	/// <summary>
	/// A value type: copies taken in foreach loops can't change the list, so a move is a remove
	/// followed by a fresh add.
	/// </summary>
	public struct PPSheetPlacement
	{
		public int x;
		public int y;
		public GameObject gameObject;
	}

	public bool singleTapZoomStarted = false;
	/// <summary>
	/// Set while the zoom is past the threshold, so the restore branch in Update runs only once, on
	/// the first frame back below it.
	/// </summary>
	public bool zoomThresholdCrossed = false;

	void OnDestroy()
	{
		
	}

	/// <summary>
	/// Paired with OnEnable, so gesture events reach this panel only while it is enabled and never
	/// after it is disabled.
	/// </summary>
	void OnDisable()
	{
		FingerGestures.OnGestureEvent -= FingerGestures_OnGestureEvent;
		
	}
	
	void OnEnable()
	{
		FingerGestures.OnGestureEvent += FingerGestures_OnGestureEvent;
		
	}

	void Awake()
	{
		sheetPlacements = new List<PPSheetPlacement>();
	}
	
	void Start()
	{		
		offsets20x20 = new[] { Vector2.zero };
		offsets20x40 = new[] { new Vector2(0f, -unitLength / 2f), new Vector2(0f, unitLength / 2f) };
		offsets20x60 = new[] { new Vector2(0f, -unitLength), Vector2.zero, new Vector2(0f, unitLength) };
		offsets40x20 = new[] { new Vector2(-unitLength / 2f, 0f), new Vector2(unitLength / 2f, 0f) };
		offsets40x40 = new[] { new Vector2(-unitLength / 2f, unitLength / 2f), new Vector2(unitLength / 2f, unitLength / 2f),
			new Vector2(-unitLength / 2f, -unitLength / 2f), new Vector2(unitLength / 2f, -unitLength / 2f) };
		offsets60x20 = new[] { new Vector2(-unitLength, 0f), Vector2.zero, new Vector2(unitLength, 0f) };
	}

	/// <summary>
	/// Runs only in Edit or EditStamp mode. Above the zoom threshold it first pushes every sheet's
	/// tile holder or glyph wrapper back to the "NGUI Background" layer with sorting order -1 and
	/// restores full alpha. It then promotes the single nearest sheet, so exactly one stays in
	/// front. Once the zoom drops back, it restores every sheet to "Default", order 2 and full
	/// alpha.
	/// </summary>
	void Update()
	{
		if (pageController.editorMode == EditorMode.Edit || pageController.editorMode == EditorMode.EditStamp)
		{
			if ( transform.localScale.x > layoutZoomThreshold && sheetPlacements != null)
			{
				if (zoomThresholdCrossed == false)
				{
					zoomThresholdCrossed = true;
				}


				// The screen centre is turned into scroll-view space, so it can be compared with
				// the sheets' local positions.
				Vector2 centerPointInScrollView = GetComponent<UIPanPinchZoom>().screenPointToScrollViewPoint(new Vector2(Screen.width / 2f, Screen.height / 2f));

				Vector2[] pinchingOffsets = null;
				GameObject newActiveSheet = null;

				PPEditorSheet newActiveSheetDetails = null;
				Transform newActiveSheetTransform = null;
				// -1 marks that no candidate has been seen yet; any real distance is non-negative.
				float minDistanceToCenter = -1f;

				foreach (PPSheetPlacement sheet in sheetPlacements)
				{
					PPEditorSheet details = sheet.gameObject.GetComponent<PPEditorSheet>();
					Vector2 originToSheetOrigin = new Vector2(details.transform.localPosition.x, details.transform.localPosition.y);

					Transform activeSheetTransform = null;

					// In stamp mode the layer change applies to the "Static Tiles Holder" child of
					// the first object in the sheet's tile-map group. It is applied only when the
					// group, its first object and that child all exist.
					if (pageController.editorMode == EditorMode.EditStamp)
					{
						List<GameObject> gameObjectsInSheetGroup = new List<GameObject>();
						pageController.editorBuilder.tileMaps.TryGetValue(details.sheetID, out gameObjectsInSheetGroup);

						if (gameObjectsInSheetGroup != null)
						{
							GameObject gameObjectInSheetGroup = gameObjectsInSheetGroup[0];

							if (gameObjectInSheetGroup != null)
							{
								activeSheetTransform = gameObjectInSheetGroup.transform.FindChild("Static Tiles Holder");
								if (activeSheetTransform != null)
								{
									activeSheetTransform.gameObject.layer = LayerMask.NameToLayer("NGUI Background");
									
									MeshRenderer tileMapHolderRenderer = activeSheetTransform.GetComponent<MeshRenderer>();
									if (tileMapHolderRenderer != null) tileMapHolderRenderer.sortingOrder = -1;
								}

							}
						}
					}
					else if (details.glyphWrapper != null)
					{
						details.glyphWrapper.layer = LayerMask.NameToLayer("NGUI Background");

						MeshRenderer glyphWrapperRenderer = details.glyphWrapper.GetComponent<MeshRenderer>();
						if (glyphWrapperRenderer != null) glyphWrapperRenderer.sortingOrder = -1;

					}


					// Any unknown size falls back to a single point at the sheet position, so the
					// sheet still competes for the active slot.
					switch (details.sheetSize)
					{
					case SheetSize.Sheet20x20:
						pinchingOffsets = offsets20x20;
						break;
					case SheetSize.Sheet20x40:
						pinchingOffsets = offsets20x40;
						break;
					case SheetSize.Sheet20x60:
						pinchingOffsets = offsets20x60;
						break;
					case SheetSize.Sheet40x20:
						pinchingOffsets = offsets40x20;
						break;
					case SheetSize.Sheet40x40:
						pinchingOffsets = offsets40x40;
						break;
					case SheetSize.Sheet60x20:
						pinchingOffsets = offsets60x20;
						break;
					default:
						Debug.Log("WARNING: Invalid sheet size! Active sheet calculation may not be accurate.");
						pinchingOffsets = new[] { Vector2.zero };
						break;
					}

					Vector2 originToPinchingOrigin = Vector2.zero;
					float distanceToCenter = float.PositiveInfinity;
					// Every cell centre of every sheet is tested, and the smallest distance
					// overall wins. A 40x20 sheet at (0,0) offers (-111,0) and (111,0), so a
					// centre at (100,0) measures 11 from it.
					foreach (Vector2 offset in pinchingOffsets)
					{
						originToPinchingOrigin =
							new Vector2(centerPointInScrollView.x - (originToSheetOrigin.x + offset.x), centerPointInScrollView.y - (originToSheetOrigin.y + offset.y));
						distanceToCenter = originToPinchingOrigin.magnitude;

						if (minDistanceToCenter == -1f || distanceToCenter < minDistanceToCenter)
						{
							minDistanceToCenter = distanceToCenter;
							newActiveSheet = sheet.gameObject;
							newActiveSheetDetails = details;
							newActiveSheetTransform = activeSheetTransform;
						}
					}

					// Alpha is reset here, so only the winner chosen below keeps full alpha after
					// the dimming pass.
					sheet.gameObject.GetComponent<UISprite>().alpha = 1.0f;
				}

				// The winner is highlighted only when its nearest cell centre lies within 400
				// units of the screen centre. If no sheet is that close, all sheets keep full
				// alpha.
				if (newActiveSheet != null && minDistanceToCenter <= 400f)
				{
					// Halo the sheet to the front.
					foreach (PPSheetPlacement sheet in sheetPlacements)
					{
						if (sheet.gameObject != newActiveSheet)
						{
							sheet.gameObject.GetComponent<UISprite>().alpha = 0.5f;
						}
					}

					pageController.SheetActive = newActiveSheet;
					
					if (pageController.editorMode == EditorMode.EditStamp)
					{
						if (newActiveSheetTransform != null)
						{
							newActiveSheetTransform.gameObject.layer = LayerMask.NameToLayer("Default");
							MeshRenderer tileMapHolderRenderer = newActiveSheetTransform.GetComponent<MeshRenderer>();
							if (tileMapHolderRenderer != null) tileMapHolderRenderer.sortingOrder = 2;
						}
					}
					else if (newActiveSheetDetails.glyphWrapper != null)
					{
						newActiveSheetDetails.glyphWrapper.layer = LayerMask.NameToLayer("Default");
						MeshRenderer glyphWrapperRenderer = newActiveSheetDetails.glyphWrapper.GetComponent<MeshRenderer>();
						if (glyphWrapperRenderer != null) glyphWrapperRenderer.sortingOrder = 2;
					}
				}

				// With no finger on the screen the nearest sheet is made active even beyond the
				// 400 limit; it is null when there are no sheets.
				if (Input.touchCount == 0) pageController.SheetActive = newActiveSheet;
			}
			else if (zoomThresholdCrossed)
			{
				zoomThresholdCrossed = false;

				if (pageController.editorMode == EditorMode.EditStamp)
				{
					foreach (PPSheetPlacement sheet in sheetPlacements)
					{
						sheet.gameObject.GetComponent<UISprite>().alpha = 1.0f;

						PPEditorSheet details = sheet.gameObject.GetComponent<PPEditorSheet>();
						List<GameObject> gameObjectsInSheetGroup = null;
						pageController.editorBuilder.tileMaps.TryGetValue(details.sheetID, out gameObjectsInSheetGroup);

						if (gameObjectsInSheetGroup != null)
						{
							GameObject gameObjectInSheetGroup = gameObjectsInSheetGroup[0];

							if (gameObjectInSheetGroup != null)
							{
								Transform tilesHolderTransform = gameObjectInSheetGroup.transform.FindChild("Static Tiles Holder");
								if (tilesHolderTransform != null)
								{
									tilesHolderTransform.gameObject.layer = LayerMask.NameToLayer("Default");

									MeshRenderer tileMapHolderRenderer = tilesHolderTransform.GetComponent<MeshRenderer>();
									if (tileMapHolderRenderer != null) tileMapHolderRenderer.sortingOrder = 2;
								}
							}
						}
					}
				}
				else
				{
					foreach (PPSheetPlacement sheet in sheetPlacements)
					{
						sheet.gameObject.GetComponent<UISprite>().alpha = 1.0f;

						PPEditorSheet details = sheet.gameObject.GetComponent<PPEditorSheet>();
						if (details.glyphWrapper != null)
						{
							details.glyphWrapper.layer = LayerMask.NameToLayer("Default");

							MeshRenderer glyphWrapperRenderer = details.glyphWrapper.GetComponent<MeshRenderer>();
							if (glyphWrapperRenderer != null) glyphWrapperRenderer.sortingOrder = 2;
						}
					}
				}
			}
		}
	}

	void initView()
	{
	}

	/// <summary>
	/// Rounds to the nearest cell rather than truncating: (350, -500) gives 1.59 and -2.27, which
	/// become cell (2, -2).
	/// </summary>
	public Vector2 coordinatesToGrid(Vector2 coordinates)
	{
		float x = Mathf.Round(coordinates.x/gridSize);
		float y = Mathf.Round(coordinates.y/gridSize);
		
		Vector2 grid = new Vector2(x,y);
		return grid;
	}
	/// <summary>
	/// Truncates a fractional cell toward zero before scaling, so (1.7, -2.3) gives (220, -440).
	/// </summary>
	public Vector2 gridToCoordinates(Vector2 grid)
	{
		int x = (int)grid.x;
		int y = (int)grid.y;
				
		Vector2 coordinates = new Vector2(x * gridSize, y * gridSize);
		return coordinates;
	}
	
	public Vector2 blocksToCoordinates(int column, int row)
	{
		Vector2 coordinates = new Vector2(column * gridSizeInBlocks, row * gridSizeInBlocks);
		return coordinates;
	}
	
	/// <summary>
	/// Only the first entry for the sheet is removed; a missing sheet or a null list leaves
	/// everything unchanged.
	/// </summary>
	private void removeSheetPlacement(GameObject sheet)
	{
		if (sheetPlacements != null)
		{
			for(var i = 0; i < sheetPlacements.Count; ++i)
			{
				if (sheetPlacements[i].gameObject == sheet)
				{
					sheetPlacements.RemoveAt(i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// All placed sheets are reset to white first, so only the sheets in the given list stay red.
	/// </summary>
	private void highlightSheets(List<GameObject> sheets)
	{
		unhighlightSheets();

		foreach (GameObject sheet in sheets)
		{
			sheet.GetComponent<UISprite>().color = Color.red;
		}
	}
	
	private void unhighlightSheets()
	{
		if (sheetPlacements != null)
		{
			foreach (PPSheetPlacement sheet in sheetPlacements)
			{
				sheet.gameObject.GetComponent<UISprite>().color = Color.white;
			}
		}
	}
	
	/// <summary>
	/// Clears earlier tweens first. Every placed sheet is then tweened to a scale set by its size:
	/// with pinchScale 0.97 a 20x20 goes to 0.91, a 20x40 or 40x20 to 0.94, a 40x40 to 0.955, and a
	/// 60x20 or 20x60 to 0.97.
	/// </summary>
	private void pinchSheets(List<GameObject> sheets)
	{
		unpinchSheets();

		float scaleDec = 1.0f - pinchScale;
		float scaleTotal = pinchScale; 
					
		if (sheetPlacements != null)
		{
			foreach (var sheet in sheetPlacements)
			{
				switch (sheet.gameObject.GetComponent<PPEditorSheet>().sheetSize)
				{
					case SheetSize.Sheet20x60:
					case SheetSize.Sheet60x20:
						scaleTotal = 1.0f - scaleDec;
						break;
					case SheetSize.Sheet40x40:
						scaleTotal = 1.0f - scaleDec * 1.5f;
						break;
					case SheetSize.Sheet20x40:
					case SheetSize.Sheet40x20:
						scaleTotal = 1.0f - scaleDec * 2.0f;
						break;
					case SheetSize.Sheet20x20:
						scaleTotal = 1.0f - scaleDec * 3.0f;
						break;
				}

				TweenScale.Begin(sheet.gameObject, animationDuration / 3.0f, new Vector3(scaleTotal, scaleTotal, scaleTotal));
			}
		}
	}
	
	private void unpinchSheets()
	{
		if (sheetPlacements != null)
		{
			foreach (var sheet in sheetPlacements)
			{
				TweenScale.Begin(sheet.gameObject, animationDuration / 3.0f, Vector3.one);
			}
		}
	}

	/// <summary>
	/// Undoes the dimming Update applies to non-active sheets, but leaves layers and sorting orders
	/// unchanged.
	/// </summary>
	public void ResetActiveSheets()
	{

		if (sheetPlacements != null)
		{
			foreach (PPSheetPlacement sheet in sheetPlacements)
			{
				sheet.gameObject.GetComponent<UISprite>().alpha = 1.0f;
			}
		}
	}

	/// <summary>
	/// Converts the size type to a width and height in cells; any other value counts as 1x1.
	/// </summary>
	private Vector2 sheetDimensionsFromType(SheetSize sheetType)
	{		
		int width = 1;
		int height =  1;

		switch (sheetType)
		{
		case SheetSize.Sheet60x20: width = 3; height = 1; break;
		case SheetSize.Sheet20x60: width = 1; height = 3; break;
		case SheetSize.Sheet40x40: width = 2; height = 2; break;
		case SheetSize.Sheet40x20: width = 2; height = 1; break;
		case SheetSize.Sheet20x40: width = 1; height = 2; break;
		case SheetSize.Sheet20x20: width = 1; height = 1; break;
		}

		Vector2 dims = new Vector2((float)width, (float)height);
		return dims;
	}

	public bool checkAvailabilityForLocation_ForSheet(Vector2 location, SheetSize sheetType)
	{
		return checkAvailabilityForLocation_ForSheet(location, sheetType, true);
	}

	/// <summary>
	/// Works cell by cell: a placed sheet at (sheet.x, sheet.y) covers x to x+w-1 and y down to
	/// y-(h-1), and the dragged sheet is expanded the same way. A shared cell makes the location
	/// unavailable and marks that sheet red. With no placements the result is true and nothing is
	/// marked. Highlights and pinches are always cleared first, even when doHighlight is false.
	/// </summary>
	public bool checkAvailabilityForLocation_ForSheet(Vector2 location, SheetSize sheetType, bool doHighlight)
	{
		int dragX = Mathf.RoundToInt(location.x);
		int dragY = Mathf.RoundToInt(location.y);

		Vector2 dragDims = sheetDimensionsFromType(sheetType);
		int dragWidth = Mathf.RoundToInt(dragDims.x);
		int dragHeight = Mathf.RoundToInt(dragDims.y);

		unhighlightSheets();
		unpinchSheets();

		List<GameObject> highlightSheetList = new List<GameObject>();
		List<GameObject> pinchSheetList = new List<GameObject>();
		
		bool isAvailable = true;
		if (sheetPlacements != null)
		{
			foreach (var sheet in sheetPlacements)
			{
				Vector2 placedSheetDims = sheetDimensionsFromType(sheet.gameObject.GetComponent<PPEditorSheet>().sheetSize);
				int placedWidth = Mathf.RoundToInt(placedSheetDims.x);
				int placedHeight = Mathf.RoundToInt(placedSheetDims.y);
				
				for (int placedX = 0; placedX < placedWidth; placedX++)
				{
					for (int placedY = 0; placedY < placedHeight; placedY++)
					{
						// Convert local points from the active sheet to actual points on the page.
						int localPlacedX = sheet.x + placedX;
						int localPlacedY = sheet.y - placedY;
						
						for (int dragX2 = 0; dragX2 < dragWidth; dragX2++)
						{
							for (int dragY2 = 0; dragY2 < dragHeight; dragY2++)
							{
								// Convert local points from the active sheet to actual points on the page.
								int localDragX = dragX + dragX2;
								int localDragY = dragY - dragY2;					
								
								// A placed 40x20 at (2,0) covers (2,0) and (3,0). A dragged 20x40
								// at (3,1) covers (3,1) and (3,0), so they meet at (3,0). A sheet
								// can be added once per shared cell, so the lists may hold
								// duplicates.
								if (localPlacedX == localDragX && localPlacedY == localDragY)
								{
									highlightSheetList.Add(sheet.gameObject);
									isAvailable = false;
								}
							}
						}

						// After the first overlap, neighbour collection stops for all later cells,
						// so only the sheets already gathered get pinched.
						if (isAvailable == true)
						{ 
							// Looks for placed cells directly above the top row or directly below
							// the bottom row of the dragged sheet. For a 20x20 at (1,0) these are
							// (1,1) and (1,-1).
							for (int dragX2 = 0; dragX2 < dragWidth; dragX2++)
							{
								int localDragX = dragX + dragX2;
								int localDragAboveY = dragY + 1;
								int localDragBelowY = dragY - (dragHeight - 1) - 1;
								
								if (localPlacedX == localDragX &&
									(localPlacedY == localDragAboveY || localPlacedY == localDragBelowY))
								{
									pinchSheetList.Add(sheet.gameObject);
								}
							}
						
							// Looks for placed cells directly left or right of each dragged row.
							// For a 20x20 at (1,0) these are (0,0) and (2,0), so a sheet at (2,0)
							// is pinched.
							for (int dragY2 = 0; dragY2 < dragHeight; dragY2++)
							{
								int localDragLeftX = dragX - 1;
								int localDragRightX = dragX + (dragWidth - 1) + 1;
								int localDragY = dragY - dragY2;
								
								if ((localPlacedX == localDragLeftX || localPlacedX == localDragRightX) &&
									localPlacedY == localDragY)
								{
									pinchSheetList.Add(sheet.gameObject);
								}
							}
						}
					}
				}
				
				// This runs after each placed sheet with the lists built so far, so the final call
				// reflects every sheet.
				if (doHighlight == true)
				{
					highlightSheets(highlightSheetList);
					pinchSheets(pinchSheetList);
				}
			}
		}

		return isAvailable;
	}

	/// <summary>
	/// Expects location in panel coordinates. The dragged sheet's own record is dropped first so
	/// its old cells never block it, and it stays unrecorded until addSheetToCanvas adds it back.
	/// </summary>
	public void showAvailabilityForLocation_ForSheet(Vector2 location, GameObject sheet)
	{
		Vector2 gridPoint = coordinatesToGrid(location);
		removeSheetPlacement(sheet);		
		
		bool isAvailable = checkAvailabilityForLocation_ForSheet(gridPoint, sheet.GetComponent<PPEditorSheet>().sheetSize);
		
		if (isAvailable == true)
		{
			PPEditorSheet viewSheet = sheet.GetComponent<PPEditorSheet>();
			
			UISprite spriteComponent = sheetOutline.GetComponent<UISprite>();
			spriteComponent.spriteName = viewSheet.GetOutlineSpriteFromSize(viewSheet.sheetSize);
			spriteComponent.color = outlineDragColor;
			spriteComponent.width = (int)viewSheet.imageSize.x;
			spriteComponent.height = (int)viewSheet.imageSize.y;
			
			sheetOutline.SetActive(true);	
			// The outline's top-left corner sits on the cell corner, so its centre is offset by
			// half its size right and down.
			sheetOutline.transform.localPosition = new Vector3(gridPoint.x * gridSize + spriteComponent.width/2f, gridPoint.y * gridSize - spriteComponent.height/2f, 0);
		}
		else
		{
			sheetOutline.SetActive(false);
		}
	}
	
	/// <summary>
	/// Expects location already in cells, unlike the drag version. A 20x40 at (2,-1) has width 222
	/// and height 442, so the outline centre lands at (551, -441).
	/// </summary>
	public void ShowOutlineAtLocation_ForSheetSize(Vector2 location, SheetSize sheetSize)
	{
		UISprite spriteComponent = sheetOutline.GetComponent<UISprite>();
		spriteComponent.color = outlineTapColor;
		
		switch (sheetSize)
		{
			case SheetSize.Sheet60x20:
				spriteComponent.spriteName = "sheet_60x20";
				spriteComponent.width = 662;
				spriteComponent.height = 222;

				break;
			case SheetSize.Sheet40x20:
				spriteComponent.spriteName = "sheet_40x20";
				spriteComponent.width = 442;
				spriteComponent.height = 222;
				
				break;
			case SheetSize.Sheet20x20:
				spriteComponent.spriteName = "sheet_20x20";
				spriteComponent.width = 222;
				spriteComponent.height = 222;
				
				break;
			case SheetSize.Sheet40x40:
				spriteComponent.spriteName = "sheet_40x40";
				spriteComponent.width = 442;
				spriteComponent.height = 442;
				
				break;
			case SheetSize.Sheet20x60:
				spriteComponent.spriteName = "sheet_20x60";
				spriteComponent.width = 222;
				spriteComponent.height = 662;
				
				break;
			case SheetSize.Sheet20x40:
				spriteComponent.spriteName = "sheet_20x40";
				spriteComponent.width = 222;
				spriteComponent.height = 442;
				
				break;
		}
				
		sheetOutline.SetActive(true);
		// An unknown size keeps the previous sprite and size but still moves and shows the
		// outline.
		sheetOutline.transform.localPosition = new Vector3(location.x * gridSize + spriteComponent.width/2f, location.y * gridSize - spriteComponent.height/2f, 0);		
	}
	
	public void sheetEndedDragging(GameObject sheet)
	{
		sheetOutline.SetActive(false);
		unhighlightSheets();
		unpinchSheets();
	}
		
	/// <summary>
	/// The sheet snaps to wherever the outline currently sits, so the outline must already be
	/// positioned for this sheet. The recorded cell is the one rounded by coordinatesToGrid, the
	/// same cell that was checked for availability.
	/// </summary>
	public bool addSheetToCanvasOnLoad(GameObject sheet, Vector2 location)
	{
		PPEditorSheet sheetComponent = sheet.GetComponent<PPEditorSheet>();
		
		sheetOutline.SetActive(false);
		
		Vector2 gridPoint = coordinatesToGrid(location);

		bool isAvailable = checkAvailabilityForLocation_ForSheet(gridPoint, sheetComponent.sheetSize);
	
		if (isAvailable == true)
		{
			sheet.transform.localPosition = sheetOutline.transform.localPosition;
			
			removeSheetPlacement(sheet);
			
			PPSheetPlacement placement = new PPSheetPlacement();
			placement.x = (int)gridPoint.x;
			placement.y = (int)gridPoint.y;
			placement.gameObject = sheet;
			sheetPlacements.Add(placement);

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Relies on the outline placed by the last showAvailabilityForLocation_ForSheet call for this
	/// sheet. Its centre minus half the image size gives the top-left corner, which is rounded to a
	/// cell and re-checked before the sheet is recorded.
	/// </summary>
	public bool addSheetToCanvas(GameObject sheet)
	{
		PPEditorSheet sheetComponent = sheet.GetComponent<PPEditorSheet>();
		
		Vector3 correctedPosition = new Vector3(sheetOutline.transform.localPosition.x - sheetComponent.imageSize.x/2f, sheetOutline.transform.localPosition.y + sheetComponent.imageSize.y/2f, sheetOutline.transform.localPosition.z);

		sheetOutline.SetActive(false);
		
		Vector2 gridPoint = coordinatesToGrid(new Vector2(correctedPosition.x, correctedPosition.y));

		bool isAvailable = checkAvailabilityForLocation_ForSheet(gridPoint, sheetComponent.sheetSize);
		
		if (isAvailable == true)
		{
			// The tween ends at the outline centre, and finishedAddingSheet switches the pivot to
			// Center after the tween, so position and pivot agree.
			TweenPosition.Begin(sheet, animationDuration, sheetOutline.transform.localPosition);
			
			StartCoroutine("finishedAddingSheet", sheet);

			removeSheetPlacement(sheet);

			PPSheetPlacement placement = new PPSheetPlacement();
			placement.x = (int)gridPoint.x; 
			placement.y = (int)gridPoint.y;	
			placement.gameObject = sheet;
			sheetPlacements.Add(placement);
			
			// The recorded cell is also kept on the sheet itself.
			sheetComponent.gridDropTargetPos = gridPoint;
			
			return true;
		}
		
		return false;
	}
	

	/// <summary>
	/// Waits 0.2 s with the default duration, which is longer than the 0.1 s tween, so the pivot
	/// changes only after the sheet has settled.
	/// </summary>
	private IEnumerator finishedAddingSheet(GameObject sheet)
	{
		yield return new WaitForSeconds(animationDuration + 0.1f);
		
		// Set the pivot back to center so that the sheet will rotate around its center.
		// When it was dropped on a sheet, it was set to TopLeft so
		// that the outline and the sheet would line up perfectly
		sheet.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
		
		// Now set the the collider, since otherwise the collider would be TopLeft
		sheet.GetComponent<UISprite>().ResizeCollider();
	}
		
	
	// Process the gestures we need on the panel
	private void FingerGestures_OnGestureEvent(Gesture gesture)
	{		
		// Only tap gestures are handled. The single-tap routine starts for every tap, including
		// the second tap of a double tap.
		if (gesture != null)
		{
			if (gesture is TapGesture)
			{
				StartCoroutine("FingerGestures_OnGestureEvent_SingleTap", gesture);

				TapGesture tapGesture = (TapGesture)gesture;
				if (tapGesture != null)
				{
					if (tapGesture.Taps == 2)
					{
						StartCoroutine("FingerGestures_OnGestureEvent_DoubleTap", gesture);
					}
				}

			}
		}
	}
	
	
	
	/// <summary>
	/// Ignores the tap when pan-pinch-zoom asks to skip taps or when the scroll view is zoomed past
	/// the threshold. Otherwise, if the add menu exists, the tap closes it through
	/// buttonAddPressedHide.
	/// </summary>
	private IEnumerator FingerGestures_OnGestureEvent_SingleTap(Gesture gesture)
	{
		if (GetComponent<UIPanPinchZoom>().shouldProcessTap == false)
		{
			yield break;
		}
		
		if (pageController.sheetCanvasScrollView.transform.localScale.x > layoutZoomThreshold)
		{
			yield break; 
		}
			
		if (pageController.addMenu != null) 
		{
			pageController.buttonAddPressedHide();
			yield break;
		}
	}

	/// <summary>
	/// Stops any single-tap routine started by name on this component, once at once and again after
	/// 0.1 s.
	/// </summary>
	private IEnumerator FingerGestures_OnGestureEvent_DoubleTap(Gesture gesture)
	{
		// Need a better way to handle this.
		StopCoroutine("FingerGestures_OnGestureEvent_SingleTap");
		yield return new WaitForSeconds(0.10f);
		StopCoroutine("FingerGestures_OnGestureEvent_SingleTap");
	}

	/// <summary>
	/// targetLocation is in cells, and the result is in block units, each cell being 20 blocks, so
	/// cell (3,0) becomes (60,0). When the sheet doesn't fit, the anchor is shifted left or up so
	/// the target cell falls inside the sheet at another position. If no shift fits, or the size is
	/// 20x20, the unshifted location is returned. Each check repaints highlights, so the last
	/// check's marking remains.
	/// </summary>
	public GridLocation FitSheetSize_AtLocation(SheetSize sheetSize, Vector2 targetLocation)
	{
		// The cast truncates toward zero before scaling, so a cell of -0.5 becomes 0.
		GridLocation gridLayoutLocation = new GridLocation((int)targetLocation.x * gridIntervalInBlocks, (int)targetLocation.y * gridIntervalInBlocks);
		if (sheetSize == SheetSize.Sheet40x20)
		{
			if (checkAvailabilityForLocation_ForSheet(targetLocation, SheetSize.Sheet40x20) == false)
			{
				if (checkAvailabilityForLocation_ForSheet(targetLocation + new Vector2(-1f, 0f), SheetSize.Sheet40x20) == true)
				{
					Vector2 anchoredLocation = targetLocation + new Vector2(-1f, 0f);
					gridLayoutLocation = new GridLocation((int)anchoredLocation.x * gridIntervalInBlocks, (int)anchoredLocation.y * gridIntervalInBlocks);
				}
			}
		}
		else if (sheetSize == SheetSize.Sheet60x20)
		{
			if (checkAvailabilityForLocation_ForSheet(targetLocation, SheetSize.Sheet60x20) == false)
			{
				// For 60x20 the target cell becomes the middle cell first, then the right end: a
				// blocked (5,0) tries (4,0) and then (3,0).
				if (checkAvailabilityForLocation_ForSheet(targetLocation + new Vector2(-1f, 0f), SheetSize.Sheet60x20) == true)
				{
					Vector2 anchoredLocation = targetLocation + new Vector2(-1f, 0f);
					gridLayoutLocation = new GridLocation((int)anchoredLocation.x * gridIntervalInBlocks, (int)anchoredLocation.y * gridIntervalInBlocks);
				}
				else if (checkAvailabilityForLocation_ForSheet(targetLocation + new Vector2(-2f, 0f), SheetSize.Sheet60x20) == true)
				{
					Vector2 anchoredLocation = targetLocation + new Vector2(-2f, 0f);
					gridLayoutLocation = new GridLocation((int)anchoredLocation.x * gridIntervalInBlocks, (int)anchoredLocation.y * gridIntervalInBlocks);
				}
			}
		}
		else if (sheetSize == SheetSize.Sheet20x40)
		{
			if (checkAvailabilityForLocation_ForSheet(targetLocation, SheetSize.Sheet20x40) == false)
			{
				// Raising the top row by one makes the target cell the lower cell of a 20x40,
				// since sheets extend downward from their anchor.
				if (checkAvailabilityForLocation_ForSheet(targetLocation + new Vector2(0, 1), SheetSize.Sheet20x40) == true)
				{
					Vector2 anchoredLocation = targetLocation + new Vector2(0, 1);
					gridLayoutLocation = new GridLocation((int)anchoredLocation.x * gridIntervalInBlocks, (int)anchoredLocation.y * gridIntervalInBlocks);
				}
			}
		}
		else if (sheetSize == SheetSize.Sheet20x60)
		{
			if (checkAvailabilityForLocation_ForSheet(targetLocation, SheetSize.Sheet20x60) == false)
			{
				if (checkAvailabilityForLocation_ForSheet(targetLocation + new Vector2(0, 1), SheetSize.Sheet20x60) == true)
				{
					Vector2 anchoredLocation = targetLocation + new Vector2(0, 1);
					gridLayoutLocation = new GridLocation((int)anchoredLocation.x * gridIntervalInBlocks, (int)anchoredLocation.y * gridIntervalInBlocks);
				}
				else if (checkAvailabilityForLocation_ForSheet(targetLocation + new Vector2(0, 2), SheetSize.Sheet20x60) == true)
				{
					Vector2 anchoredLocation = targetLocation + new Vector2(0, 2);
					gridLayoutLocation = new GridLocation((int)anchoredLocation.x * gridIntervalInBlocks, (int)anchoredLocation.y * gridIntervalInBlocks);
				}
			}
		}
		else if (sheetSize == SheetSize.Sheet40x40)
		{
			if (checkAvailabilityForLocation_ForSheet(targetLocation, SheetSize.Sheet40x40) == false)
			{
				// For 40x40 the target tries being the top-right, bottom-left, then bottom-right
				// cell, in that order.
				if (checkAvailabilityForLocation_ForSheet(targetLocation + new Vector2(-1, 0), SheetSize.Sheet40x40) == true)
				{
					Vector2 anchoredLocation = targetLocation + new Vector2(-1, 0);
					gridLayoutLocation = new GridLocation((int)anchoredLocation.x * gridIntervalInBlocks, (int)anchoredLocation.y * gridIntervalInBlocks);
				}
				else if (checkAvailabilityForLocation_ForSheet(targetLocation + new Vector2(0, 1), SheetSize.Sheet40x40) == true)
				{
					Vector2 anchoredLocation = targetLocation + new Vector2(0, 1);
					gridLayoutLocation = new GridLocation((int)anchoredLocation.x * gridIntervalInBlocks, (int)anchoredLocation.y * gridIntervalInBlocks);
				}
				else if (checkAvailabilityForLocation_ForSheet(targetLocation + new Vector2(-1, 1), SheetSize.Sheet40x40) == true)
				{
					Vector2 anchoredLocation = targetLocation + new Vector2(-1, 1);
					gridLayoutLocation = new GridLocation((int)anchoredLocation.x * gridIntervalInBlocks, (int)anchoredLocation.y * gridIntervalInBlocks);
				}
			}
		}

		return gridLayoutLocation;
	}

}
