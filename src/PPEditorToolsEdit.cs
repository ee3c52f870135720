/*
 * Runs the editor's bottom toolbar and turns touches into edits of the active sheet's block grid.
 * Button handlers set toolbarMode, highlight buttons and decide whether one or two fingers pan the
 * canvas; FingerGestures events then send taps to a single-tap coroutine and drags to
 * handleSlideGestureWithVelocity. Both convert screen points to fractional cells with
 * screenPointToGlyphPoint and write values through updateEditorGridAt_withTool_Recurse, sharing
 * one sheet and one post-modification callback per batch. Each edit is bracketed by a history
 * snapshot that is popped if nothing changed, and a real change ends in updateDisplay, which
 * rebuilds the batched sprites.
 */
using UnityEngine;
using System.Collections;

// Custom code
using System.IO;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Security.Permissions;

/**
 * @brief   Controls the displaying and functionality of the Glyph editor tools
 * @see     PPEditorController
 */
public class PPEditorToolsEdit : MonoBehaviour
{
    #region Public Variables
    /// <summary>
    /// Awake fills pageControllerComponent by calling GetComponent&lt;PPEditorController&gt; on
    /// this reference, and the rest of the code uses both references for the same work: active
    /// sheet, guided mode, project data and scroll views. Awake dereferences it before anything
    /// else, so it has to be assigned in the Inspector or setup stops at the first line.
    /// </summary>
    public PPEditorController pageController;
    #endregion

    // Private component cache variables
    private PPEditorController pageControllerComponent;
    /// <summary>
    /// Awake overwrites this with the UIPanPinchZoom on the controller's sheet scroll view, so any
    /// Inspector value is replaced. Its minTouchCount is the switch between panning and drawing: 1
    /// while the pan tool is active so a single finger scrolls, 2 for every drawing tool so
    /// single-finger drags reach the gesture handler. Its twoFingerGestureInProgress flag makes
    /// FingerGestures_OnGestureEvent ignore every gesture during a pinch or two-finger pan.
    /// </summary>
    public UIPanPinchZoom panPinchController;

    #region Private Variables
    
    private float floorWidth;
    private float floorHeight;

    #endregion
    
    #region Unity Objects
    
    /// <summary>
    /// Parent of the tabs and the help panel. LateUpdate captures its resting local y into
    /// cheatSheetStartPosition; ShowCheatSheet slides it up by cheatSheetPositionDifference to
    /// uncover the help pages and HideCheatSheet slides it back to that resting y.
    /// </summary>
    public GameObject uiTabMenu;
    public GameObject uiButtonCheatSheet;
    
    public GameObject uiButtonTab1;
    public GameObject uiButtonTab2;
    public GameObject uiButtonTab3;
    public GameObject uiButtonTab4;
    
    public GameObject uiTabGroup1;
    public GameObject uiTabGroup2;
    public GameObject uiTabGroup3;
    public GameObject uiTabGroup4;
    /// <summary>
    /// Applied to every UISprite under a tab button: ActivateTab gives the chosen tab tabActiveTint
    /// with depth 3, DeactivateTab gives the others tabInactiveTint with depth 1, so the active tab
    /// draws in front of its neighbours.
    /// </summary>
    public Color tabActiveTint;
    public Color tabInactiveTint;
    
    public GameObject toolPan;
    public GameObject toolLine;
    public GameObject toolLineTerrain;
    public GameObject toolLinePlatform;
    public GameObject toolLinePlatformSpiked;
    public GameObject toolX;
    public GameObject toolSlashes;
    public GameObject toolBackslash;
    public GameObject toolSlash;
    public GameObject toolPlus;
    public GameObject toolDoublePipe;
    public GameObject toolEqual;
    public GameObject toolEqualPipe;
    public GameObject toolPipe;
    public GameObject toolDash;
    public GameObject toolXOutlined;
    public GameObject toolMove;
    public GameObject toolMoveUp;
    public GameObject toolMoveRight;
    public GameObject toolMoveDown;
    public GameObject toolMoveLeft;
    public GameObject toolSquare;
    public GameObject toolErase;
    public GameObject toolEraseAll;
    public GameObject toolEraseInside;
    public GameObject toolUndo;
    public GameObject toolRedo;
    public GameObject toolStampMode;

    public GameObject toolCaretBox;
    public GameObject toolCaretUpBox;
    public GameObject toolCaretRightBox;
    public GameObject toolCaretDownBox;
    public GameObject toolCaretLeftBox;
    public GameObject toolDoubleCaret;
    public GameObject toolDoubleCaretRight;
    public GameObject toolDoubleCaretLeft;
    public GameObject toolPlusBox;
    public GameObject toolDoublePipeBox;
    public GameObject toolQuadSquare;
    public GameObject toolDoubleSquare;
    public GameObject toolEqualPipeBox;

    /// <summary>
    /// Reset collapses each flyout in this array to local y 146 with a y scale of 0, the same
    /// closed pose the HideMenu methods tween to. The open poses are y 266 for the slash flyout and
    /// y 386 for the move and caret flyouts, always with a y scale of 1.
    /// </summary>
    public GameObject[] glyphFlyoutMenus;
    public GameObject menuMove;
    public GameObject menuErase;
    public GameObject menuSlash;
    public GameObject menuCaretBox;
    public GameObject menuDoubleCaretBox;
    public GameObject menuTerrain;

    public GameObject cheatSheetContainer;
    public GameObject cheatSheetContainer2;
    public GameObject cheatSheetScrollView;
    public GameObject cheatSheetArrowIndicator;
    /// <summary>
    /// A value of 0 means the resting height has not been read yet; LateUpdate keeps polling until
    /// it reads a non-zero y and then leaves it alone. ShowCheatSheet targets this value plus 214
    /// and HideCheatSheet targets this value itself.
    /// </summary>
    public float cheatSheetStartPosition;

    public GameObject glyphPrefab;
    
    #endregion
    
    #region Enums
    
    /// <summary>
    /// Selects how edits are written. Glyph writes individual parts of a cell with the grid's
    /// drawBlock, so a cell can hold a glyph and separate edges; Stamp writes whole blocks through
    /// the grid's stampMode_ calls and uses several different block values. This enum is distinct
    /// from global::EditorMode on the controller, which the code also reads; EditorModeGlyph and
    /// EditorModeStamp switch both together.
    /// </summary>
    public enum EditorMode
    {
        Glyph,
        Stamp
    }
    
    public EditorMode editorMode;
    public bool isActive;
    public bool isActiveMenuSlash;
    public bool isActiveMenuMove;
    public bool isActiveMenuErase;
    public bool isActiveMenuTerrain;
    public bool isActiveCheatSheet;
    public bool isActiveCheatSheetArrow;
    public bool isActiveMenuCaretBox;
    public bool isActiveMenuDoubleCaretBox;
    /// <summary>
    /// Number of the visible tab, 1 to 4. DeselectTools uses it to clear only that tab's own
    /// buttons, so during a tab change it must still name the old tab when DeselectTools runs.
    /// </summary>
    public int currentActiveTab;
    
    public HANProject hanProject;
    
    private GameObject[,,] visualGlyphGrids;
    private GameObject[,,] designerGlyphGrids;
    /// <summary>
    /// The active tool. toolId.None is the pan tool: taps do nothing and one finger scrolls, while
    /// any other value makes UpdateToolButtons demand two fingers for scrolling. Flyout sub-tools
    /// such as MoveUp are stored here directly, and GetButtonFromToolId maps them back to the
    /// flyout's parent button for highlighting.
    /// </summary>
    public toolId toolbarMode;
    private toolId toolbarModeEdit;
    private toolId toolbarModeLast;
    /// <summary>
    /// store pushes a snapshot of the active sheet's grid onto its undo stack before an edit, pop
    /// throws that snapshot away when the edit changed nothing, and undo and redo exchange the
    /// current grid with the top of the opposite stack. manageGlyphHistory carries out all four.
    /// </summary>
    private enum GlyphHistoryAction {undo, redo, store, pop};

    //For understanding the beginning, middle, or end of the fi sture (like a line)
    private ContinuousGesturePhase gesturePhasePan;
    
    //For checking the time of the last touch (for drag speed)
    private Vector2 lastGesturePosition;
    private float timeGesturePositionUpdated;
    private float timeGesturedEnded;
    
    //For tracking if the current gesture included any changes surface changes
    private bool gestureIncludedChanges;

    /// <summary>
    /// Remember the sub-tool last chosen in each flyout. Pressing a flyout's parent button puts its
    /// remembered value into toolbarMode unless a sub-tool of that flyout is already active, and
    /// UpdateMenuButtons rotates or re-skins the parent button to show it. Awake seeds move with
    /// MoveUp, slash with Slash, caret with CaretUpBox, double caret with DoubleCaretRight and
    /// terrain with Line.
    /// </summary>
    private toolId menuMoveDefault;
    private toolId menuEraseDefault;
    private toolId menuSlashDefault;
    private toolId menuCaretBoxDefault;
    private toolId menuDoubleCaretBoxDefault;
    private toolId menuTerrainDefault;

    /// <summary>
    /// Screen position of the previous drag sample, with Vector2.zero meaning none. Drag events use
    /// it as the start of the segment to draw and for the stroke direction;
    /// updatePrevousTouchPosition sets it only after a short delay and resetPreviousTouchPosition
    /// clears it once the finger rests.
    /// </summary>
    private Vector2 previousTouchPosition;
    /// <summary>
    /// Packs the sheet scroll view's local x and y into x and y and its x scale into z, recorded
    /// when a drawing drag starts.
    /// </summary>
    private Vector3 uiScrollViewPanAndZoomPrevious;    
    #endregion

    #region Static Variables

    /// <summary>
    /// Duration in seconds of every position and scale tween started here: toolbar, tab menu and
    /// flyouts.
    /// </summary>
    private float animationDuration = 0.1f;

    private float zoomScaleBlocks = 3.0f;
    private float zoomScaleLines = 7.0f;

    // Set the variables relating to the objects onscreen
    float canvasWidth = 1024f;
    float canvasHeight = 768f;
    /// <summary>
    /// The toolbar rests at local y 0 when shown and at minus this value when hidden; Reset and
    /// Hide park it at -110 with the default.
    /// </summary>
    public float bottomToolbarHeight = 110f;

    int blockCountWidth = 59;
    int blockCountHeight = 15;

    /// <summary>
    /// Instantiated only briefly by BuildGlyphBatchingDictionary to resolve sprite ids, so it needs
    /// a tk2dSprite component.
    /// </summary>
    public GameObject glyphSprtiePrefab;

    /// <summary>
    /// Cell size used by the edge thresholds in handleGestureAtLocation_WithVelocity, whereas
    /// spriteStepSize below is the spacing between cells used for converting points to cells and
    /// for placing sprites.
    /// </summary>
    Vector2 spriteSize = new Vector2(11f, 11f);
    Vector2 spriteScale = new Vector2(1f, 1f);
    /// <summary>
    /// Distance between neighbouring cells in scroll-view units: screenPointToGlyphPoint divides by
    /// it and updateGlyphForSheet multiplies column and row by it. For example column 2 is drawn at
    /// 5.1 + 2 × 10.98 = 27.06.
    /// </summary>
    Vector2 spriteStepSize = new Vector2(10.98f, 10.97f);

    /// <summary>
    /// Subtracted from every scroll-view point in screenPointToGlyphPoint before the division by
    /// the step, shifting the cell grid by 0.2 units in y.
    /// </summary>
    Vector2 floor1Offset = new Vector2(0f, 0.2f);
    /// <summary>
    /// Edge tolerances for the Glyph-mode line and eraser. A threshold t gives a band inside a cell
    /// from 11 / (2t) to 11 − 11 / (2t): the Mid values of 1.8 give 3.06 to 7.94 at normal zoom,
    /// and the plain values of 5 give 1.1 to 9.9 when the canvas scale is above 5, so deeper zoom
    /// accepts touches closer to the cell corners. toolLineThresholdAngle is the width in degrees
    /// of the direction sectors that choose between a horizontal and a vertical edge.
    /// </summary>
    float toolLineThresholdParallel = 5f;
    float toolLineThresholdPerpendicular = 5f;
    float toolLineThresholdAngle = 75f;

    float toolLineThresholdParallelMid = 1.8f;
    float toolLineThresholdPerpendicularMid = 1.8f;

    string spriteEmpty = "editor_sprite_empty";

    string spriteX = "editor_sprite_x";
    string spriteBackslash = "editor_sprite_slash";
    string spriteSlash = "editor_sprite_slash_right";
    string spritePlus = "editor_sprite_plus";
    string spriteDoublePipe = "editor_sprite_double_pipe";

    string spriteEqual = "editor_sprite_equal";
    string spriteEqualPipe = "editor_sprite_equal_pipe";
    string spritePipe = "editor_sprite_pipe";
    string spriteDash = "editor_sprite_dash";
    
    string spriteCaratUp = "editor_sprite_carat_up";
    string spriteCaratRight = "editor_sprite_carat_right";
    string spriteCaratDown = "editor_sprite_carat_down";
    string spriteCaratLeft = "editor_sprite_carat_left";

    string spriteSquare = "editor_sprite_square";

    string spriteOutline = "editor_sprite_outline";
    string spriteOutlineTop = "editor_sprite_outline_side_top";
    string spriteOutlineRight = "editor_sprite_outline_side_right";
    string spriteOutlineBottom = "editor_sprite_outline_side_bottom";
    string spriteOutlineLeft = "editor_sprite_outline_side_left";

    string spriteOutlineOpenTop = "editor_sprite_outline_open_top";
    string spriteOutlineOpenRight = "editor_sprite_outline_open_right";
    string spriteOutlineOpenBottom = "editor_sprite_outline_open_bottom";
    string spriteOutlineOpenLeft = "editor_sprite_outline_open_left";

    string spriteOutlineCornerTopRight = "editor_sprite_outline_corner_top_right";
    string spriteOutlineCornerBottomRight = "editor_sprite_outline_corner_bottom_right";
    string spriteOutlineCornerBottomLeft = "editor_sprite_outline_corner_bottom_left";
    string spriteOutlineCornerTopLeft = "editor_sprite_outline_corner_top_left";

    string spriteOutlineSplitHorizontal = "editor_sprite_outline_split_horizontal";
    string spriteOutlineSplitVertical = "editor_sprite_outline_split_vertical";
    List<tk2dBatchedSprite> batchedSpritesForSheet;
    public Dictionary<string, tk2dBatchedSprite> glyphSpritesForBatching;

    /// <summary>
    /// Height in local units the tab menu rises when the help panel opens: 186 + 28 = 214.
    /// </summary>
    private float cheatSheetPositionDifference = 186f + 28f;

    /// <summary>
    /// Delay in seconds before a drag sample becomes previousTouchPosition; five times it, 0.0425
    /// seconds, is how long the last position survives without a newer sample.
    /// </summary>
    private float previousTouchThreshold = 0.0085f;
    private float lastTapTime;
    
    /// <summary>
    /// Six flags, oldest first, one per recent press on the line button outside guided mode: true
    /// for an interval of at most 0.25 seconds, false for a longer one under 0.6 seconds.
    /// ToolButtonPressed creates it on first use and rebuilds it as six false flags after any gap
    /// of 0.6 seconds or more.
    /// </summary>
    private System.Collections.Generic.Queue<bool> tapPatternTracker;
    
    #endregion
    
    #region Lifecycle
    
    /// <summary>
    /// FingerGestures.OnGestureEvent is a static event, so a handler left subscribed would keep
    /// calling into this component after its object is destroyed; removing it here ends that.
    /// </summary>
    void OnDestroy()
    {
        glyphPrefab = null;
        FingerGestures.OnGestureEvent -= FingerGestures_OnGestureEvent;
    }

    /// <summary>
    /// Setup order matters: the batching dictionary is built before anything can redraw a sheet,
    /// Reset then lays out the toolbar, tabs and help text, and listeners are attached with NGUI's
    /// UIEventListener.Get, which adds the listener component to a button that lacks one. Flyout
    /// parents get handlers that open their menu, while every directly selectable tool, flyout
    /// sub-tools included, shares ToolButtonPressed.
    /// </summary>
    void Awake()
    {
        //Setup the glyph sheets
        pageControllerComponent = pageController.GetComponent<PPEditorController>();
        
        panPinchController = pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>();
    
        // Has to run before any updateDisplay in Edit mode, because editorActivateGlyphSprite
        // finds sprite templates only through glyphSpritesForBatching.
        BuildGlyphBatchingDictionary();
        Reset();

        UIEventListener.Get(uiButtonTab1).onClick += UITabPressed;
        UIEventListener.Get(uiButtonTab2).onClick += UITabPressed;
        UIEventListener.Get(uiButtonTab3).onClick += UITabPressed;
        UIEventListener.Get(uiButtonTab4).onClick += UITabPressed;
        UIEventListener.Get(uiButtonCheatSheet).onClick += CheatSheetButtonPressed;

        // ToolButtonPressed works out the tool from the sender with GetToolIdFromButton, so a new
        // tool button needs a branch there and in GetButtonFromToolId as well as a listener here.
        UIEventListener.Get(toolPan).onClick += ToolButtonPressed;
        UIEventListener.Get(toolLine).onClick += ToolButtonPressed;
        UIEventListener.Get(toolX).onClick += ToolButtonPressed;
        UIEventListener.Get(toolSlashes).onClick += ToolButtonPressed;
        UIEventListener.Get(toolBackslash).onClick += ToolButtonPressed;
        UIEventListener.Get(toolSlash).onClick += ToolButtonPressed;
        UIEventListener.Get(toolPlus).onClick += ToolButtonPressed;
        UIEventListener.Get(toolDoublePipe).onClick += ToolButtonPressed;
        UIEventListener.Get(toolEqual).onClick += ToolButtonPressed;
        UIEventListener.Get(toolEqualPipe).onClick += ToolButtonPressed;
        UIEventListener.Get(toolPipe).onClick += ToolButtonPressed;
        UIEventListener.Get(toolDash).onClick += ToolButtonPressed;
        UIEventListener.Get(toolXOutlined).onClick += ToolButtonPressed;
        UIEventListener.Get(toolMoveUp).onClick += ToolButtonPressed;
        UIEventListener.Get(toolMoveRight).onClick += ToolButtonPressed;
        UIEventListener.Get(toolMoveDown).onClick += ToolButtonPressed;
        UIEventListener.Get(toolMoveLeft).onClick += ToolButtonPressed;
        UIEventListener.Get(toolSquare).onClick += ToolButtonPressed;
        UIEventListener.Get(toolEraseAll).onClick += ToolButtonPressed;
        UIEventListener.Get(toolEraseInside).onClick += ToolButtonPressed;
        UIEventListener.Get(toolUndo).onClick += ToolUndoPressed;
        UIEventListener.Get(toolRedo).onClick += ToolRedoPressed;
        UIEventListener.Get(toolErase).onClick += ToolButtonPressed;
        UIEventListener.Get(toolStampMode).onClick += ToolStampModeButtonPressed;
        UIEventListener.Get(toolCaretUpBox).onClick += ToolButtonPressed;
        UIEventListener.Get(toolCaretRightBox).onClick += ToolButtonPressed;
        UIEventListener.Get(toolCaretDownBox).onClick += ToolButtonPressed;
        UIEventListener.Get(toolCaretLeftBox).onClick += ToolButtonPressed;
        UIEventListener.Get(toolDoubleCaretRight).onClick += ToolButtonPressed;
        UIEventListener.Get(toolDoubleCaretLeft).onClick += ToolButtonPressed;
        UIEventListener.Get(toolPlusBox).onClick += ToolButtonPressed;
        UIEventListener.Get(toolDoublePipeBox).onClick += ToolButtonPressed;
        UIEventListener.Get(toolQuadSquare).onClick += ToolButtonPressed;
        UIEventListener.Get(toolDoubleSquare).onClick += ToolButtonPressed;
        UIEventListener.Get(toolEqualPipeBox).onClick += ToolButtonPressed;

        // The three terrain variants do not change toolbarMode; they only set menuTerrainDefault,
        // which the Stamp-mode line tool reads when it writes.
        UIEventListener.Get(toolLineTerrain).onClick += LineSubToolPressed;
        UIEventListener.Get(toolLinePlatform).onClick += LineSubToolPressed;
        UIEventListener.Get(toolLinePlatformSpiked).onClick += LineSubToolPressed;

        // These flyout parents open their menu and restore the remembered sub-tool instead of
        // going through ToolButtonPressed.
        UIEventListener.Get(toolMove).onClick += MenuMovePressed;
        UIEventListener.Get(toolCaretBox).onClick += MenuCaretBoxPressed;
        UIEventListener.Get(toolDoubleCaret).onClick += MenuDoubleCaretBoxPressed;
        
        FingerGestures.OnGestureEvent += FingerGestures_OnGestureEvent;

        // NGUI's UICenterOnChild raises onCenter when the help scroll view settles on a page;
        // ToggleCheatSheetArrow then flips the arrow toward the other page.
        cheatSheetScrollView.GetComponent<UICenterOnChild>().onCenter += ToggleCheatSheetArrow;

        // Start on the pan tool with the first sub-tool of each flyout remembered.
        toolbarMode = toolId.None;
        menuMoveDefault = toolId.MoveUp;
        menuSlashDefault = toolId.Slash;
        menuCaretBoxDefault = toolId.CaretUpBox;
        menuDoubleCaretBoxDefault = toolId.DoubleCaretRight;
        menuTerrainDefault = toolId.Line;
    }

    /// <summary>
    /// Each call removes or adds exactly one subscription, and Awake has already added one. Adding
    /// twice makes every gesture run FingerGestures_OnGestureEvent twice, so EnableFingerGestures
    /// calls need to follow DisableFingerGestures calls one for one.
    /// </summary>
    public void DisableFingerGestures()
    {
        FingerGestures.OnGestureEvent -= FingerGestures_OnGestureEvent;
    }

    public void EnableFingerGestures()
    {
        FingerGestures.OnGestureEvent += FingerGestures_OnGestureEvent;
    }

    void Start()
    {
    }

    /// <summary>
    /// Polls every frame until the tab menu's local y reads non-zero and then keeps that value for
    /// the help panel slides. If ShowCheatSheet ran before then, it would aim at 214 above zero.
    /// </summary>
    void LateUpdate()
    {
        if (cheatSheetStartPosition == 0)
        {
            cheatSheetStartPosition = uiTabMenu.transform.localPosition.y;
        }
    }

    /// <summary>
    /// Builds one tk2dBatchedSprite template per editor sprite. Each name is resolved by briefly
    /// instantiating glyphSprtiePrefab and calling SetSprite, which yields the sprite id,
    /// collection and scale; the templates are then keyed by the sprite name the collection
    /// reports. editorActivateGlyphSprite copies a template for each drawn cell part, and the
    /// sheet's glyphBatcher draws the copies.
    /// </summary>
    private void BuildGlyphBatchingDictionary()
    {
        string[] spriteNames = new string[]{
        spriteEmpty,

        spriteX,
        spriteBackslash,
        spriteSlash,
        spritePlus,
        spriteDoublePipe,

        spriteEqual,
        spriteEqualPipe,
        spritePipe,
        spriteDash,

        spriteCaratUp,
        spriteCaratRight,
        spriteCaratDown,
        spriteCaratLeft,

        spriteSquare,

        spriteOutline,
        spriteOutlineTop,
        spriteOutlineRight,
        spriteOutlineBottom,
        spriteOutlineLeft,

        spriteOutlineOpenTop,
        spriteOutlineOpenRight,
        spriteOutlineOpenBottom,
        spriteOutlineOpenLeft,

        spriteOutlineCornerTopRight,
        spriteOutlineCornerBottomRight,
        spriteOutlineCornerTopLeft,
        spriteOutlineCornerBottomLeft,

        spriteOutlineSplitVertical,
        spriteOutlineSplitHorizontal
        };

        // Generate the sprites from their names and save their info into an array
        tk2dSprite[] spriteTemplates = new tk2dSprite[spriteNames.Length];
        // Unity's Destroy takes effect only at the end of the frame, so the sprite components kept
        // in spriteTemplates can still be read by the second loop within this same call.
        for (int index = 0; index < spriteNames.Length; index++)
        {
            GameObject tempObject = Instantiate(glyphSprtiePrefab) as GameObject;
            tk2dSprite sprite = tempObject.GetComponent<tk2dSprite>();
            sprite.SetSprite(spriteNames[index]);

            spriteTemplates[index] = sprite;
            Destroy(tempObject);
        }

        // Dictionary.Add throws on a duplicate key, so every name above must resolve to a
        // different sprite name. Lookups in editorActivateGlyphSprite use the field strings, so
        // those strings must equal the names the collection reports.
        glyphSpritesForBatching = new Dictionary<string, tk2dBatchedSprite>(spriteTemplates.Length);

        for (int index = 0; index < spriteTemplates.Length; index++)
        {
            tk2dBatchedSprite newBatchedSprite = new tk2dBatchedSprite();

            Debug.Log(spriteTemplates[index].CurrentSprite.name);
            newBatchedSprite.name = spriteTemplates[index].CurrentSprite.name;
            newBatchedSprite.position = Vector3.zero;
            newBatchedSprite.rotation = Quaternion.identity;
            newBatchedSprite.localScale = Vector3.one;
            newBatchedSprite.baseScale = spriteTemplates[index].scale;
            newBatchedSprite.relativeMatrix.SetTRS(Vector3.zero, Quaternion.identity, Vector3.one);
            
            newBatchedSprite.spriteId = spriteTemplates[index].spriteId;
            newBatchedSprite.spriteCollection = spriteTemplates[index].Collection;

            glyphSpritesForBatching.Add(newBatchedSprite.name, newBatchedSprite);
        }
    }

    //Resets the buttons to the default setting at the start
    void Reset()
    {
        currentActiveTab = 1;
        ResetCheatSheets();
        UpdateCheatSheet(null);
        transform.localPosition = new Vector3(transform.localPosition.x, bottomToolbarHeight * -1f, transform.localPosition.z);
        
        foreach (GameObject menu in glyphFlyoutMenus)
        {
            float menuHeight = menu.transform.localPosition.y - menu.GetComponent<UISprite>().height;
            // 146 is the closed height shared with the HideMenu methods; the y scale of 0 keeps
            // the menu invisible while it waits there.
            menu.transform.localPosition = new Vector3(menu.transform.localPosition.x, 146, menu.transform.localPosition.z);
            menu.transform.localScale = new Vector3(menu.transform.localScale.x, 0, menu.transform.localScale.z);
        }
        // The terrain flyout is only ever scaled, never moved, matching ShowMenuTerrain and
        // HideMenuTerrain.
        menuTerrain.transform.localScale = new Vector3(menuTerrain.transform.localScale.x, 0, menuTerrain.transform.localScale.z);
    }

    public void CheatSheetButtonPressed(GameObject sender)
    {
        ToggleCheatSheet();
    }

    /// <summary>
    /// A sender that is none of the four tabs changes no tab, but UpdateCheatSheet still returns
    /// the help panel to its first page.
    /// </summary>
    public void UITabPressed(GameObject sender)
    {
        if (sender == uiButtonTab1)
        {
            ActivateTab(1);
        }
        else if (sender == uiButtonTab2)
        {
            ActivateTab(2);    
        }
        else if (sender == uiButtonTab3)
        {
            ActivateTab(3);    
        }
        else if (sender == uiButtonTab4)
        {
            ActivateTab(4);    
        }
        
        // Has to run after ActivateTab: ActivateTab switches to the pan tool, which loads the pan
        // help page, and this call then replaces it with the tab's own page.
        UpdateCheatSheet(sender);
    }
    
    /// <summary>
    /// Order matters: flyouts close and DeselectTools clears the old tab's buttons while
    /// currentActiveTab still names it, ToolButtonPressed(toolPan) drops any drawing tool, and only
    /// then is the new tab tinted, shown and recorded. A number outside 1 to 4 still hides menus,
    /// selects pan and is stored in currentActiveTab, but shows no tab group.
    /// </summary>
    public void ActivateTab(int tabNumber)
    {
        HideMenus();
        DeselectTools();
        ToolButtonPressed(toolPan);
        // Reset placement happens in the Hide() call
        if (tabNumber == 1)
        {
            UISprite[] sprites = uiButtonTab1.GetComponentsInChildren<UISprite>();
            
            foreach (UISprite sprite in sprites)
            {
                sprite.depth = 3;
                sprite.color = tabActiveTint;
            }
            
            uiTabGroup1.SetActive(true);
            
            DeactivateTab(2);
            DeactivateTab(3);
            DeactivateTab(4);
            
            // In guided mode each tab reports its own event to guidedModeController: tab 1
            // collectibles, tab 2 hazards, tab 3 interactives, tab 4 goals.
            if(pageController.isGuidedMode)
            {
                pageController.guidedModeController.EventCollectiblesTabSelected();
            }
        }
        else if (tabNumber == 2)
        {
            UISprite[] sprites = uiButtonTab2.GetComponentsInChildren<UISprite>();
            
            foreach (UISprite sprite in sprites)
            {
                sprite.depth = 3;
                sprite.color = tabActiveTint;
            }
            
            uiTabGroup2.SetActive(true);
            
            DeactivateTab(1);
            DeactivateTab(3);
            DeactivateTab(4);
            
            if(pageController.isGuidedMode)
            {
                pageController.guidedModeController.EventHazardsTabSelected();
            }
        }
        else if (tabNumber == 3)
        {
            UISprite[] sprites = uiButtonTab3.GetComponentsInChildren<UISprite>();
            
            foreach (UISprite sprite in sprites)
            {
                sprite.depth = 3;
                sprite.color = tabActiveTint;
            }
            
            uiTabGroup3.SetActive(true);
            
            DeactivateTab(1);
            DeactivateTab(2);
            DeactivateTab(4);
            
            if(pageController.isGuidedMode)
            {
                pageController.guidedModeController.EventInteractivesTabSelected();
            }
        }
        else if (tabNumber == 4)
        {
            UISprite[] sprites = uiButtonTab4.GetComponentsInChildren<UISprite>();
            
            foreach (UISprite sprite in sprites)
            {
                sprite.depth = 3;
                sprite.color = tabActiveTint;
            }
            
            uiTabGroup4.SetActive(true);
            
            DeactivateTab(1);
            DeactivateTab(2);
            DeactivateTab(3);
            
            if(pageController.isGuidedMode)
            {
                pageController.guidedModeController.EventGoalsTabSelected();
            }
        }

        // Recorded last so that the DeselectTools calls above, including the one inside
        // ToolButtonPressed through UpdateToolButtons, still act on the previous tab's buttons.
        currentActiveTab = tabNumber;
        PPSoundManager.instance.PlaySound("button2");
    }
    
    /// <summary>
    /// Reverses ActivateTab's styling for one tab: depth 1, inactive tint and its tool group
    /// hidden. Numbers outside 1 to 4 are ignored.
    /// </summary>
    public void DeactivateTab(int tabNumber)
    {
        if(tabNumber == 1)
        {
            UISprite[] sprites = uiButtonTab1.GetComponentsInChildren<UISprite>();
            
            foreach (UISprite sprite in sprites)
            {
                sprite.depth = 1;
                sprite.color = tabInactiveTint;
            }
            
            uiTabGroup1.SetActive(false);
        }
        else if (tabNumber == 2)
        {
            UISprite[] sprites = uiButtonTab2.GetComponentsInChildren<UISprite>();
            
            foreach (UISprite sprite in sprites)
            {
                sprite.depth = 1;
                sprite.color = tabInactiveTint;
            }
            
            uiTabGroup2.SetActive(false);
        }
        else if (tabNumber == 3)
        {
            UISprite[] sprites = uiButtonTab3.GetComponentsInChildren<UISprite>();
            
            foreach (UISprite sprite in sprites)
            {
                sprite.depth = 1;
                sprite.color = tabInactiveTint;
            }
            
            uiTabGroup3.SetActive(false);
        }
        else if (tabNumber == 4)
        {    
            UISprite[] sprites = uiButtonTab4.GetComponentsInChildren<UISprite>();
            
            foreach (UISprite sprite in sprites)
            {
                sprite.depth = 1;
                sprite.color = tabInactiveTint;
            }
            
            uiTabGroup4.SetActive(false);
        }
    }
    
    /// <summary>
    /// The click sound plays in both directions; the state comes from isActiveCheatSheet, which
    /// only ShowCheatSheet and HideCheatSheet change.
    /// </summary>
    public void ToggleCheatSheet()
    {
        PPSoundManager.instance.PlaySound("button3");
        if (!isActiveCheatSheet)
        {
            ShowCheatSheet();
        }
        else
        {
            HideCheatSheet();
        }
    }
    
    /// <summary>
    /// Closes every flyout first so none stays open over the help pages, then slides the tab menu
    /// up 214 units above its resting height and turns the help button into a 20 × 20 arrow. In
    /// guided mode, opening the help counts as an event for the guided controller.
    /// </summary>
    public void ShowCheatSheet()
    {
        HideMenus();
        Vector3 startPos = new Vector3(uiTabMenu.transform.localPosition.x, cheatSheetStartPosition + cheatSheetPositionDifference, uiTabMenu.transform.localPosition.z);
        TweenPosition.Begin(uiTabMenu, animationDuration, startPos);
        UISprite cheatSheetButtonSprite = uiButtonCheatSheet.GetComponent<UISprite>();
        cheatSheetButtonSprite.spriteName = "icon_tab_arrow";
        cheatSheetButtonSprite.height = 20;
        cheatSheetButtonSprite.width = 20;
        isActiveCheatSheet = true;
        if (pageControllerComponent.isGuidedMode)
        {
            pageControllerComponent.guidedModeController.EventCheatSheetUsed();
        }
    }

    /// <summary>
    /// Also called from Hide and from a drawing tap, so the help pages close when the toolbar goes
    /// away or the user edits. It restores the 14 × 21 help icon and reports nothing to guided
    /// mode.
    /// </summary>
    public void HideCheatSheet()
    {
        Vector3 startPos = new Vector3(uiTabMenu.transform.localPosition.x, cheatSheetStartPosition, uiTabMenu.transform.localPosition.z);
        TweenPosition.Begin(uiTabMenu, animationDuration, startPos);
        UISprite cheatSheetButtonSprite = uiButtonCheatSheet.GetComponent<UISprite>();
        cheatSheetButtonSprite.spriteName = "icon_tab_help";
        cheatSheetButtonSprite.height = 21;
        cheatSheetButtonSprite.width = 14;
        isActiveCheatSheet = false;
    }
    
    public void Toggle()
    {
        if (!isActive)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Slides the toolbar up to y 0, hides the watermark on every PPEditorSheet under the sheet
    /// scroll view, and reapplies the current tool with UpdateToolButtons, which also sets the
    /// touch count for panning. The controller's add and toolbar buttons are hidden while the
    /// toolbar is up.
    /// </summary>
    public void Show()
    {
        Vector3 startPos = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
        TweenPosition.Begin(gameObject, animationDuration, startPos);
        isActive = true;
        
        PPEditorSheet[] sheets = pageController.sheetCanvasScrollView.GetComponentsInChildren<PPEditorSheet>();

        foreach (PPEditorSheet sheet in sheets)
        {
            sheet.HideWatermark();
        }
        
        UpdateToolButtons();
        pageControllerComponent.buttonAddPressedHide();
        pageControllerComponent.HideToolbarButton();
    }

    /// <summary>
    /// toolbarMode is kept, so a later Show restores the same tool. minTouchCount goes back to 1
    /// here so a single finger pans while nothing can draw; FingerGestures_OnGestureEvent also
    /// ignores gestures while isActive is false.
    /// </summary>
    public void Hide()
    {
        HideMenus();
        HideCheatSheet();
        Vector3 startPos = new Vector3(transform.localPosition.x, bottomToolbarHeight * -1f, transform.localPosition.z);
        TweenPosition.Begin(gameObject, animationDuration, startPos);
        isActive = false;
        UpdateToolButtons();
        
        //Reset the panPinchController to the default
        pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().minTouchCount = 1;
        
        pageController.ShowToolbarButton();
    }
    
    /// <summary>
    /// Each Hide call tweens its menu to the closed pose even if it is already closed and resets
    /// the matching active flag.
    /// </summary>
    private void HideMenus()
    {
        HideMenuSlash();
        HideMenuMove();
        HideMenuCaretBox();
        HideMenuDoubleCaretBox();
        HideMenuTerrain();
    }

    /// <summary>
    /// Returns the help panel to page one: the second page and its arrow are hidden and the scroll
    /// view is reset, so each UpdateCheatSheet starts from a single page and enables the second
    /// only for tools that have one.
    /// </summary>
    public void ResetCheatSheets()
    {
        cheatSheetArrowIndicator.SetActive(false);
        cheatSheetContainer2.SetActive(false);
        cheatSheetScrollView.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// The arrow's x scale is -1 while the first page is centred and 1 on any other page, mirroring
    /// it to point toward the page not shown.
    /// </summary>
    private void ToggleCheatSheetArrow(GameObject centeredObject)
    {
        if(centeredObject == cheatSheetContainer)
        {
            cheatSheetArrowIndicator.GetComponent<UISprite>().transform.SetScaleX(-1f);
        }
        else
        {
            cheatSheetArrowIndicator.GetComponent<UISprite>().transform.SetScaleX(1f);
        }
    }
    
    /// <summary>
    /// Opening loads the slash help page and marks the slashes button selected; closing only clears
    /// that mark and leaves toolbarMode unchanged.
    /// </summary>
    public void ToggleMenuSlash()
    {
        if (!isActiveMenuSlash)
        {
            ShowMenuSlash();
            UpdateCheatSheet(toolSlash);
            toolSlashes.GetComponent<UIControlStateManager>().setSelected(true);
        }
        else
        {
            HideMenuSlash();
            toolSlashes.GetComponent<UIControlStateManager>().setSelected(false);
        }
    }
    
    /// <summary>
    /// HideMenus runs first so at most one flyout is open; the slash flyout opens at y 266, lower
    /// than the move and caret flyouts at 386.
    /// </summary>
    public void ShowMenuSlash()
    {
        HideMenus();
        GameObject menu = menuSlash;
        Vector3 endScale = new Vector3(menu.transform.localScale.x, 1, menu.transform.localScale.z);
        Vector3 startPos = new Vector3(menu.transform.localPosition.x, 266, menu.transform.localPosition.z);
        TweenPosition.Begin(menu, animationDuration, startPos);
        TweenScale.Begin(menu, animationDuration, endScale);
        isActiveMenuSlash = true;
    }

    public void HideMenuSlash()
    {
        GameObject menu = menuSlash;
        Vector3 endScale = new Vector3(menu.transform.localScale.x, 0, menu.transform.localScale.z);
        Vector3 startPos = new Vector3(menu.transform.localPosition.x, 146, menu.transform.localPosition.z);
        TweenPosition.Begin(menu, animationDuration, startPos);
        TweenScale.Begin(menu, animationDuration, endScale);
        isActiveMenuSlash = false;
    }
    
    /// <summary>
    /// Opening loads the moving-blocks help and marks the move button selected. MenuMovePressed
    /// calls this right after HideMenus has cleared isActiveMenuMove, so from there it always takes
    /// the opening branch.
    /// </summary>
    public void ToggleMenuMove()
    {
        if (!isActiveMenuMove)
        {
            ShowMenuMove();
            UpdateCheatSheet(toolMove);
            toolMove.GetComponent<UIControlStateManager>().setSelected(true);
        }
        else
        {
            HideMenuMove();
            toolMove.GetComponent<UIControlStateManager>().setSelected(false);
        }
    }
    
    public void ShowMenuMove()
    {
        HideMenus();
        GameObject menu = menuMove;
        Vector3 endScale = new Vector3(menu.transform.localScale.x, 1, menu.transform.localScale.z);
        Vector3 startPos = new Vector3(menu.transform.localPosition.x, 386, menu.transform.localPosition.z);
        TweenPosition.Begin(menu, animationDuration, startPos);
        TweenScale.Begin(menu, animationDuration, endScale);
        isActiveMenuMove = true;
    }
    
    public void HideMenuMove()
    {
        GameObject menu = menuMove;
        Vector3 endScale = new Vector3(menu.transform.localScale.x, 0, menu.transform.localScale.z);
        Vector3 startPos = new Vector3(menu.transform.localPosition.x, 146, menu.transform.localPosition.z);
        TweenPosition.Begin(menu, animationDuration, startPos);
        TweenScale.Begin(menu, animationDuration, endScale);
        isActiveMenuMove = false;
    }
    
    /// <summary>
    /// Same pattern as ToggleMenuMove for the caret-box flyout, loading the spring launcher help
    /// page when opening; MenuCaretBoxPressed also clears the flag just before calling it.
    /// </summary>
    public void ToggleMenuCaretBox()
    {
        if (!isActiveMenuCaretBox)
        {
            ShowMenuCaretBox();
            UpdateCheatSheet(toolCaretBox);
            toolCaretBox.GetComponent<UIControlStateManager>().setSelected(true);
        }
        else
        {
            HideMenuCaretBox();
            toolCaretBox.GetComponent<UIControlStateManager>().setSelected(false);
        }
    }
    
    public void ShowMenuCaretBox()
    {
        HideMenus();
        GameObject menu = menuCaretBox;
        Vector3 endScale = new Vector3(menu.transform.localScale.x, 1, menu.transform.localScale.z);
        Vector3 startPos = new Vector3(menu.transform.localPosition.x, 386, menu.transform.localPosition.z);
        TweenPosition.Begin(menu, animationDuration, startPos);
        TweenScale.Begin(menu, animationDuration, endScale);
        isActiveMenuCaretBox = true;
    }
    
    public void HideMenuCaretBox()
    {
        GameObject menu = menuCaretBox;
        Vector3 endScale = new Vector3(menu.transform.localScale.x, 0, menu.transform.localScale.z);
        Vector3 startPos = new Vector3(menu.transform.localPosition.x, 146, menu.transform.localPosition.z);
        TweenPosition.Begin(menu, animationDuration, startPos);
        TweenScale.Begin(menu, animationDuration, endScale);
        isActiveMenuCaretBox = false;
    }
    
    public void ToggleMenuDoubleCaretBox()
    {
        if (!isActiveMenuDoubleCaretBox)
        {
            ShowMenuDoubleCaretBox();
            toolDoubleCaret.GetComponent<UIControlStateManager>().setSelected(true);
            UpdateCheatSheet(toolDoubleCaret);
        }
        else
        {
            HideMenuDoubleCaretBox();
            toolDoubleCaret.GetComponent<UIControlStateManager>().setSelected(false);
        }
    }
    
    public void ShowMenuDoubleCaretBox()
    {
        HideMenus();
        GameObject menu = menuDoubleCaretBox;
        Vector3 endScale = new Vector3(menu.transform.localScale.x, 1, menu.transform.localScale.z);
        Vector3 startPos = new Vector3(menu.transform.localPosition.x, 386, menu.transform.localPosition.z);
        TweenPosition.Begin(menu, animationDuration, startPos);
        TweenScale.Begin(menu, animationDuration, endScale);
        isActiveMenuCaretBox = true;
    }
    
    public void HideMenuDoubleCaretBox()
    {
        GameObject menu = menuDoubleCaretBox;
        Vector3 endScale = new Vector3(menu.transform.localScale.x, 0, menu.transform.localScale.z);
        Vector3 startPos = new Vector3(menu.transform.localPosition.x, 146, menu.transform.localPosition.z);
        TweenPosition.Begin(menu, animationDuration, startPos);
        TweenScale.Begin(menu, animationDuration, endScale);
        isActiveMenuCaretBox = false;
    }
    
    /// <summary>
    /// Reached only in Stamp mode, from ToolButtonPressed when the line button is pressed outside
    /// guided mode. No help page is loaded here because ToolButtonPressed has already loaded the
    /// line page.
    /// </summary>
    public void ToggleMenuTerrain()
    {
        if (!isActiveMenuTerrain)
        {
            ShowMenuTerrain();
            toolLine.GetComponent<UIControlStateManager>().setSelected(true);
        }
        else
        {
            HideMenuTerrain();
            toolLine.GetComponent<UIControlStateManager>().setSelected(false);
        }
    }
    
    /// <summary>
    /// Only the y scale is tweened; the terrain flyout keeps the position it has in the scene.
    /// </summary>
    public void ShowMenuTerrain()
    {
        HideMenus();
        GameObject menu = menuTerrain;
        Vector3 endScale = new Vector3(menu.transform.localScale.x, 1, menu.transform.localScale.z);
        TweenScale.Begin(menu, animationDuration, endScale);
        isActiveMenuTerrain = true;
    }
    
    public void HideMenuTerrain()
    {
        GameObject menu = menuTerrain;
        Vector3 endScale = new Vector3(menu.transform.localScale.x, 0, menu.transform.localScale.z);
        TweenScale.Begin(menu, animationDuration, endScale);
        isActiveMenuTerrain = false;
    }
    

    /// <summary>
    /// Several tools share one button: every slash, move, caret-box and double-caret variant maps
    /// to its flyout parent, so the parent is what UpdateToolButtons highlights. Ids with no
    /// branch, such as Platform, PlatformSpiked or Equal, give null, so callers that select the
    /// returned button need toolbarMode to be one of the listed ids.
    /// </summary>
    private GameObject GetButtonFromToolId(toolId toolId)
    {
         if (toolId == global::toolId.None) { return toolPan; }
         else if (toolId == global::toolId.Line) { return toolLine; }
         else if (toolId == global::toolId.X) { return toolX; }
         else if (toolId == global::toolId.Slashes) { return toolSlashes; }
         else if (toolId == global::toolId.Backslash) { return toolSlashes; }
         else if (toolId == global::toolId.Slash) { return toolSlashes; }
         else if (toolId == global::toolId.Plus) { return toolPlus; }
         else if (toolId == global::toolId.DoublePipe) { return toolDoublePipe; }
         else if (toolId == global::toolId.EqualBox) { return toolEqual; }
         else if (toolId == global::toolId.EqualPipe) { return toolEqualPipe; }
         else if (toolId == global::toolId.PipeBox) { return toolPipe; }
         else if (toolId == global::toolId.DashBox) { return toolDash; }
         else if (toolId == global::toolId.Ladder) { return toolXOutlined; }
         else if (toolId == global::toolId.Move) { return toolMove; }
         else if (toolId == global::toolId.MoveUp) { return toolMove; }
         else if (toolId == global::toolId.MoveRight) { return toolMove; }
         else if (toolId == global::toolId.MoveDown) { return toolMove; }
         else if (toolId == global::toolId.MoveLeft) { return toolMove; }
         else if (toolId == global::toolId.Square) { return toolSquare; }
         else if (toolId == global::toolId.Erase) { return toolErase; }
         else if (toolId == global::toolId.EraseAll) { return toolEraseAll; }
         else if (toolId == global::toolId.EraseInside) { return toolEraseInside; }
         else if (toolId == global::toolId.CaretBox) { return toolCaretBox; }
         else if (toolId == global::toolId.CaretUpBox) { return toolCaretBox; }
         else if (toolId == global::toolId.CaretRightBox) { return toolCaretBox; }
         else if (toolId == global::toolId.CaretDownBox) { return toolCaretBox; }
         else if (toolId == global::toolId.CaretLeftBox) { return toolCaretBox; }
         else if (toolId == global::toolId.DoubleCaret) { return toolDoubleCaret; }
         else if (toolId == global::toolId.DoubleCaretRight) { return toolDoubleCaret; }
         else if (toolId == global::toolId.DoubleCaretLeft) { return toolDoubleCaret; }
         else if (toolId == global::toolId.PlusBox) { return toolPlusBox; }
         else if (toolId == global::toolId.DoublePipeBox) { return toolDoublePipeBox; }
         else if (toolId == global::toolId.QuadSquare) { return toolQuadSquare; }
         else if (toolId == global::toolId.DoubleSquare) { return toolDoubleSquare; }
         else if (toolId == global::toolId.EqualPipeBox) { return toolEqualPipeBox; }
         
        return null;
    }
    
    /// <summary>
    /// The inverse lookup, by reference comparison with the pressed object. Several buttons yield
    /// the boxed variant of their tool: toolEqual gives EqualBox, toolPipe PipeBox, toolDash
    /// DashBox and toolXOutlined Ladder, while toolSlashes gives Slash. A null or unknown button
    /// gives None, which ToolButtonPressed treats as the pan tool.
    /// </summary>
    private toolId GetToolIdFromButton(GameObject button)
    {
        if (button == toolPan) { return toolId.None; }
        else if (button == toolLine) { return toolId.Line; }
        else if (button == toolX) { return toolId.X; }
        else if (button == toolSlashes) { return toolId.Slash; }
        else if (button == toolBackslash) { return toolId.Backslash; }
        else if (button == toolSlash) { return toolId.Slash; }
        else if (button == toolPlus) { return toolId.Plus; }
        else if (button == toolDoublePipe) { return toolId.DoublePipe; }
        else if (button == toolEqual) { return toolId.EqualBox; }
        else if (button == toolEqualPipe) { return toolId.EqualPipe; }
        else if (button == toolPipe) { return toolId.PipeBox; }
        else if (button == toolDash) { return toolId.DashBox; }
        else if (button == toolXOutlined) { return toolId.Ladder; }
        else if (button == toolMove) { return toolId.Move; }
        else if (button == toolMoveUp) { return toolId.MoveUp; }
        else if (button == toolMoveRight) { return toolId.MoveRight; }
        else if (button == toolMoveDown) { return toolId.MoveDown; }
        else if (button == toolMoveLeft) { return toolId.MoveLeft; }
        else if (button == toolSquare) { return toolId.Square; }
        else if (button == toolErase) { return toolId.Erase; }
        else if (button == toolEraseAll) { return toolId.EraseAll; }
        else if (button == toolEraseInside) { return toolId.EraseInside; }
        else if (button == toolEraseInside) { return toolId.EraseInside; }
        else if (button == toolCaretBox) { return toolId.CaretBox; }
        else if (button == toolCaretUpBox) { return toolId.CaretUpBox; }
        else if (button == toolCaretRightBox) { return toolId.CaretRightBox; }
        else if (button == toolCaretDownBox) { return toolId.CaretDownBox; }
        else if (button == toolCaretLeftBox) { return toolId.CaretLeftBox; }
        else if (button == toolDoubleCaret) { return toolId.DoubleCaret; }
        else if (button == toolDoubleCaretRight) { return toolId.DoubleCaretRight; }
        else if (button == toolDoubleCaretLeft) { return toolId.DoubleCaretLeft; }
        else if (button == toolPlusBox) { return toolId.PlusBox; }
        else if (button == toolDoublePipeBox) { return toolId.DoublePipeBox; }
        else if (button == toolQuadSquare) { return toolId.QuadSquare; }
        else if (button == toolDoubleSquare) { return toolId.DoubleSquare; }
        else if (button == toolEqualPipeBox) { return toolId.EqualPipeBox; }

        return toolId.None;
    }
    
    // Set the block data depending on buttonID 
    private int GetBlockFromToolId(toolId id)
    {
        int sendData = 0;

        switch (id)
        {
            case (toolId.X):
                sendData = 64;  //X
                break;
            case (toolId.Slash):
                // In Stamp mode both slash directions write the same value, 4032; in Glyph mode
                // slash and backslash differ, 32 and 48.
                if (editorMode == EditorMode.Stamp)
                {
                    sendData = 4032;  //Slash
                }
                else
                {
                    sendData = 32;  //Slash
                }
                break;
            case (toolId.Backslash):
                if (editorMode == EditorMode.Stamp)
                {
                    sendData = 4032;    //Backslash
                }
                else
                {
                    sendData = 48;  //Backslash
                }
                break;
            case (toolId.Plus):
                sendData = 144;  //Plus
                break;
            case (toolId.DoublePipe):
                sendData = 96;  //Double Pipe
                break;
            case (toolId.Equal):
                sendData = 128;  //Equal
                break;
            case (toolId.EqualBox):
                sendData = 128 + 15;  //Equal Box
                break;
            case (toolId.EqualPipe):
                sendData = 224;  //Equal Pipe
                break;
            case (toolId.Pipe):
                sendData = 80;  //Single Pipe
                break;
            case (toolId.PipeBox):
                sendData = 80 + 15;  //Pipe Box
                break;
            case (toolId.Dash):
                sendData = 112;  //Dash
                break;
            case (toolId.DashBox):
                sendData = 112 + 15;  //Dash Box
                break;
            case (toolId.MoveUp):
                sendData = 160;  //Move Up
                break;
            case (toolId.MoveRight):
                sendData = 208;  //Move Right
                break;
            case (toolId.MoveDown):
                sendData = 176;  //Move Down
                break;
            case (toolId.MoveLeft):
                sendData = 192;  //Move Left
                break;
            case (toolId.Square):
                sendData = 16;  //Square
                break;
            case (toolId.EraseAll):
                sendData = 0;  //clear everything
                break;
            case (toolId.EraseInside):
                sendData = 0;  //clear internal data
                break;
            case (toolId.Ladder):
                sendData = 64 + 15;  //Ladder
                break;
            case (toolId.CaretUpBox):
                sendData = 160 + 15;  //Up Caret Box
                break;
            case (toolId.CaretRightBox):
                sendData = 208 + 15;  //Right Caret Box
                break;
            case (toolId.CaretDownBox):
                sendData = 176 + 15;  //Down Caret Box
                break;
            case (toolId.CaretLeftBox):
                sendData = 192 + 15;  //Left Caret Box
                break;
            case (toolId.DoubleCaretRight):
                sendData = 208 + 15;  //Right Double Caret Box
                break;
            case (toolId.DoubleCaretLeft):
                sendData = 192 + 15;  //Left Double Caret Box
                break;
            case (toolId.PlusBox):
                sendData = 144 + 15;  //Plus Box
                break;
            case (toolId.DoublePipeBox):
                sendData = 96 + 15;  //Double Pipe Box
                break;
            // QuadSquare and DoubleSquare give the plain square value here; the single-tap handler
            // writes them itself across two or four cells, so only a drag uses this value, one
            // cell per sample.
            case (toolId.QuadSquare):
                sendData = 16;  //Quad Square
                break;
            case (toolId.DoubleSquare):
                sendData = 16;  //Double Square
                break;
            case (toolId.EqualPipeBox):
                sendData = 224 + 15;  //Equal Pipe Box
                break;
        }
        return sendData;
    }
    
    /// <summary>
    /// Clears the selection mark of the pan, line and erase buttons and of the current tab's own
    /// buttons only; buttons on other tabs keep their state. Callers that change tabs must run this
    /// before currentActiveTab changes.
    /// </summary>
    private void DeselectTools()
    {
        toolPan.GetComponent<UIControlStateManager>().setSelected(false);
        toolLine.GetComponent<UIControlStateManager>().setSelected(false);
        
        toolErase.GetComponent<UIControlStateManager>().setSelected(false);
        
        if(currentActiveTab == 1)
        {
            //tab 1 unique tools
            toolPlus.GetComponent<UIControlStateManager>().setSelected(false);
            toolPlusBox.GetComponent<UIControlStateManager>().setSelected(false);
            toolDoublePipe.GetComponent<UIControlStateManager>().setSelected(false);
            toolSquare.GetComponent<UIControlStateManager>().setSelected(false);
        }
        else if (currentActiveTab == 2)
        {
            //tab 2 unique tools
            toolX.GetComponent<UIControlStateManager>().setSelected(false);
            toolSlashes.GetComponent<UIControlStateManager>().setSelected(false);
            toolPipe.GetComponent<UIControlStateManager>().setSelected(false);
            toolXOutlined.GetComponent<UIControlStateManager>().setSelected(false);
        }
        else if (currentActiveTab == 3)
        {
            //tab 3 unique tools
            toolCaretBox.GetComponent<UIControlStateManager>().setSelected(false);
            toolDash.GetComponent<UIControlStateManager>().setSelected(false);
            toolDoubleCaret.GetComponent<UIControlStateManager>().setSelected(false);
            toolDoublePipeBox.GetComponent<UIControlStateManager>().setSelected(false);
            toolMove.GetComponent<UIControlStateManager>().setSelected(false);
            toolEqual.GetComponent<UIControlStateManager>().setSelected(false);
        }
        else if (currentActiveTab == 4)
        {
            //tab 4 unique tools
            toolEqualPipe.GetComponent<UIControlStateManager>().setSelected(false);
            toolQuadSquare.GetComponent<UIControlStateManager>().setSelected(false);
            toolDoubleSquare.GetComponent<UIControlStateManager>().setSelected(false);
            toolEqualPipeBox.GetComponent<UIControlStateManager>().setSelected(false);
        }
    }

    /// <summary>
    /// Brings the flyout parent buttons in line with their remembered sub-tools: each parent's icon
    /// is rotated about z, 0 degrees for up, -90 for right, 180 for down and 90 for left, with the
    /// double caret using 0 for right and 180 for left, and then updateDisplay is called on its
    /// UIControlStateManager. In Stamp mode the line button is also re-skinned for the remembered
    /// terrain variant.
    /// </summary>
    private void UpdateMenuButtons()
    {
        if (menuMoveDefault == toolId.MoveUp)
        {
            // Rotation is applied to the parent's first child, so each flyout parent needs its
            // icon as child 0.
            toolMove.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else if (menuMoveDefault == toolId.MoveRight)
        {
            toolMove.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
        }
        else if (menuMoveDefault == toolId.MoveDown)
        {
            toolMove.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
        }
        else if (menuMoveDefault == toolId.MoveLeft)
        {
            toolMove.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        }
        
        toolMove.GetComponent<UIControlStateManager>().updateDisplay();
        
        if (menuCaretBoxDefault == toolId.CaretUpBox)
        {
            toolCaretBox.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else if (menuCaretBoxDefault == toolId.CaretRightBox)
        {
            toolCaretBox.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
        }
        else if (menuCaretBoxDefault == toolId.CaretDownBox)
        {
            toolCaretBox.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
        }
        else if (menuCaretBoxDefault == toolId.CaretLeftBox)
        {
            toolCaretBox.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        }
        
        toolCaretBox.GetComponent<UIControlStateManager>().updateDisplay();

        if (menuDoubleCaretBoxDefault == toolId.DoubleCaretRight)
        {
            toolDoubleCaret.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else if (menuDoubleCaretBoxDefault == toolId.DoubleCaretLeft)
        {
            toolDoubleCaret.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
        }

        toolDoubleCaret.GetComponent<UIControlStateManager>().updateDisplay();

        // Only Stamp mode writes these sprite names; EditorModeGlyph writes the Glyph-mode line
        // sprites back when leaving it.
        if (editorMode == EditorMode.Stamp)
        {
            //Update the line tool button on the toolbar
            UIControlStateManager buttonState = toolLine.GetComponent<UIControlStateManager>();
            if (menuTerrainDefault == toolId.Line)
            {
                buttonState.spriteNormal = "editor_stamp_line_normal";
                buttonState.spriteHighlighted = "editor_stamp_line_active";
                buttonState.spriteDisabled = "editor_stamp_line_normal";
                buttonState.spriteSelected = "editor_stamp_line_active";
            }
            else if (menuTerrainDefault == toolId.Platform)
            {
                buttonState.spriteNormal = "editor_stamp_platform_normal";
                buttonState.spriteHighlighted = "editor_stamp_platform_active";
                buttonState.spriteDisabled = "editor_stamp_platform_normal";
                buttonState.spriteSelected = "editor_stamp_platform_active";
            }
            else if (menuTerrainDefault == toolId.PlatformSpiked)
            {
                buttonState.spriteNormal = "editor_stamp_platform_spike_normal";
                buttonState.spriteHighlighted = "editor_stamp_platform_spike_active";
                buttonState.spriteDisabled = "editor_stamp_platform_spike_normal";
                buttonState.spriteSelected = "editor_stamp_platform_spike_active";
            }
            
            buttonState.updateDisplay();
        }
    }

    /// <summary>
    /// All help text goes through Language.Get with this fixed second argument; UpdateCheatSheet
    /// passes its keys exactly as written, so they must match the language data.
    /// </summary>
    string Localize(string key)
    {
        return Language.Get(key, "CREATE, ACCOUNTS, ARCADE");
    }

    /// <summary>
    /// Fills the help panel for the given sender: page one takes its icon from the first UISprite
    /// and its title and description from the first and second UILabel under cheatSheetContainer,
    /// so that container needs at least two labels in that order. Moving blocks, barrier switch and
    /// line also fill and show the second page. null gives the welcome page; a sender with no
    /// branch, such as toolErase or toolEraseInside, leaves the previous text while
    /// ResetCheatSheets still returns to page one.
    /// </summary>
    public void UpdateCheatSheet(GameObject sender = null)
    {
        ResetCheatSheets();
        
        UISprite iconSprite = cheatSheetContainer.GetComponentInChildren<UISprite>();
        UILabel titleLabel = cheatSheetContainer.GetComponentsInChildren<UILabel>()[0];
        UILabel descriptionLabel = cheatSheetContainer.GetComponentsInChildren<UILabel>()[1];
        string toolName = "";
        
        if (sender == null)
        {
            toolName = "editor_tool_default";
            iconSprite.spriteName = "cheat_sheet_welcome";
            titleLabel.text = Localize("WELCOME_TO_THE_");
            descriptionLabel.text = Localize("USE_THIS_GUIDE_");
        }
        else if (sender == toolCaretBox || sender == toolCaretUpBox || sender == toolCaretRightBox || sender == toolCaretDownBox || sender == toolCaretLeftBox)
        {
            toolName = "editor_tool_caret_box";
            iconSprite.spriteName = "cheat_sheet_spring_launcher";
            titleLabel.text = Localize("SPRING_LAUNCHER");
            descriptionLabel.text = Localize("USE_THESE_SPRIN");
        }
        else if (sender == toolDash)
        {
            toolName = "editor_tool_dash";
            iconSprite.spriteName = "cheat_sheet_ladders_monkey_bars";
            titleLabel.text = Localize("LADDERS_AND_VIN");
            descriptionLabel.text = Localize("USE_LADDERS_AND");
        }
        else if (sender == toolDoubleCaret || sender == toolDoubleCaretLeft || sender == toolDoubleCaretRight)
        {
            toolName = "editor_tool_double_caret";
            iconSprite.spriteName = "cheat_sheet_treadmills";
            titleLabel.text = Localize("TREADMILLS");
            descriptionLabel.text = Localize("TREADMILLS_WILL");
        }
        else if (sender == toolDoublePipeBox)
        {
            toolName = "editor_tool_double_pipe_box";
            iconSprite.spriteName = "cheat_sheet_secret_passages";
            titleLabel.text = Localize("SECRET_PASSAGES");
            descriptionLabel.text = Localize("THESE_ARE_BLOCK");
        }
        else if (sender == toolMove || sender == toolMoveDown || sender == toolMoveUp || sender == toolMoveLeft || sender == toolMoveRight)
        {
            toolName = "editor_tool_caret";
            iconSprite.spriteName = "cheat_sheet_moving_blocks";
            titleLabel.text = Localize("MOVING_BLOCKS");
            descriptionLabel.text = Localize("THESE_PLATFORMS");
            
            //Show
            cheatSheetContainer2.SetActive(true);
            cheatSheetArrowIndicator.SetActive(true);

            string toolName2 = "editor_tool_caret_2";
            
            UISprite iconSprite2 = cheatSheetContainer2.GetComponentInChildren<UISprite>();
            UILabel titleLabel2 = cheatSheetContainer2.GetComponentsInChildren<UILabel>()[0];
            UILabel descriptionLabel2 = cheatSheetContainer2.GetComponentsInChildren<UILabel>()[1];
            
            iconSprite2.spriteName = "cheat_sheet_expanding_block";
            titleLabel2.text = Localize("EXPANDING_BLOCK");
            descriptionLabel2.text = Localize("USE_ARROWS_TO_E");
        }
        else if (sender == toolEqual)
        {
            toolName = "editor_tool_equal";
            iconSprite.spriteName = "cheat_sheet_corridors";
            titleLabel.text = Localize("TINY_TUNNELS");
            descriptionLabel.text = Localize("SO_TINY_THAT_ON");
        }
        else if (sender == toolX)
        {
            toolName = "editor_tool_x";
            iconSprite.spriteName = "cheat_sheet_spikes";
            titleLabel.text = Localize("SPIKES");
            descriptionLabel.text = Localize("THESE_CAN_BE_CO");
        }
        else if (sender == toolSlashes || sender == toolBackslash || sender == toolSlash)
        {
            toolName = "editor_tool_slash";
            iconSprite.spriteName = "cheat_sheet_lava_pits";
            titleLabel.text = Localize("LAVA_AND_FIREBA");
            descriptionLabel.text = Localize("MAKE_SURE_LAVA_");
        }
        else if (sender == toolPipe)
        {
            toolName = "editor_tool_pipe";
            iconSprite.spriteName = "cheat_sheet_falling_blocks";
            titleLabel.text = Localize("FALLING_BLOCKS");
            descriptionLabel.text = Localize("THESE_BLOCKS_FA");
        }
        else if (sender == toolXOutlined)
        {
            toolName = "editor_tool_x_box";
            iconSprite.spriteName = "cheat_sheet_barrier_switch";
            titleLabel.text = Localize("BARRIER_SWITCH");
            descriptionLabel.text = Localize("BARRIER_SWITCHE");
            
            //Show
            cheatSheetContainer2.SetActive(true);
            cheatSheetArrowIndicator.SetActive(true);

            string toolName2 = "editor_tool_x_box_2";
            
            UISprite iconSprite2 = cheatSheetContainer2.GetComponentInChildren<UISprite>();
            UILabel titleLabel2 = cheatSheetContainer2.GetComponentsInChildren<UILabel>()[0];
            UILabel descriptionLabel2 = cheatSheetContainer2.GetComponentsInChildren<UILabel>()[1];
            
            iconSprite2.spriteName = "cheat_sheet_barriers";
            titleLabel2.text = Localize("LOCKED_BARRIERS");
            descriptionLabel2.text = Localize("YOU_CANNOT_GET_");
        }
        else if (sender == toolPlus)
        {
            toolName = "editor_tool_plus";
            iconSprite.spriteName = "cheat_sheet_coins";
            titleLabel.text = Localize("COINS");
            descriptionLabel.text = Localize("NO_SUPER_RAD_VI");
        }
        else if (sender == toolPlusBox)
        {
            toolName = "editor_tool_plus_box";
            iconSprite.spriteName = "cheat_sheet_super_coin_treasure_chest";
            titleLabel.text = Localize("TREASURE_CHESTS");
            descriptionLabel.text = Localize("THESE_CAN_BE_PL");
        }
        else if (sender == toolDoublePipe)
        {
            toolName = "editor_tool_double_pipe";
            iconSprite.spriteName = "cheat_sheet_keys";
            titleLabel.text = Localize("KEYS");
            descriptionLabel.text = Localize("KEYS_ARE_USED_T");
        }
        else if (sender == toolSquare)
        {
            toolName = "editor_tool_square";
            iconSprite.spriteName = "cheat_sheet_power_ups";
            titleLabel.text = Localize("POWER-UPS");
            descriptionLabel.text = Localize("ADD_SOME_HEALTH");
        }

        else if (sender == toolEqualPipe)
        {
            toolName = "editor_tool_equal_pipe";
            iconSprite.spriteName = "cheat_sheet_start_end_check_point";
            titleLabel.text = Localize("START_END_AND_C");
            descriptionLabel.text = Localize("THESE_WILL_SET_");
        }
        else if (sender == toolQuadSquare)
        {
            toolName = "editor_tool_quad_square";
            iconSprite.spriteName = "cheat_sheet_hero_pick_up";
            titleLabel.text = Localize("HERO_PICK-UP");
            descriptionLabel.text = Localize("ADD_A_NEW_HERO_");
        }
        else if (sender == toolDoubleSquare)
        {
            toolName = "editor_tool_double_square";
            iconSprite.spriteName = "cheat_sheet_portals";
            titleLabel.text = Localize("PORTALS");
            descriptionLabel.text = Localize("TELEPORT_YOUR_C");
        }
        else if (sender == toolEqualPipeBox)
        {
            toolName = "editor_tool_equal_pipe_box";
            iconSprite.spriteName = "cheat_sheet_waving_snail";
            titleLabel.text = Localize("WAVING_SNAIL");
            descriptionLabel.text = Localize("YOU_CAN_ONLY_PL");
        }
        else if (sender == toolLine)
        {
            toolName = "editor_tool_line";
            iconSprite.spriteName = "cheat_sheet_filled_two_sided";
            titleLabel.text = Localize("SOLID_PLATFORMS");
            descriptionLabel.text = Localize("DRAW_PLATFORMS_");
            
            //Show
            cheatSheetContainer2.SetActive(true);
            cheatSheetArrowIndicator.SetActive(true);
            
            string toolName2 = "editor_tool_line_2";
            
            UISprite iconSprite2 = cheatSheetContainer2.GetComponentInChildren<UISprite>();
            UILabel titleLabel2 = cheatSheetContainer2.GetComponentsInChildren<UILabel>()[0];
            UILabel descriptionLabel2 = cheatSheetContainer2.GetComponentsInChildren<UILabel>()[1];
            
            iconSprite2.spriteName = "cheat_sheet_empty_one_sided";
            titleLabel2.text = Localize("JUMP-THROUGH_PL");
            descriptionLabel2.text = Localize("SIMILAR_TO_SOLI");
        }
        else if (sender == uiButtonTab1)
        {
            toolName = "tab_1";
            iconSprite.spriteName = "cheat_sheet_collectables";
            titleLabel.text = Localize("COLLECTIBLES");
            descriptionLabel.text = Localize("THIS_CATEGORY_C");
        }
        else if (sender == uiButtonTab2)
        {
            toolName = "tab_2";
            iconSprite.spriteName = "cheat_sheet_hazards";
            titleLabel.text = Localize("HAZARDS");
            descriptionLabel.text = Localize("STUFF_THAT_WILL");
        }
        else if (sender == uiButtonTab3)
        {
            toolName = "tab_3";
            iconSprite.spriteName = "cheat_sheet_interactives";
            titleLabel.text = Localize("SPECIAL_BLOCKS");
            descriptionLabel.text = Localize("EVERYTHING_IN_T");
        }
        else if (sender == uiButtonTab4)
        {
            toolName = "tab_4";
            iconSprite.spriteName = "cheat_sheet_objectives";
            titleLabel.text = Localize("GOALS");
            descriptionLabel.text = Localize("THIS_STUFF_IS_I");
        }
        else if (sender == toolEraseAll)
        {
            toolName = "editor_tool_eraser";
            iconSprite.spriteName = "cheat_sheet_eraser";
            titleLabel.text = Localize("ERASER_TOOL");
            descriptionLabel.text = Localize("MAKE_A_MISTAKE_");
        }
        else if (sender == toolPan)
        {
            toolName = "editor_tool_pan";
            iconSprite.spriteName = "cheat_sheet_pan";
            titleLabel.text = Localize("HAND_TOOL");
            descriptionLabel.text = Localize("USE_THE_HAND_TO");
        }
    }
    
    /// <summary>
    /// Applies toolbarMode to the UI: minTouchCount 1 for the pan tool lets one finger scroll the
    /// canvas, 2 for any other tool leaves single-finger drags to the drawing code. Then the
    /// current tab's marks are cleared and only the button mapped from toolbarMode is marked, so a
    /// sub-tool lights its flyout parent.
    /// </summary>
    public void UpdateToolButtons()
    {
        if (toolbarMode == toolId.None)
        {
            pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().minTouchCount = 1;
        }
        else
        {
            pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().minTouchCount = 2;
        }
        
        
        GameObject glyphToolButton = GetButtonFromToolId(toolbarMode);
        DeselectTools();
        glyphToolButton.GetComponent<UIControlStateManager>().setSelected(true);
    }
    
    /// <summary>
    /// Handles a press on any directly selectable tool. In order: the line button's tap-rhythm
    /// check runs, the active sheet is saved, the help page follows the sender, flyouts close or
    /// the Stamp terrain flyout toggles, and the tool switches. A new tool plays a sound by kind
    /// and a flyout sub-tool becomes its flyout's default; pressing the active tool again returns
    /// to pan unless it is a sub-tool, Slash or the line tool. UpdateToolButtons always runs last.
    /// </summary>
    public void ToolButtonPressed(GameObject sender)
    {
        if(sender == toolLine && !pageControllerComponent.isGuidedMode)
        {
            //Detect tapping pattern on Terrain tool
            if(tapPatternTracker == null)
                tapPatternTracker = new System.Collections.Generic.Queue<bool>(new bool[6]);
            // Seconds since the previous line-button press; lastTapTime is 0 until the first
            // press, so the first elapsed value is simply Time.time.
            float elapsed = Time.time - lastTapTime;
            float minTime = 0.25f;
            float maxTime = 0.6f;
            // A press within 0.6 seconds drops the oldest flag and adds one at the newest end,
            // keeping six: true when at most 0.25 seconds passed or no earlier press was recorded,
            // false otherwise. A slower press replaces the history with six false flags.
            if(elapsed < maxTime)
            {
                tapPatternTracker.Dequeue();
                if(lastTapTime == 0.0f)
                {
                    tapPatternTracker.Enqueue(true);
                }
                else if(elapsed <= minTime)
                {
                    tapPatternTracker.Enqueue(true);
                }
                else if(elapsed > minTime)
                {
                    tapPatternTracker.Enqueue(false);
                }
            }
            else
            {
                tapPatternTracker = new System.Collections.Generic.Queue<bool>(new bool[6]);
            }
            string test = string.Empty;
            // Matches when the six latest intervals are fast, slow, slow, fast, slow, slow, oldest
            // first; for example seven presses spaced 0.2, 0.4, 0.4, 0.2, 0.4 and 0.4 seconds
            // apart. Queue.ToArray lists the oldest item first, which is the order compared here.
            bool[] pattern = new bool[6]{true, false, false, true, false, false};
            bool didMatch = true;
            for(int i = 0; i < 6; i++)
            {
                bool tapEventA = tapPatternTracker.ToArray()[i];
                bool tapEventB = pattern[i];
                if(tapEventA != tapEventB)
                {
                    didMatch = false;
                }
            }
            // On a match a fixed layout is written to the active sheet: rows 18 and 19, columns 0
            // to 18, get 4080, and a few fixed cells get further values, split into glyph and
            // outline writes in Glyph mode or written whole in Stamp mode. All writes share one
            // sheet reference and callback, and the callback and redraw run once at the end only
            // if something changed.
            if(didMatch)
            {
                bool didChangeSomethingInGrid = false;
                HAN.GlyphSheet targetGlyphSheet = null;
                HAN.GlyphWorld.GlyphSheetCallback postModificationAction = null;
                Vector3[] penetratingRow = new Vector3[]{
                    new Vector3(0, 19, 0),
                    new Vector3(1, 19, 0),
                    new Vector3(2, 19, 0),
                    new Vector3(3, 19, 0),
                    new Vector3(4, 19, 0),
                    new Vector3(5, 19, 0),
                    new Vector3(6, 19, 0),
                    new Vector3(7, 19, 0),
                    new Vector3(8, 19, 0),
                    new Vector3(9, 19, 0),
                    new Vector3(10, 19, 0),
                    new Vector3(11, 19, 0),
                    new Vector3(12, 19, 0),
                    new Vector3(13, 19, 0),
                    new Vector3(14, 19, 0),
                    new Vector3(15, 19, 0),
                    new Vector3(16, 19, 0),
                    new Vector3(17, 19, 0),
                    new Vector3(18, 19, 0),
                    new Vector3(0, 18, 0),
                    new Vector3(1, 18, 0),
                    new Vector3(2, 18, 0),
                    new Vector3(3, 18, 0),
                    new Vector3(4, 18, 0),
                    new Vector3(5, 18, 0),
                    new Vector3(6, 18, 0),
                    new Vector3(7, 18, 0),
                    new Vector3(8, 18, 0),
                    new Vector3(9, 18, 0),
                    new Vector3(10, 18, 0),
                    new Vector3(11, 18, 0),
                    new Vector3(12, 18, 0),
                    new Vector3(13, 18, 0),
                    new Vector3(14, 18, 0),
                    new Vector3(15, 18, 0),
                    new Vector3(16, 18, 0),
                    new Vector3(17, 18, 0),
                    new Vector3(18, 18, 0)
                };
                Vector3[] ladderSquare1 = new Vector3[4]{
                    new Vector3(16, 17, 0),
                    new Vector3(17, 17, 0),
                    new Vector3(16, 16, 0),
                    new Vector3(17, 16, 0)
                };
                Vector3[] ladderSquare2 = new Vector3[4]{
                    new Vector3(8, 15, 0),
                    new Vector3(10, 15, 0),
                    new Vector3(12, 15, 0),
                    new Vector3(10, 12, 0)
                };
                Vector3[] powerupPlus = new Vector3[3]{
                    new Vector3(4, 15, 0),
                    new Vector3(9, 15, 0),
                    new Vector3(11, 15, 0)
                };
                foreach(Vector3 location in penetratingRow)
                {
                    didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, location, 4080);
                }
                foreach(Vector3 location in ladderSquare1)
                {
                    if(editorMode == EditorMode.Glyph)
                    {
                        didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, location, 64 + 32 + 16);
                        didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, location, 15);
                    }
                    else
                    {
                        didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, location, 112 + 15);
                    }
                }
                foreach(Vector3 location in ladderSquare2)
                {
                    if(editorMode == EditorMode.Glyph)
                    {
                        didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, location, 64);
                        didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, location, 15);
                    }
                    else
                    {
                        didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, location, 64 + 15);
                    }
                }
                foreach(Vector3 location in powerupPlus)
                {
                    didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, location, 144);
                }
                if(didChangeSomethingInGrid)
                {
                    if(postModificationAction != null)
                    postModificationAction(targetGlyphSheet);
                    updateDisplay();
                }
                
            }
            // Recorded after the check so the next press measures its interval from this one.
            lastTapTime = Time.time;
        }
        
        // The active sheet is saved on every tool press, before the tool changes.
        pageController.SaveActiveSheet();
        toolId tool = GetToolIdFromButton(sender);
        UpdateCheatSheet(sender);

        // In Stamp mode outside guided mode the line button toggles the terrain flyout instead of
        // closing menus; every other press, including a flyout sub-tool, closes all flyouts.
        if (editorMode == EditorMode.Stamp && sender == toolLine && !pageController.isGuidedMode)
        {
            ToggleMenuTerrain();
        }
        else
        {
            HideMenus();
        }

        // tool is compared with toolbarMode before it is overwritten, so the sound and the default
        // bookkeeping happen only on an actual change.
        if (tool != toolbarMode)
        {
            if (sender == toolPan)
            {
                PPSoundManager.instance.PlaySound("button2");
            }
            else if (sender == toolErase || sender == toolEraseInside || sender == toolEraseAll)
            {
                PPSoundManager.instance.PlaySound("eraser_button");
            }
            else if (sender == toolLine)
            {
                PPSoundManager.instance.PlaySound("pencil_button");
            }
            else if (sender != null)
            {
                PPSoundManager.instance.PlaySound("glyph_button");
            }
            
            toolbarMode = tool;
            toolbarModeEdit = toolbarMode;
            
            // A sub-tool from a flyout becomes that flyout's remembered default, so the next press
            // on the parent restores it, and UpdateMenuButtons turns the parent's icon to match.
            // For example choosing toolMoveLeft sets menuMoveDefault to MoveLeft and rotates the
            // move icon by 90 degrees.
            if (sender == toolMoveUp || sender == toolMoveRight || sender == toolMoveDown || sender == toolMoveLeft)
            {
                toolMove.GetComponent<UIControlStateManager>().setSelected(true);
                menuMoveDefault = toolbarMode;
                UpdateMenuButtons();
            }
            else if (sender == toolCaretUpBox || sender == toolCaretRightBox || sender == toolCaretDownBox || sender == toolCaretLeftBox)
            {
                toolCaretBox.GetComponent<UIControlStateManager>().setSelected(true);
                menuCaretBoxDefault = toolbarMode;
                UpdateMenuButtons();
            }
            else if (sender == toolDoubleCaretRight || sender == toolDoubleCaretLeft)
            {
                toolDoubleCaret.GetComponent<UIControlStateManager>().setSelected(true);
                menuDoubleCaretBoxDefault = toolbarMode;
                UpdateMenuButtons();
            }
            else if (sender == toolEraseAll || sender == toolEraseInside)
            {
                toolErase.GetComponent<UIControlStateManager>().setSelected(true);
                menuEraseDefault = toolbarMode;
                UpdateMenuButtons();
            }
            else if (sender == toolSlash || sender == toolBackslash)
            {
                toolSlashes.GetComponent<UIControlStateManager>().setSelected(true);
                menuSlashDefault = toolbarMode;
                UpdateMenuButtons();
            }
            // Guided mode is told which family the newly chosen tool belongs to, with extra events
            // for the ladder, coin and spike tools.
            if(pageController.isGuidedMode)
            {
                if(toolbarMode == toolId.Line)
                {
                    pageController.guidedModeController.EventTerrainToolSelected();
                }
                else if(toolbarMode == toolId.CaretBox ||
                        toolbarMode == toolId.CaretUpBox ||
                        toolbarMode == toolId.CaretDownBox ||
                        toolbarMode == toolId.CaretLeftBox ||
                        toolbarMode == toolId.CaretRightBox ||
                        toolbarMode == toolId.DashBox ||
                        toolbarMode == toolId.DoubleCaret ||
                        toolbarMode == toolId.DoubleCaretLeft ||
                        toolbarMode == toolId.DoubleCaretRight ||
                        toolbarMode == toolId.DoublePipeBox ||
                        toolbarMode == toolId.Move ||
                        toolbarMode == toolId.MoveUp ||
                        toolbarMode == toolId.MoveDown ||
                        toolbarMode == toolId.MoveLeft ||
                        toolbarMode == toolId.MoveRight ||
                        toolbarMode == toolId.EqualBox)
                {
                    pageController.guidedModeController.EventSpecialBlocksToolSelected();
                    if(toolbarMode == toolId.DashBox)
                    {
                        pageController.guidedModeController.EventLadderToolSelected();
                    }
                }
                else if(toolbarMode == toolId.Plus ||
                        toolbarMode == toolId.PlusBox ||
                        toolbarMode == toolId.DoublePipe ||
                        toolbarMode == toolId.Square)
                {
                    pageController.guidedModeController.EventCollectiblesToolSelected();
                    if(toolbarMode == toolId.Plus)
                    {
                        pageController.guidedModeController.EventCoinToolSelected();
                    }
                }
                else if(toolbarMode == toolId.X ||
                        toolbarMode == toolId.Slashes ||
                        toolbarMode == toolId.Slash ||
                        toolbarMode == toolId.Backslash ||
                        toolbarMode == toolId.PipeBox ||
                        toolbarMode == toolId.XOutlined)
                {
                    pageController.guidedModeController.EventHazardsToolSelected();
                    if(toolbarMode == toolId.X)
                    {
                        pageController.guidedModeController.EventSpikeToolSelected();
                    }
                }
                else if(toolbarMode == toolId.EqualPipe)
                {
                    pageController.guidedModeController.EventCheckpointToolSelected();
                }
            }
        }
        else if (tool != toolId.Slash && tool != toolId.Backslash && tool != toolId.MoveUp && tool != toolId.MoveRight && tool != toolId.MoveDown && tool != toolId.MoveLeft && tool != toolId.EraseAll && tool != toolId.EraseInside && tool != toolId.CaretUpBox && tool != toolId.CaretRightBox && tool != toolId.CaretDownBox && tool != toolId.CaretLeftBox && tool != toolId.DoubleCaretLeft && tool != toolId.DoubleCaretRight && tool != toolId.Line)
        {
            // Reached when the pressed tool is already active. Ordinary tools then switch back to
            // pan, so a second press on the X button returns to the pan tool, while flyout
            // sub-tools, Slash and Line stay selected on a repeated press.
            DeselectTools();
            toolbarMode = toolId.None;
            toolbarModeEdit = toolbarMode;
        }

        // Always runs, even when nothing changed, so the highlight and the touch count for panning
        // are rebuilt from toolbarMode.
        UpdateToolButtons();
    }
    
    private void LineSubToolPressed(GameObject sender)
    {
        PPSoundManager.instance.PlaySound("pencil_button");
        if (sender == toolLineTerrain)
        {
            menuTerrainDefault = toolId.Line;
        }
        else if (sender == toolLinePlatform)
        {
            menuTerrainDefault = toolId.Platform;
        }
        else if (sender == toolLinePlatformSpiked)
        {
            menuTerrainDefault = toolId.PlatformSpiked;
        }

        HideMenuTerrain();
        UpdateMenuButtons();
    }
    
    /// <summary>
    /// The undo button's disabled state is the guard, so it has to stay in step with the undo
    /// stack; updateUndoRedoAvailability does that after every history action. The click sound
    /// plays even while the button is disabled.
    /// </summary>
    private void ToolUndoPressed(GameObject sender)
    {
        PPSoundManager.instance.PlaySound("button2");
        if (!toolUndo.GetComponent<UIControlStateManager>().isDisabled())
        {
            manageGlyphHistory(GlyphHistoryAction.undo);
        }
    }
    
    private void ToolRedoPressed(GameObject sender)
    {
        PPSoundManager.instance.PlaySound("button2");
        if (!toolRedo.GetComponent<UIControlStateManager>().isDisabled())
        {
            manageGlyphHistory(GlyphHistoryAction.redo);
        }
    }
    
    /// <summary>
    /// Shared tail of the flyout parent handlers, run after they have set toolbarMode: clears the
    /// current tab's marks, marks the button mapped from toolbarMode and the pressed parent,
    /// refreshes the parent icons and sets the touch count for panning the same way
    /// UpdateToolButtons does.
    /// </summary>
    private void MenuButtonPressed(GameObject sender)
    {
        PPSoundManager.instance.PlaySound("glyph_button");
        DeselectTools();
        toolbarModeEdit = toolbarMode;
        GameObject glyphToolButton = GetButtonFromToolId(toolbarMode);
        glyphToolButton.GetComponent<UIControlStateManager>().setSelected(true);
        UpdateMenuButtons();
        
        sender.GetComponent<UIControlStateManager>().setSelected(true);
    
        if (toolbarMode == toolId.None)
        {
            panPinchController.minTouchCount = 1;
        }
        else
        {
            panPinchController.minTouchCount = 2;
        }
    }
    
    private void MenuSlashesPressed(GameObject sender)
    {
        PPSoundManager.instance.PlaySound("glyph_button");
        HideMenus();
        ToggleMenuSlash();

        if (toolbarMode != toolId.Slash && toolbarMode != toolId.Backslash)
        {
            toolbarMode =  menuSlashDefault;
        }
        
        MenuButtonPressed(sender);
    }
    
    /// <summary>
    /// The remembered direction is restored only when the active tool is not already a move
    /// direction, so reopening the flyout while MoveLeft is active keeps MoveLeft; from any other
    /// tool, such as X, toolbarMode becomes menuMoveDefault, MoveUp at first.
    /// </summary>
    private void MenuMovePressed(GameObject sender)
    {
        PPSoundManager.instance.PlaySound("glyph_button");
        HideMenus();
        ToggleMenuMove();

        if (toolbarMode != toolId.MoveUp && toolbarMode != toolId.MoveRight && toolbarMode != toolId.MoveDown && toolbarMode != toolId.MoveLeft)
        {
            toolbarMode = menuMoveDefault;
        }
        
        MenuButtonPressed(sender);
    }
    
    /// <summary>
    /// Same rule as MenuMovePressed for the four caret-box directions, falling back to
    /// menuCaretBoxDefault.
    /// </summary>
    private void MenuCaretBoxPressed(GameObject sender)
    {
        PPSoundManager.instance.PlaySound("glyph_button");
        HideMenus();
        ToggleMenuCaretBox();
        
        if (toolbarMode != toolId.CaretUpBox && toolbarMode != toolId.CaretRightBox && toolbarMode != toolId.CaretDownBox && toolbarMode != toolId.CaretLeftBox)
        {
            toolbarMode = menuCaretBoxDefault;
        }
        
        MenuButtonPressed(sender);
    }
    
    /// <summary>
    /// Same rule for the two double-caret directions, falling back to menuDoubleCaretBoxDefault.
    /// </summary>
    private void MenuDoubleCaretBoxPressed(GameObject sender)
    {
        PPSoundManager.instance.PlaySound("glyph_button");
        HideMenus();
        ToggleMenuDoubleCaretBox();
        
        if (toolbarMode != toolId.DoubleCaretRight && toolbarMode != toolId.DoubleCaretLeft)
        {
            toolbarMode = menuDoubleCaretBoxDefault;
        }
        
        MenuButtonPressed(sender);
    }
    
    private void MenuErasePressed(GameObject sender)
    {
        PPSoundManager.instance.PlaySound("glyph_button");
        HideMenus();
        
        if (toolbarMode != toolId.EraseAll && toolbarMode != toolId.EraseInside)
        {
            toolbarMode = menuEraseDefault;
        }
        
        MenuButtonPressed(sender);
    }
    
    /// <summary>
    /// Handles one tap with the current tool. It contains no yield return, so StartCoroutine runs
    /// the whole body at once. With a drawing tool the tap becomes a cell, a snapshot is stored,
    /// the tool's values are written around that cell, and the snapshot is popped again if nothing
    /// changed. Multi-cell tools spread to neighbours: double carets add the cell at x − 1 or x +
    /// 1, DoubleSquare the cell above at row − 1, QuadSquare a two-by-two square.
    /// </summary>
    IEnumerator FingerGestures_OnGestureEvent_SingleTap(Gesture gesture)
    {
        HAN.GlyphSheet targetGlyphSheet = null;
        HAN.GlyphWorld.GlyphSheetCallback postModificationAction = null;
        if (pageController.SheetActive != pageController.sheetLastTouched) { yield break; }   // Shut it off to avoid accidental glyph placement
        
        int left = -1;
        int top = -1;
        int right = -1;
        int bottom = -1;
        
        TapGesture myTapGesture = (TapGesture) gesture;
        
        // toolId.None is the pan tool, so taps with it change nothing and leave any open flyout or
        // help page as it is.
        if (toolbarMode != toolId.None)
        {
            HideMenus();
            HideCheatSheet();
            Vector2 dragLocation = gesture.Position;
            // The result is fractional; the grid calls truncate x and y to pick the cell.
            Vector3 targetGlyph = screenPointToGlyphPoint(dragLocation);
            
            if (pageController.SheetActive != null)
            {
                // In Glyph mode the line tool ignores taps, since its edges are chosen from the
                // drag direction in handleGestureAtLocation_WithVelocity; in Stamp mode a line tap
                // writes a whole terrain block.
                if (toolbarMode != toolId.Line || editorMode == EditorMode.Stamp)
                {
                    //Store Last active tool state for undo/redo
                    manageGlyphHistory(GlyphHistoryAction.store);

                    // Combined with |=, which does not short-circuit, so every write in a group
                    // runs even after an earlier one has reported a change.
                    bool didChangeSomethingInGrid = false;

                    if (editorMode == EditorMode.Stamp && toolbarMode == toolId.Line)
                    {
                        if (menuTerrainDefault == toolId.Line)
                        {
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 4080);
                        }
                        else if (menuTerrainDefault == toolId.Platform)
                        {
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 4064);
                        }
                        else if (menuTerrainDefault == toolId.PlatformSpiked)
                        {
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 4048);
                        }
                    }
                    else if (toolbarMode == toolId.Erase || toolbarMode == toolId.EraseAll || toolbarMode == toolId.EraseInside)
                    {
                        // Any eraser passes 4080; updateEditorGridAt_withTool_Recurse then clears
                        // the cell's inside with stampInsideBlockAt in Glyph mode or calls
                        // stampMode_EraseBlockAt in Stamp mode.
                        didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 4080);
                    }
                    else if (toolbarMode == toolId.DoubleCaretLeft)
                    {
                        // Stamp mode writes the combined value to each cell in one call; Glyph
                        // mode writes the direction glyph and the outline 15 as separate calls per
                        // cell. A tap on cell (5, 3) with the left variant writes cells (5, 3) and
                        // (4, 3).
                        if(editorMode == EditorMode.Stamp)
                        {
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, (192+15));
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, new Vector3(targetGlyph.x-1f, targetGlyph.y, targetGlyph.z), (192+15));
                        }
                        else
                        {
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 192);
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, new Vector3(targetGlyph.x-1f, targetGlyph.y, targetGlyph.z), 192);
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, new Vector3(targetGlyph.x-1f, targetGlyph.y, targetGlyph.z), 15);
                        }
                    }
                    else if (toolbarMode == toolId.DoubleCaretRight)
                    {
                        if(editorMode == EditorMode.Stamp)
                        {
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, (208+15));
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, new Vector3(targetGlyph.x+1f, targetGlyph.y, targetGlyph.z), (208+15));
                        }
                        else
                        {
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 208);
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, new Vector3(targetGlyph.x+1f, targetGlyph.y, targetGlyph.z), 208);
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, new Vector3(targetGlyph.x+1f, targetGlyph.y, targetGlyph.z), 15);
                        }
                    }
                    else if (toolbarMode == toolId.DoubleSquare)
                    {
                        // In Stamp mode only the tapped cell receives 4016; Glyph mode marks the
                        // tapped cell and the one above it with the square value 16.
                        if(editorMode == EditorMode.Stamp)
                        {
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 4016);
                        }
                        else
                        {
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 16);
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, new Vector3(targetGlyph.x, targetGlyph.y-1f, targetGlyph.z), 16);
                        }
                    }
                    else if (toolbarMode == toolId.QuadSquare)
                    {
                        // Glyph mode covers (x, y), (x, y − 1), (x + 1, y) and (x + 1, y − 1), so
                        // a tap on (5, 3) fills (5, 3), (5, 2), (6, 3) and (6, 2). Stamp mode
                        // writes 4000 to the tapped cell only.
                        if(editorMode == EditorMode.Stamp)
                        {
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 4000);
                        }
                        else
                        {
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 16);
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, new Vector3(targetGlyph.x, targetGlyph.y-1f, targetGlyph.z), 16);
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, new Vector3(targetGlyph.x+1f, targetGlyph.y, targetGlyph.z), 16);
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, new Vector3(targetGlyph.x+1f, targetGlyph.y-1f, targetGlyph.z), 16);
                        }
                    }
                    else
                    {
                        // Every other tool goes through GetBlockFromToolId. In Glyph mode a boxed
                        // value is split into its glyph and 15, so PipeBox 95 becomes a write of
                        // 80 and a write of 15; values without the low four bits all set go
                        // through in one call, as every value does in Stamp mode.
                        int toolbarBlock = GetBlockFromToolId(toolbarMode);
                        if(editorMode == EditorMode.Glyph)
                        {
                            if(toolbarBlock == (64+15))
                            {
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 64);
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            }
                            else if(toolbarBlock == (80+15))
                            {
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 80);
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            }
                            else if(toolbarBlock == (112+15))
                            {
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 112);
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            }
                            else if(toolbarBlock == (128+15))
                            {
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 128);
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            }
                            else if(toolbarBlock == (160+15))
                            {
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 160);
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            }
                            else if(toolbarBlock == (208+15))
                            {
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 208);
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            }
                            else if(toolbarBlock == (176+15))
                            {
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 176);
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            }
                            else if(toolbarBlock == (192+15))
                            {
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 192);
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            }
                            else if(toolbarBlock == (144+15))
                            {
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 144);
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            }
                            else if(toolbarBlock == (224+15))
                            {
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 224);
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            }
                            else if(toolbarBlock == (96+15))
                            {
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 96);
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            }
                            else if(toolbarBlock == (80+15))
                            {
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 80);
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                            }
                            else
                            {
                                didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, toolbarBlock);
                            }
                        }
                        else
                        {
                            didChangeSomethingInGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, toolbarBlock);
                        }
                    }
                    // A real change runs the sheet's post-modification callback once for the whole
                    // tap and then redraws the sheet.
                    if(didChangeSomethingInGrid)
                    {
                        if(postModificationAction != null)
                            postModificationAction(targetGlyphSheet);
                        updateDisplay();
                    }
                    else
                    {  // If the grid wasn't updated then pop it off the stack
                        manageGlyphHistory(GlyphHistoryAction.pop);
                    }

                    // Guided-mode "used" events fire for every tap with a matching tool, whether
                    // or not the grid changed.
                    if (pageController.isGuidedMode)
                    {
                        if(toolbarMode == toolId.CaretUpBox ||
                           toolbarMode == toolId.CaretDownBox ||
                           toolbarMode == toolId.CaretLeftBox ||
                           toolbarMode == toolId.CaretRightBox ||
                           toolbarMode == toolId.DashBox ||
                           toolbarMode == toolId.DoubleCaretLeft ||
                           toolbarMode == toolId.DoubleCaretRight ||
                           toolbarMode == toolId.DoublePipeBox ||
                           toolbarMode == toolId.MoveUp ||
                           toolbarMode == toolId.MoveDown ||
                           toolbarMode == toolId.MoveLeft ||
                           toolbarMode == toolId.MoveRight ||
                           toolbarMode == toolId.EqualBox)
                        {
                            pageController.guidedModeController.EventSpecialBlocksToolUsed();
                        }
                        else if(toolbarMode == toolId.Plus ||
                           toolbarMode == toolId.PlusBox ||
                           toolbarMode == toolId.DoublePipe ||
                           toolbarMode == toolId.Square)
                        {
                            pageController.guidedModeController.EventCollectiblesToolUsed();
                            if(toolbarMode == toolId.Plus)
                            {
                                pageController.guidedModeController.EventCoinToolUsed();
                            }
                        }
                        else if(toolbarMode == toolId.X ||
                        toolbarMode == toolId.Slash ||
                        toolbarMode == toolId.Backslash ||
                        toolbarMode == toolId.PipeBox ||
                        toolbarMode == toolId.XOutlined)
                        {
                            pageController.guidedModeController.EventHazardsToolUsed();
                        }
                        else if(toolbarMode == toolId.EqualPipe)
                        {
                            pageController.guidedModeController.EventCheckpointToolUsed();
                        }
                    }
                }
            }
        }
    }
    
    IEnumerator FingerGestures_OnGestureEvent_DoubleTap(Gesture gesture)
    {
        StopCoroutine("FingerGestures_OnGestureEvent_SingleTap");
        
        yield return new WaitForSeconds(0.1f);
        
        StopCoroutine("FingerGestures_OnGestureEvent_SingleTap");
    }

    /// <summary>
    /// Started by name on every drag event after the first, so several can be waiting at once; each
    /// sets previousTouchPosition after the delay and restarts the rest timer. StopCoroutine with a
    /// name ends coroutines that StartCoroutine started with that name, which is how
    /// resetPreviousTouchPosition is restarted.
    /// </summary>
    IEnumerator updatePrevousTouchPosition(Vector2 position)
    {//sucks, but has to delay setting the previousTouchPosition to the current position, otherwise the distance between the two become very small and forces choosing voth x and y values when only one is necessary to render the tool being used.
        yield return new WaitForSeconds(previousTouchThreshold);
        previousTouchPosition = position;
        StopCoroutine("resetPreviousTouchPosition");
        StartCoroutine("resetPreviousTouchPosition");
    }

    /// <summary>
    /// If no newer sample arrives within 0.0425 seconds the stored position is cleared; the next
    /// drag event then anchors at its own position and gets a zero velocity, which the Glyph-mode
    /// line and eraser treat as no stroke.
    /// </summary>
    IEnumerator resetPreviousTouchPosition()
    {//used to hang out on the previous touch position when it has stopped moving.
        yield return new WaitForSeconds(previousTouchThreshold * 5);
        previousTouchPosition = Vector2.zero;
    }

    /// <summary>
    /// Entry point for every FingerGestures event. Gestures are ignored during a two-finger pan or
    /// zoom and while the toolbar is hidden. Taps start the single-tap coroutine; drags on an
    /// active sheet update the previous-position state and, with one finger and a drawing tool,
    /// draw the stroke, storing one undo snapshot when the drag starts and popping it at the end if
    /// the whole drag changed nothing.
    /// </summary>
    private void FingerGestures_OnGestureEvent(Gesture gesture)
    {
        if(panPinchController.twoFingerGestureInProgress)
            return;

            
        if (isActive)
        {
            if (gesture != null && gesture is TapGesture)
            {
                // Started by name, so it can also be stopped by name with StopCoroutine.
                StartCoroutine("FingerGestures_OnGestureEvent_SingleTap", gesture);
                TapGesture myTapGesture = (TapGesture)gesture;
            }
            else if (gesture != null && gesture is DragGesture && pageController.SheetActive != null)
            {
                DragGesture dragGesture = (DragGesture)gesture;
               
                gesturePhasePan = dragGesture.Phase;
                
                int dragPoints = 0;
                // A fresh drag clears the previous position, so its first event is both start and
                // end of a zero-length segment.
                if (gesture.State == GestureRecognitionState.Started)
                {
                    previousTouchPosition = Vector2.zero;
                }
                if (previousTouchPosition == Vector2.zero)
                {
                    previousTouchPosition = gesture.Position;
                }
                else
                {
                    StartCoroutine("updatePrevousTouchPosition", gesture.Position);
                }
                // Only the direction is kept: the vector is normalised, so (30, 40) becomes (0.6,
                // 0.8). On the event that sets previousTouchPosition to the current position it is
                // zero.
                Vector2 velocity = Vector2.zero;
                if (previousTouchPosition != Vector2.zero)
                {
                    velocity = gesture.Position - previousTouchPosition;
                    velocity.Normalize();
                }
                
                // Input.touchCount counts touches on the screen, so drawing needs exactly one
                // finger down and a tool other than pan.
                if (Input.touchCount == 1 && toolbarMode != toolId.None)
                {
                    HideMenus();

                    // The Started phase opens the stroke: gestureIncludedChanges is reset and one
                    // snapshot is stored for the entire drag, so a single undo reverts the whole
                    // stroke.
                    if (gesturePhasePan == ContinuousGesturePhase.Started)
                    {//RECORD GEOMETRY BEFORE MANIPULATION
                        gestureIncludedChanges = false;
                        manageGlyphHistory(GlyphHistoryAction.store);
                        uiScrollViewPanAndZoomPrevious = new Vector3(pageController.sheetCanvasScrollView.transform.localPosition.x, pageController.sheetCanvasScrollView.transform.localPosition.y, pageController.sheetCanvasScrollView.transform.localScale.x);
                    }
                    
                    // Each event draws the segment from the previous sample to the current
                    // position; any change during the drag marks the stroke as changed.
                    if(handleSlideGestureWithVelocity(previousTouchPosition, gesture.Position, velocity))
                    {
                        gestureIncludedChanges = true;
                    }
                    // Ended closes the stroke; the snapshot is popped only if no event of the drag
                    // changed the grid.
                    if (gesturePhasePan == ContinuousGesturePhase.Ended)
                    {
                        timeGesturedEnded = Time.time;
                        if(!gestureIncludedChanges)
                        {  // Did not actually make any changes
                            manageGlyphHistory(GlyphHistoryAction.pop);
                        }
                            
                        if (pageController.isGuidedMode)
                        {
                            if(toolbarMode == toolId.CaretUpBox ||
                               toolbarMode == toolId.CaretDownBox ||
                               toolbarMode == toolId.CaretLeftBox ||
                               toolbarMode == toolId.CaretRightBox ||
                               toolbarMode == toolId.DashBox ||
                               toolbarMode == toolId.DoubleCaretLeft ||
                               toolbarMode == toolId.DoubleCaretRight ||
                               toolbarMode == toolId.DoublePipeBox ||
                               toolbarMode == toolId.MoveUp ||
                               toolbarMode == toolId.MoveDown ||
                               toolbarMode == toolId.MoveLeft ||
                               toolbarMode == toolId.MoveRight ||
                               toolbarMode == toolId.EqualBox)
                            {
                                pageController.guidedModeController.EventSpecialBlocksToolUsed();
                            }
                            else if(toolbarMode == toolId.Plus ||
                               toolbarMode == toolId.PlusBox ||
                               toolbarMode == toolId.DoublePipe ||
                               toolbarMode == toolId.Square)
                            {
                                pageController.guidedModeController.EventCollectiblesToolUsed();
                                if(toolbarMode == toolId.Plus)
                                {
                                    pageController.guidedModeController.EventCoinToolUsed();
                                }
                            }
                            else if(toolbarMode == toolId.X ||
                            toolbarMode == toolId.Slash ||
                            toolbarMode == toolId.Backslash ||
                            toolbarMode == toolId.PipeBox ||
                            toolbarMode == toolId.XOutlined)
                            {
                                pageController.guidedModeController.EventHazardsToolUsed();
                            }
                            else if(toolbarMode == toolId.EqualPipe)
                            {
                                pageController.guidedModeController.EventCheckpointToolUsed();
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Draws one drag segment and reports whether the grid changed. All samples share one sheet
    /// reference and one post-modification callback, which runs once before the redraw if anything
    /// changed.
    /// </summary>
    private bool handleSlideGestureWithVelocity(Vector2 startLocation, Vector2 endLocation, Vector2 velocity)
    {
        HAN.GlyphSheet targetGlyphSheet = null;
        HAN.GlyphWorld.GlyphSheetCallback postModificationAction = null;

        //setup defaults
        bool didUpdateGrid = false;
        int left = -1;
        int top = -1;
        int right = -1;
        int bottom = -1;
        
        Vector2 fuzzyStartLocation = startLocation;
        Vector2 fuzzyEndLocation = endLocation;
        
        // Distance in screen pixels divided by 10 and truncated gives n, and the segment is
        // sampled at n + 1 evenly spaced points; for a 35-pixel move n is 3 and samples fall at 0,
        // 1/3, 2/3 and 1 of the way. Below 10 pixels n is 0 and only the end point is used.
        int numberOfGlyphsBetweenClicks = (int)((fuzzyEndLocation - fuzzyStartLocation).magnitude / 10);

        if (numberOfGlyphsBetweenClicks > 0)
        {
            // Stamp mode and the placement tools write at most once per cell for consecutive
            // samples; the Glyph-mode line and erasers look at every sample, because where a
            // sample falls inside its cell picks the edge.
            if(editorMode == EditorMode.Stamp || (toolbarMode != toolId.Line && toolbarMode != toolId.Erase && toolbarMode != toolId.EraseAll && toolbarMode != toolId.EraseInside))
            {
                // Starts at -100 so the first sample always differs from it.
                Vector3 previousGlyph = new Vector3(-100f, -100f, 0f);
                
                for (int i = 0; i <= numberOfGlyphsBetweenClicks; i++)
                {
                    float glyphProgress = (float)i / (float)numberOfGlyphsBetweenClicks;
                    Vector2 glyphLocation = Vector2.Lerp(fuzzyStartLocation, fuzzyEndLocation, glyphProgress);
                    Vector3 glyphLocationLocal = screenPointToGlyphPoint(glyphLocation);
                    
                    // Compares truncated coordinates, so samples at column 4.2 and 4.9 count as
                    // the same cell.
                    if((int)glyphLocationLocal.x != (int)previousGlyph.x || (int)glyphLocationLocal.y != (int)previousGlyph.y)
                    {
                        didUpdateGrid |= handleGestureAtLocation_WithVelocity(ref targetGlyphSheet, ref postModificationAction, glyphLocationLocal, velocity);
                        previousGlyph = glyphLocationLocal;
                    }
                }
            }
            else
            {
                for (int i = 0; i <= numberOfGlyphsBetweenClicks; i++)
                {
                    float glyphProgress = (float)i / (float)numberOfGlyphsBetweenClicks;
                    Vector2 glyphLocation = Vector2.Lerp(fuzzyStartLocation, fuzzyEndLocation, glyphProgress);
                    Vector3 glyphLocationLocal = screenPointToGlyphPoint(glyphLocation);

                    didUpdateGrid |= handleGestureAtLocation_WithVelocity(ref targetGlyphSheet, ref postModificationAction, glyphLocationLocal, velocity);
                }
            }
        }
        else
        {
			Vector3 targetPoint = screenPointToGlyphPoint(fuzzyEndLocation);
            didUpdateGrid |= handleGestureAtLocation_WithVelocity(ref targetGlyphSheet, ref postModificationAction, targetPoint, velocity);
        }
        
        if(didUpdateGrid)
        {
            if(postModificationAction != null)
                postModificationAction(targetGlyphSheet);
            updateDisplay();
        }
        
        return didUpdateGrid;
    }

	/// <summary>
	/// Chooses the value one sample writes and writes it unless it would change nothing. In Glyph
	/// mode the line and erasers pick an edge from the sample's position inside the cell and, for
	/// the line, from the drag direction; -1 means no edge was hit and nothing is written. Other
	/// tools use GetBlockFromToolId. The early returns of false skip writes that would only repeat
	/// the cell's current content.
	/// </summary>
	private bool handleGestureAtLocation_WithVelocity(ref HAN.GlyphSheet targetGlyphSheet, ref HAN.GlyphWorld.GlyphSheetCallback postModificationAction, Vector3 targetGlyph, Vector2 velocity)
    {
        //Set default values for this function
        bool didUpdateGrid = false;
        //For storing the x and y in the grid
        float fractionalBlockX = ((float)targetGlyph.x - (float)System.Math.Floor(targetGlyph.x)) * spriteStepSize.x;
        float fractionalBlockY = ((float)targetGlyph.y - (float)System.Math.Floor(targetGlyph.y)) * spriteStepSize.y;
        
        // The fraction of each coordinate is scaled to cell units: x 12.3 and y 7.2 give 0.3 ×
        // 10.98 = 3.29 and 0.2 × 10.97 = 2.19. A small fractional y means the top of the cell,
        // because rows count downward.
        Vector2 fractionalBlock = new Vector2(fractionalBlockX, fractionalBlockY);
        
        //get x and y coordinates of screen within current board glyph
        int glyphPoint = 0;
        
        switch (toolbarMode)
        {
            case (toolId.Line):
                glyphPoint = -1;
                if (velocity != Vector2.zero)
                {
                    // In Stamp mode the line writes the remembered terrain variant's whole-block
                    // value for any nonzero direction.
                    if (editorMode == EditorMode.Stamp)
                    {
                        if (menuTerrainDefault == toolId.Line)
                        {
                            glyphPoint = 4080;
                        }
                        else if (menuTerrainDefault == toolId.Platform)
                        {
                            glyphPoint = 4064;
                        }
                        else if (menuTerrainDefault == toolId.PlatformSpiked)
                        {
                            glyphPoint = 4048;
                        }
                    }
                    else
                    {
                        // Band of accepted offsets along an edge, from 11 / 3.6 = 3.06 to 11 −
                        // 3.06 = 7.94 at normal zoom.
                        float fractionalThresholdParallelMid = ((1.0f / ((float)2 * toolLineThresholdParallelMid)) * spriteSize.x);
                        float fractionalThresholdXMid = spriteSize.x - fractionalThresholdParallelMid;
                        
                        float fractionalThresholdParallelMidY = ((1.0f / ((float)2 * toolLineThresholdParallelMid)) * spriteSize.y);
                        float fractionalThresholdYMid = spriteSize.y - fractionalThresholdParallelMidY;
                        
                        float fractionalThresholdPerpendicularMid = ((1.0f / ((float)2 * toolLineThresholdPerpendicularMid)) * spriteSize.y);
                        float fractionalThresholdYPerpendicularMid = spriteSize.y - fractionalThresholdPerpendicularMid;
                        
                        float fractionalThresholdPerpendicularMidX = ((1.0f / ((float)2 * toolLineThresholdPerpendicularMid)) * spriteSize.x);
                        float fractionalThresholdXPerpendicularMid = spriteSize.x - fractionalThresholdPerpendicularMidX;
                        
                        // Above a canvas scale of 5 the wider band from the plain thresholds
                        // applies, 1.1 to 9.9.
                        if (pageController.sheetCanvasScrollView.transform.localScale.x > 5)
                        {
                            fractionalThresholdParallelMid = ((1.0f / ((float)2 * toolLineThresholdParallel)) * spriteSize.x);
                            fractionalThresholdXMid = spriteSize.x - fractionalThresholdParallelMid;
                            
                            fractionalThresholdParallelMidY = ((1.0f / ((float)2 * toolLineThresholdParallel)) * spriteSize.y);
                            fractionalThresholdYMid = spriteSize.y - fractionalThresholdParallelMidY;
                            
                            fractionalThresholdPerpendicularMid = ((1.0f / ((float)2 * toolLineThresholdPerpendicular)) * spriteSize.y);
                            fractionalThresholdYPerpendicularMid = spriteSize.y - fractionalThresholdPerpendicularMid;
                            
                            fractionalThresholdPerpendicularMidX = ((1.0f / ((float)2 * toolLineThresholdPerpendicular)) * spriteSize.x);
                            fractionalThresholdXPerpendicularMid = spriteSize.x - fractionalThresholdPerpendicularMidX;
                        }
                        
                        // Direction of the stroke in degrees from atan2, -180 to 180, with 0
                        // pointing right and 90 up; the loop below moves negatives into 0 to 360,
                        // so -90 becomes 270.
                        float velocityAngle = ((float)(Math.Atan2(velocity.y, velocity.x)) * 180f / Mathf.PI);
                        
                        //Convert -180 to 180, where 0 is right and 90 is up
                        //To a range of 0 - 360, where 90 is up, 180 is left, 270 is down and 360 is right
                        for (; velocityAngle < 0.0f; velocityAngle = velocityAngle + 360f) ;
                        
                        // With the 75-degree sector width these bounds are 232.5 and 307.5 around
                        // straight down, 322.5 and 37.5 around straight right, 52.5 and 127.5
                        // around straight up, and 142.5 and 217.5 around straight left.
                        float vertUpperLeftBound = 270f - (toolLineThresholdAngle / 2);
                        float vertUpperRightBound = 270f + (toolLineThresholdAngle / 2);
                        float vertLowerRightBound = 360f - (toolLineThresholdAngle / 2);
                        float vertLowerLeftBound = 0f + (toolLineThresholdAngle / 2);
                        
                        float horizLowerLeftBound = 90f - (toolLineThresholdAngle / 2);
                        float horizUpperLeftBound = 90f + (toolLineThresholdAngle / 2);
                        float horizLowerRightBound = 180f - (toolLineThresholdAngle / 2);
                        float horizUpperRightBound = 180f + (toolLineThresholdAngle / 2);

                        // isWithinVertAngleMargin is set for strokes within 37.5 degrees of left
                        // or right and draws a horizontal edge; isWithinHorizAngleMargin is set
                        // for strokes within 37.5 degrees of up or down and draws a vertical edge.
                        // Directions in the gaps between sectors, such as 45 degrees, set neither,
                        // and nothing is drawn.
                        bool isWithinVertAngleMargin = false;
                        bool isWithinHorizAngleMargin = false;
                        
                        //Figure out which margin of angle the velocity fall into, 
                        if ((velocityAngle >= horizLowerRightBound) && (velocityAngle <= horizUpperRightBound) || (velocityAngle >= vertLowerRightBound) || (velocityAngle <= vertLowerLeftBound))
                        {
                            isWithinVertAngleMargin = true;
                        }
                        
                        if ((velocityAngle >= vertUpperLeftBound) && (velocityAngle <= vertUpperRightBound) || (velocityAngle >= horizLowerLeftBound) && (velocityAngle <= horizUpperLeftBound))
                        {
                            isWithinHorizAngleMargin = true;
                        }
                        
                        // Glyph Space relative to the control point of touch or drag
                        //
                        //                    O-------N
                        //                    |       |
                        //                    |   *   |
                        //                    |       |
                        //                    M-------L
                        //
                        // * = center of glyph space
                        // O = upper left corner (top left)
                        // N = upper right corner (top right)
                        // L = lower right corner (bottom right)
                        // M = lower left corner (bottom left)
                        
                        float halfStepX = spriteStepSize.x / 2;
                        float halfStepY = spriteStepSize.y / 2;
                        
                        
                        //determine which direction of line based upon the angle of finger velocity
                        if (isWithinVertAngleMargin)
                        {//draw a horizontal line
                            // Horizontal strokes take the top edge (4) in the upper half of the
                            // cell and the bottom edge (8) in the lower half, but only when x lies
                            // in the band; for offsets (3.29, 2.19) at normal zoom a rightward
                            // stroke gives 4.
                            if (fractionalBlock.y <= halfStepY)
                            {
                                if (fractionalBlock.x >= fractionalThresholdParallelMid && fractionalBlock.x <= fractionalThresholdXMid)
                                {
                                    glyphPoint = 4;//north
                                }
                            }
                            else if (fractionalBlock.y > halfStepY)
                            {
                                if (fractionalBlock.x >= fractionalThresholdParallelMid && fractionalBlock.x <= fractionalThresholdXMid)
                                    glyphPoint = 8;//south
                            }
                        }
                        else if (isWithinHorizAngleMargin)
                        {//draw a vertical line
                            // Vertical strokes take the left edge (1) in the left half of the cell
                            // and the right edge (2) in the right half, when y lies in the band.
                            if (fractionalBlock.x <= halfStepX)
                            {
                                if (fractionalBlock.y >= fractionalThresholdParallelMidY && fractionalBlock.y <= fractionalThresholdYMid)
                                    glyphPoint = 1;//west
                            }
                            if (fractionalBlock.x > halfStepX)
                            {
                                if (fractionalBlock.y >= fractionalThresholdParallelMidY && fractionalBlock.y <= fractionalThresholdYMid)
                                    glyphPoint = 2;//east
                            }
                        }
                    }

                    // The guided controller hears of a terrain stroke only when an edge or terrain
                    // value was chosen.
                    if (pageController.isGuidedMode && glyphPoint > -1)
                    {
                        pageController.guidedModeController.EventTerrainToolUsed();
                    }
                }
                break;

            case (toolId.Erase):
            case (toolId.EraseAll):
            case (toolId.EraseInside):
                // Erasers start at -1 as well; Stamp mode replaces that with 0 at once, and
                // updateEditorGridAt_withTool_Recurse then erases the whole block whatever the
                // value.
                glyphPoint = -1;
                if (editorMode == EditorMode.Stamp)
                {
                    glyphPoint = 0;
                    break;
                }

                // In Glyph mode the eraser, like the line, needs a nonzero direction, but ignores
                // which one: only the position inside the cell matters.
                if (velocity != Vector2.zero)
                {
                    float fractionalThresholdParallelMid = ((1.0f / ((float)2 * toolLineThresholdParallelMid)) * spriteSize.x);
                    float fractionalThresholdXMid = spriteSize.x - fractionalThresholdParallelMid;
                    
                    float fractionalThresholdParallelMidY = ((1.0f / ((float)2 * toolLineThresholdParallelMid)) * spriteSize.y);
                    float fractionalThresholdYMid = spriteSize.y - fractionalThresholdParallelMidY;
                    
                    float fractionalThresholdPerpendicularMid = ((1.0f / ((float)2 * toolLineThresholdPerpendicularMid)) * spriteSize.y);
                    float fractionalThresholdYPerpendicularMid = spriteSize.y - fractionalThresholdPerpendicularMid;
                    
                    float fractionalThresholdPerpendicularMidX = ((1.0f / ((float)2 * toolLineThresholdPerpendicularMid)) * spriteSize.x);
                    float fractionalThresholdXPerpendicularMid = spriteSize.x - fractionalThresholdPerpendicularMidX;
                    
                    if (pageController.sheetCanvasScrollView.transform.localScale.x > 5)
                    {
                        fractionalThresholdParallelMid = ((1.0f / ((float)2 * toolLineThresholdParallel)) * spriteSize.x);
                        fractionalThresholdXMid = spriteSize.x - fractionalThresholdParallelMid;
                        
                        fractionalThresholdParallelMidY = ((1.0f / ((float)2 * toolLineThresholdParallel)) * spriteSize.y);
                        fractionalThresholdYMid = spriteSize.y - fractionalThresholdParallelMidY;
                        
                        fractionalThresholdPerpendicularMid = ((1.0f / ((float)2 * toolLineThresholdPerpendicular)) * spriteSize.y);
                        fractionalThresholdYPerpendicularMid = spriteSize.y - fractionalThresholdPerpendicularMid;
                        
                        fractionalThresholdPerpendicularMidX = ((1.0f / ((float)2 * toolLineThresholdPerpendicular)) * spriteSize.x);
                        fractionalThresholdXPerpendicularMid = spriteSize.x - fractionalThresholdPerpendicularMidX;
                    }
                    
                    // Glyph Space relative to the control point of touch or drag
                    //
                    //                    O-------N
                    //                    |       |
                    //                    |   *   |
                    //                    |       |
                    //                    M-------L
                    //
                    // * = center of glyph space
                    // O = upper left corner (top left)
                    // N = upper right corner (top right)
                    // L = lower right corner (bottom right)
                    // M = lower left corner (bottom left)
                    
                    float halfStepX = spriteStepSize.x / 2;
                    float halfStepY = spriteStepSize.y / 2;

                    // West or east is picked first, then north or south replaces it when x is in
                    // the band, so the last matching test wins.
                    if (fractionalBlock.x <= halfStepX)
                    {
                        //(west)
                        if (fractionalBlock.y >= fractionalThresholdParallelMidY && fractionalBlock.y <= fractionalThresholdYMid)
                        {//in bounds
                            glyphPoint = 1;
                        }
                    }
                    else if (fractionalBlock.x > halfStepX)
                    {
                        //(east)
                        if (fractionalBlock.y >= fractionalThresholdParallelMidY && fractionalBlock.y <= fractionalThresholdYMid)
                        {//in bounds
                            glyphPoint = 2;
                        }
                    }

                    if (fractionalBlock.y <= halfStepY)
                    {
                        //(north)
                        if (fractionalBlock.x >= fractionalThresholdParallelMid && fractionalBlock.x <= fractionalThresholdXMid)
                        {//in bounds
                            glyphPoint = 4;
                        }
                    }
                    else if (fractionalBlock.y > halfStepY)
                    {
                        //(south)
                        if (fractionalBlock.x >= fractionalThresholdParallelMid && fractionalBlock.x <= fractionalThresholdXMid)
                        {//in bounds
                            glyphPoint = 8;
                        }
                    }
                    
                    // Finally a sample whose offsets both lie strictly inside the band gets 4080
                    // instead, which updateEditorGridAt_withTool_Recurse turns into clearing the
                    // cell's inside; at normal zoom that holds for x and y between 3.06 and 7.94,
                    // so the (3.29, 2.19) sample keeps the top edge (4).
                    if (fractionalBlock.x > fractionalThresholdParallelMid && fractionalBlock.x < fractionalThresholdXMid && fractionalBlock.y > fractionalThresholdParallelMidY && fractionalBlock.y < fractionalThresholdYMid)
                    {
                        glyphPoint = 4080;
                    }

                }
                break;
                
            default:
                // Placement tools ignore direction and write the tool's block value at every
                // sample, including zero-velocity ones.
                glyphPoint = GetBlockFromToolId(toolbarMode);
                break;
        }
        
        
        //draw points using touched screen
        if (glyphPoint >= 0)
        {
            // The only caller path is the drag branch, which requires an active sheet, so
            // SheetActive is set here.
            PPEditorSheet editorSheet = pageControllerComponent.SheetActive.GetComponent<PPEditorSheet>();
            
            //default back to false
            didUpdateGrid = false;
            
            // The cell's current value from the project, used only to skip writes that would
            // change nothing, so a drag over cells that already hold the value counts as no change
            // and its snapshot is popped.
            int currentValue = pageControllerComponent.project.glyphBlockAt(editorSheet.sheetID, (int)targetGlyph.x, (int)targetGlyph.y);
            
            
            
            if(editorMode == EditorMode.Glyph)
            {
                bool foundPupsMode = false;
                // A value with all four low bits set is a boxed value: 15 is taken off to leave
                // the glyph, and the two parts are written separately, 15 first. For Ladder 79 the
                // writes are 15 and then 64, and if the cell already holds 79 nothing is written.
                if((glyphPoint & 15) == 15)
                {
                    glyphPoint = glyphPoint - 15;
                    foundPupsMode = true;
                }
                
                
                if(foundPupsMode)
                {
                    if((glyphPoint | 15) == currentValue)
                    {//nothing changed skip the draw call entirely to avoid adding extra updates to the history
                        return false;
                    }
                    
                    didUpdateGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, 15);
                    didUpdateGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, glyphPoint);
                }
                else
                {
                    // For the eraser the test is whether anything would be removed: in the
                    // controller's EditStamp mode any nonzero cell counts; otherwise the cell must
                    // share a bit with the value, so erasing the top edge 4 from a cell holding 16
                    // is skipped.
                    if(toolbarMode == toolId.Erase)
					{
						if(pageController.editorMode == global::EditorMode.EditStamp){
							if(currentValue==0)
								return false;
						}
						else if((currentValue & glyphPoint)==0)
						{//nothing changed skip the draw call entirely to avoid adding extra updates to the history
                            return false;
                        }
                    } 
					else if(glyphPoint == (currentValue & 4080) || glyphPoint == (currentValue & 4) || glyphPoint == (currentValue & 8) || glyphPoint == (currentValue & 1) || glyphPoint == (currentValue & 2))
					{//nothing changed skip the draw call entirely to avoid adding extra updates to the history
                        // For drawing, the write is skipped when the value equals the cell's glyph
                        // bits or one of its single edge bits: drawing edge 4 onto a cell holding
                        // 20 (16 + 4) is skipped, and so is drawing 64 onto a cell holding 79.
                        return false;
                    }
                    didUpdateGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, glyphPoint);
                }
            }
            else
            {
                // Stamp mode writes whole values without splitting; only the eraser is checked for
                // having something to remove first.
                if(toolbarMode == toolId.Erase)
                {
					if(pageController.editorMode == global::EditorMode.EditStamp){
						if(currentValue==0)
							return false;
					}
					else if((currentValue & glyphPoint)==0)
					{//nothing changed skip the draw call entirely to avoid adding extra updates to the history
                        return false;
                    }
                }
                didUpdateGrid |= updateEditorGridAt_withTool_Recurse(ref targetGlyphSheet, ref postModificationAction, targetGlyph, glyphPoint);
            }
        }
        
        return didUpdateGrid;
    }


    /// <summary>
    /// Undo history for the active sheet, kept as the grid's saveData bytes in two stacks on its
    /// PPEditorSheet. store pushes the current grid onto undo and clears redo; pop drops the newest
    /// undo entry; undo saves the current grid to redo and loads the newest undo entry, and redo
    /// mirrors that. Example: store gives undo [S0], a tap makes S1, undo leaves redo [S1] and
    /// loads S0, redo loads S1 again and leaves undo [S0]. Without an active sheet nothing happens.
    /// </summary>
    private void manageGlyphHistory(GlyphHistoryAction action)
    {
        if (pageController.SheetActive == null)
        {
            Debug.Log("WARNING: No active sheet! Can't manage glyph history.");
            //Don't let the user undo/redo without a sheet active!
            return;
        }
        
        PPEditorSheet pageControllerSheetActiveComponent = pageController.SheetActive.GetComponent<PPEditorSheet>();

        // push receives the current grid and pop supplies the grid to load, so undo and redo share
        // one code path with the stacks swapped.
        if (action == GlyphHistoryAction.undo || action == GlyphHistoryAction.redo)
        {
            System.Collections.Stack push;
            System.Collections.Stack pop;
            if (action == GlyphHistoryAction.undo)
            {
                push = pageControllerSheetActiveComponent.glyphHistory.redoStack;
                pop = pageControllerSheetActiveComponent.glyphHistory.undoStack;
            }
            else//redo
            {
                push = pageControllerSheetActiveComponent.glyphHistory.undoStack;
                pop = pageControllerSheetActiveComponent.glyphHistory.redoStack;
            }
            MemoryStream memStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memStream);
            
            // The current grid is serialised before anything is loaded, so the state being left
            // goes onto the opposite stack.
            HAN.GlyphSheet targetGlyphSheet = pageControllerComponent.project.GlyphSheetWithID(pageControllerSheetActiveComponent.sheetID);
            if(targetGlyphSheet != null)
            {
                targetGlyphSheet.grid().saveData(ref binaryWriter);
            }
            byte[] data = memStream.ToArray();
            push.Push(data);
            
            // An empty source stack loads a new empty grid with the same columns and rows,
            // installed with Design_Mode, instead of a snapshot.
            if (pop.Count == 0)
            {
                //Save a blank file since and graphics should be clear
                if(targetGlyphSheet != null)
                {
                    pageControllerComponent.project.setGlyphsForSheet(new HAN.GlyphGrid(targetGlyphSheet.grid().columns(), targetGlyphSheet.grid().rows()), HAN.SheetMode.Design_Mode, pageControllerSheetActiveComponent.sheetID);//Conversion from page number to section id for testing
                }
            }
            else
            {
                // The newest snapshot is rebuilt with gridFromBytes and installed for the sheet
                // with Edit_Mode.
                byte[] newData = (byte[])pop.Pop();
                HAN.GlyphGrid newGrid = HAN.GlyphGrid.gridFromBytes(newData);
                pageControllerComponent.project.setGlyphsForSheet(newGrid, HAN.SheetMode.Edit_Mode, pageControllerSheetActiveComponent.sheetID);//Conversion from page number to section id for testing
            }
            // Redraws the sheet after every undo or redo, since the grid was replaced through
            // setGlyphsForSheet rather than the usual write path.
            updateDisplay();
        }
        else if (action == GlyphHistoryAction.store)
        {
            // store does nothing when the project has no GlyphSheet for the sheet's id.
            HAN.GlyphSheet targetGlyphSheet = pageControllerComponent.project.GlyphSheetWithID(pageControllerSheetActiveComponent.sheetID);
            if(targetGlyphSheet != null)
            {
                MemoryStream memStream = new MemoryStream();
                BinaryWriter binaryWriter = new BinaryWriter(memStream);
                targetGlyphSheet.grid().saveData(ref binaryWriter);
                byte[] data = memStream.ToArray();
                pageControllerSheetActiveComponent.glyphHistory.undoStack.Push(data);
                // Any new edit empties redo, so redo only replays states undone since the last
                // edit.
                pageControllerSheetActiveComponent.glyphHistory.redoStack.Clear();
            }
        }
        else if(action == GlyphHistoryAction.pop)
        {
            if(pageControllerSheetActiveComponent.glyphHistory.undoStack.Count > 0)
            {
                pageControllerSheetActiveComponent.glyphHistory.undoStack.Pop();
            }
        }
        // Every action ends by syncing the button states, which ToolUndoPressed and
        // ToolRedoPressed use as their guard.
        updateUndoRedoAvailability();
    }

    /// <summary>
    /// Undo and redo are enabled exactly when the active sheet's matching stack is non-empty, and
    /// both are disabled without an active sheet.
    /// </summary>
    public void updateUndoRedoAvailability()
    {
        if(pageController.SheetActive!=null){
			PPEditorSheet pageController2SheetActiveComponent = pageController.SheetActive.GetComponent<PPEditorSheet>();
			//Update the Undo Redo buttons as needed
			if (pageController2SheetActiveComponent.glyphHistory.undoStack.Count == 0)
			{
				toolUndo.GetComponent<UIControlStateManager>().setDisabled(true);
			}
			else
			{
				toolUndo.GetComponent<UIControlStateManager>().setDisabled(false);
			}
			
			if (pageController2SheetActiveComponent.glyphHistory.redoStack.Count == 0)
			{
				toolRedo.GetComponent<UIControlStateManager>().setDisabled(true);
			}
			else
			{
				toolRedo.GetComponent<UIControlStateManager>().setDisabled(false);
			}
		} else {
			toolUndo.GetComponent<UIControlStateManager>().setDisabled(true);
			toolRedo.GetComponent<UIControlStateManager>().setDisabled(true);
		}
    }
	
	/// <summary>
	/// Writes one value at one cell and reports whether the grid changed. targetGlyphSheet and
	/// postModificationAction are fetched from the project by the first call that finds them null
	/// and reused by later calls given the same ref variables, so a batch shares one sheet and the
	/// caller runs the callback once. The operation follows toolbarMode, not tool: with an eraser
	/// active, Stamp mode erases the block and Glyph mode clears the inside for 4080 or passes the
	/// negated value to drawBlock.
	/// </summary>
	private bool updateEditorGridAt_withTool_Recurse(ref HAN.GlyphSheet targetGlyphSheet, ref HAN.GlyphWorld.GlyphSheetCallback postModificationAction, Vector3 blockLocation, int tool)
    {
        bool didUpdateGrid = false;
        
        // In guided mode the guided controller can reject a write at a location; the write is then
        // skipped before the sheet is fetched.
        if (pageController.isGuidedMode && !pageController.guidedModeController.EventUsedTool_AtLocation(tool, new Vector2(blockLocation.x, blockLocation.y)))
        {
            return false;
        }
        
        if(targetGlyphSheet == null)
        {
            GameObject sheet = pageController.SheetActive;
            if (sheet != null)
            {
                pageController.project.GetGlyphSheetForModificationWithID(sheet.GetComponent<PPEditorSheet>().sheetID, ref targetGlyphSheet, ref postModificationAction);
            }
        }
        
        if (targetGlyphSheet != null)
        {
            HAN.GlyphGrid grid = targetGlyphSheet.grid();
            if (toolbarMode == toolId.Erase || toolbarMode == toolId.EraseAll || toolbarMode == toolId.EraseInside)
            {
                if(editorMode == EditorMode.Stamp)
                {
                    didUpdateGrid = grid.stampMode_EraseBlockAt((int)blockLocation.x, (int)blockLocation.y);
                }
                else
                {
                    
                    if (tool == 4080)
                    { //stomp!
                        didUpdateGrid = grid.stampInsideBlockAt((int)blockLocation.x, (int)blockLocation.y, 0);
                    }
                    else
                        didUpdateGrid = grid.drawBlock((int)blockLocation.x, (int)blockLocation.y, -tool);
                }
            }
            else
            {
                if(editorMode == EditorMode.Stamp)
                {
                    didUpdateGrid = grid.stampMode_drawBlockAt((int)blockLocation.x, (int)blockLocation.y, tool);
                }
                else
                {
                    didUpdateGrid = grid.drawBlock((int)blockLocation.x, (int)blockLocation.y, tool);
                }
            }
        }
        
        return didUpdateGrid;
    }
    
    /// <summary>
    /// Rebuilds every drawn sprite of one sheet: the shared batchedSpritesForSheet list is
    /// replaced, every cell row by row adds zero to two sprites through updateGlyphForSheet, and
    /// the list goes to the sheet's glyphBatcher, which is rebuilt with sorting order 1. A 20 × 20
    /// sheet visits 400 cells and adds at most 800 sprites. A missing GlyphSheet logs an error and
    /// leaves the old batch in place.
    /// </summary>
    public void updateAllGlyphsForSheet(ref PPEditorSheet editorSheet)
    {
        HAN.GlyphSheet targetGlyphSheet = pageController.project.GlyphSheetWithID(editorSheet.sheetID);
        if(targetGlyphSheet == null)
        {
            Debug.LogError("Can't create graphics for the sheet! No GlyphSheet for sheet with ID: " + editorSheet.sheetID);
            return;
        }
        int columns = targetGlyphSheet.grid().columns();
        int rows = targetGlyphSheet.grid().rows();

        // Has to be created before the loop, since editorActivateGlyphSprite appends to this field
        // rather than to a parameter.
        batchedSpritesForSheet = new List<tk2dBatchedSprite>();
        
        for (int y = 0; y < rows; y++)
        {
             for (int x = 0; x < columns; x++)
             {
                updateGlyphForSheet(ref editorSheet, new Vector3(x, y, 1f));
             }
        }
        
        editorSheet.glyphBatcher.batchedSprites = batchedSpritesForSheet.ToArray();
        editorSheet.glyphBatcher.GetComponent<MeshRenderer>().sortingOrder = 1;
        editorSheet.glyphBatcher.Build();
    }
    
    /// <summary>
    /// Redraws a sheet after a change, defaulting to the active one and doing nothing if there is
    /// none. The controller's mode picks the path: EditStamp hands the sheet id to editorBuilder,
    /// Edit rebuilds the glyph batch here, and any other mode draws nothing.
    /// </summary>
    public void updateDisplay(PPEditorSheet sheetToUpdate = null)
    {
        if(sheetToUpdate == null)
        {
            if(pageController.SheetActive != null)
            {
                sheetToUpdate = pageController.SheetActive.GetComponent<PPEditorSheet>();
            }
            else
            {
                return;
            }
        }
        
        if (pageController.editorMode == global::EditorMode.EditStamp)
        {
            pageController.editorBuilder.UpdateSheetForStampMode(sheetToUpdate.sheetID);
        }
        else if (pageController.editorMode == global::EditorMode.Edit)
        {
            updateAllGlyphsForSheet(ref sheetToUpdate);
        }
    }
    
    /// <summary>
    /// Adds the sprites for one cell to the batch list. The bits under 4080 select at most one
    /// glyph sprite and the low four bits select at most one outline sprite; a cell with neither
    /// adds nothing. targetGlyph's x and y are the column and row.
    /// </summary>
    public void updateGlyphForSheet(ref PPEditorSheet editorSheet, Vector3 targetGlyph)
    {
        int sheetID = (int)targetGlyph.z;
        Vector2 loc = new Vector2(targetGlyph.x, targetGlyph.y);
        int col = (int)loc.x;
        int row = (int)loc.y;
        int block = pageController.project.glyphBlockAt(editorSheet.sheetID, col, row);
        string spriteName1 = spriteEmpty;
        
        // Glyph codes without a branch here draw no glyph sprite, though their outline bits are
        // still drawn.
        if ((block & 4080) == 64 ) { spriteName1 = spriteX; }
        else if ((block & 4080) == 32 ) { spriteName1 = spriteSlash; }
        else if ((block & 4080) == 48 ) { spriteName1 = spriteBackslash; }
        else if ((block & 4080) == 144 ) { spriteName1 = spritePlus; }
        else if ((block & 4080) == 96 ) { spriteName1 = spriteDoublePipe; }
        else if ((block & 4080) == 128 ) { spriteName1 = spriteEqual; }
        else if ((block & 4080) == 224 ) { spriteName1 = spriteEqualPipe; }
        else if ((block & 4080) == 80 ) { spriteName1 = spritePipe; }
        else if ((block & 4080) == 112 ) { spriteName1 = spriteDash; }
        else if ((block & 4080) == 16 ) { spriteName1 = spriteSquare; }
        else if ((block & 4080) == 160 ) { spriteName1 = spriteCaratUp; }
        else if ((block & 4080) == 208 ) { spriteName1 = spriteCaratRight; }
        else if ((block & 4080) == 176 ) { spriteName1 = spriteCaratDown; }
        else if ((block & 4080) == 192 ) { spriteName1 = spriteCaratLeft; }
        
        
        //Make sure it has the tile flag (0 - 15) - not in design mode and not in play mode with hack flag
        string spriteName2 = spriteEmpty;
        // Edge bits as the line tool sets them: 1 left, 2 right, 4 top, 8 bottom. Combinations are
        // tested from the most sides to the fewest, because a larger set also passes every smaller
        // mask: 15 would also pass the test for 11. Examples: 7 (left, right, top) gives the
        // open-bottom outline, 6 (right, top) the top-right corner, and 12 (top, bottom) the
        // horizontal split.
        if ((block & 15) == 15 )
        {
            spriteName2 = spriteOutline;
        }
        else if ((block & 11) == 11 )
        {
            spriteName2 = spriteOutlineOpenTop;
        }
        else if ((block & 13) == 13 )
        {
            spriteName2 = spriteOutlineOpenRight;
        }
        else if ((block & 7) == 7 )
        {
            spriteName2 = spriteOutlineOpenBottom;
        }
        else if ((block & 14) == 14 )
        {
            spriteName2 = spriteOutlineOpenLeft;
        }
        else if ((block & 6) == 6 )
        {
            spriteName2 = spriteOutlineCornerTopRight;
        }
        else if ((block & 10) == 10 )
        {
            spriteName2 = spriteOutlineCornerBottomRight;
        }
        else if ((block & 9) == 9 )
        {
            spriteName2 = spriteOutlineCornerBottomLeft;
        }
        else if ((block & 5) == 5 )
        {
            spriteName2 = spriteOutlineCornerTopLeft;
        }
        else if ((block & 3) == 3 )
        {
            spriteName2 = spriteOutlineSplitVertical;
        }
        else if ((block & 12) == 12 )
        {
            spriteName2 = spriteOutlineSplitHorizontal;
        }
        else if ((block & 4) == 4 )
        {
            spriteName2 = spriteOutlineTop;
        }
        else if ((block & 8) == 8 )
        {
            spriteName2 = spriteOutlineBottom;
        }
        else if ((block & 2) == 2 )
        {
            spriteName2 = spriteOutlineRight;
        }
        else if ((block & 1) == 1 )
        {
            spriteName2 = spriteOutlineLeft;
        }
        
        if ((spriteName1 != spriteEmpty) || (spriteName2 != spriteEmpty))
        {
            HAN.GlyphSheet targetGlyphSheet = pageController.project.GlyphSheetWithID(editorSheet.sheetID);
            // Cells outside the grid's columns and rows are skipped.
            if (loc.x >= 0 && loc.x < targetGlyphSheet.grid().columns() && loc.y >= 0 && loc.y < targetGlyphSheet.grid().rows())
            {//Draw a glyph in graph using the batching system
                // Position of the cell's sprites inside the sheet: x grows with the column and y
                // falls with the row, so column 2, row 3 is placed at x 5.1 + 2 × 10.98 = 27.06
                // and y −(5.9 + 3 × 10.97) = −38.81. Both sprites of a cell share this point.
                Vector2 floorOffset = new Vector2(5.1f, 5.9f);
                float baseOffsetX = floorOffset.x + (spriteStepSize.x * loc.x);
                float baseOffsetY = 0f - (floorOffset.y + (spriteStepSize.y * loc.y));
                
                editorActivateGlyphSprite(ref editorSheet, spriteName1, baseOffsetX, baseOffsetY);
                editorActivateGlyphSprite(ref editorSheet, spriteName2, baseOffsetX, baseOffsetY);
            }
        }
    }
    
    /// <summary>
    /// Appends a copy of the named template to batchedSpritesForSheet at the given point with a
    /// fixed scale of 5.75. Names missing from glyphSpritesForBatching are skipped silently, as is
    /// a null sheet. It only fills the list; updateAllGlyphsForSheet builds the batch afterwards.
    /// </summary>
    private void editorActivateGlyphSprite(ref PPEditorSheet editorSheet, string spriteName, float xPos, float yPos)
    {
        if(editorSheet == null)
            return;
        
        tk2dBatchedSprite spriteTemplate = null;
        glyphSpritesForBatching.TryGetValue(spriteName, out spriteTemplate);
        if(spriteTemplate != null)
        {
            tk2dBatchedSprite spriteToBatch = new tk2dBatchedSprite();
            spriteToBatch.name = spriteTemplate.name;
            spriteToBatch.spriteCollection = spriteTemplate.spriteCollection;
            spriteToBatch.spriteId = spriteTemplate.spriteId;
            spriteToBatch.relativeMatrix.SetTRS(new Vector3(xPos, yPos, 0.0f), Quaternion.identity, new Vector3(5.75f, 5.75f, 1f));
            batchedSpritesForSheet.Add(spriteToBatch);
        }
    }
    
    /// <summary>
    /// Converts a screen point to fractional cell coordinates on a sheet, the given one or else the
    /// active one: the integer parts are column and row, the fractions the position inside the
    /// cell, and z is always 1. Without a sheet it returns (-100, -100, 1). The point is first
    /// mapped into a scroll view's space and then measured from the sheet using a per-size origin.
    /// </summary>
    public Vector3 screenPointToGlyphPoint(Vector2 screenPoint, GameObject sheetObject = null)
    {
        GameObject sheetToEdit = null;

        if(sheetObject != null)
        {
            sheetToEdit = sheetObject;
        }
        else
        { 
           sheetToEdit = pageController.SheetActive;
        }

        if(sheetToEdit == null)
        {
            return new Vector3(-100f, -100f, 1f);
        }

        Vector2 panelClickPoint = Vector2.zero;
        
        // In the controller's Design mode the point is measured in the design canvas scroll view,
        // in every other mode in the sheet canvas scroll view.
        if (pageControllerComponent.editorMode == global::EditorMode.Design)
        {
            panelClickPoint = pageController.designCanvasScrollView.GetComponent<UIPanPinchZoom>().screenPointToScrollViewPoint(screenPoint);
        }
        else
        { 
            panelClickPoint = pageController.sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().screenPointToScrollViewPoint(screenPoint);
        }
        
        // These defaults apply to a sheet size without a case below.
        float sheetXOriginBase = 0f;
        float sheetYOriginBase = 0f;
        float sheetRelativeX = 20f;
        float sheetRelativeY = 20f;
        
        // Set the target board location
        
        switch (sheetToEdit.GetComponent<PPEditorSheet>().sheetSize)
        {
            case (SheetSize.Sheet60x20):
                sheetXOriginBase = 331f;
                sheetYOriginBase = 111f;
                sheetRelativeX = 60f;
                sheetRelativeY = 20f;
                break;
                
            case (SheetSize.Sheet20x60):
                sheetXOriginBase = 111f;
                sheetYOriginBase = 331f;
                sheetRelativeX = 20f;
                sheetRelativeY = 60f;
                break;
                
            case (SheetSize.Sheet40x20):
                sheetXOriginBase = 221f;
                sheetYOriginBase = 111f;
                sheetRelativeX = 40f;
                sheetRelativeY = 20f;
                break;
                
            case (SheetSize.Sheet20x40):
                sheetXOriginBase = 111f;
                sheetYOriginBase = 221f;
                sheetRelativeX = 20f;
                sheetRelativeY = 40f;
                break;
                
            case (SheetSize.Sheet40x40):
                sheetXOriginBase = 221f;
                sheetYOriginBase = 221f;
                sheetRelativeX = 40f;
                sheetRelativeY = 40f;
                break;
                
            case (SheetSize.Sheet20x20):
                sheetXOriginBase = 111f;
                sheetYOriginBase = 111f;
                sheetRelativeX = 20f;
                sheetRelativeY = 20f;
                break;
        }
        
        // The sheet's local position offset by the size's origin values, x added and y subtracted.
        Vector3 sheetBottomCorner = new Vector3(sheetToEdit.transform.localPosition.x + sheetXOriginBase, sheetToEdit.transform.localPosition.y - sheetYOriginBase, 0);
        Vector3 point = new Vector3(panelClickPoint.x, panelClickPoint.y, 0) - sheetBottomCorner - new Vector3(floor1Offset.x, floor1Offset.y, 0);

		float cellX = point.x / spriteStepSize.x;
        float cellY = point.y / spriteStepSize.y;

        // Columns count from sheetRelativeX and rows count down from sheetRelativeY, so a larger
        // scroll-view y gives a smaller row. For a 20 × 20 sheet at local (0, 0), the scroll-view
        // point (0, 0) gives (−111, 110.8) after the offsets, (−10.11, 10.10) after dividing by
        // the step, and column 20 − 10.11 = 9.89, row 20 − 10.10 = 9.90, near the middle of the
        // grid.
        cellX = sheetRelativeX + cellX;
        cellY = sheetRelativeY - cellY;

        
        return new Vector3(cellX, cellY, 1);
    }
    
    /// <summary>
    /// Switches between the two modes, the current mode deciding the direction, and plays the click
    /// sound.
    /// </summary>
    private void ToolStampModeButtonPressed(GameObject sender)
    {
        if (editorMode == EditorMode.Glyph)
        {
            EditorModeStamp();
        }
        else
        {
            EditorModeGlyph();
        }
        
        PPSoundManager.instance.PlaySound("button2");
    }

    /// <summary>
    /// Leaves Stamp mode. The active sheet is cleared first, so updateDisplay and
    /// manageGlyphHistory do nothing until a sheet is active again; the controller's stamp mode is
    /// switched off and the project and controller go to Edit_Mode and Edit. The line button gets
    /// its Glyph-mode sprites, toolbar icons are renamed from stamp to tool form, flyout direction
    /// buttons to flyout form, sibling icons named Icon drop the glyph prefix, and the terrain
    /// flyout closes.
    /// </summary>
    public void EditorModeGlyph()
    {
        pageController.SheetActive = null;
        pageController.turnOffModeEditStamp();
        pageController.project.setSheetMode(HAN.SheetMode.Edit_Mode);    
        pageController.updateEditorMode(global::EditorMode.Edit);
        editorMode = EditorMode.Glyph;

        UIControlStateManager buttonState = toolLine.GetComponent<UIControlStateManager>();
        buttonState.spriteNormal = "editor_tool_line_normal";
        buttonState.spriteHighlighted = "editor_tool_line_active";
        buttonState.spriteDisabled = "editor_tool_line_normal";
        buttonState.spriteSelected = "editor_tool_line_active";

        //Toolbar Button Style Switch
        GameObject[] toolbarControls = new GameObject[]
            {
                toolPlus, toolPlusBox, toolDoublePipe, toolSquare, toolCaretBox, toolDash,
                toolDoubleCaret, toolDoublePipeBox, toolMove, toolEqual, toolCaretUpBox,
                toolCaretDownBox, toolCaretLeftBox, toolCaretRightBox, toolDoubleCaretLeft,
                toolDoubleCaretRight, toolMoveUp, toolMoveDown, toolMoveLeft, toolMoveRight,
                toolX, toolSlashes, toolPipe, toolXOutlined,
                toolEqualPipe, toolEqualPipeBox, toolDoubleSquare, toolQuadSquare, toolLine
            };
            
        // These ten direction buttons carry _flyout_ sprite names in Glyph mode. EditorModeStamp
        // turns _flyout_ into _tool_ before switching to _stamp_, so a name such as a_flyout_b
        // becomes a_tool_b and then a_stamp_b, and this method brings it back to a_flyout_b.
        List<GameObject> flyoutFlag = new List<GameObject>();
        flyoutFlag.Add(toolCaretUpBox);
        flyoutFlag.Add(toolCaretDownBox);
        flyoutFlag.Add(toolCaretLeftBox);
        flyoutFlag.Add(toolCaretRightBox);
        flyoutFlag.Add(toolDoubleCaretLeft);
        flyoutFlag.Add(toolDoubleCaretRight);
        flyoutFlag.Add(toolMoveUp);
        flyoutFlag.Add(toolMoveDown);
        flyoutFlag.Add(toolMoveLeft);
        flyoutFlag.Add(toolMoveRight);

        foreach(GameObject button in toolbarControls)
        {
            //Get main visual feedback
            UISprite[] sprites = button.GetComponentsInChildren<UISprite>(true);
            // The icon is the second UISprite under the button when there are at least two,
            // otherwise the only one; inactive children are included.
            if (sprites.Length > 0)
            {       
                UISprite iconSprite = sprites[0];
                if (sprites.Length > 1)
                {
                    iconSprite = sprites[1];
                }
                iconSprite.spriteName = iconSprite.spriteName.Replace("_stamp_", "_tool_");
                if(flyoutFlag.Contains(button))
                {
                    iconSprite.spriteName = iconSprite.spriteName.Replace("_tool_", "_flyout_");
                }
                
                //Get the control state manager
                if( ((GameObject)iconSprite.gameObject).GetComponent<UIControlStateManager>())
                {
                    //Update the state switcher control manager for the mode switch
                    UIControlStateManager buttonState2 = ((GameObject)iconSprite.gameObject).GetComponent<UIControlStateManager>();
                    buttonState2.spriteNormal = buttonState2.spriteNormal.Replace("_stamp_", "_tool_");
                    buttonState2.spriteHighlighted = buttonState2.spriteHighlighted.Replace("_stamp_", "_tool_");
                    buttonState2.spriteDisabled = buttonState2.spriteDisabled.Replace("_stamp_", "_tool_");
                    buttonState2.spriteSelected = buttonState2.spriteSelected.Replace("_stamp_", "_tool_");
                    buttonState2.updateDisplay();
                }
            
                // The loop walks the button's parent, so it renames every child of that parent
                // whose name contains Icon, not only the button's own icon.
                foreach (Transform child in button.transform.parent)
                {
                    if (child.name.Contains("Icon"))
                    {
                        child.GetComponent<UISprite>().spriteName = child.GetComponent<UISprite>().spriteName.Replace("icon_glyph_", "icon_");
                    }
                }
            }
        }
        
        // The terrain flyout is only opened in Stamp mode, so it is closed on the way out.
        HideMenuTerrain();
        toolStampMode.GetComponent<UIControlStateManager>().setSelected(false);
    }

    /// <summary>
    /// Enters Stamp mode. Like EditorModeGlyph it clears the active sheet first; the project goes
    /// to Design_Mode and the controller to EditStamp. Every toolbar icon and its state sprites are
    /// renamed to their stamp form, sibling icons gain the glyph prefix, and UpdateMenuButtons
    /// gives the line button the sprite of the remembered terrain variant.
    /// </summary>
    public void EditorModeStamp()
    {
        pageController.SheetActive = null;
        pageController.project.setSheetMode(HAN.SheetMode.Design_Mode);    
        pageController.updateEditorMode(global::EditorMode.EditStamp);
        editorMode = EditorMode.Stamp;

        
        //Toolbar Button Style Switch
        GameObject[] toolbarControls = new GameObject[]
            {
                toolPlus, toolPlusBox, toolDoublePipe, toolSquare, toolCaretBox, toolDash,
                toolDoubleCaret, toolDoublePipeBox, toolMove, toolEqual, toolCaretUpBox,
                toolCaretDownBox, toolCaretLeftBox, toolCaretRightBox, toolDoubleCaretLeft,
                toolDoubleCaretRight, toolMoveUp, toolMoveDown, toolMoveLeft, toolMoveRight,
                toolX, toolSlashes, toolPipe, toolXOutlined,
                toolEqualPipe, toolEqualPipeBox, toolDoubleSquare, toolQuadSquare, toolLine
            };

        foreach(GameObject button in toolbarControls)
        {
            //Get main visual feedback
            UISprite[] sprites = button.GetComponentsInChildren<UISprite>(true);
            if (sprites.Length > 0)
            {       
                UISprite iconSprite = sprites[0];
                if (sprites.Length > 1)
                {
                    iconSprite = sprites[1];
                }
                // Both replacements run in order, so tool and flyout names alike end up as _stamp_
                // names.
                iconSprite.spriteName = iconSprite.spriteName.Replace("_flyout_", "_tool_").Replace("_tool_", "_stamp_");
                
                //Get the control state manager
                if( ((GameObject)iconSprite.gameObject).GetComponent<UIControlStateManager>())
                {
                    //Update the state switcher control manager for the mode switch
                    UIControlStateManager buttonState2 = ((GameObject)iconSprite.gameObject).GetComponent<UIControlStateManager>();
                    buttonState2.spriteNormal = buttonState2.spriteNormal.Replace("_tool_", "_stamp_");
                    buttonState2.spriteHighlighted = buttonState2.spriteHighlighted.Replace("_tool_", "_stamp_");
                    buttonState2.spriteDisabled = buttonState2.spriteDisabled.Replace("_tool_", "_stamp_");
                    buttonState2.spriteSelected = buttonState2.spriteSelected.Replace("_tool_", "_stamp_");
                    buttonState2.updateDisplay();
                }
            
                foreach (Transform child in button.transform.parent)
                {
                    if (child.name.Contains("Icon"))
                    {
                        child.GetComponent<UISprite>().spriteName = child.GetComponent<UISprite>().spriteName.Replace("icon_", "icon_glyph_");
                    }
                }
            }
        }        

        UpdateMenuButtons();
        toolStampMode.GetComponent<UIControlStateManager>().setSelected(true);
    }

    #endregion

}
