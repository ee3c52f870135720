/*
 * Runs a guided session in the level editor. It watches the tutorial's current part and reacts to
 * events the editor reports. Each frame, Update passes the current part to
 * UpdateAvailableControls, which turns on only the button colliders and guide overlays that step
 * needs. The event handlers each check that their expected part is current and then call NextPart,
 * so the tutorial moves forward only when the user does the matching action. Drawing and selection
 * steps compare the touched cell with fixed target lists built in Awake. A session starts through
 * ShowIntro, StartGuided or StartGuidedAtPart, and it ends when Update sees part_27_1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PPEditorGuideController : MonoBehaviour {


    /// <summary>
    /// Sibling PPEditorController fetched in Awake. Every canvas, button, overlay and flag this
    /// class touches is reached through it, so this component must sit on the same GameObject as
    /// that controller.
    /// </summary>
    PPEditorController pageController;

    /// <summary>
    /// Tutorial whose currentPart is read by Update and by every event handler. NextPart and
    /// SetTutorial on it are the only ways this class changes the step. Start also looks for a
    /// tk2dCamera among its children, so one must exist there.
    /// </summary>
    public Tutorial ATTutorial;
    /// <summary>
    /// Part most recently applied by UpdateAvailableControls, so each step's control changes run
    /// once rather than every frame. Because it starts at part_27_1, a first call with part_27_1
    /// returns early; a first call with any other part runs its case.
    /// </summary>
    Tutorial.Part lastPart = Tutorial.Part.part_27_1;
    /// <summary>
    /// Guide overlay instance parented to the tutorial sheet. It is created in StartGuided's sheet
    /// initializer or in EventEditMode. Its PPEditorGuideWrapper holds the six overlays the switch
    /// shows and hides. The cases from part_5_1 on use it without a null check, so it must already
    /// exist when those parts are reached.
    /// </summary>
    GameObject guidedWrapper;
    /// <summary>
    /// Target cells stored as (column, row) on the 20x20 tutorial sheet; EventCheckpointSelected
    /// builds its lookup key the same way. EventUsedTool_AtLocation removes each cell as it is
    /// drawn. Only Awake fills these lists, so removed cells stay removed for the life of this
    /// component.
    /// </summary>
    List<Vector2> tilesTerrain;
    List<Vector2> tilesCoins;
    List<Vector2> tilesLadders;
    List<Vector2> tilesSpikes;
    /// <summary>
    /// The start and end lists hold one cell each. They are only tested with Contains and are never
    /// emptied, so the same cell matches twice: once when drawn (part_12_1 or part_13_1) and again
    /// when selected in design (part_17_1 or part_18_1).
    /// </summary>
    List<Vector2> tilesStartPoint;
    List<Vector2> tilesEndPoint;
    /// <summary>
    /// True while ShowIntroRoutine waits for the intro dialogue. Update reads it to keep the input
    /// blocker on for that whole time.
    /// </summary>
    bool isDialogIntro;

    void Awake()
    {
        // Fetched in Awake so that Start, which runs later, can read nguiUiRoot through it.
        pageController = GetComponent<PPEditorController>();

        // Terrain target for parts 4_2 and 4_3: 56 cells, drawn from the row-9 ledge down to the
        // row-19 floor and the raised block in columns 11 to 15.
        tilesTerrain = new List<Vector2>(){
                new Vector2(5,9),
                new Vector2(6,9),
                new Vector2(6,10),
                new Vector2(7,10),
                new Vector2(8,10),
                new Vector2(9,10),
                new Vector2(7,14),
                new Vector2(9,14),
                new Vector2(17,14),
                new Vector2(18,14),
                new Vector2(19,14),
                new Vector2(0,19),
                new Vector2(1,19),
                new Vector2(1,18),
                new Vector2(2,19),
                new Vector2(3,19),
                new Vector2(4,19),
                new Vector2(4,18),
                new Vector2(5,19),
                new Vector2(5,18),
                new Vector2(5,17),
                new Vector2(5,16),
                new Vector2(6,19),
                new Vector2(7,19),
                new Vector2(8,19),
                new Vector2(9,19),
                new Vector2(10,19),
                new Vector2(11,19),
                new Vector2(11,18),
                new Vector2(11,17),
                new Vector2(11,16),
                new Vector2(11,15),
                new Vector2(11,14),
                new Vector2(12,19),
                new Vector2(12,18),
                new Vector2(12,17),
                new Vector2(12,16),
                new Vector2(12,15),
                new Vector2(12,14),
                new Vector2(13,19),
                new Vector2(13,18),
                new Vector2(13,17),
                new Vector2(13,16),
                new Vector2(13,15),
                new Vector2(14,19),
                new Vector2(14,18),
                new Vector2(14,17),
                new Vector2(14,16),
                new Vector2(15,19),
                new Vector2(15,18),
                new Vector2(15,17),
                new Vector2(15,16),
                new Vector2(16,19),
                new Vector2(17,19),
                new Vector2(18,19),
                new Vector2(19,19)
        };
        // Coin target for part_6_3. All 14 cells must be placed before the step advances.
        tilesCoins = new List<Vector2>(){
                new Vector2(7,9),
                new Vector2(8,9),
                new Vector2(9,9),
                new Vector2(7,12),
                new Vector2(8,12),
                new Vector2(9,12),
                new Vector2(12,12),
                new Vector2(13,12),
                new Vector2(17,13),
                new Vector2(18,13),
                new Vector2(19,13),
                new Vector2(17,17),
                new Vector2(17,18),
                new Vector2(18,18)

        };
        // Ladder target for part_9_3: one column at x 4, rows 9 through 17, which makes 9 cells.
        tilesLadders = new List<Vector2>(){
                new Vector2(4,9),
                new Vector2(4,10),
                new Vector2(4,11),
                new Vector2(4,12),
                new Vector2(4,13),
                new Vector2(4,14),
                new Vector2(4,15),
                new Vector2(4,16),
                new Vector2(4,17)
        };
        // Spike target for part_7_3. All 8 cells are required, and duplicate placements on a cell
        // already used do not count.
        tilesSpikes = new List<Vector2>(){
                new Vector2(6,18),
                new Vector2(7,18),
                new Vector2(8,18),
                new Vector2(9,18),
                new Vector2(10,18),
                new Vector2(12,10),
                new Vector2(17,15),
                new Vector2(18,15),

        };
        // Start cell (1,17), matched in part_12_1 when drawn and in part_17_1 when selected on the
        // design canvas.
        tilesStartPoint = new List<Vector2>(){
                new Vector2(1,17),
        };
        // End cell (19,18), matched in part_13_1 when drawn and in part_18_1 when selected on the
        // design canvas.
        tilesEndPoint = new List<Vector2>(){
                new Vector2(19,18),
        };
    }

    /// <summary>
    /// Sizes the tutorial's tk2d camera from the NGUI root, so the tutorial sprites and the NGUI
    /// interface use the same virtual height.
    /// </summary>
    void Start()
    {
        var tk2dCam = ATTutorial.GetComponentInChildren<tk2dCamera>();
        tk2dCam.nativeResolutionHeight = pageController.nguiUiRoot.activeHeight;
        // Width follows the screen's aspect ratio. With activeHeight 768 on a 2048x1536 screen,
        // 768 × (2048 / 1536) = 1024. Casting to float keeps the ratio from being integer-divided
        // down to 1.
        tk2dCam.nativeResolutionWidth = Mathf.RoundToInt(tk2dCam.nativeResolutionHeight * (Screen.width/(float)Screen.height));

        var resolutionOverride = new tk2dCameraResolutionOverride ();
        resolutionOverride.name = "NGUI Override";
        // Wildcard matching applies this override at every resolution, and StretchToFit scales the
        // native size to fill the screen. Assigning a new one-element array replaces any overrides
        // set in the inspector.
        resolutionOverride.matchBy = tk2dCameraResolutionOverride.MatchByType.Wildcard;
        resolutionOverride.autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.StretchToFit;
        tk2dCam.resolutionOverride = new tk2dCameraResolutionOverride[]{resolutionOverride};
    }

    void Update()
    {
        // During the intro, turns the blocker back on in any frame where something else has turned
        // it off, so touches cannot reach the editor before the dialogue finishes.
        if ( isDialogIntro && pageController.inputBlocker.activeInHierarchy == false )
        {
            pageController.inputBlocker.SetActive( true );
        }


        // Controls and step changes are driven only in guided mode. Outside it, Update does
        // nothing beyond the intro check above.
        if ( pageController.isGuidedMode )
        {
            // Called every frame, but lastPart makes each part's changes apply only on the first
            // frame that part is seen.
            UpdateAvailableControls( ATTutorial.currentPart );
            // Reaching part_27_1 ends the session. Unless part_27_1 was already the last part
            // applied, the call above has just run the reset case that re-enables every control.
            // Guided mode then goes off, so later frames skip this block, and firstTimeEditor is
            // stored as 0.
            if (ATTutorial.currentPart == Tutorial.Part.part_27_1)
            {
                TurnOffGuidedMode();
                PlayerPrefs.SetInt("firstTimeEditor", 0);
            }
        }
    }

#region UnguidedMode
    /// <summary>
    /// Enters guided mode. It sets the flag that Update checks and limits pan and zoom on both
    /// canvases.
    /// </summary>
    public void TurnOnGuidedMode()
    {
        pageController.isGuidedMode = true;
        // Started by name so EventZoomedIntoEditMode can cancel it with StopCoroutine(string),
        // which only stops coroutines started by name. Pan and zoom stay usable for half a second
        // and then switch off.
        StartCoroutine("TurnOffPanZoomAfterDelay", 0.5f);
        pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().doubleTapEnabled 	= false;
        // Zoom cannot go below 2.75 on either canvas while guided; TurnOffGuidedMode lowers the
        // floor back to 0.4. Double tap is disabled for the user in both modes.
        pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().zoomScaleMin       = 2.75f;
        pageController.designCanvasScrollView.GetComponent<UIPanPinchZoom>().doubleTapEnabled 	= false;
        pageController.designCanvasScrollView.GetComponent<UIPanPinchZoom>().zoomScaleMin       = 2.75f;
    }

    /// <summary>
    /// Leaves guided mode. It re-enables pan and zoom and restores the wider zoom range on both
    /// canvases.
    /// </summary>
    public void TurnOffGuidedMode()
    {
        pageController.isGuidedMode = false;
        // Pan and zoom come back at once. A TurnOffPanZoomAfterDelay still waiting from
        // TurnOnGuidedMode would turn them off again when its delay ends.
        TurnOnPanZoom();
        pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().doubleTapEnabled 	= false;
        pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().zoomScaleMin       = 0.4f;
        pageController.designCanvasScrollView.GetComponent<UIPanPinchZoom>().doubleTapEnabled 	= false;
        pageController.designCanvasScrollView.GetComponent<UIPanPinchZoom>().zoomScaleMin       = 0.4f;
    }

    /// <summary>
    /// Enables the UIPanPinchZoom component on both canvases. Used by the reset case and by the
    /// steps where the user must move around: part_4_2 and part_29_1.
    /// </summary>
    void TurnOnPanZoom()
    {
        pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().enabled = true;
        pageController.designCanvasScrollView.GetComponent<UIPanPinchZoom>().enabled = true;
    }

    /// <summary>
    /// Disables gesture panning and zooming on both canvases. It is reached only through the
    /// delayed coroutine below.
    /// </summary>
    void TurnOffPanZoom()
    {
        pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().enabled = false;
        pageController.designCanvasScrollView.GetComponent<UIPanPinchZoom>().enabled = false;
    }

    /// <summary>
    /// Waits the given seconds of scaled game time, then disables pan and zoom. StopCoroutine by
    /// name can cancel it during the wait.
    /// </summary>
    IEnumerator TurnOffPanZoomAfterDelay(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        TurnOffPanZoom();
    }
#endregion

#region NGUI Event Handler
    /// <summary>
    /// Public entry that starts the intro coroutine and returns at once; the caller does not wait
    /// for the dialogue.
    /// </summary>
    public void ShowIntro()
    {
        StartCoroutine( ShowIntroRoutine() );
    }
    IEnumerator ShowIntroRoutine()
    {
        // Both the blocker object and NGUI input are switched off, so neither touches nor NGUI
        // events reach the editor while the dialogue plays.
        pageController.inputBlocker.SetActive( true );
        pageController.SetNGUIInputActive( false );

        isDialogIntro = true;
        // Yielding on the nested coroutine pauses here until DialogueIntro completes. Only then is
        // input restored and the guided session begun.
        yield return StartCoroutine( ATTutorial.DialogueIntro() );

        pageController.inputBlocker.SetActive( false );
        pageController.SetNGUIInputActive( true );

        isDialogIntro = false;
        // Goes straight into the guided session. The handler never reads its sender, so passing
        // null is fine.
        ButtonGuidedPressed( null );
    }

    public void ShowModalGuidedModeOptions()
    {
    }

    void HideModalGuidedModeOptions()
    {
    }

    /// <summary>
    /// Starts the guided session once the modal is hidden. The sender argument is not read.
    /// </summary>
    void ButtonGuidedPressed(GameObject sender)
    {
        HideModalGuidedModeOptions();
        StartGuided();
    }

    void ButtonUnguidedPressed(GameObject sender)
    {
        HideModalGuidedModeOptions();
    }
#endregion


    public void StartGuided()
    {
        // Guided mode goes on first so Update starts applying controls. NextPart then moves the
        // tutorial one step forward.
        TurnOnGuidedMode();
        ATTutorial.NextPart();

        SheetSize sheetSize = SheetSize.Sheet20x20;
        Vector2 targetLocation = Vector2.zero;
        // A 20x20 sheet is added at (0,0). The wrapper, map position and tap target are all set
        // inside the initializer, so guidedWrapper stays null until the staging panel invokes this
        // delegate.
        pageController.panelStaging.AddSheet_AtLocation_WithInitializer( sheetSize, targetLocation, delegate(PPEditorSheet editorSheet) 
        {
            var mapPanel = pageController.sheetCanvasScrollView.GetComponent<PPEditorPanelMap>();

            editorSheet.Init( sheetSize, (HAN.GlyphSheet)null, HAN.SheetMode.Edit_All );
            int sheetId = editorSheet.sheetID;
            // The map panel turns the sheet size and the (0,0) target into a grid cell. The sheet
            // snaps there, and the project stores the same column and row under the sheet's ID, so
            // the view and the saved project agree.
            HAN.GridLocation gridLocation  = mapPanel.FitSheetSize_AtLocation( sheetSize, targetLocation );
            editorSheet.SnapToPosition( gridLocation );

            pageController.project.PositionGlyphSheet(sheetId, gridLocation.column, gridLocation.row);

            // The GuideWrapper prefab is loaded from Resources and added as a child of the new
            // sheet. SetLayer then moves it and all its children onto the NGUI Background layer.
            guidedWrapper = NGUITools.AddChild(editorSheet.gameObject, Resources.Load<GameObject>("PP/Prefabs/GuideWrapper"));
            NGUITools.SetLayer(guidedWrapper, LayerMask.NameToLayer("NGUI Background"));
            // Marking this sheet as last touched points the editor's sheet-specific actions at the
            // tutorial sheet.
            pageController.sheetLastTouched = editorSheet.gameObject;

            // Sets the tap point, then calls the double-tap handler directly. The zoom into the
            // sheet still runs, even though TurnOnGuidedMode disabled double tap for the user.
            pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().tapPositionCentered = new Vector2(109.9f, -175);
            pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().doubleTapHandler();
        });
    }

    /// <summary>
    /// Jumps to a given part with SetTutorial instead of stepping with NextPart. No sheet or guide
    /// wrapper is created here, so parts that use guidedWrapper rely on one already existing.
    /// </summary>
    public void StartGuidedAtPart(Tutorial.Part part)
    {
        TurnOnGuidedMode();
        ATTutorial.SetTutorial( part );
    }

    /// <summary>
    /// Each case mostly changes the state left by the previous step rather than setting a full
    /// state. None and part_27_1 enable everything; parts 1_1, 28_1 and 29_1 disable nearly
    /// everything; the other cases toggle one or two controls. Parts with no case leave controls
    /// unchanged. A SetTutorial jump therefore keeps whatever the last applied case set.
    /// </summary>
    void UpdateAvailableControls( Tutorial.Part part )
    {
        // Weird bug that allows us to get more calls to this function than necessary?
        if ( lastPart == part )
        {
            return;
        }

        lastPart = part;

        switch(part)
        {
            // Reset case: pan and zoom come back on, all overlays hide if a wrapper exists, every
            // collider is re-enabled, and four top buttons return to their Normal look.
            case Tutorial.Part.None:
            case Tutorial.Part.part_27_1:
                // Reset all the things

                TurnOnPanZoom();

                if (guidedWrapper != null) {
                    guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideTerrain.SetActive(false);
                    guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideCoins.SetActive(false);
                    guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideSpikes.SetActive(false);
                    guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideLadders.SetActive(false);
                    guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideStartPoint.SetActive(false);
                    guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideEndPoint.SetActive(false);
                }

                // Panel Main Buttons
                pageController.uiButtonEdit.GetComponent<BoxCollider>().enabled 				= true;
                pageController.uiButtonDesign.GetComponent<BoxCollider>().enabled 				= true;
                pageController.uiButtonTest.GetComponent<BoxCollider>().enabled 				= true;
                pageController.uiButtonAdd.GetComponent<BoxCollider>().enabled 					= true;
                pageController.uiButtonChecklist.GetComponent<BoxCollider>().enabled 			= true;
                pageController.uiButtonSave.GetComponent<BoxCollider>().enabled 				= true;
                pageController.uiButtonProjectSettings.GetComponent<BoxCollider>().enabled 	    = true;
                // Passing true to SetState applies the Normal colour at once instead of tweening
                // to it.
                pageController.uiButtonAdd.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonChecklist.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonSave.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonProjectSettings.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);

                // Edit Tools
                pageController.overlayBottomEdit.toolUndo.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomEdit.toolRedo.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomEdit.toolStampMode.GetComponent<BoxCollider>().enabled 		= true;
                pageController.overlayBottomEdit.toolPan.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomEdit.toolLine.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomEdit.toolErase.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomEdit.uiButtonCheatSheet.GetComponent<BoxCollider>().enabled = true;

                // Edit Drawer Tabs
                pageController.overlayBottomEdit.uiButtonTab1.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomEdit.toolPlus.GetComponent<BoxCollider>().enabled 				= true;
                pageController.overlayBottomEdit.toolPlusBox.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomEdit.toolDoublePipe.GetComponent<BoxCollider>().enabled 		= true;
                pageController.overlayBottomEdit.toolSquare.GetComponent<BoxCollider>().enabled 			= true;

                pageController.overlayBottomEdit.uiButtonTab2.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomEdit.toolCaretBox.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomEdit.toolDash.GetComponent<BoxCollider>().enabled 				= true;
                pageController.overlayBottomEdit.toolDoubleCaret.GetComponent<BoxCollider>().enabled 		= true;
                pageController.overlayBottomEdit.toolDoublePipeBox.GetComponent<BoxCollider>().enabled 		= true;
                pageController.overlayBottomEdit.toolMove.GetComponent<BoxCollider>().enabled 				= true;
                pageController.overlayBottomEdit.toolEqual.GetComponent<BoxCollider>().enabled 				= true;

                pageController.overlayBottomEdit.uiButtonTab3.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomEdit.toolX.GetComponent<BoxCollider>().enabled 					= true;
                pageController.overlayBottomEdit.toolSlashes.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomEdit.toolPipe.GetComponent<BoxCollider>().enabled 				= true;
                pageController.overlayBottomEdit.toolXOutlined.GetComponent<BoxCollider>().enabled 			= true;

                pageController.overlayBottomEdit.uiButtonTab4.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomEdit.toolEqualPipe.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomEdit.toolEqualPipeBox.GetComponent<BoxCollider>().enabled 		= true;
                pageController.overlayBottomEdit.toolDoubleSquare.GetComponent<BoxCollider>().enabled 		= true;
                pageController.overlayBottomEdit.toolQuadSquare.GetComponent<BoxCollider>().enabled 		= true;


                // Design Buttons
                pageController.overlayBottomDesign.buttonThemes.GetComponent<BoxCollider>().enabled 			= true;
                pageController.overlayBottomDesign.buttonChoices.GetComponent<BoxCollider>().enabled 		= true;
                pageController.overlayBottomDesign.buttonEnemies.GetComponent<BoxCollider>().enabled 		= true;
                pageController.overlayBottomDesign.buttonHeroes.GetComponent<BoxCollider>().enabled 		= true;

                // Design Settings
                pageController.overlayBottomConfig.drawerOptionStartPoint.GetComponent<BoxCollider>().enabled            = true;
                pageController.overlayBottomConfig.drawerOptionEndPoint.GetComponent<BoxCollider>().enabled              = true;
                pageController.overlayBottomConfig.drawerOptionCheckpoint.GetComponent<BoxCollider>().enabled            = true;


            break;

            // First drawing step. Only the terrain overlay is visible and every listed collider is
            // off. Each later case re-enables single controls one at a time on top of this
            // baseline.
            case Tutorial.Part.part_1_1:

                if (guidedWrapper != null) {
                    guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideTerrain.SetActive(true);
                    guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideCoins.SetActive(false);
                    guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideSpikes.SetActive(false);
                    guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideLadders.SetActive(false);
                    guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideStartPoint.SetActive(false);
                    guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideEndPoint.SetActive(false);
                }

                // Panel Main Buttons
                pageController.uiButtonEdit.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonDesign.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonTest.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonAdd.GetComponent<BoxCollider>().enabled 					= false;
                pageController.uiButtonChecklist.GetComponent<BoxCollider>().enabled 			= false;
                pageController.uiButtonSave.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonProjectSettings.GetComponent<BoxCollider>().enabled 	    = false;

                // Edit Tools
                pageController.overlayBottomEdit.toolUndo.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolRedo.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolStampMode.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolPan.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolLine.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolErase.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.uiButtonCheatSheet.GetComponent<BoxCollider>().enabled = false;

                // Edit Drawer Tabs
                pageController.overlayBottomEdit.uiButtonTab1.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolPlus.GetComponent<BoxCollider>().enabled 				= false;
                pageController.overlayBottomEdit.toolPlusBox.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolDoublePipe.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolSquare.GetComponent<BoxCollider>().enabled 			= false;

                pageController.overlayBottomEdit.uiButtonTab2.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolCaretBox.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolDash.GetComponent<BoxCollider>().enabled 				= false;
                pageController.overlayBottomEdit.toolDoubleCaret.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolDoublePipeBox.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolMove.GetComponent<BoxCollider>().enabled 				= false;
                pageController.overlayBottomEdit.toolEqual.GetComponent<BoxCollider>().enabled 				= false;

                pageController.overlayBottomEdit.uiButtonTab3.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolX.GetComponent<BoxCollider>().enabled 					= false;
                pageController.overlayBottomEdit.toolSlashes.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolPipe.GetComponent<BoxCollider>().enabled 				= false;
                pageController.overlayBottomEdit.toolXOutlined.GetComponent<BoxCollider>().enabled 			= false;

                pageController.overlayBottomEdit.uiButtonTab4.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolEqualPipe.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolEqualPipeBox.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolDoubleSquare.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolQuadSquare.GetComponent<BoxCollider>().enabled 		= false;


                // Design Buttons
                pageController.overlayBottomDesign.buttonThemes.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomDesign.buttonChoices.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomDesign.buttonEnemies.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomDesign.buttonHeroes.GetComponent<BoxCollider>().enabled 		= false;

                // Design Settings
                pageController.overlayBottomConfig.drawerOptionStartPoint.GetComponent<BoxCollider>().enabled            = false;
                pageController.overlayBottomConfig.drawerOptionEndPoint.GetComponent<BoxCollider>().enabled              = false;
                pageController.overlayBottomConfig.drawerOptionCheckpoint.GetComponent<BoxCollider>().enabled            = false;
            break;

            // The line tool is the only active control. EventTerrainToolSelected advances from
            // this part.
            case Tutorial.Part.part_4_1:
                pageController.overlayBottomEdit.toolLine.GetComponent<BoxCollider>().enabled 			= true;
            break;

            // Once the tool is chosen, its button goes off again and pan and zoom return, so the
            // user can move around the sheet while drawing the terrain cells.
            case Tutorial.Part.part_4_2:
                pageController.overlayBottomEdit.toolLine.GetComponent<BoxCollider>().enabled 			= false;

                TurnOnPanZoom();
            break;

            // Terrain is finished, so every overlay is hidden before the first test-play step.
            case Tutorial.Part.part_5_1:

                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideTerrain.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideCoins.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideSpikes.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideLadders.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideStartPoint.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideEndPoint.SetActive(false);
            break;

            // The Test button is the only way forward. EventTestGameplayMode advances from here,
            // and part_6_1 disables it again. The same enable-then-disable pairing repeats at
            // 8_1/9_1, 19_1/20_1 and 25_1/26_1.
            case Tutorial.Part.part_5_2:
                pageController.uiButtonTest.GetComponent<BoxCollider>().enabled 				= true;
            break;

            // Coin step: only the coin overlay shows. The test button is turned off again after
            // the play test, and the four top buttons have their look reset.
            case Tutorial.Part.part_6_1:

                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideTerrain.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideCoins.SetActive(true);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideSpikes.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideLadders.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideStartPoint.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideEndPoint.SetActive(false);

                pageController.uiButtonTest.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonAdd.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonChecklist.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonSave.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonProjectSettings.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            break;

            // Only the plus tool is live. EventCoinToolSelected advances from part_6_2.
            case Tutorial.Part.part_6_2:
                pageController.overlayBottomEdit.toolPlus.GetComponent<BoxCollider>().enabled 				= true;
                break;

            // With the tool chosen, its button goes off, leaving placement on the sheet as the
            // only action until all 14 coin cells are used.
            case Tutorial.Part.part_6_3:
                pageController.overlayBottomEdit.toolPlus.GetComponent<BoxCollider>().enabled 				= false;
            break;

            // Coins are done, so all overlays are hidden.
            case Tutorial.Part.part_6_4:

                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideTerrain.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideCoins.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideSpikes.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideLadders.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideStartPoint.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideEndPoint.SetActive(false);
                break;

            // Spike step: the spike overlay shows and tab 2 is the only live control.
            // EventHazardsTabSelected advances.
            case Tutorial.Part.part_7_1:

                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideTerrain.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideCoins.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideSpikes.SetActive(true);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideLadders.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideStartPoint.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideEndPoint.SetActive(false);

                pageController.overlayBottomEdit.uiButtonTab2.GetComponent<BoxCollider>().enabled = true;
            break;

            // The tab is locked again and only the X tool is live. EventSpikeToolSelected
            // advances.
            case Tutorial.Part.part_7_2:
                pageController.overlayBottomEdit.uiButtonTab2.GetComponent<BoxCollider>().enabled = false;
                pageController.overlayBottomEdit.toolX.GetComponent<BoxCollider>().enabled = true;
            break;

            // With the tool chosen, drawing the 8 spike cells is the only action left.
            case Tutorial.Part.part_7_3:
                pageController.overlayBottomEdit.toolX.GetComponent<BoxCollider>().enabled = false;
            break;

            // Overlays are hidden and Test is enabled for the second play test, which
            // EventTestGameplayMode accepts in part_8_1.
            case Tutorial.Part.part_8_1:

                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideTerrain.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideCoins.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideSpikes.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideLadders.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideStartPoint.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideEndPoint.SetActive(false);

                pageController.uiButtonTest.GetComponent<BoxCollider>().enabled 				= true;
            break;

            // Ladder step: the ladder overlay shows, Test is locked, and tab 3 becomes live.
            // EventInteractivesTabSelected advances.
            case Tutorial.Part.part_9_1:

                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideTerrain.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideCoins.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideSpikes.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideLadders.SetActive(true);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideStartPoint.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideEndPoint.SetActive(false);

                pageController.uiButtonTest.GetComponent<BoxCollider>().enabled 				= false;
                pageController.overlayBottomEdit.uiButtonTab3.GetComponent<BoxCollider>().enabled = true;
                pageController.uiButtonAdd.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonChecklist.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonSave.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonProjectSettings.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            break;

            // Tab 3 is locked and only the dash tool is live. EventLadderToolSelected advances.
            case Tutorial.Part.part_9_2:
                pageController.overlayBottomEdit.uiButtonTab3.GetComponent<BoxCollider>().enabled = false;
                pageController.overlayBottomEdit.toolDash.GetComponent<BoxCollider>().enabled = true;
            break;

            // With the tool chosen, the 9 ladder cells in column 4 are the only remaining action.
            case Tutorial.Part.part_9_3:
                 pageController.overlayBottomEdit.toolDash.GetComponent<BoxCollider>().enabled = false;
            break;

            // Overlays are hidden and tab 4 is enabled. EventGoalsTabSelected advances.
            case Tutorial.Part.part_10_1:

                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideTerrain.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideCoins.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideSpikes.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideLadders.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideStartPoint.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideEndPoint.SetActive(false);

                pageController.overlayBottomEdit.uiButtonTab4.GetComponent<BoxCollider>().enabled = true;
            break;

            // Tab 4 is locked and only the equal-pipe tool is live. EventCheckpointToolSelected
            // advances.
            case Tutorial.Part.part_11_1:
                pageController.overlayBottomEdit.uiButtonTab4.GetComponent<BoxCollider>().enabled = false;
                pageController.overlayBottomEdit.toolEqualPipe.GetComponent<BoxCollider>().enabled = true;
                break;

            // The tool button is locked again once chosen. No collider is enabled for the start
            // and end point steps that follow.
            case Tutorial.Part.part_11_2:
                pageController.overlayBottomEdit.toolEqualPipe.GetComponent<BoxCollider>().enabled = false;
                break;

            // Only the start overlay changes. EventUsedTool_AtLocation checks the drawn cell
            // against tilesStartPoint.
            case Tutorial.Part.part_12_1:

                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideTerrain.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideCoins.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideSpikes.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideLadders.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideStartPoint.SetActive(true);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideEndPoint.SetActive(false);
                break;

            // The end overlay replaces the start overlay. A drawn cell is checked against
            // tilesEndPoint.
            case Tutorial.Part.part_13_1:

                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideTerrain.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideCoins.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideSpikes.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideLadders.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideStartPoint.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideEndPoint.SetActive(true);
                break;

            // Drawing steps are over, so all overlays are hidden.
            case Tutorial.Part.part_14_1:

                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideTerrain.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideCoins.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideSpikes.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideLadders.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideStartPoint.SetActive(false);
                guidedWrapper.GetComponent<PPEditorGuideWrapper>().guideEndPoint.SetActive(false);
            break;

            // The Design button becomes the only live control. EventDesignMode advances.
            case Tutorial.Part.part_15_1:
                pageController.uiButtonDesign.GetComponent<BoxCollider>().enabled 				= true;
            break;

            // Design mode is reached, so its button is locked again.
            case Tutorial.Part.part_15_2:
                 pageController.uiButtonDesign.GetComponent<BoxCollider>().enabled 				= false;
            break;

            // Moves the design canvas to a fixed pan and zoom target. EventCheckpointSelected then
            // waits for the start cell to be selected.
            case Tutorial.Part.part_17_1:
                pageController.designCanvasScrollView.GetComponent<UIPanPinchZoom>().GoToTargetPanAndZoom(new Vector3(-77,900,4.5f));
            break;

            // The start point option in the config drawer is enabled. EventStartPointConfigured
            // advances.
            case Tutorial.Part.part_17_2:
                pageController.overlayBottomConfig.drawerOptionStartPoint.GetComponent<BoxCollider>().enabled	            = true;
            break;

            // The canvas moves to a second fixed target for the end cell, and the start option is
            // locked again.
            case Tutorial.Part.part_18_1:
                pageController.designCanvasScrollView.GetComponent<UIPanPinchZoom>().GoToTargetPanAndZoom(new Vector3(-968,900,4.5f));
                pageController.overlayBottomConfig.drawerOptionStartPoint.GetComponent<BoxCollider>().enabled = false;
            break;

            // The end point option is enabled. EventEndPointConfigured advances.
            case Tutorial.Part.part_18_2:
                pageController.overlayBottomConfig.drawerOptionEndPoint.GetComponent<BoxCollider>().enabled	        = true;
            break;

            // The end option is locked and Test is enabled for the third play test.
            case Tutorial.Part.part_19_1:
                pageController.overlayBottomConfig.drawerOptionEndPoint.GetComponent<BoxCollider>().enabled	        = false;
                pageController.uiButtonTest.GetComponent<BoxCollider>().enabled 				= true;
            break;

            // After the test, Test is locked and the four top buttons have their look reset.
            case Tutorial.Part.part_20_1:
                pageController.uiButtonTest.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonAdd.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonChecklist.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonSave.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonProjectSettings.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            break;

            // The themes button is live. EventThemeChanged advances.
            case Tutorial.Part.part_21_1:
                pageController.overlayBottomDesign.buttonThemes.GetComponent<BoxCollider>().enabled 			= true;
            break;

            // The button moves from themes to choices. EventThemeColorChanged advances.
            case Tutorial.Part.part_22_1:
                pageController.overlayBottomDesign.buttonThemes.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomDesign.buttonChoices.GetComponent<BoxCollider>().enabled 			= true;
            break;

            // The button moves from choices to enemies. EventEnemyMenuOpened and then
            // EventEnemyToolUsed move through parts 23_1 and 23_2. No case exists for 23_2, so the
            // enemies button stays live there.
            case Tutorial.Part.part_23_1:
                pageController.overlayBottomDesign.buttonChoices.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomDesign.buttonEnemies.GetComponent<BoxCollider>().enabled 			= true;
            break;

            // The button moves from enemies to heroes. EventHeroChanged advances.
            case Tutorial.Part.part_24_1:
                pageController.overlayBottomDesign.buttonEnemies.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomDesign.buttonHeroes.GetComponent<BoxCollider>().enabled 			= true;
            break;

            // Heroes is locked and Test is enabled for the last play test.
            case Tutorial.Part.part_25_1:
                pageController.overlayBottomDesign.buttonHeroes.GetComponent<BoxCollider>().enabled 			= false;
                pageController.uiButtonTest.GetComponent<BoxCollider>().enabled 				= true;
            break;

            // Test is locked again and the four top buttons have their look reset.
            case Tutorial.Part.part_26_1:
                pageController.uiButtonTest.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonAdd.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonChecklist.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonSave.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
                pageController.uiButtonProjectSettings.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            break;

            // Every listed collider is off except Add. EventAddMenuShown advances from this part.
            case Tutorial.Part.part_28_1:
                // Panel Main Buttons
                pageController.uiButtonEdit.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonDesign.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonTest.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonAdd.GetComponent<BoxCollider>().enabled 					= true;
                pageController.uiButtonChecklist.GetComponent<BoxCollider>().enabled 			= false;
                pageController.uiButtonSave.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonProjectSettings.GetComponent<BoxCollider>().enabled 	    = false;

                // Edit Tools
                pageController.overlayBottomEdit.toolUndo.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolRedo.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolStampMode.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolPan.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolLine.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolErase.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.uiButtonCheatSheet.GetComponent<BoxCollider>().enabled = false;

                // Edit Drawer Tabs
                pageController.overlayBottomEdit.uiButtonTab1.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolPlus.GetComponent<BoxCollider>().enabled 				= false;
                pageController.overlayBottomEdit.toolPlusBox.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolDoublePipe.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolSquare.GetComponent<BoxCollider>().enabled 			= false;

                pageController.overlayBottomEdit.uiButtonTab2.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolCaretBox.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolDash.GetComponent<BoxCollider>().enabled 				= false;
                pageController.overlayBottomEdit.toolDoubleCaret.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolDoublePipeBox.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolMove.GetComponent<BoxCollider>().enabled 				= false;
                pageController.overlayBottomEdit.toolEqual.GetComponent<BoxCollider>().enabled 				= false;

                pageController.overlayBottomEdit.uiButtonTab3.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolX.GetComponent<BoxCollider>().enabled 					= false;
                pageController.overlayBottomEdit.toolSlashes.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolPipe.GetComponent<BoxCollider>().enabled 				= false;
                pageController.overlayBottomEdit.toolXOutlined.GetComponent<BoxCollider>().enabled 			= false;

                pageController.overlayBottomEdit.uiButtonTab4.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolEqualPipe.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolEqualPipeBox.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolDoubleSquare.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolQuadSquare.GetComponent<BoxCollider>().enabled 		= false;


                // Design Buttons
                pageController.overlayBottomDesign.buttonThemes.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomDesign.buttonChoices.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomDesign.buttonEnemies.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomDesign.buttonHeroes.GetComponent<BoxCollider>().enabled 		= false;

                // Design Settings
                pageController.overlayBottomConfig.drawerOptionStartPoint.GetComponent<BoxCollider>().enabled	            = false;
                pageController.overlayBottomConfig.drawerOptionEndPoint.GetComponent<BoxCollider>().enabled	            = false;
                pageController.overlayBottomConfig.drawerOptionCheckpoint.GetComponent<BoxCollider>().enabled            = false;
            break;

            case Tutorial.Part.part_29_1:

                // Pan and zoom are turned on while every button is disabled, so zooming is the
                // user's only action. EventZoomedIntoEditMode waits for it.
                TurnOnPanZoom();

                // Panel Main Buttons
                pageController.uiButtonEdit.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonDesign.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonTest.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonAdd.GetComponent<BoxCollider>().enabled 					= false;
                pageController.uiButtonChecklist.GetComponent<BoxCollider>().enabled 			= false;
                pageController.uiButtonSave.GetComponent<BoxCollider>().enabled 				= false;
                pageController.uiButtonProjectSettings.GetComponent<BoxCollider>().enabled 	    = false;

                // Edit Tools
                pageController.overlayBottomEdit.toolUndo.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolRedo.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolStampMode.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolPan.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolLine.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolErase.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.uiButtonCheatSheet.GetComponent<BoxCollider>().enabled = false;

                // Edit Drawer Tabs
                pageController.overlayBottomEdit.uiButtonTab1.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolPlus.GetComponent<BoxCollider>().enabled 				= false;
                pageController.overlayBottomEdit.toolPlusBox.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolDoublePipe.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolSquare.GetComponent<BoxCollider>().enabled 			= false;

                pageController.overlayBottomEdit.uiButtonTab2.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolCaretBox.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolDash.GetComponent<BoxCollider>().enabled 				= false;
                pageController.overlayBottomEdit.toolDoubleCaret.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolDoublePipeBox.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolMove.GetComponent<BoxCollider>().enabled 				= false;
                pageController.overlayBottomEdit.toolEqual.GetComponent<BoxCollider>().enabled 				= false;

                pageController.overlayBottomEdit.uiButtonTab3.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolX.GetComponent<BoxCollider>().enabled 					= false;
                pageController.overlayBottomEdit.toolSlashes.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolPipe.GetComponent<BoxCollider>().enabled 				= false;
                pageController.overlayBottomEdit.toolXOutlined.GetComponent<BoxCollider>().enabled 			= false;

                pageController.overlayBottomEdit.uiButtonTab4.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolEqualPipe.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomEdit.toolEqualPipeBox.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolDoubleSquare.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomEdit.toolQuadSquare.GetComponent<BoxCollider>().enabled 		= false;


                // Design Buttons
                pageController.overlayBottomDesign.buttonThemes.GetComponent<BoxCollider>().enabled 			= false;
                pageController.overlayBottomDesign.buttonChoices.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomDesign.buttonEnemies.GetComponent<BoxCollider>().enabled 		= false;
                pageController.overlayBottomDesign.buttonHeroes.GetComponent<BoxCollider>().enabled 		= false;

                // Design Settings
                pageController.overlayBottomConfig.drawerOptionStartPoint.GetComponent<BoxCollider>().enabled            = false;
                pageController.overlayBottomConfig.drawerOptionEndPoint.GetComponent<BoxCollider>().enabled              = false;
                pageController.overlayBottomConfig.drawerOptionCheckpoint.GetComponent<BoxCollider>().enabled            = false;
            break;

            // The cheat sheet button is enabled on top of the locked state left by part_29_1.
            // EventCheatSheetUsed advances.
            case Tutorial.Part.part_30_1:
                pageController.overlayBottomEdit.uiButtonCheatSheet.GetComponent<BoxCollider>().enabled = true;
                break;
        }

    }


#region EditorControllerEventHandler

    /// <summary>
    /// Returns true only when the location is a cell still left in the current drawing step's list.
    /// Cells already used, cells off the list, and parts that are not drawing steps all return
    /// false.
    /// </summary>
    public bool EventUsedTool_AtLocation( int toolId, Vector2 location )
    {
        // Truncating to whole cells lets Contains, which compares Vector2 values exactly, match
        // the whole-number entries: (5.7, 9.2) becomes (5,9).
        location.x = (int)location.x;
        location.y = (int)location.y;

        // In part_4_2 the first matching cell calls NextPart at once. From part_4_3, each match
        // removes a cell and the step advances only when the list is empty. With 56 cells, the
        // first one is used in 4_2 and the other 55 are counted down in 4_3.
        if ( ATTutorial.currentPart == Tutorial.Part.part_4_2 || ATTutorial.currentPart == Tutorial.Part.part_4_3 )
        {
            if ( tilesTerrain.Contains( location ) )
            {
                tilesTerrain.Remove( location );

                if ( ATTutorial.currentPart == Tutorial.Part.part_4_2 )
                {
                    ATTutorial.NextPart();
                }
                else if (tilesTerrain.Count == 0)
                {
                    ATTutorial.NextPart ();
                }

                return true;
            }
        }
        else if ( ATTutorial.currentPart == Tutorial.Part.part_6_3 )
        {
            // Each matching coin cell is removed. NextPart runs when the 14th one goes, and a
            // repeat on a removed cell returns false.
            if ( tilesCoins.Contains( location ) )
            {
                tilesCoins.Remove( location );
				if (tilesCoins.Count == 0)
				{
					ATTutorial.NextPart();
				}
                return true;
            }
        }
        else if ( ATTutorial.currentPart == Tutorial.Part.part_7_3 )
        {
            if ( tilesSpikes.Contains( location ) )
            {
                tilesSpikes.Remove( location );
                if (tilesSpikes.Count == 0)
                {
                    ATTutorial.NextPart();
                }
                return true;
            }
        }
        else if ( ATTutorial.currentPart == Tutorial.Part.part_9_3 )
        {
            if ( tilesLadders.Contains( location ) )
            {
                tilesLadders.Remove( location );
                if (tilesLadders.Count == 0)
                {
                    ATTutorial.NextPart();
                }
                return true;
            }
        }
        else if ( ATTutorial.currentPart == Tutorial.Part.part_12_1 )
        {
            // The start and end cells are not removed. A single match advances, and because the
            // lists stay intact, the same cells can match again in the design steps.
            if ( tilesStartPoint.Contains( location ) )
            {
                ATTutorial.NextPart();

                return true;
            }
        }
        else if ( ATTutorial.currentPart == Tutorial.Part.part_13_1 )
        {
            if ( tilesEndPoint.Contains( location ) )
            {
                ATTutorial.NextPart();

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Each handler below advances only when its expected part is current. Calls in any other part
    /// are ignored, so repeated or early events do nothing.
    /// </summary>
    public void EventTerrainToolSelected()
    {
        if (ATTutorial.currentPart == Tutorial.Part.part_4_1)
        {
            ATTutorial.NextPart();
        }
    }

    /// <summary>
    /// Four separate test steps share this handler. In each of them, the Test button is enabled
    /// only during that part.
    /// </summary>
    public void EventTestGameplayMode()
    {
        if ( ATTutorial.currentPart == Tutorial.Part.part_5_2
                || ATTutorial.currentPart == Tutorial.Part.part_8_1
                || ATTutorial.currentPart == Tutorial.Part.part_19_1
                || ATTutorial.currentPart == Tutorial.Part.part_25_1 )
        {
            ATTutorial.NextPart();
        }
    }
    
    /// <summary>
    /// Pairs with EventTestGameplayMode: parts 5_3, 8_2, 19_2 and 25_2 each wait for the user to
    /// leave test play.
    /// </summary>
    public void EventStopTestGameplayMode()
    {
        if ( ATTutorial.currentPart == Tutorial.Part.part_5_3
            || ATTutorial.currentPart == Tutorial.Part.part_8_2
            || ATTutorial.currentPart == Tutorial.Part.part_19_2
            || ATTutorial.currentPart == Tutorial.Part.part_25_2 )
        {
            ATTutorial.NextPart();
        }
    }

    /// <summary>
    /// Creates a new guide overlay on the first editor sheet and points guidedWrapper at it.
    /// editorSheets must hold at least one sheet. Each call adds another child instance and keeps
    /// only the newest in guidedWrapper.
    /// </summary>
    public void EventEditMode()
    {
        PPEditorSheet editorSheet = pageController.editorSheets[0].GetComponent<PPEditorSheet>();
        guidedWrapper = NGUITools.AddChild(editorSheet.gameObject, Resources.Load<GameObject>("PP/Prefabs/GuideWrapper"));
        NGUITools.SetLayer(guidedWrapper, LayerMask.NameToLayer("NGUI Background"));
    }

	public void EventCoinToolSelected()
	{
		// Advances from part_6_2 once the coin tool is picked; part_6_3 then locks the tool
		// button.
		if ( ATTutorial.currentPart == Tutorial.Part.part_6_2 )
		{
			ATTutorial.NextPart();
		}
    }
    
    public void EventHazardsTabSelected()
	{
		// Advances from part_7_1 once the tab enabled in that part is opened.
		if ( ATTutorial.currentPart == Tutorial.Part.part_7_1 )
		{
			ATTutorial.NextPart();
		}
    }
    
    public void EventSpikeToolSelected()
	{
		// Advances from part_7_2 once the X tool, the only live one, is picked.
		if ( ATTutorial.currentPart == Tutorial.Part.part_7_2 )
		{
			ATTutorial.NextPart();
		}
    }

    public void EventInteractivesTabSelected()
	{
		// Advances from part_9_1 once tab 3 is opened.
		if ( ATTutorial.currentPart == Tutorial.Part.part_9_1 )
		{
			ATTutorial.NextPart();
		}
    }
    
    public void EventLadderToolSelected()
	{
		// Advances from part_9_2 once the dash tool is picked.
		if ( ATTutorial.currentPart == Tutorial.Part.part_9_2 )
		{
			ATTutorial.NextPart();
		}
    }

    public void EventGoalsTabSelected()
	{
		// Advances from part_10_1 once tab 4 is opened.
		if ( ATTutorial.currentPart == Tutorial.Part.part_10_1 )
		{
			ATTutorial.NextPart();
		}
    }
    
    public void EventCheckpointToolSelected()
	{
		// Advances from part_11_1 once the equal-pipe tool is picked.
		if ( ATTutorial.currentPart == Tutorial.Part.part_11_1 )
		{
			ATTutorial.NextPart();
		}
    }

    public void EventDesignMode()
    {
        // Advances from part_15_1 when the editor switches to design mode.
        if ( ATTutorial.currentPart == Tutorial.Part.part_15_1 )
        {
            ATTutorial.NextPart();
        }
    }
    
    /// <summary>
    /// Converts the grid location to (column, row), the same form as the target lists. Returns true
    /// only on a match in part_17_1 or part_18_1, and false in every other case.
    /// </summary>
    public bool EventCheckpointSelected( HAN.GridLocation location )
    {
        var location2 = new Vector2(location.column, location.row);

        if ( ATTutorial.currentPart == Tutorial.Part.part_17_1 )
        { 
            if ( tilesStartPoint.Contains( location2 ) )
            {
                ATTutorial.NextPart();

                return true;
            }
        }
        else if ( ATTutorial.currentPart == Tutorial.Part.part_18_1 )
        { 
            if ( tilesEndPoint.Contains( location2 ) )
            {
                ATTutorial.NextPart();

                return true;
            }
        }

        return false;
    }
    
    public void EventStartPointConfigured()
    {
        // Advances from part_17_2 once the start point option has been configured.
        if ( ATTutorial.currentPart == Tutorial.Part.part_17_2 )
        { 
            ATTutorial.NextPart();
        }
    }
    
    public void EventEndPointConfigured()
    {
        // Advances from part_18_2 once the end point option has been configured.
        if ( ATTutorial.currentPart == Tutorial.Part.part_18_2 )
        { 
            ATTutorial.NextPart();
        }
    }
    
    public void EventThemeChanged()
    {
        // Advances from part_21_1 on any theme change; which theme is chosen is not checked.
        if ( ATTutorial.currentPart == Tutorial.Part.part_21_1 )
        { 
            ATTutorial.NextPart();
        }
    }
    
    public void EventThemeColorChanged()
    {
        // Advances from part_22_1 on any theme colour change.
        if ( ATTutorial.currentPart == Tutorial.Part.part_22_1 )
        { 
            ATTutorial.NextPart();
        }
    }
        
    public void EventEnemyMenuOpened()
    {
        // Opening the enemy menu in part_23_1 advances to the step that waits for
        // EventEnemyToolUsed.
        if ( ATTutorial.currentPart == Tutorial.Part.part_23_1 )
        { 
            ATTutorial.NextPart();
        }
    }
     
    public void EventEnemyToolUsed()
    {
        // Advances from part_23_2 on the first use of an enemy tool.
        if ( ATTutorial.currentPart == Tutorial.Part.part_23_2 )
        { 
            ATTutorial.NextPart();
        }
    }
     
    public void EventHeroChanged()
    {
        // Advances from part_24_1 on any hero change.
        if ( ATTutorial.currentPart == Tutorial.Part.part_24_1 )
        { 
            ATTutorial.NextPart();
        }
    }

    public void EventAddMenuShown()
    {
        // Advances from part_28_1, the step where Add is the only live button.
        if ( ATTutorial.currentPart == Tutorial.Part.part_28_1 )
        {
            ATTutorial.NextPart();
        }
    }

    /// <summary>
    /// Sets guided mode directly instead of through TurnOnGuidedMode, so the zoom floor and the
    /// delayed pan-zoom shutoff are not applied. On the next frame, Update runs the part_29_1 case,
    /// which turns pan and zoom on and everything else off.
    /// </summary>
    public void EventSheetAddedToCanvas()
    {
        // Force tutorial on if we haven't seen it before
        if ( PlayerPrefs.HasKey( "didExplainSheetZoom" ) == false )
        {
            pageController.isGuidedMode = true;
            ATTutorial.SetTutorial( Tutorial.Part.part_29_1 );
        }
    }

    public void EventZoomedIntoEditMode()
    {
        if ( ATTutorial.currentPart == Tutorial.Part.part_29_1 )
        {
            // StartGuidedAtPart starts TurnOffPanZoomAfterDelay again. Stopping it by name right
            // after cancels that run and any earlier pending one, so pan and zoom stay on in
            // part_30_1 while the 2.75 zoom floor applies.
            StartGuidedAtPart( Tutorial.Part.part_30_1 );
            StopCoroutine("TurnOffPanZoomAfterDelay");
        }
    }
    
    public void EventCheatSheetUsed()
    {
        // Advances from part_30_1, where the cheat sheet button is the only live control.
        if ( ATTutorial.currentPart == Tutorial.Part.part_30_1 )
        {
            ATTutorial.NextPart();
        }
    }
    
    #region Part 28 Dialog
    
    public void EventSheetSizesMenuShown(){}
    #endregion
    
    #region Part 29 Dialog
    public void EventSheetAddedToStaging(){}
    #endregion

    #region Part 1 Dialog
    public void EventTerrainToolUsed(){}
    #endregion

    #region Part 5 Dialog
    #endregion

    #region Part 6 Dialog
    public void EventCollectiblesTabSelected(){}
    public void EventCollectiblesToolSelected(){}
    #endregion

    #region Part 8 Dialog
    public void EventCollectiblesToolUsed(){}
    public void EventCoinToolUsed(){}
    #endregion

    #region Part 7 Dialog

    public void EventSpecialBlocksToolSelected(){}
    public void EventSpecialBlocksToolUsed(){}
    public void EventHazardsToolSelected(){}
    public void EventHazardsToolUsed(){}

    #endregion

    #region Part 11 Dialog
    public void EventCheckpointToolUsed()
    {
        var totalCheckpointCount = 0;
        pageController.project.EnumerateAllSheets(delegate(ref HAN.Sheet sheet)
            {
                totalCheckpointCount += sheet.stillFeatures.checkpoints.Count;
            }
        );
    }
    #endregion

    #region Part 15 Dialog
    #endregion

    #region Part 18 Dialog
    public void EventEnemyToolSelected(){}
    #endregion

#endregion
}
