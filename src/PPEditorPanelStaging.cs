/*
 * Slides a staging sidebar in and out and creates editor sheets, either directly on the sheet
 * canvas or as children of the staging scroll content, each with its own watermark and shadow
 * overlay cloned from the controller's prefabs. Awake derives the open and closed positions from
 * the UI root's active height and the screen aspect, then resets the panel to closed. Adding a
 * staged sheet opens the panel, checks the cached count against the limit, clones the prefab, runs
 * a caller-supplied initializer on it and registers it with the controller. Counts refresh at the
 * end of the frame, and the panel hides once no staged children remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using HAN;

public class PPEditorPanelStaging : MonoBehaviour {
	public delegate void EditorInitializerCallback(PPEditorSheet sheet);
	
	/// <summary>
	/// Set in Awake, so the most recently awoken panel is the one returned.
	/// </summary>
	private static PPEditorPanelStaging currentInstance = null;
	public static PPEditorPanelStaging CurrentInstance() {
		return currentInstance;
	}
	
	public PPEditorController pageController;
	
	public GameObject sheetPrefab;
	public GameObject sheetScrollView;
	public GameObject sheetScrollViewContent;
	
	public UILabel labelSheetCounter;
	
	public GameObject buttonDelete;
	public GameObject buttonDeleteTop;

	public GameObject arrowSpriteObject;
	
	/// <summary>
	/// These counts change only in UpdateSheetCountDelayed, at the end of a frame, so a limit check
	/// made soon after an add still sees the previous value.
	/// </summary>
	public int sheetCount;
	public int sheetLimit = 25;
	public int sheetsStagedCount;
	
	public float sidebarClosedPosition;
	public float sidebarOpenPosition;
	public Vector3 sidebarOpenLocalPos;
	public Vector3 sidebarClosedLocalPos;
	public bool isActive;
	
	private float animationDuration = 0.1f;
	
	void Awake() {
		// Example: activeHeight 768 on a 1920x1080 screen gives 768*1.778 = 1365.3, so closed =
		// -(1365.3-1024)/2 - 169 = -339.7 and open = -179.7.
		float adjustedWidth = pageController.nguiUiRoot.activeHeight*(((float)Screen.width)/Screen.height);
		sidebarClosedPosition = -(adjustedWidth - 1024)/2 - 169;
		sidebarOpenPosition = sidebarClosedPosition + 160;
		// With activeHeight 768 the offset is 0; with 900 it is (768-900)*-0.5 = 66.
		float heightyadjust = (768 - pageController.nguiUiRoot.activeHeight)*-0.5f;
		sidebarClosedLocalPos = new Vector3(sidebarClosedPosition, heightyadjust, transform.localPosition.z);
		sidebarOpenLocalPos = new Vector3(sidebarOpenPosition, heightyadjust, transform.localPosition.z);
		GetComponent<UIWidget>().height = pageController.nguiUiRoot.activeHeight;
		Reset();
		currentInstance = this;
	}
	
	void OnDestroy() {
		sheetPrefab = null;
	}
	
	private void Reset() {
		transform.localPosition = sidebarClosedLocalPos;
		// Moves the show button back to its closed x only after the animation delay.
		StartCoroutine(HideFinish());
		UpdateSheetCount();
	}
	
	public void Toggle() {
		if(!isActive) {
			Show();
		} else {
			Hide();
		}
	}
	
	public void Show() {
		// When the canvas is zoomed past the threshold, the panel does not open here: the canvas
		// zooms out and a controller coroutine takes over, and isActive stays false.
		if(pageController.sheetCanvasScrollView.transform.localScale.x > PPEditorPanelMap.layoutZoomThreshold) {
			pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().ZoomOutForStaging();
			StartCoroutine(pageController.buttonShowStagingDelayed());
		} else {
			pageController.uiButtonShowStaging.transform.SetLocalX(209);
			arrowSpriteObject.transform.localScale = new Vector3(-1,1,1);
			TweenPosition.Begin(gameObject, animationDuration, sidebarOpenLocalPos);
			isActive = true;
		}
	}
	
	public void Hide() {
		StartCoroutine(HideFinish());
		arrowSpriteObject.transform.localScale = new Vector3(1,1,1);
		TweenPosition.Begin(gameObject, animationDuration, sidebarClosedLocalPos);
		isActive = false;
	}
	
	private IEnumerator HideFinish() {
		// Waits as long as the slide tween, so the button moves only once the panel has closed.
		yield return new WaitForSeconds(animationDuration);
		pageController.uiButtonShowStaging.transform.SetLocalX(220.42f);
	}
	
	public void UpdateSheetCount() {
		StartCoroutine(UpdateSheetCountDelayed());
	}
	
	private IEnumerator UpdateSheetCountDelayed() {
		// Waiting until the end of the frame lets children added during this frame show up in
		// childCount.
		yield return new WaitForEndOfFrame();
		sheetCount = pageController.project.NumberOfSheetsInProject();
		sheetsStagedCount = sheetScrollViewContent.transform.childCount;
		// The label counts sheets in the project, not staged sheets.
		labelSheetCounter.text = sheetCount + "/" + sheetLimit;
		
		if(pageController.panelStaging.GetComponent<PPEditorPanelStaging>().sheetsStagedCount == 0) {
			pageController.panelStaging.GetComponent<PPEditorPanelStaging>().Hide();
		}
	}
	
	public void AddSheetBlank(SheetSize size) {
		AddSheetWithGlyphGrid(size, null, SheetMode.LAYOUT_ONLY);
	}

	/// <summary>
	/// Unlike the staged path, this has no limit check, parents the sheet on the canvas, keeps the
	/// watermark visible and switches to canvas mode.
	/// </summary>
	public GameObject CreateEditorSheet(PPEditorController pageController, SheetSize size, GlyphSheet glyphSheet) {
		GameObject newSheet = NGUITools.AddChild(pageController.sheetCanvasScrollView, sheetPrefab);
		
		GameObject watermarkObject = pageController.themeWatermarkPrefab;
		GameObject newWatermarkObject = NGUITools.AddChild(newSheet, watermarkObject);
		
		GameObject shadowObject = pageController.sheetShadow;
		GameObject newShadowObject = NGUITools.AddChild(newSheet, shadowObject);
		
		newSheet.GetComponent<PPEditorSheet>().pageController = pageController;
		newSheet.GetComponent<PPEditorSheet>().panelStaging = gameObject;
		newSheet.GetComponent<PPEditorSheet>().themeWatermark = newWatermarkObject;
		newSheet.GetComponent<PPEditorSheet>().sheetShadow = newShadowObject;
		newSheet.GetComponent<PPEditorSheet>().themeWatermark.SetActive(true);
		newSheet.GetComponent<PPEditorSheet>().Init(size, glyphSheet, SheetMode.LAYOUT_ONLY);
		newSheet.transform.localPosition = new Vector3(0,0,0);
		newSheet.GetComponent<PPEditorSheet>().SwitchModeToCanvas();
		
		UpdateSheetCount();
		pageController.editorSheets.Add(newSheet);
		
		return newSheet;
		
	}
	
	private void AddSheetWithInitializer(SheetSize size, EditorInitializerCallback action) {
		// Show runs even when the limit blocks the add.
		Show();
		if(sheetCount < sheetLimit) {
			GameObject editorSheet = AddSheet_AtLocation_WithInitializer (size, new Vector3(0, 5, 0), action);
			editorSheet.GetComponent<PPEditorSheet>().SwitchModeToStaging();
		} else {
			Debug.Log("You've reached the limit bro");
		}
	}
	
	public GameObject AddSheet_AtLocation_WithInitializer(SheetSize size, Vector3 location, EditorInitializerCallback action) {
		if(sheetCount < sheetLimit) {
			GameObject newSheet = NGUITools.AddChild(sheetScrollViewContent, sheetPrefab);
			
			GameObject watermarkObject = pageController.themeWatermarkPrefab;
			GameObject newWatermarkObject = NGUITools.AddChild(newSheet, watermarkObject);
			
			GameObject shadowObject = pageController.sheetShadow;
			GameObject newShadowObject = NGUITools.AddChild(newSheet, shadowObject);
			
			newSheet.GetComponent<PPEditorSheet>().pageController = pageController;
			newSheet.GetComponent<PPEditorSheet>().panelStaging = gameObject;
			newSheet.GetComponent<PPEditorSheet>().themeWatermark = newWatermarkObject;
			newSheet.GetComponent<PPEditorSheet>().sheetShadow = newShadowObject;
			// Staged sheets start with the watermark hidden.
			newSheet.GetComponent<PPEditorSheet>().themeWatermark.SetActive(false);
			newSheet.transform.localPosition = location;
			
			// Runs only after the overlays, references and position have been assigned.
			action(newSheet.GetComponent<PPEditorSheet>());
			
			// Only the default staging location triggers a grid layout pass; other locations keep
			// the position given.
			if(location == new Vector3(0, 5, 0)) {
				GetComponentInChildren<UIGrid>().Reposition();
			}
			UpdateSheetCount();
			pageController.editorSheets.Add(newSheet);
			return newSheet;
		} else {
			Debug.Log("Sheet Limit Reached!");
		}
		
		// Reached only when the limit is hit.
		return null;
		
	}

	
	public void AddSheetWithGlyphSheet(SheetSize size, GlyphSheet glyphSheet, SheetMode sheetMode) {
		AddSheetWithInitializer(size, delegate(PPEditorSheet editorSheet) {
			// A null glyph sheet always yields layout-only mode, whatever sheetMode was passed.
			if(glyphSheet == null) {
				editorSheet.Init(size, (GlyphSheet)null, SheetMode.LAYOUT_ONLY);
			} else {
				editorSheet.Init(size, glyphSheet, sheetMode);
			}
		});
	}
	
	public void AddSheetWithGlyphGrid(GlyphGrid glyphGrid, SheetMode sheetMode) {
		// The grid's columns and rows decide which SheetSize is used.
		GridSize gridSize = new GridSize(glyphGrid.columns(), glyphGrid.rows());
		var size = PPEditorController.SheetSizeForGridSize(gridSize);
		AddSheetWithGlyphGrid(size, glyphGrid, sheetMode);
	}

	public void AddSheetWithGlyphGrid(SheetSize size, GlyphGrid glyphGrid, SheetMode sheetMode) {
		AddSheetWithInitializer(size, delegate(PPEditorSheet editorSheet) {
			if(glyphGrid == null) {
				editorSheet.Init(size, (GlyphSheet)null, SheetMode.LAYOUT_ONLY);
			} else {
				editorSheet.Init(size, glyphGrid, sheetMode);
			}
			// Runs in both branches; the glyph-sheet path never calls it.
			editorSheet.VisualCueCallToAction();
		});
	}
	
	void UpgradeModalCanceled() {
		Debug.Log("Unlock More Sheets Canceled");
	}
	
	void UpgradeModalConfirmed() {
		Debug.Log("Unlock More Sheets Confirmed");
	}
}
