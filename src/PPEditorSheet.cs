/*
 * Drives one draggable map sheet in the level editor, which can sit in the staging shelf or on the
 * canvas. Init sizes the sheet and links it to a glyph sheet in the project, and Start sets up its
 * watermark and shadow and reads the layout values it needs. A long press in OnPress starts the
 * NGUI drag, and OnDragDropMove switches between staging and canvas mode as the touch crosses a
 * screen-x threshold, opening the trash lid while hovering the delete button. OnDragDropRelease
 * then deletes, unpositions or positions the sheet in the project. The SwitchModeTo methods pick
 * sprite, size and scale for each mode.
 */
using UnityEngine;
using System.Collections;

public class PPEditorSheet : UIDragDropItem
{
    public enum Mode { Staging, Canvas }
    public PPEditorController pageController;
    public SheetSize sheetSize;
    public Mode mode;
    public GameObject panelStaging;
    
    /// <summary>
    /// While isAnimatingPositionX is set, Update copies this value into the local x position every
    /// frame; drag start clears both.
    /// </summary>
    public float animatePositionX;
    public bool isAnimatingPositionX;
    public Vector3 trashTopStartPosition;
    public GameObject glyphWrapper;
    public tk2dStaticSpriteBatcher glyphBatcher;
    public GameObject callbackTarget;
    /// <summary>
    /// Set from the glyph sheet in Init and used as the key for every project call (delete,
    /// position, unposition).
    /// </summary>
    public int sheetID;
    public Theme theme = Theme.None;
    
    protected float animationDuration = 0.1f;
    protected string imageName;
    public Vector2 imageSize;
    protected float imageScaleStaging = 0.225f;
    /// <summary>
    /// Target scale for the end of a drag: the staging scale (0.225) in staging mode, 1 in canvas
    /// mode.
    /// </summary>
    protected float imageScale;
    /// <summary>
    /// While dragging from staging the sheet is enlarged to 0.225 × 1.25 = 0.28125.
    /// </summary>
    protected float stagingDragScaleFactor = 1.25f;
    
    public int SheetID() {
        return sheetID;
    }
    
    Transform lastParent;
    Vector3 lastPosition;
    public Vector2 gridDropTargetPos;
    public GlyphHistory glyphHistory;
    
    /// <summary>
    /// Ratio of real screen pixels to UI-root units, used to turn the fixed canvas/staging
    /// threshold into screen pixels.
    /// </summary>
    protected float screenSizeMultiplier = 1;
    
    
    /// <summary>
    /// Undo and redo stacks for glyph edits; Awake creates both before any other method runs.
    /// </summary>
    public struct GlyphHistory
    {
        public Stack undoStack;
        public Stack redoStack;
    }
    void Awake() {
        glyphHistory.undoStack = new Stack();
        glyphHistory.redoStack = new Stack();
    }
    /// <summary>
    /// stagingScrollView must be set here before any press, because CheckForLongPress reads it on
    /// every loop.
    /// </summary>
    new void Start() {
        base.Start();
        SetupWatermark();
        SetupShadow();
        stagingScrollView = pageController.panelStaging.sheetScrollView.GetComponent<UIScrollView>();
        // For example, a 1536-pixel-high screen with an activeHeight of 768 gives 2, so the drag
        // threshold becomes 332 screen pixels.
        screenSizeMultiplier = (float)Screen.height / (float)pageController.nguiUiRoot.activeHeight;
        // Remembered so that CloseTrash can put the lid back exactly where it started.
        trashTopStartPosition = pageController.panelStaging.buttonDeleteTop.transform.localPosition;
    }
    void Update() {
        if (isAnimatingPositionX) {
            transform.localPosition = new Vector3(animatePositionX, transform.localPosition.y, transform.localPosition.z);
        }
    }
    
    /// <summary>
    /// Maps the size enum to a grid of columns and rows, defaulting to 20×20. It creates an empty
    /// project sheet when none or no grid is given, places the glyph wrapper at the sheet's
    /// top-left, and starts at staging scale.
    /// </summary>
    public void Init(SheetSize size, HAN.GlyphSheet glyphSheet = null, HAN.SheetMode sheetMode = HAN.SheetMode.Default) {
        sheetSize = size;
        int columns = 20;
        int rows = 20;
        switch(sheetSize) {
         case SheetSize.Sheet60x20:
            columns = 60;
            rows = 20;
            break;
        case SheetSize.Sheet20x60:
            columns = 20;
            rows = 60;
            break;
        case SheetSize.Sheet40x20:
            columns = 40;
            rows = 20;
            break;
        case SheetSize.Sheet20x40:
            columns = 20;
            rows = 40;
            break;
        case SheetSize.Sheet40x40:
            columns = 40;
            rows = 40;
            break;
        case SheetSize.Sheet20x20:
            columns = 20;
            rows = 20;
            break;
        }
        
        // Create a sheet from an empty grid of the specified size if none was given
        if (glyphSheet == null || glyphSheet.grid() == null) {
            glyphSheet = pageController.project.CreateSheetFromGrid(new HAN.GlyphGrid(columns, rows), sheetMode);
        }
        
        // Set transform of glyph wrapper
        float constLocalScale = 5.5f; // half of the grid unit size in pixels
        // For 20 columns and 20 rows this gives (-110, 110), half of 20 × 11 in each direction,
        // which moves the wrapper's origin from the sheet's centre to its top-left corner.
        glyphWrapper.transform.localPosition = new Vector3(-constLocalScale * columns, constLocalScale * rows);
        
        glyphBatcher = glyphWrapper.AddComponent<tk2dStaticSpriteBatcher>();
        pageController.overlayBottomEdit.updateDisplay(null);
        
        // The ID is taken from whichever sheet was used, including one just created above.
        sheetID = glyphSheet.sheetID();
        
        this.transform.localScale = new Vector3(imageScaleStaging, imageScaleStaging, imageScaleStaging);
    }
    
    public void BecameActiveSheet() {
    
    }
    
    /// <summary>
    /// Wraps a given grid in a new project sheet before the main Init; with a null grid it falls
    /// back to an empty grid of the requested size.
    /// </summary>
    public void Init(SheetSize size, HAN.GlyphGrid sourceGlyphGrid, HAN.SheetMode sheetMode) {
        if (sourceGlyphGrid != null) {
            HAN.GlyphSheet glyphSheet = pageController.project.CreateSheetFromGrid(sourceGlyphGrid, sheetMode);
            Init(size, glyphSheet, sheetMode);
        } else {
            Init(size);
        }
    }
    
    #region Watermark
    /// <summary>
    /// Parents the watermark to the sheet at zero offset and unit scale, and leaves it hidden.
    /// </summary>
    protected void SetupWatermark() {
        themeWatermark.transform.parent = gameObject.transform;
        themeWatermark.transform.localPosition = new Vector3(0f, 0f, 0f);
        themeWatermark.transform.localScale = new Vector3(1f, 1f, 1f);
        themeWatermark.GetComponent<UIWidget>().depth = 7;
        HideWatermark();
    }
    public GameObject themeWatermark;
    protected bool isActiveWatermark = false;
    public void ToggleWatermark()
    {
        if(!isActiveWatermark)
        {
            ShowWatermark();
        }
        else
        {
            HideWatermark();
        }
    }
    
    /// <summary>
    /// The watermark is never shown in Edit mode, and isActiveWatermark changes only when it really
    /// appears, so ToggleWatermark stays in step.
    /// </summary>
    public void ShowWatermark()
    {   
        if (pageController.editorMode != EditorMode.Edit) {
            themeWatermark.SetActive(true);
            isActiveWatermark = true;
        }
    }
    
    public void HideWatermark()
    {   
        themeWatermark.SetActive(false);
        isActiveWatermark = false;
    }
    #endregion
   
    #region Shadow
    public GameObject sheetShadow;
    
    /// <summary>
    /// imageSize must already be set by a SwitchModeTo call, because the shadow is 40 units larger
    /// in each dimension (a 222×222 sheet gets a 262×262 shadow). With an unset size the shadow is
    /// only 40×40.
    /// </summary>
    protected void SetupShadow() {
        sheetShadow.transform.parent = gameObject.transform;
        sheetShadow.transform.localPosition = new Vector3(0f, 0f, 0f);
        sheetShadow.transform.localScale = new Vector3(1f, 1f, 1f);
        sheetShadow.GetComponent<UISprite>().width = (int)(imageSize.x + 40);
        sheetShadow.GetComponent<UISprite>().height = (int)(imageSize.y + 40);
        sheetShadow.SetActive(false);
    }
    
    /// <summary>
    /// Depths keep shadow (5) below sheet (6) below watermark (8); HideShadow restores them to 4, 5
    /// and 5.
    /// </summary>
    public void ShowShadow() {
        sheetShadow.SetActive(true);
        gameObject.GetComponent<UISprite>().depth = 6;
        themeWatermark.GetComponent<UISprite>().depth = 8;
        sheetShadow.GetComponent<UISprite>().depth = 5;
    }
    
    public void HideShadow() {
        sheetShadow.SetActive(false);
        gameObject.GetComponent<UISprite>().depth = 5;
        themeWatermark.GetComponent<UISprite>().depth = 5;
        sheetShadow.GetComponent<UISprite>().depth = 4;
    }
    #endregion
    
    #region Drag and Drop
    
	protected bool isDragging;
	protected bool sheetPressed;
	protected UIScrollView stagingScrollView;

	/// <summary>
	/// Polls every frame while the sheet is held and the staging list is not scrolling. If the
	/// press lasts 0.3 s and no drag is running, it restores the original touch, processes touches,
	/// and starts the drag only for a single touch. Releasing or scrolling earlier ends the loop
	/// with no drag.
	/// </summary>
	IEnumerator CheckForLongPress(UICamera eventCam, UICamera.MouseOrTouch touch)
    {
        float timeSincePressed = 0f;
        float longPressTime = .3f;
	    
	    while (sheetPressed && !stagingScrollView.isDragging) {
            timeSincePressed += Time.deltaTime;
            if (!isDragging && timeSincePressed >= longPressTime)
            {
                if (eventCam == null)
                {
                    yield break;
                }
                // The press touch is put back as the current touch, because by now it may be a
                // different one.
                UICamera.currentTouch = touch;
                eventCam.ProcessTouches();
                
                if (UICamera.touchCount == 1) {
                    SendMessage("StartDragging");
                    OnDragDropStart();
                }
                
                // Canvas taps stay off from here until EnableTapProcessingForCanvas turns them
                // back on after the release.
                pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().shouldProcessTap = false;
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }
    
	/// <summary>
	/// A long press is only armed in Edit or EditStamp mode and while the canvas zoom is below
	/// layoutZoomThreshold. sheetPressed is kept up to date on release, and that ends the
	/// long-press loop.
	/// </summary>
	public void OnPress(bool pressed)
    {   
    	sheetPressed = pressed;
    	if (pressed)
    	{
            pageController.sheetLastTouched = gameObject;
            bool isMapScaledUp = pageController.sheetCanvasScrollView.transform.localScale.x >= PPEditorPanelMap.layoutZoomThreshold;
			bool isDesignScaledUp = pageController.designCanvasScrollView.transform.localScale.x >= PPEditorPanelMap.layoutZoomThreshold;
			if (pageController.editorMode == EditorMode.Edit || pageController.editorMode == EditorMode.EditStamp)
			{
			    if (!isMapScaledUp) {
    				// While the press is pending, the canvas is kept from panning with one finger.
    				pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().restrictSingleFingerPan = true;
    				StartCoroutine(CheckForLongPress(UICamera.current, UICamera.currentTouch));
    			}
    		}
		}
    }    
    /// <summary>
    /// Refuses to drag with several touches, when the canvas is zoomed past the threshold, or in
    /// Design mode. Otherwise it stops the Animator and the x animation so they cannot overwrite
    /// the dragged transform, and remembers the parent and position.
    /// </summary>
    protected override void OnDragDropStart() {
        Destroy(pageController.addMenu);
        if (Input.touchCount > 1 || pageController.sheetCanvasScrollView.transform.localScale.x > PPEditorPanelMap.layoutZoomThreshold) {
            return;
        }
        
        if (pageController.editorMode == EditorMode.Design) {
              return;
        }
        GetComponent<Animator>().SetTrigger("Stop");
        GetComponent<Animator>().StopPlayback();
        // The Animator stays off until the sheet is dropped back into staging.
        GetComponent<Animator>().enabled = false;
        isAnimatingPositionX = false;
        animatePositionX = 0f;
        pageController.DisableEventHandlers();
        lastParent = transform.parent;
        lastPosition = transform.localPosition;
        pageController.uiMenuAddSheet.Hide();
        panelStaging.GetComponent<PPEditorPanelStaging>().Show();
        
        // With two touches required, a single finger moves the sheet rather than panning the
        // canvas; release sets this back to 1.
        pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().minTouchCount = 2;
        base.OnDragDropStart();
        
        // The sheet is moved to the overlay layer while it is dragged; a drop on the canvas puts
        // it on the NGUI Background layer.
        NGUITools.SetLayer(gameObject, LayerMask.NameToLayer("NGUI Overlay"));
        
        if (mode == Mode.Canvas) {
            // On the canvas the sheet is scaled to the canvas scale times its pinch scale, so it
            // shows at the size it will have once dropped.
            TweenScale.Begin(gameObject, animationDuration, pageController.sheetCanvasScrollView.transform.localScale * pageController.sheetCanvasScrollView.GetComponent<PPEditorPanelMap>().pinchScale);
        } else if (mode == Mode.Staging) {
            TweenScale.Begin(gameObject, animationDuration, new Vector3(imageScaleStaging, imageScaleStaging, imageScaleStaging) * stagingDragScaleFactor);
        }
    }
    
    /// <summary>
    /// Tilts the sheet 15° over 0.1 × 1.6 = 0.16 s, waits that long, then rotates it back to zero
    /// over the same time.
    /// </summary>
    IEnumerator TweenRotationOnDragFromStaging()
    {
        float newAnimationDuration = animationDuration * 1.6f;
        TweenRotation.Begin(gameObject, newAnimationDuration, Quaternion.Euler(new Vector3(0f, 0f, 15f)));
        float timer = 0f;
        while (timer < newAnimationDuration) {
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        TweenRotation.Begin(gameObject, newAnimationDuration, Quaternion.Euler(Vector3.zero));
    }
    
    /// <summary>
    /// Runs on every drag movement. The touch's screen x picks canvas or staging mode, and the mode
    /// check makes the switch and its tweens run only once per crossing.
    /// </summary>
    protected override void OnDragDropMove(Vector2 delta) {       
        // Once this is set, a still-running long-press loop will not start a second drag.
        isDragging = true;
        
        // If moving to the canvas, resize the sheet
        if (UICamera.lastTouchPosition.x >= 166*screenSizeMultiplier) {
            if (mode != Mode.Canvas) {
                SwitchModeToCanvas();
                TweenScale.Begin(gameObject, animationDuration, 
                    pageController.sheetCanvasScrollView.transform.localScale * pageController.sheetCanvasScrollView.GetComponent<PPEditorPanelMap>().pinchScale);
            }
            
            // The sheet has a centred pivot, so half its size is subtracted from x and added to y
            // to get its top-left corner in canvas space. A 20×20 sheet (222×222) at (300, -100)
            // gives (189, 11).
            Vector3 sheetLocalPos = pageController.sheetCanvasScrollView.transform.InverseTransformPoint(transform.position);
            Vector2 sheetClickOrigin = new Vector2(sheetLocalPos.x - imageSize.x / 2f, sheetLocalPos.y + imageSize.y / 2f);
            
            pageController.sheetCanvasScrollView.GetComponent<PPEditorPanelMap>().showAvailabilityForLocation_ForSheet(
                sheetClickOrigin, gameObject);
            
        // Resize back to default if pulled back to staging
        } else if (UICamera.lastTouchPosition.x < 166*screenSizeMultiplier) {
            if (mode != Mode.Staging) {
                SwitchModeToStaging();
                
                TweenScale.Begin(gameObject, animationDuration, new Vector3(imageScaleStaging, imageScaleStaging, imageScaleStaging) * stagingDragScaleFactor);
                
                // The sheet is moved to the touch point, converted into its parent's local space,
                // keeping its own z.
                TweenPosition.Begin(gameObject, animationDuration, transform.parent.InverseTransformPoint(new Vector3(
                    UICamera.lastWorldPosition.x, UICamera.lastWorldPosition.y, transform.position.z)));
            }
            
            pageController.sheetCanvasScrollView.GetComponent<PPEditorPanelMap>().sheetEndedDragging(gameObject);
        }
        
        // Open trash
        
        if (UICamera.hoveredObject != null && UICamera.hoveredObject == pageController.panelStaging.buttonDelete) {
            if (!trashOpen) {
                OpenTrash();
            }
        } else {
            if (trashOpen) {
                CloseTrash();
            }
        }
        
        
        
        base.OnDragDropMove(delta);
    }
    
    bool trashOpen = false;
    
    /// <summary>
    /// Tilts the lid and shifts it 7 units left of its starting position. The sheet fades to 15%
    /// alpha and the trash label is tinted. CloseTrash undoes each of these.
    /// </summary>
    void OpenTrash() {
        trashOpen = true;
        
        GameObject trashTop = pageController.panelStaging.buttonDeleteTop;
        
        TweenRotation.Begin(trashTop, 0.2f, new Quaternion(0f, 0f, 0.25f, 1f));
        TweenPosition.Begin(trashTop, 0.2f, trashTopStartPosition + new Vector3(-7f, 0f, 0f));
        TweenAlpha.Begin(gameObject, animationDuration, 0.15f);
        pageController.panelStaging.buttonDelete.GetComponentInChildren<UILabel>().color = new Color(0.45f, 0.83f, 0.96f);
    }
    
    void CloseTrash() {
        trashOpen = false;
        
        GameObject trashTop = pageController.panelStaging.buttonDeleteTop;
        TweenRotation.Begin(trashTop, 0.2f, new Quaternion(0f, 0f, 0f, 1f));
        TweenPosition.Begin(trashTop, 0.2f, trashTopStartPosition);
        TweenAlpha.Begin(gameObject, animationDuration, 1f);
        pageController.panelStaging.buttonDelete.GetComponentInChildren<UILabel>().color = Color.white;
    }
    
    /// <summary>
    /// Runs when the drag ends. A drop on the delete button removes the sheet from the project and
    /// the editor list. After the base class reparents the sheet, the new parent decides whether
    /// the sheet is unpositioned in staging or positioned on the canvas.
    /// </summary>
    protected override void OnDragDropRelease(GameObject surface) {
        pageController.EnableEventHandlers();
        Debug.Log("starting sheet ID: " + pageController.project.StartingSheet().sheetID);
        Debug.Log("starting location sheet ID: " + pageController.project.StartingLocation().sheetID);
        isDragging = false;
        HideShadow();
        
        
        // If the sheet was released from the trash, destroy it
        if (surface == pageController.panelStaging.buttonDelete) {
            pageController.project.DeleteGlyphSheet(sheetID);
            pageController.panelStaging.buttonDelete.GetComponentInChildren<UILabel>().color = Color.white;
            pageController.panelStaging.UpdateSheetCount();
            pageController.editorSheets.Remove(gameObject);
            // Unity destroys the object only later in the frame, so the rest of this method still
            // runs on it.
            NGUITools.Destroy(gameObject);
            
            if (trashOpen) {
                CloseTrash();
            }
        }
        base.OnDragDropRelease(surface);
        // If the sheet was released back into the staging panel, resize
        if (transform.parent.gameObject == panelStaging.GetComponent<PPEditorPanelStaging>().sheetScrollViewContent) {
            SwitchModeToStaging();
            GetComponent<UISprite>().ResizeCollider();
            
            // x is reset to 0 so the sheet lines up in the staging column; its vertical place is
            // left to the list.
            transform.localPosition = new Vector3(0f, transform.localPosition.y, transform.localPosition.z);
            pageController.SheetActive = null;
            
            pageController.project.UnpositionGlyphSheet(sheetID);
            GetComponent<Animator>().enabled = true;
        
        } else if (transform.parent.gameObject == pageController.sheetCanvasScrollView) {
            SwitchModeToCanvas();
            GetComponent<UISprite>().ResizeCollider();
            // When the map refuses the sheet, it goes back into the staging content. The cached
            // parent, grid and table fields of the drag base class are refreshed and a relayout is
            // requested, so the list makes room for it.
            if (!pageController.sheetCanvasScrollView.GetComponent<PPEditorPanelMap>().addSheetToCanvas(gameObject)) {
                 SwitchModeToStaging();
                 GetComponent<UISprite>().ResizeCollider();
                 transform.parent = panelStaging.GetComponent<PPEditorPanelStaging>().sheetScrollViewContent.transform;
                mParent = mTrans.parent;
				mGrid = NGUITools.FindInParents<UIGrid>(mParent);
				mTable = NGUITools.FindInParents<UITable>(mParent);
				NGUITools.MarkParentAsChanged(gameObject);
                if (mTable != null) mTable.repositionNow = true;
				if (mGrid != null) mGrid.repositionNow = true;
                pageController.project.UnpositionGlyphSheet(sheetID);
                GetComponent<Animator>().enabled = true;
            } else {
            
            // Positioning in project
            gridDropTargetPos.x = gridDropTargetPos.x * 20;
            gridDropTargetPos.y = gridDropTargetPos.y * 20;
            
            pageController.project.PositionGlyphSheet(sheetID, (int)gridDropTargetPos.x, (int)gridDropTargetPos.y);
            NGUITools.SetLayer(gameObject, LayerMask.NameToLayer("NGUI Background"));
            
            // The sheet-zoom explanation runs in guided mode, or once in a later editor session;
            // the PlayerPrefs key stops it from repeating.
            if (pageController.isGuidedMode || 
                (PlayerPrefs.HasKey("isSecondTimeEditor") && 
                  !PlayerPrefs.HasKey("didExplainSheetZoom")))
            {
                pageController.guidedModeController.EventSheetAddedToCanvas();
                PlayerPrefs.SetInt("didExplainSheetZoom", 1);
            }
            }
        }
        
        pageController.sheetCanvasScrollView.GetComponent<PPEditorPanelMap>().sheetEndedDragging(gameObject);
        panelStaging.GetComponent<PPEditorPanelStaging>().UpdateSheetCount();
        
        // One-finger panning of the canvas is allowed again now the drag is over.
        pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().minTouchCount = 1;
        
        // Grows or shrinks to 1 on the canvas or 0.225 in staging, depending on the mode set
        // above.
        TweenScale.Begin(gameObject, animationDuration, new Vector3(imageScale, imageScale, imageScale));
        
        StartCoroutine(EnableTapProcessingForCanvas());
    }
    
    /// <summary>
    /// Waits until the end of the frame before allowing canvas taps again, so they stay off for the
    /// rest of the frame in which the drop happened.
    /// </summary>
    IEnumerator EnableTapProcessingForCanvas() {
        yield return new WaitForEndOfFrame();
        pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().shouldProcessTap = true;
        
        
    }
    
    /// <summary>
    /// Places the sheet on the canvas at a grid origin without a drag, registers it with the map
    /// through addSheetToCanvasOnLoad, and sets canvas scale at once rather than tweening.
    /// </summary>
    public void SnapToPosition(HAN.GridLocation newOrigin) {
        PPEditorPanelMap scrollViewPanelMap = pageController.sheetCanvasScrollView.GetComponent<PPEditorPanelMap>();
        Vector2 pos = scrollViewPanelMap.blocksToCoordinates(newOrigin.column, newOrigin.row);
        Vector3 newPosition = new Vector3(pos.x, pos.y, 0f);
        transform.parent = scrollViewPanelMap.transform;
        transform.localPosition = newPosition;
        SwitchModeToCanvas();
        
        // The sheet's parent is now the map's transform, so this local position equals
        // newPosition.
        Vector3 sheetLocalPos = pageController.sheetCanvasScrollView.transform.InverseTransformPoint(transform.position);
        Vector2 sheetClickOrigin = new Vector2(sheetLocalPos.x, sheetLocalPos.y);
        
        scrollViewPanelMap.showAvailabilityForLocation_ForSheet(sheetClickOrigin, gameObject);
            
        scrollViewPanelMap.addSheetToCanvasOnLoad(gameObject, sheetClickOrigin);
        scrollViewPanelMap.sheetEndedDragging(gameObject);
        panelStaging.GetComponent<PPEditorPanelStaging>().UpdateSheetCount();        
        
        MethodExtentions.SetScale(transform, imageScale, imageScale, imageScale);
    }
    
    #endregion
    
    #region Sprite handling
    /// <summary>
    /// Reads the sprite name for the current mode, so mode must be assigned before this call. Each
    /// dimension is 11 units per grid cell plus 2, so 40 columns give a width of 442.
    /// </summary>
    public void SwitchModeStart() {
        imageName = GetSheetSpriteFromSize(sheetSize);
        
        switch (sheetSize) {
        case SheetSize.Sheet60x20:
            imageSize = new Vector2(662f, 222f);
            break;
        case SheetSize.Sheet40x20:
            imageSize = new Vector2(442f, 222f);
            break;
        case SheetSize.Sheet20x20:
            imageSize = new Vector2(222f, 222f);
            break;
        case SheetSize.Sheet40x40:
            imageSize = new Vector2(442f, 442f);
            break;
        case SheetSize.Sheet20x60:
            imageSize = new Vector2(222f, 662f);
            break;
        case SheetSize.Sheet20x40:
            imageSize = new Vector2(222f, 442f);
            break;
        }
    }
    public void SwitchModeToStaging() {
        mode = Mode.Staging;
        
        SwitchModeStart();
        
        // Resize to fit staging panel
        imageScale = imageScaleStaging;
        GetComponent<UISprite>().spriteName = GetSheetSpriteFromSize(sheetSize);
        // In staging, a drag only begins from a mainly horizontal movement, which leaves vertical
        // swipes to the scroll list; the canvas has no such limit.
        GetComponent<PPEditorSheet>().restriction = Restriction.Horizontal;
        
        HideWatermark();
        
        SwitchModeFinish();
    }
    public void SwitchModeToCanvas() {
        mode = Mode.Canvas;
        
        SwitchModeStart();
        
        imageScale = 1f;
        GetComponent<UISprite>().spriteName = GetSheetSpriteFromSize(sheetSize);
        
        GetComponent<PPEditorSheet>().restriction = Restriction.None;
        
        SwitchModeFinish();
    }
    /// <summary>
    /// Sprite width and height are tweened to the mode's image size; the transform scale is tweened
    /// on its own elsewhere.
    /// </summary>
    public void SwitchModeFinish() {
        GetComponent<UISprite>().spriteName = imageName;
        TweenWidth.Begin(GetComponent<UISprite>(), animationDuration, (int)imageSize.x);
        TweenHeight.Begin(GetComponent<UISprite>(), animationDuration, (int)imageSize.y);
    }
    
    /// <summary>
    /// Uses the full-size sprites on the canvas and the small ones in staging; any other size gives
    /// an empty name.
    /// </summary>
    public string GetSheetSpriteFromSize(SheetSize size) {
        string path = string.Empty;
        if (mode == Mode.Canvas) {
            switch (size) {
            case SheetSize.Sheet60x20:
                path = "sheet_60x20";
                break;
            case SheetSize.Sheet40x20:
                path = "sheet_40x20";
                break;
            case SheetSize.Sheet20x20:
                path = "sheet_20x20";
                break;
            case SheetSize.Sheet40x40:
                path = "sheet_40x40";
                break;
            case SheetSize.Sheet20x60:
                path = "sheet_20x60";
                break;
            case SheetSize.Sheet20x40:
                path = "sheet_20x40";
                break;
            }
        } else if (mode == Mode.Staging) {
            switch (size) {
            case SheetSize.Sheet60x20:
                path = "sheet_small_60x20";
                break;
            case SheetSize.Sheet40x20:
                path = "sheet_small_40x20";
                break;
            case SheetSize.Sheet20x20:
                path = "sheet_small_20x20";
                break;
            case SheetSize.Sheet40x40:
                path = "sheet_small_40x40";
                break;
            case SheetSize.Sheet20x60:
                path = "sheet_small_20x60";
                break;
            case SheetSize.Sheet20x40:
                path = "sheet_small_20x40";
                break;
            }
        }
        return path;
    }
    
    /// <summary>
    /// Returns the full-size sprite name whatever the mode; any other size gives an empty name.
    /// </summary>
    public string GetOutlineSpriteFromSize(SheetSize size) {
        string path = string.Empty;
        switch (size) {
        case SheetSize.Sheet60x20:
            path = "sheet_60x20";
            break;
        case SheetSize.Sheet40x20:
            path = "sheet_40x20";
            break;
        case SheetSize.Sheet20x20:
            path = "sheet_20x20";
            break;
        case SheetSize.Sheet40x40:
            path = "sheet_40x40";
            break;
        case SheetSize.Sheet20x60:
            path = "sheet_20x60";
            break;
        case SheetSize.Sheet20x40:
            path = "sheet_20x40";
            break;
        }
        return path;
    }
    
    public void SetThemeSprite() {
        Debug.Log("SetThemeSprite called for shhetsixe " + sheetSize);
        gameObject.GetComponent<UISprite>().spriteName = GetSheetSpriteFromSize(sheetSize);
    }
    
    #endregion
    public void SaveSheetToProject() {
        
    }
    
    private void ClickHandler(GameObject sender) {
        // No error is raised if the target has no DesignSheetPressed handler.
        callbackTarget.SendMessage("DesignSheetPressed", sender, SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// The animation only plays while the Animator is on, which it is not between drag start and a
    /// drop into staging.
    /// </summary>
    public void VisualCueCallToAction() {
        GetComponent<Animator>().SetTrigger("Pull");
    }
    
    public void VisualCueSuggestGesture() {
        GetComponent<Animator>().SetTrigger("PullImmediate");
    }
}
