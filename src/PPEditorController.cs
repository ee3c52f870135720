/*
 * Runs the level editor scene: it loads a project, builds editor sheets from its glyph sheets and
 * switches between the Edit, EditStamp, Design and Test views, with one canvas per view. Every
 * mode change goes through updateEditorMode. It first saves edited sheets back into the project
 * and then hands off to switchEditorModeUI, which turns off the other views and rebuilds the
 * chosen one from the project through editorBuilder or levelBuilder. Capturing a new sheet leaves
 * the scene and reloads it. A static callback plus values held by appStateManager carry the
 * captured grid into the next instance's Start. Saving and exiting write the project, and exiting
 * also renders banner and thumbnail PNGs with an off-screen camera before the loading screen takes
 * over.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using Object = UnityEngine.Object;

/// <summary>
/// Scene controller. It owns the editor mode state, the active sheet and the project instance that
/// every builder and sheet reads from.
/// </summary>
public class PPEditorController : MonoBehaviour
{
	/// <summary>
	/// Taken from the scene's AppStateManager object in Awake when one exists. Start and the
	/// capture callbacks use it without a null check.
	/// </summary>
	public AppStateManager appStateManager;
	
	public PPEditorGuideController guidedModeController;
	
	/* UI Elements */

	public GameObject						inputBlocker;
	public UIRoot							nguiUiRoot;
	public GameObject						nguiWindow;
	public GameObject						cameraEditor;
	public Camera							cameraBackground;
	/// <summary>
	/// Cameras checked by nguiTouchFilter and switched by SetNGUIInputActive. Each one is expected
	/// to carry a UICamera component.
	/// </summary>
	public Camera[]							cameras;
	
	public GameObject						uiButtonSave;
	public GameObject						uiButtonExit;
	public GameObject						uiButtonChecklist;
	public GameObject						uiButtonEdit;
	public GameObject						uiButtonDesign;
	public GameObject						uiButtonTest;
	public GameObject						uiTopToolbar;
	public GameObject						uiToolbarContentEdit;
	public GameObject						scrollViewWrapper;
	public GameObject						sheetCanvasScrollView;
	public GameObject						sheetCanvasBackground;
	public GameObject						configCanvasScrollView;
	public GameObject						configCanvasBackground;
	public GameObject						designCanvasScrollView;
	public GameObject						designCanvasSheetImages;
	public GameObject						designCanvasBackground;
	public GameObject						gameplayCanvas;
	public GameObject						sheetDragDropRoot;
	public GameObject						uiButtonShowStaging;
	public GameObject						uiButtonAdd;
	public GameObject						settingsPrefab;
	public GameObject						uiButtonProjectSettings;
	public GameObject						uiButtonShowToolbar;
	public GameObject						topToolbarBg;
	public GameObject						designIndicatorPrefab;
	
	public GameObject						addMenu;
	public GameObject						addMenuPrefab;
	
	/// <summary>
	/// Backing field for SheetActive. Assign through the property so the outgoing sheet gets saved.
	/// </summary>
	private GameObject						sheetActive;
	public GameObject						sheetLastTouched;
	
	public GameObject						themeWatermarkPrefab;
	public GameObject						sheetShadow;
	public delegate void					DesignSheetFocusedChanged();
	/// <summary>
	/// Static, so handlers stay registered across scene reloads until they are removed.
	/// </summary>
	public static DesignSheetFocusedChanged onDesignSheetFocusedChanged = null;
	private GameObject						_designSheetFocused = null;
	public GameObject						designSheetFocused {
		get {
			return _designSheetFocused;
		}
		// Fires onDesignSheetFocusedChanged on every assignment, including when the same object or
		// null is assigned again.
		set {
			_designSheetFocused = value;
			if (onDesignSheetFocusedChanged != null) {
				onDesignSheetFocusedChanged();
			}
		}
	}
    public UIAlertView uiAlertView;
    public GameObject uiAlertLoading;
	
	public PPEditorPanelStaging				panelStaging;
	public PPEditorMenuAddSheet				uiMenuAddSheet;
	public PPEditorMenuThemeChoice			uiThemeChoice;
	
	public PPEditorToolsEdit				overlayBottomEdit;
	public PPEditorToolsConfig				overlayBottomConfig;
	public PPEditorToolsDesign				overlayBottomDesign;
	public GameObject						overlayMain;
	
	public EditorBuilder					editorBuilder;
	public GameObject						levelBuilderObject;
	public LevelBuilder						levelBuilder;
	public UIAtlas							atlasATEditor;
	public UIAtlas							atlasCheatSheet;

	public GameObject						indicatorPrefab;
	public GameObject						highlightPrefab;
	public HANProject						project;
	
	// Editor State
	public EditorMode						editorMode;
	/// <summary>
	/// Mode held before the latest transition. sheetMode() falls back to it, and ToggleTestMode
	/// uses it to decide where leaving Test returns.
	/// </summary>
	private EditorMode						editorModeLast;
	public List<GameObject>					editorSheets;
	
	// Share animation duration key.
	public float							animationDuration = 0.1f;
	
	/// <summary>
	/// Set by activateTestMode. Update then hides the loading overlay once ArcadeGameStart reports
	/// that loading has finished.
	/// </summary>
	private bool							shouldHideLoading;
	/// <summary>
	/// Pan position and zoom of the canvas being left, saved by switchEditorModeUI and applied to
	/// all three editor canvases so each view opens where the last one was.
	/// </summary>
	private Vector3							lastCanvasTransformPosition = Vector3.zero;
	private Vector3							lastCanvasTransformScale = Vector3.one;
    
    public bool                             isGuidedMode;
    public string                           testWorld;

    public bool backToTitle;

    /// <summary>
    /// Banner and thumbnail grid spans and pixel widths used by CreateThumbnailsForStartingSheet.
    /// For example, bannerWidth 1024 over 20 columns gives 51.2 px per tile, so the 8-row banner is
    /// 409 px tall.
    /// </summary>
    public int bannerCols = 20;
    public int bannerRows = 8;
    public int thumbCols = 20;
    public int thumbRows = 16;
    public int bannerWidth = 1024;
    public int thumbWidth = 458;
	
	/* Class Logic */
	
	public static SheetSize SheetSizeForGridSize(HAN.GridSize gridSize) {
		// Maps a grid to the matching SheetSize only for the listed column/row pairs; any other
		// pair stays None. For example, 40x60 gives Sheet40x60, while 60x60 gives None, and
		// callers such as LoadProjectContents skip None.
		SheetSize size = SheetSize.None;
		if (gridSize.columns == 20) {
			if (gridSize.rows == 20)
				size = SheetSize.Sheet20x20;
			else if (gridSize.rows == 40)
				size = SheetSize.Sheet20x40;
			else if (gridSize.rows == 60)
				size = SheetSize.Sheet20x60;
		}
		else if (gridSize.columns == 40) {
			if (gridSize.rows == 20)
				size = SheetSize.Sheet40x20;
			else if (gridSize.rows == 40)
				size = SheetSize.Sheet40x40;
			else if (gridSize.rows == 60)
				size = SheetSize.Sheet40x60;
		}
		else if (gridSize.columns == 60) {
			if (gridSize.rows == 20)
				size = SheetSize.Sheet60x20;
			else if (gridSize.rows == 40)
				size = SheetSize.Sheet60x40;
		}
		return size;
	}
	/// <summary>
	/// Returns the mode matching the current Edit or EditStamp state. In Design, Test or Config it
	/// uses editorModeLast instead, and when neither mode is an edit mode it logs an error and
	/// returns Stamp.
	/// </summary>
	public HAN.SheetMode sheetMode()
	{
		if (editorMode == EditorMode.Edit) {
			return HAN.SheetMode.Canvas;
		}
		else if (editorMode == EditorMode.EditStamp) {
			return HAN.SheetMode.Stamp;
		}
		
		if (editorModeLast == EditorMode.Edit) {
			return HAN.SheetMode.Canvas;
		}
		else if (editorModeLast == EditorMode.EditStamp) {
			return HAN.SheetMode.Stamp;
		}
		
		Debug.LogError("I don't know, let's say stamp mode");
		return HAN.SheetMode.Stamp;
	}
	
	/// <summary>
	/// The setter does nothing when the same sheet is assigned again. Otherwise it saves the
	/// outgoing sheet into the project before switching, so edits are not lost when focus moves.
	/// </summary>
	public GameObject SheetActive
	{
		get {
			return sheetActive;
		}
		set {
			if (sheetActive != value) {
				if (sheetActive != null) {
					SaveEditorSheet(sheetActive);
				}
				sheetActive = value;
				SheetActiveDidChange();
			}
		}
	}
	
	/// <summary>
	/// Tells the newly active sheet it became active and refreshes undo/redo buttons. Assigning
	/// null only saves the previous sheet.
	/// </summary>
	private void SheetActiveDidChange()
	{
		if (sheetActive != null) {
			PPEditorSheet activeSheetComponent = sheetActive.GetComponent<PPEditorSheet>();
			activeSheetComponent.BecameActiveSheet();
			overlayBottomEdit.updateUndoRedoAvailability();
		}
	}
	
	void Awake ()
	{
        // Reset on every scene load. buttonChecklistPressed clears it.
        backToTitle = true;
		
        // Set up Atlas replacement for this scene.
        // Checks against device screen size to determin use of hi def assets.
        bool enableHDToDebug = false;
        // Loads the @2x atlases when the physical screen is taller than the UIRoot design height.
        // For example, with activeHeight 768 a 1536-pixel-tall screen gets @2x, and a 768-pixel
        // one gets the standard atlas.
        if (Screen.height > nguiUiRoot.activeHeight && !enableHDToDebug) {
			atlasATEditor.replacement = Resources.Load("PP/Atlases/ateditor_atlas@2x", typeof(UIAtlas)) as UIAtlas;
			atlasCheatSheet.replacement = Resources.Load("PP/Atlases/PPCheatSheet@2x", typeof(UIAtlas)) as UIAtlas;
		}
		else {
			atlasATEditor.replacement = Resources.Load("PP/Atlases/ateditor_atlas", typeof(UIAtlas)) as UIAtlas;
			atlasCheatSheet.replacement = Resources.Load("PP/Atlases/PPCheatSheet", typeof(UIAtlas)) as UIAtlas;
		}
        Debug.Log("WHICH HAN = " + HANNativeInterface.GetVersion());
		
        Application.targetFrameRate = 60;
				
		// Missing AppStateManager is only logged. The project then falls through to a new
		// HANProject below.
		if (GameObject.Find("AppStateManager"))
		{
			appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager> ();	
			if (appStateManager.getCurrentScene() != SceneName.CreateEditorMulti)
				appStateManager.setCurrentScene(SceneName.CreateEditorMulti);
		}
		
		else {Debug.Log("Could not find AppStateManager");}
		
		// From here on, every FingerGestures touch first passes through nguiTouchFilter.
		FingerGestures.GlobalTouchFilter = new FingerGestures.GlobalTouchFilterDelegate(nguiTouchFilter);
		
		StartCoroutine("resetOverlaysDelayed");
				
		// Load World
		if (appStateManager != null && appStateManager.currentProject != null) {
			// The handed-over project is taken once, and the manager's slot is cleared so a later
			// scene load does not reuse it.
			project = appStateManager.currentProject;
			appStateManager.currentProject = null;
		}
		else {
		// Create a new World
			project = new HANProject(true);
			// A new project gets a localized default title and an empty metadata update.
			project.setWorldTitle(PPLanguage.multiString (
				"MY_NEW_GAME_1 MY_NEW_GAME_2 MY_NEW_GAME_3",
				"CREATE, ACCOUNTS, ARCADE"));
			project.ModifyMetaData(delegate(ref HANProjectMetaData metaData) { });
		}
		
		// Establish builders
		levelBuilder = levelBuilderObject.GetComponent<LevelBuilder>();
		
		// Created only when none is assigned in the scene. The same creation guard is repeated
		// before each later builder use.
		if (editorBuilder == null) {			
			editorBuilder = ScriptableObject.CreateInstance<EditorBuilder>();
			editorBuilder.setEditorController(this);
		}
		editorBuilder.project = project;
		
		// Load Glyph objects
		editorSheets = new List<GameObject>();
		
		// Must run after the toolbar exists: ToggleTestModeHUD later shows and hides the settings
		// button created here.
		SetupProjectSettings();
        
        EnableEventHandlers();
	}
	
    /// <summary>
    /// Subscribes the top toolbar buttons. Calling this twice without DisableEventHandlers would
    /// register every handler twice.
    /// </summary>
    public void EnableEventHandlers()
    {
        UIEventListener.Get(uiButtonExit).onClick += buttonExitPressed;
        UIEventListener.Get(uiButtonEdit).onClick += buttonEditPressed;
        UIEventListener.Get(uiButtonDesign).onClick += buttonDesignPressed;
        UIEventListener.Get(uiButtonChecklist).onClick += buttonChecklistPressed;
        UIEventListener.Get(uiButtonTest).onClick += buttonTestPressed;
        UIEventListener.Get(uiButtonShowStaging).onClick += buttonShowStagingPressed;
        UIEventListener.Get(uiButtonAdd).onClick += buttonAddPressed;
        UIEventListener.Get(uiButtonSave).onClick += SaveButtonPressed;
    }

    public void DisableEventHandlers()
    {
        UIEventListener.Get(uiButtonExit).onClick -= buttonExitPressed;
        UIEventListener.Get(uiButtonEdit).onClick -= buttonEditPressed;
        UIEventListener.Get(uiButtonDesign).onClick -= buttonDesignPressed;
        UIEventListener.Get(uiButtonChecklist).onClick -= buttonChecklistPressed;
        UIEventListener.Get(uiButtonTest).onClick -= buttonTestPressed;
        UIEventListener.Get(uiButtonShowStaging).onClick -= buttonShowStagingPressed;
        UIEventListener.Get(uiButtonAdd).onClick -= buttonAddPressed;
        UIEventListener.Get(uiButtonSave).onClick -= SaveButtonPressed;
    }

    void SetupProjectSettings()
	{
		// Settings button placement
		uiButtonProjectSettings = NGUITools.AddChild(uiTopToolbar, settingsPrefab);
		// Anchors the instantiated settings button to the toolbar so it follows toolbar layout
		// changes.
		uiButtonProjectSettings.GetComponent<UISprite>().SetAnchor(uiTopToolbar.transform);
	}
	
	void LoadProjectContents() {
		// (20x20): The initial sheets coming from the project (Capture editor)
		project.EnumerateUnpositionedSheets(delegate(HAN.GlyphSheet sheet) {
			// Sheets not yet placed on the map go to the staging panel. Sizes that
			// SheetSizeForGridSize does not know are skipped.
			HAN.GridSize sheetSize = sheet.size();
			SheetSize enumSize = SheetSizeForGridSize(sheetSize);
			if (enumSize != SheetSize.None) {
				panelStaging.AddSheetWithGlyphSheet(enumSize, sheet, sheet.sheetMode());
			}			
		});
		Vector3 startingSheetLocation = Vector3.zero;
		
		// (Multi-sheet): All glyph sheets of the project
		project.EnumerateAllGlyphSheets(delegate(HAN.GlyphSheet sheet) {
			// Every glyph sheet, placed or not, gets an editor sheet object snapped to its origin
			// and themed from the project's land theme.
			GameObject sheetWrapper = panelStaging.CreateEditorSheet(this, SheetSizeForGridSize(sheet.size()), sheet);
			PPEditorSheet sheetComponent = sheetWrapper.GetComponent<PPEditorSheet>();
			sheetComponent.SnapToPosition(sheet.origin());

            int currentSheetId = sheet.sheetID();
            Theme matchingTheme;
            HAN.Sheet sheetData = project.SheetWithID(currentSheetId);
            // The theme value is narrowed to byte before the enum cast, so values above 255 would
            // wrap.
            matchingTheme = (Theme)((byte)sheetData.themeChoices.landTheme.theme);

            sheetComponent.theme = matchingTheme;
			sheetComponent.SetThemeSprite();
			
			// Records where the starting sheet ended up, so all canvases can centre on it below.
			if (project.StartingSheet().sheetID == currentSheetId) {
				startingSheetLocation = sheetWrapper.transform.localPosition;
			}
		});
		
		// Pan to the starting sheet position
		sheetCanvasScrollView.transform.localPosition = new Vector3(-startingSheetLocation.x, -startingSheetLocation.y, startingSheetLocation.z);
		// All three canvases are offset by the negated starting position at zoom 1. For example, a
		// sheet at (300, -200) puts the canvases at (-300, 200).
		sheetCanvasScrollView.transform.localScale = Vector3.one;
		
		configCanvasScrollView.transform.localPosition = new Vector3(-startingSheetLocation.x, -startingSheetLocation.y, startingSheetLocation.z);
		configCanvasScrollView.transform.localScale = Vector3.one;
		
		designCanvasScrollView.transform.localPosition = new Vector3(-startingSheetLocation.x, -startingSheetLocation.y, startingSheetLocation.z);
		designCanvasScrollView.transform.localScale = Vector3.one;
	}
	
	void Start()
	{
		PPLanguage.updateRootFont();

        UILabel[] uiLabelList = uiAlertLoading.GetComponentsInChildren<UILabel>(true);
        // Takes the first UILabel found under the loading alert, inactive ones included, as its
        // title.
        uiLabelList[0].text = Language.Get("LOADING", "TITLE, STORY, GAMEPLAY");

		// Rebuilds the map from the project and leaves both mode fields at Design before any
		// pending capture work runs.
		InitializeProjectForStampMode();
		
		// Runs the callback stored by ReturnToEditor_Then in the previous instance, exactly once,
		// and then clears the static slot.
		if (onSceneLoadAction != null) {
			onSceneLoadAction();
			onSceneLoadAction = null;
		}
		
		// A sheet captured for direct canvas placement is left in appStateManager by the capture
		// callback and is placed here.
		if (appStateManager.nextEditorSheet != null) {
			AddSheetToCanvasUI();
		}
		
		//check if player has seen first time dialogue.
        if (!PlayerPrefs.HasKey("firstTimeEditor") || PlayerPrefs.GetInt("firstTimeEditor") == 1)
        {
            // First visit, or a flag reset to 1: show the intro and mark it as seen.
            guidedModeController.ShowIntro();
            PlayerPrefs.SetInt("firstTimeEditor", 0);
        }
        else if (PlayerPrefs.HasKey("firstTimeEditor") && PlayerPrefs.GetInt("firstTimeEditor") == 0 && !appStateManager.postCapture)
        {
            // Later visits that are not a return from capture set isSecondTimeEditor. The
            // add-button tutorial part starts only once, guarded by didExplainAddButton.
            PlayerPrefs.SetInt("isSecondTimeEditor", 1);
            
            if (PlayerPrefs.HasKey("didExplainAddButton") == false)
            {
                guidedModeController.StartGuidedAtPart(Tutorial.Part.part_28_1);
                PlayerPrefs.SetInt("didExplainAddButton", 1);
            }
        }

        // Cleared after the tutorial checks above, so only the first Start after a capture sees
        // postCapture as true.
        if (appStateManager.postCapture)
            appStateManager.postCapture = false;
	}
	
	void Update()
	{
		// The Escape key (the Android back button) takes the same path as the exit button.
		if (Input.GetKeyDown (KeyCode.Escape) && uiButtonExit.GetComponent<Collider>().enabled) {
			buttonExitPressed(uiButtonExit);
		}
		
		// Both conditions must hold: test mode must have been started and the game must report
		// that loading has finished.
		if (shouldHideLoading && ArcadeGameStart.manager.loadingFinished) {
			uiAlertLoading.SetActive(false);
			inputBlocker.SetActive(false);
			shouldHideLoading = false;
		}
	}
	
	/// <summary>
	/// Returns false, which drops the touch, when the nearest collider hit from the main camera or
	/// from any listed camera is tagged FingerGesturesIgnore. With an empty cameras array every
	/// touch is dropped.
	/// </summary>
	private bool nguiTouchFilter(int fingerIndex, Vector2 position) {
		if (cameras.Length == 0)
			return false;
		RaycastHit hit;
		hit = new RaycastHit();
		Ray rayToBackground = Camera.main.ScreenPointToRay(position);
		if (
			Physics.Raycast (rayToBackground, out hit) &&
			hit.transform.CompareTag("FingerGesturesIgnore")
		) {
			return false;
		}
		
		foreach (Camera eachCamera in cameras) {
			hit = new RaycastHit();
			Ray ray = eachCamera.ScreenPointToRay(position);
			if (
				Physics.Raycast (ray, out hit) &&
				hit.transform.CompareTag("FingerGesturesIgnore")
				) {
				return false;
			}
		}
		return true;
	}
	
	// Wait 1 frame.
	IEnumerator resetOverlaysDelayed()
	{
		yield return new WaitForEndOfFrame();
	}
	
	void resetOverlays() 
	{
	}
	
	/// <summary>
	/// Disables the button's collider and shows the Saving label. The actual save runs in
	/// saveProjectCoroutine.
	/// </summary>
	void SaveButtonPressed(GameObject sender)
	{
		Debug.Log (project.getScannedSheetStatus ());
		
		PPSoundManager.instance.PlaySound("button1");
		sender.collider.enabled = false;
		
		HANProjectMetaData metaData = HANProject.MetaDataForProjectID(project.ProjectID());
		
		// Update save text with *Saving...*
		UILabel saveText = sender.GetComponentInChildren<UILabel>();
		saveText.text = Language.Get("SAVING", "CREATE, ACCOUNTS, ARCADE");		
		
		StartCoroutine(saveProjectCoroutine(sender));
	}
	
	IEnumerator saveProjectCoroutine(GameObject sender)
	{
		// throttle execution, overwise button goes unresponsive and child button will absorb button click on subsequent clicks
		yield return new WaitForSeconds(0.1f);
		
		// Perform save routine
		if(project.SaveProject() && project.SaveProjectToMyWorlds ()) {
			// Reached only when both saves succeed. Because of the && short-circuit,
			// SaveProjectToMyWorlds runs only after SaveProject returns true.
			UILabel saveText = sender.GetComponentInChildren<UILabel>();
			saveText.text = Language.Get("SAVE", "CREATE, ACCOUNTS, ARCADE");
			sender.collider.enabled = true;
		}
	}
	
	void buttonDebugPressed(GameObject sender)
	{
        guidedModeController.ATTutorial.NextPart();
	}
	
	/// <summary>
	/// Shows the loading overlay and input blocker and disables the exit button's collider, so the
	/// exit coroutine is started from the button only once.
	/// </summary>
	public void buttonExitPressed(GameObject sender)
	{
		uiAlertLoading.SetActive(true);
		inputBlocker.SetActive(true);
		PPSoundManager.instance.PlaySound("button1");
        StartCoroutine(ExitEditor("MyProjects"));
        sender.GetComponent<Collider>().enabled = false;
	}
	
	IEnumerator ExitEditor (string sceneToLoad)
	{
		// Saves the active sheet into the project first, so the project files and the thumbnails
		// include its latest edits.
		SaveActiveSheet();
		project.SaveProject();
		project.SaveProjectToMyWorlds ();
		
		// NOTE: ADDED TO IGNORE BACKGROUND GRID
		sheetCanvasScrollView.transform.FindChild ("Background Grid").gameObject.SetActive (false);
		
		// The starting-sheet images are always rendered. Per-sheet thumbnails are rendered only
		// for a project that isComplete reports as complete.
		yield return StartCoroutine(CreateThumbnailsForStartingSheet());

        if (project.isComplete())
        {
            yield return StartCoroutine(CreateAllThumbnailsForWorld());
        }
		
		// Load the next scene through the loading screen
		
		GameObject loadingPrefab = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
		// The loading screen survives the scene change and performs the load itself.
		DontDestroyOnLoad (loadingPrefab);
		LoadingScreen loaderScreen = loadingPrefab.GetComponent<LoadingScreen>();
		loaderScreen.StartLoadSceneDisable (sceneToLoad);
	}

	/// <summary>
	/// Picks EditStamp when the edit overlay's tool mode is Stamp, otherwise Edit. The sender is
	/// unused, which lets ToggleTestMode pass null.
	/// </summary>
	void buttonEditPressed(GameObject sender)
	{
		SaveActiveSheet();

		EditorMode mode = EditorMode.Edit;
		if (overlayBottomEdit.editorMode == PPEditorToolsEdit.EditorMode.Stamp) {
			mode = EditorMode.EditStamp;
		}
		
		bool didTransition = updateEditorMode(mode);
		if (didTransition) {
			cameraEditor.SetActive(true);
			PPSoundManager.instance.PlaySound("button1");
			
			// Resets the edit toolbar to no tool after a real transition.
			overlayBottomEdit.toolbarMode = toolId.None;
            overlayBottomEdit.UpdateToolButtons();
		}
	}
	
	void buttonConfigPressed(GameObject sender)
	{
		SaveActiveSheet();

		EditorMode mode = EditorMode.Config;
		
		bool didTransition = updateEditorMode(mode);
		if (didTransition) {
			foreach (Transform child in configCanvasScrollView.transform) {
				if (child.name.Contains("LevelWrapper")) {
					Destroy(child.gameObject);
				}
			}
			cameraEditor.SetActive(true);
			
			GameObject levelWrapper = new GameObject();
			levelWrapper.name = "LevelWrapper";
			levelWrapper.transform.parent = configCanvasScrollView.transform;
			levelWrapper.transform.localScale = new Vector3(4.1765f, 4.1765f, 1);
			levelWrapper.transform.localPosition = new Vector3(6.08f, -7.15f, 0);
			
			if (editorBuilder == null) {			
				editorBuilder = ScriptableObject.CreateInstance<EditorBuilder>();
				editorBuilder.setEditorController(this);
			}
			editorBuilder.project = project;
			
			editorBuilder.targetParent = levelWrapper;
            editorBuilder.initForDesign();
		}
	}

	void buttonChecklistPressed(GameObject sender)
	{
        // Cleared when the checklist opens.
        backToTitle = false;
		PPSoundManager.instance.PlaySound("button1");
		// The checklist menu is loaded from Resources and placed at the window origin at unit
		// scale.
		GameObject instance = Instantiate(Resources.Load("PP/Prefabs/Menu - Checklist")) as GameObject;
		instance.transform.parent = nguiWindow.transform;
		instance.transform.SetScale(1,1,1);
		instance.transform.SetLocalPosition(0,0,0);
	}
	
	/// <summary>
	/// A no-op when already in Design. Otherwise the heavy rebuild is deferred to a coroutine so
	/// the loading overlay can appear first.
	/// </summary>
	void buttonDesignPressed(GameObject sender)
	{
		EditorMode mode = EditorMode.Design;
		bool didTransition = updateEditorMode(mode);
		if (didTransition) {
			StartCoroutine(buttonDesignPressedCoroutine());
		}
	}
	
	IEnumerator buttonDesignPressedCoroutine()
	{
		// switchEditorModeUI has just hidden the overlay in TurnOnModeDesign, so it is shown again
		// here. FinalizeLoadingDesignMode hides it once the level is built.
		uiAlertLoading.SetActive(true);
        inputBlocker.SetActive(true);
        yield return new WaitForEndOfFrame();
		
		ReloadDesignMode();

        overlayBottomDesign.Show();
        overlayBottomDesign.ActivateConfigure();

        if (isGuidedMode)
        {
            guidedModeController.EventDesignMode();
        }
		
		PPSoundManager.instance.PlaySound("button1");
	}

	/// <summary>
	/// Switches sheets back to drawn glyphs: removes built TileMap children, re-shows glyph
	/// wrappers and clears the builder's tile map cache so the next build starts empty.
	/// </summary>
	public void ReloadEditMode()
	{
		foreach (GameObject sheet in editorSheets) {
			PPEditorSheet sheetComponent = sheet.GetComponent<PPEditorSheet>();

			// Clear Tiles
			foreach (Transform child in sheet.transform) {
				if (child.name.Contains("TileMap")) {
					Destroy(child.gameObject);
				}
			}

			if (sheetComponent.glyphWrapper != null) {
				sheetComponent.glyphWrapper.SetActive(true);
			}

			overlayBottomEdit.updateDisplay(sheetComponent);
		}
		editorBuilder.tileMaps.Clear();
		
		// Clear Play
		foreach (Transform child in configCanvasScrollView.transform) {
			if (child.name.Contains("PPEditorSheet")) {
				Destroy(child.gameObject);
			}
		}
		
		// In guided mode, selects the pan tool for the user.
		if (isGuidedMode)
        {
            guidedModeController.EventEditMode();
            overlayBottomEdit.ToolButtonPressed(overlayBottomEdit.toolPan);
        }
	}

	/// <summary>
	/// Prepares sheets for a stamp build: removes LevelWrapper blockers, hides glyph wrappers and
	/// destroys old TileMaps. The build itself runs in FinalizeLoadingStampMode.
	/// </summary>
	public void ReloadEditStampMode()
	{
		// Clear our collider blockers from last time.
		foreach (Transform child in sheetCanvasScrollView.transform) {
			if (child.name.Contains("LevelWrapper")) {
				Destroy(child.gameObject);
			}
		}
		
		foreach (GameObject sheet in editorSheets) {
			PPEditorSheet sheetComponent = sheet.GetComponent<PPEditorSheet>();

			if (sheetComponent.glyphWrapper != null) {
				sheetComponent.glyphWrapper.SetActive(false);
			}
			
			// Clear Tiles
			foreach (Transform child in sheet.transform) {
				if (child.name.Contains("TileMap")) {
					Destroy(child.gameObject);
				}
			}
		}
		
		cameraEditor.SetActive(true);
		StartCoroutine(FinalizeLoadingStampMode());
	}
	
	/// <summary>
	/// Rebuilds the design canvas. It clears everything except the background-sheets panel, then
	/// copies each editor sheet from the sheet canvas, keyed by sheetID, without its glyph wrapper
	/// and tile maps.
	/// </summary>
	public void ReloadDesignMode()
	{
		overlayBottomDesign.DeactivateConfigure();
		
		// Clear Main
		foreach (Transform child in designCanvasScrollView.transform) {
			if (! child.name.Equals("UI Panel - Background Sheets"))
				Destroy(child.gameObject);
		}
		
		foreach (Transform sheet in designCanvasSheetImages.transform) {
			Destroy(sheet.gameObject);
		}

		cameraEditor.SetActive(true);
		
		overlayBottomDesign.designSheets.Clear();
		foreach (Transform sheet in sheetCanvasScrollView.transform) {
			// Matches only instantiated sheet clones by their exact name. Renamed sheet objects
			// would not be copied.
			if (sheet.name == "PPEditorSheet(Clone)") {
				GameObject createdSheet = NGUITools.AddChild(designCanvasSheetImages, sheet.gameObject);
				createdSheet.transform.localPosition = sheet.localPosition;
				createdSheet.transform.localScale = sheet.localScale;
				PPEditorSheet createdSheetEditor = createdSheet.GetComponent<PPEditorSheet>();
				// designSheets is cleared just above, so after this loop it holds exactly the
				// sheets copied here.
				overlayBottomDesign.designSheets.Add(createdSheetEditor.sheetID, createdSheet);
				
				createdSheetEditor.HideShadow();
				createdSheetEditor.HideWatermark();
				// Touch callbacks from the copied sheets go to the design overlay instead of the
				// edit tools.
				createdSheetEditor.callbackTarget = overlayBottomDesign.gameObject;
				
				foreach (Transform child in createdSheet.transform) {
					if (child.name.Contains("Glyph Wrapper") || child.name.Contains("TileMap")) {
						Destroy(child.gameObject);
					}
				}
				createdSheet.GetComponent<UISprite>().alpha = 1;
			}
		}
		
		StartCoroutine(FinalizeLoadingDesignMode());
	}
	
	/// <summary>
	/// Waits until after the frame, so the objects destroyed in ReloadDesignMode are gone before
	/// the level is built into a new LevelWrapper.
	/// </summary>
	IEnumerator FinalizeLoadingDesignMode()
	{
		yield return new WaitForEndOfFrame();
		
		// Include Level
		GameObject levelWrapper = new GameObject();
		levelWrapper.name = "LevelWrapper";
		levelWrapper.transform.parent = designCanvasScrollView.transform;
		// The design canvas and the config view place LevelWrapper with the same scale and offset.
		levelWrapper.transform.localScale = new Vector3(4.1765f, 4.1765f, 1);
		levelWrapper.transform.localPosition = new Vector3(6.08f, -7.15f, 0);
		
		if (editorBuilder == null) {			
			editorBuilder = ScriptableObject.CreateInstance<EditorBuilder>();
			editorBuilder.setEditorController(this);
		}
		editorBuilder.project = project;
		
		editorBuilder.targetParent = levelWrapper;
        editorBuilder.initForDesign();

        uiAlertLoading.SetActive(false);
        inputBlocker.SetActive(false);
    }

	/// <summary>
	/// Saves every Canvas-mode sheet into the project after one frame, then has the builder rebuild
	/// the stamp view from the project.
	/// </summary>
	IEnumerator FinalizeLoadingStampMode()
	{
		uiAlertLoading.SetActive(true);
        inputBlocker.SetActive(true);
        yield return new WaitForEndOfFrame();
		
		processGlyphsForAllSheets();
		
		if (editorBuilder == null) {			
			editorBuilder = ScriptableObject.CreateInstance<EditorBuilder>();
			editorBuilder.setEditorController(this);
		}
		editorBuilder.project = project;
		
		editorBuilder.initForStamp();

		foreach (GameObject sheetObject in editorSheets) {
			PPEditorSheet sheet = sheetObject.GetComponent<PPEditorSheet>();
			overlayBottomEdit.updateDisplay(sheet);
			// Adjust grid colors
			if (sheet.mode == PPEditorSheet.Mode.Canvas) {
				NGUITools.SetLayer(sheetObject, LayerMask.NameToLayer("NGUI Overlay"));
			}
		}
		
		uiAlertLoading.SetActive(false);
        inputBlocker.SetActive(false);
    }

	void buttonTestPressed(GameObject sender)
	{
		ToggleTestMode();
	}

	/// <summary>
	/// Acts as a toggle. In Test it returns to the previous view: Edit and EditStamp go through
	/// buttonEditPressed, which picks the mode again from the tool, and anything else goes to
	/// Design. From any other mode it switches the button to stop, shows loading and starts the
	/// play build.
	/// </summary>
	public void ToggleTestMode()
	{
		SaveActiveSheet();
		
		switch (editorMode) {
		case EditorMode.Test:
			if (isGuidedMode)
				guidedModeController.EventStopTestGameplayMode();
			
			switch (editorModeLast) {
			case EditorMode.Edit: buttonEditPressed(null); break;
			case EditorMode.EditStamp: buttonEditPressed(null); break;
			default: buttonDesignPressed(null); break;
			}
			break;
		default:
			PPSoundManager.instance.PlaySound("play_button");
			UISprite testButtonSprite = uiButtonTest.GetComponent<UISprite>();
			if (testButtonSprite.spriteName != "stop") {
				testButtonSprite.spriteName = "stop";
			}
			uiAlertLoading.SetActive(true);
            inputBlocker.SetActive(true);
			
			EditorMode mode = EditorMode.Test;

			bool didTransition = updateEditorMode(mode);
			if (didTransition) {
				// Leftover gameplay objects are destroyed before the new level is built, and the
				// editor camera is turned off while playing.
				foreach (Transform child in gameplayCanvas.transform) {
					Destroy(child.gameObject);
				}
				cameraEditor.SetActive(false);
				
				StartCoroutine(activateTestMode());
			}
			break;
		}
	}

	// Yield once for the editor to be set up.
	IEnumerator activateTestMode()
	{
		// Waits 0.1 s so the mode switch can settle first. It then builds a fresh gameplay level
		// from the project and leaves hiding the loading overlay to Update.
		yield return new WaitForSeconds(.1f);
		
		GameObject levelWrapper = new GameObject();
		levelWrapper.name = "LevelWrapper";
		levelWrapper.transform.parent = gameplayCanvas.transform;
		levelWrapper.transform.localScale = Vector3.one;
		levelWrapper.transform.localPosition = Vector3.zero;
		
		// turnOffModeGameplay nulls levelBuilder, so it is fetched again from levelBuilderObject
		// here.
		if (levelBuilder == null) {
			levelBuilder = levelBuilderObject.GetComponent<LevelBuilder>();
		}
		
		levelBuilder.project = project;
		levelBuilder.targetParent = levelWrapper;
		levelBuilder.initForGameplay();
		
		shouldHideLoading = true;
		
		if (isGuidedMode)
			guidedModeController.EventTestGameplayMode();
	}

	/// <summary>
	/// Returns false and changes nothing when the target is the current mode. Otherwise it records
	/// the previous mode, saves sheets into the project when an edit mode is being left, and
	/// rebuilds the UI.
	/// </summary>
	public bool updateEditorMode(EditorMode targetMode)
	{
		if (editorMode != targetMode) {
			editorModeLast = editorMode;
			editorMode = targetMode;
			
			 // Track workaround here - edit builder vs edit stamp builder
			if (editorModeLast == EditorMode.Edit || editorModeLast == EditorMode.EditStamp) {
				// Saves every placed sheet into the project, so the next view builds from the
				// latest drawing.
				processGlyphs();
			}
			
			switchEditorModeUI(targetMode);
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Saves the pan and zoom of the canvas being left, turns off the other views, activates the
	/// target canvas and copies the saved transform onto all editor canvases. Coming out of Test,
	/// the copy is skipped.
	/// </summary>
	public void switchEditorModeUI(EditorMode targetMode)
	{
		uiButtonEdit.GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
		uiButtonDesign.GetComponent<UISprite>().color = new Color(1f,1f,1f,1f);
        
		// Test has no case here, so leaving Test keeps the values saved before it started.
		switch (editorModeLast) {
		case EditorMode.Edit:
		case EditorMode.EditStamp:
            lastCanvasTransformPosition = sheetCanvasScrollView.transform.localPosition;
            lastCanvasTransformScale = sheetCanvasScrollView.transform.localScale;
			break;
		case EditorMode.Config:
			lastCanvasTransformPosition = configCanvasScrollView.transform.localPosition;
			lastCanvasTransformScale = configCanvasScrollView.transform.localScale;
			break;
		case EditorMode.Design:
            lastCanvasTransformPosition = designCanvasScrollView.transform.localPosition;
            lastCanvasTransformScale = designCanvasScrollView.transform.localScale;
			break;
		}
		
		GameObject newCanvas = null;
		switch (targetMode) {
		case EditorMode.Edit:
			uiButtonDesign.GetComponent<UISprite>().color = new Color(0.35f,0.35f,0.35f,1);

			uiButtonTest.GetComponent<UISprite>().spriteName = "play";
			
			turnOffModeConfig();
			turnOffModeDesign();
			turnOffModeGameplay();
			
			newCanvas = sheetCanvasScrollView;

			uiToolbarContentEdit.SetActive(true);
			uiButtonShowStaging.SetActive(true);
			sheetCanvasBackground.SetActive(true);
			cameraBackground.backgroundColor = new Color(0.96862745f, 0.92941177f, 0.8980392f);
			
			// The Edit and EditStamp branches differ only in which reload they call.
			ReloadEditMode();
			break;
		case EditorMode.EditStamp:
			uiButtonDesign.GetComponent<UISprite>().color = new Color(0.35f,0.35f,0.35f,1);
			
			uiButtonTest.GetComponent<UISprite>().spriteName = "play";
			
			turnOffModeConfig();
			turnOffModeDesign();
			turnOffModeGameplay();
			
			newCanvas = sheetCanvasScrollView;

			uiToolbarContentEdit.SetActive(true);
			uiButtonShowStaging.SetActive(true);
			sheetCanvasBackground.SetActive(true);
			cameraBackground.backgroundColor = new Color(0.96862745f, 0.92941177f, 0.8980392f);
			
			ReloadEditStampMode();
			break;
		case EditorMode.Design:
			uiButtonEdit.GetComponent<UISprite>().color = new Color(0.35f,0.35f,0.35f,1);
			
			uiButtonTest.GetComponent<UISprite>().spriteName = "play";
			
			turnOffModeEdit();
			turnOffModeConfig();
			turnOffModeGameplay();
			
			newCanvas = designCanvasScrollView;
			
			designCanvasBackground.SetActive(true);
			cameraBackground.backgroundColor = new Color(0.88235295f, 0.9607843f, 0.99215686f);
			TurnOnModeDesign();
			break;
		case EditorMode.Test:
			// In Test the Edit and Design buttons are hidden through alpha rather than
			// deactivated.
			uiButtonEdit.GetComponent<UISprite>().alpha = 0;
			uiButtonDesign.GetComponent<UISprite>().alpha = 0;
			
			turnOffModeEdit();
			turnOffModeConfig();
			turnOffModeDesign();
			
			newCanvas = gameplayCanvas;

			cameraBackground.backgroundColor = new Color(0.96862745f, 0.92941177f, 0.8980392f);
			TurnOnModeGameplay();
			break;
		}

		if (newCanvas != null) {
			newCanvas.SetActive(true);
			// Canvases without an initView receiver are allowed because of DontRequireReceiver.
			newCanvas.SendMessage("initView", SendMessageOptions.DontRequireReceiver);
			
			if (editorModeLast != EditorMode.Test) {
				sheetCanvasScrollView.transform.localPosition = lastCanvasTransformPosition;
				sheetCanvasScrollView.transform.localScale = lastCanvasTransformScale;
				
				configCanvasScrollView.transform.localPosition = lastCanvasTransformPosition;
				configCanvasScrollView.transform.localScale = lastCanvasTransformScale;
				
				designCanvasScrollView.transform.localPosition = lastCanvasTransformPosition;
				designCanvasScrollView.transform.localScale = lastCanvasTransformScale;
			}
			
			// Lets the pan/zoom logic show or hide edit tools for the restored zoom.
			UIPanZoomChanged();
		}
		
		ToggleTestModeHUD();
		
		// Releases assets left unreferenced by the objects destroyed during the switch.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Destroys all editor sheet objects and map placements, then reloads them from the project.
	/// Both mode fields are set to Design afterwards, so the first Edit press counts as a
	/// transition.
	/// </summary>
	public void InitializeProjectForStampMode()
	{
		editorSheets.Clear();
		sheetCanvasScrollView.GetComponent<PPEditorPanelMap>().sheetPlacements.Clear();
		foreach (Transform child in sheetCanvasScrollView.transform) {
			if (child.name.Contains("PPEditorSheet")) {
				Destroy(child.gameObject);
			}
		}
		LoadProjectContents();
		foreach (GameObject sheet in editorSheets) {
			PPEditorSheet sheetComponent = sheet.GetComponent<PPEditorSheet>();
			int currentSheetId = sheetComponent.SheetID();
			Theme matchingTheme;
			HAN.Sheet sheetData = project.SheetWithID(currentSheetId);
			matchingTheme = (Theme)((byte)sheetData.themeChoices.landTheme.theme);
			
			sheetComponent.theme = matchingTheme;
			sheetComponent.SetThemeSprite();
		}

        uiAlertLoading.SetActive(false);
        inputBlocker.SetActive(false);

        editorMode = EditorMode.Design;
		editorModeLast = EditorMode.Design;
		overlayBottomEdit.EditorModeStamp();
	}

	/// <summary>
	/// Hides the loading overlay and defers ActivateConfigure to the end of the frame. The
	/// coroutine is started by name so turnOffModeDesign can stop it.
	/// </summary>
	private void TurnOnModeDesign()
	{
        uiAlertLoading.SetActive(false);
        inputBlocker.SetActive(false);
        StartCoroutine("TurnOnModeDesignDelayed");
	}

	IEnumerator TurnOnModeDesignDelayed()
	{
		yield return new WaitForEndOfFrame();
        overlayBottomDesign.ActivateConfigure();
	}

	private void TurnOnModeGameplay()
	{
	}

	/// <summary>
	/// Also runs the stamp cleanup, then hides the sheet canvas, the edit toolbar, the add menu,
	/// the edit overlay and staging.
	/// </summary>
	private void turnOffModeEdit()
	{
		turnOffModeEditStamp();

		sheetCanvasScrollView.SetActive(false);
		sheetCanvasBackground.SetActive(false);
		uiToolbarContentEdit.SetActive(false);
		uiButtonShowStaging.SetActive(false);
		
		uiMenuAddSheet.Hide();
		buttonAddPressedHide();
		
		overlayBottomEdit.Hide();
		panelStaging.Hide();
	}

	public void turnOffModeEditStamp()
	{
		// Clear our collider blockers from last time.
		foreach (Transform child in sheetCanvasScrollView.transform) {
			if (child.name.Contains("LevelWrapper")) {
				Destroy(child.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Everything under the config canvas is destroyed, not only the level.
	/// </summary>
	private void turnOffModeConfig()
	{
		configCanvasScrollView.SetActive(false);
		configCanvasBackground.SetActive(false);

		overlayBottomConfig.Hide();

		// Clear Play
		foreach (Transform child in configCanvasScrollView.transform) {
			Destroy(child.gameObject);
		}
	}
	
	private void turnOffModeDesign()
	{
        // Stopping by name works only because TurnOnModeDesign starts this coroutine by name. A
        // pending ActivateConfigure would otherwise fire after Design was left.
        StopCoroutine("TurnOnModeDesignDelayed");

		designCanvasScrollView.SetActive(false);
		designCanvasBackground.SetActive(false);
		
		overlayBottomDesign.Hide();
        overlayBottomDesign.DeactivateConfigure();
		
		// Clear Main
		// Clear Main - DesignMode: so as to not destroy the panel, without centering on a point.
		foreach (Transform child in designCanvasScrollView.transform) {
			// The background-sheets panel object is kept and only its children are destroyed.
			// ReloadDesignMode relies on finding this panel.
			if (child.name.Equals("UI Panel - Background Sheets")) {
				foreach (Transform bgChild in child) {
					Destroy(bgChild.gameObject);
				}
			}
			else
				Destroy(child.gameObject);
		}
	}

	private void turnOffModeGameplay()
	{
		gameplayCanvas.SetActive(false);

		// Clear Test
		foreach (Transform child in gameplayCanvas.transform) {
			Destroy(child.gameObject);
		}

		// The builder is torn down and its reference dropped. activateTestMode fetches it again
		// next time.
		if (levelBuilder != null) {
			levelBuilder.deinitFromGameplay();
			levelBuilder = null;
		}
	}

	private void turnOffModeTest()
	{
	}
	
	/// <summary>
	/// Hides the top toolbar controls during Test so only gameplay and the test button stay usable.
	/// </summary>
	void ToggleTestModeHUD()
	{
		if (editorMode == EditorMode.Test) {
			topToolbarBg.SetActive(false);
			uiButtonExit.SetActive(false);
			uiButtonSave.SetActive(false);
			uiButtonProjectSettings.SetActive(false);
			uiButtonChecklist.SetActive(false);
			uiButtonShowToolbar.SetActive(false);
		}
		else {
			topToolbarBg.SetActive(true);
			uiButtonExit.SetActive(true);
			uiButtonSave.SetActive(true);
			uiButtonProjectSettings.SetActive(true);
			uiButtonChecklist.SetActive(true);
			uiButtonShowToolbar.SetActive(true);
		}
	}

	/// <summary>
	/// Saves only sheets in Canvas mode, walking editorSheets.
	/// </summary>
	public void processGlyphsForAllSheets()
	{
		foreach (GameObject sheetObject in editorSheets) {
			PPEditorSheet sheetComponent = sheetObject.GetComponent<PPEditorSheet>();
			if (sheetComponent.mode == PPEditorSheet.Mode.Canvas) {
				sheetComponent.SaveSheetToProject();
			}
		}
		editorBuilder.project = project; // update builder with last collected project
	}

	/// <summary>
	/// Saves every sheet placed on the map regardless of its mode, then points the builder at the
	/// project again.
	/// </summary>
	public void processGlyphs()
	{
		foreach (PPEditorPanelMap.PPSheetPlacement sheetPlacement in sheetCanvasScrollView.GetComponent<PPEditorPanelMap>().sheetPlacements) {
			sheetPlacement.gameObject.GetComponent<PPEditorSheet>().SaveSheetToProject();
		}
		editorBuilder.project = project; // update builder with last collected project
	}

	void buttonShowStagingPressed(GameObject sender)
	{
		SaveActiveSheet();
		panelStaging.Toggle();
		PPSoundManager.instance.PlaySound("button3");
	}
	
	/// <summary>
	/// Polls every 0.1 s, each time through a new coroutine, until the sheet canvas zoom drops
	/// below the layout threshold, then toggles staging once. It keeps polling for as long as the
	/// canvas stays zoomed in.
	/// </summary>
	public IEnumerator buttonShowStagingDelayed ()
	{
		yield return new WaitForSeconds(.1f);
		
		if (sheetCanvasScrollView.transform.localScale.x < PPEditorPanelMap.layoutZoomThreshold) {
			panelStaging.Toggle ();
			PPSoundManager.instance.PlaySound ("button3");
		}
		else {
			StartCoroutine(buttonShowStagingDelayed ());
		}
	}

	void SaveEditorSheet(GameObject sheet)
	{
		if (sheet != null) {
			sheet.GetComponent<PPEditorSheet>().SaveSheetToProject();
		}
	}

	public void SaveActiveSheet()
	{
		SaveEditorSheet(sheetActive);
	}
	
	/// <summary>
	/// Toggles the add menu. After Destroy, Unity's == treats the destroyed menu as null, so the
	/// next press creates it again.
	/// </summary>
	public void buttonAddPressed(GameObject sender)
	{
        PPSoundManager.instance.PlaySound("button1");
        SaveActiveSheet();
        
        if (addMenu != null) {
			buttonAddPressedHide();
		}
		else {
			buttonAddPressedShow();
        }
	}
	
	public void buttonAddPressedShow()
	{
		if (addMenu == null) {
			// Only one add menu exists at a time. Its first child is anchored to the add button.
			addMenu = NGUITools.AddChild(uiTopToolbar, addMenuPrefab);
			addMenu.GetComponent<PPTooltipAddSheet>().Show();
			addMenu.transform.GetChild(0).GetComponent<UIWidget>().SetAnchor(uiButtonAdd);
		}
		
		if (isGuidedMode)
			guidedModeController.EventAddMenuShown();
	}
	
	public void buttonAddPressedHide()
	{
		if (addMenu != null) {
			Destroy(addMenu);
		}
	}

	public void ShowEditTools()
	{
		panelStaging.Hide();
		uiMenuAddSheet.Hide();
		overlayBottomEdit.Show();
	}

	public void HideEditTools()
	{
		overlayBottomEdit.Hide();
	}

	/// <summary>
	/// Only in Edit mode. EditStamp leaves the tools unchanged.
	/// </summary>
	public void ToggleEditTools()
	{
		if (editorMode == EditorMode.Edit) {
			if (overlayBottomEdit.isActive) {
				HideEditTools();
			}
			else {
				ShowEditTools();
			}
		}
	}

	/// <summary>
	/// Zoomed in past layoutZoomThreshold, it shows the edit tools, and the guided event fires only
	/// on the hidden-to-shown change. Zoomed out to or below the threshold, it hides them and
	/// clears active sheets. Other modes are ignored.
	/// </summary>
	public void UIPanZoomChanged()
	{
		switch (editorMode) {
		case EditorMode.Edit:
		case EditorMode.EditStamp:
			if (sheetCanvasScrollView.transform.localScale.x > PPEditorPanelMap.layoutZoomThreshold) {
				if (overlayBottomEdit.isActive == false) {
					ShowEditTools();
					if (isGuidedMode)
						guidedModeController.EventZoomedIntoEditMode();
				}
			}
			else {
				if (overlayBottomEdit.isActive == true) {
					HideEditTools();
				}
                sheetCanvasScrollView.GetComponent<PPEditorPanelMap>().ResetActiveSheets();
			}
			break;
		}
	}
	
	#region process capture
	/// <summary>
	/// Static because capture reloads the scene. The instance that starts capture is destroyed, and
	/// the new instance's Start runs this callback.
	/// </summary>
	static HANNativeInterface.BasicCallback onSceneLoadAction;
	
	/// <summary>
	/// Marks the load as a return from capture, so Start skips the tutorial prompts.
	/// </summary>
	private void ReturnToEditor_Then(HANNativeInterface.BasicCallback action)
	{
		onSceneLoadAction = action;
		appStateManager.postCapture = true;
		Application.LoadLevel ("CreateEditorMulti");
	}
	/// <summary>
	/// Handles the grid that capture returns. With a grid, after the editor reloads it hides the
	/// capture UI and either places the sheet at the stored map location, with AddSheetToCanvasUI
	/// finishing the job, or adds it to staging in Canvas mode. With no grid it only hides the
	/// capture UI.
	/// </summary>
	private void HandleCapturedGlyphGrid(HAN.GlyphGrid glyphGrid)
	{
		project.setHasScannedSheet ();
		
		if (glyphGrid != null) {
			ReturnToEditor_Then(delegate {
				// Looked up when the callback runs, which is after the reload, so it finds the new
				// scene's staging panel.
				PPEditorPanelStaging staging = PPEditorPanelStaging.CurrentInstance();
				HANNativeInterface.HideCaptureUI(delegate {
					if (staging != null) {
						if (appStateManager.addNextSheetDirectlyToCanvas) {
							// The direct-to-canvas flag applies to one capture only and is cleared
							// before use.
							appStateManager.addNextSheetDirectlyToCanvas = false;
							HAN.GridSize gridSize = new HAN.GridSize(glyphGrid.columns(), glyphGrid.rows());
							SheetSize sheetSize = SheetSizeForGridSize(gridSize);
							Vector2 finalLocation = appStateManager.nextSheetLocation;
							staging.AddSheet_AtLocation_WithInitializer(
								sheetSize,
                                finalLocation,
								delegate(PPEditorSheet editorSheet) {
									// Leaves the sheet, its size and its grid in appStateManager
									// for AddSheetToCanvasUI.
									appStateManager.nextSheetSize = sheetSize;
									appStateManager.nextEditorSheet = editorSheet;
									appStateManager.nextGlyphGrid = glyphGrid;
								}
							);

                            // A guided capture that lands on the canvas resumes the tutorial at
                            // part_2_1. One that goes to staging only clears the flag.
                            if (appStateManager.guidedModeCapture)
                            {
                                appStateManager.guidedModeCapture = false;
                                appStateManager.guidedModePart = Tutorial.Part.part_2_1;
                            }
						} else {
							staging.AddSheetWithGlyphGrid(glyphGrid, HAN.SheetMode.Canvas);
                            
                            if (appStateManager.guidedModeCapture)
                            {
                                appStateManager.guidedModeCapture = false;
                            }
						}
					}
				});
			});
        }
        else
        {
            ReturnToEditor_Then(delegate
            {
                HANNativeInterface.HideCaptureUI(null);
            });

            // When capture returns nothing, a guided capture restarts the tutorial at part_1_1.
            if (appStateManager.guidedModeCapture)
            {
                appStateManager.guidedModeCapture = false;
                appStateManager.guidedModePart = Tutorial.Part.part_1_1;
            }
        }
	}
	
    /// <summary>
    /// Consumes the pending capture: clears nextEditorSheet first so it runs once, initializes the
    /// sheet, fits it to the nearest slot the map allows and records that grid position in the
    /// project.
    /// </summary>
    void AddSheetToCanvasUI()
    {
		SheetSize sheetSize = appStateManager.nextSheetSize;
		Vector2 initialLocation = appStateManager.nextSheetLocation;
		PPEditorSheet editorSheet = appStateManager.nextEditorSheet;
		HAN.GlyphGrid glyphGrid = appStateManager.nextGlyphGrid;

		appStateManager.nextEditorSheet = null;
		
		editorSheet.Init(sheetSize, glyphGrid, HAN.SheetMode.Canvas);
		int sheetId = editorSheet.sheetID;
        PPEditorPanelMap panelMap = sheetCanvasScrollView.GetComponent<PPEditorPanelMap>();
		HAN.GridLocation gridLocation = panelMap.FitSheetSize_AtLocation(sheetSize, initialLocation);
		editorSheet.SnapToPosition(gridLocation);
		project.PositionGlyphSheet(sheetId, gridLocation.column, gridLocation.row);
    }
	#endregion
	
	/// <summary>
	/// Registers HandleCapturedGlyphGrid, parks the project in appStateManager so the reloaded
	/// editor's Awake picks it up, and leaves for the Empty scene.
	/// </summary>
	public void CaptureSheetOfSize(SheetSize sheetSize)
	{
		project.CaptureSheetGrid(sheetSize, HandleCapturedGlyphGrid);
		appStateManager.currentProject = project;
		Application.LoadLevel("Empty");
	}
	
	/// <summary>
	/// The indicator keeps its parent as designItem and the status callback it reports through.
	/// </summary>
	public void addIndicator(GameObject parentObject, Indicator.indicatorStatus itemStatus) {
		GameObject newIndicator = Instantiate(designIndicatorPrefab) as GameObject;
		newIndicator.transform.parent = parentObject.transform;
		newIndicator.GetComponent<Indicator>().statusCallback = itemStatus;
		newIndicator.GetComponent<Indicator>().designItem = parentObject;
	}

	/// <summary>
	/// Centres a cols x rows window on the starting location, then clamps it inside the starting
	/// sheet. For example, start (30, 10) with 20x8 gives (20, 14). On a 40x40 sheet, column clamps
	/// to [0, 20] and row to [8, 40], so it stays (20, 14).
	/// </summary>
	private HAN.GridLocation GetBottomLeftForThumb(int thumbCols, int thumbRows)
	{
		HAN.WorldLocation startingPos = project.StartingLocation();
		
		HAN.GridLocation start = new HAN.GridLocation(startingPos.sheetLocation.column - Mathf.FloorToInt(thumbCols / 2f), startingPos.sheetLocation.row + Mathf.FloorToInt(thumbRows / 2f));
		
		HAN.Sheet sheet = project.StartingSheet();
		
		start.column = Mathf.Clamp(start.column, 0, sheet.size().columns - thumbCols);
		start.row = Mathf.Clamp(start.row,         thumbRows, sheet.size().rows);
		
		return start;
	}

    /// <summary>
    /// Renders every sheet into one reused 512x512 target with a disabled camera that sees only the
    /// Attackable layer, and writes one PNG per sheet. All of the work happens before the single
    /// yield.
    /// </summary>
    private IEnumerator CreateAllThumbnailsForWorld()
    {
        editorBuilder.project = project; // update builder with last collected project
        editorBuilder.tileMaps = new Dictionary<int, List<GameObject>>();

        GameObject thumbContainer = NGUITools.AddChild(GameObject.Find("Window")) as GameObject;
        GameObject textureCam = NGUITools.AddChild(thumbContainer) as GameObject;
        Transform texCamTransform = textureCam.transform;

        Camera tCam = textureCam.AddComponent<Camera>() as Camera;
        tCam.enabled = false;

        tCam.isOrthoGraphic = true;
        tCam.aspect = 1;

        tCam.farClipPlane = 500;
        tCam.nearClipPlane = -10f;
        tCam.clearFlags = CameraClearFlags.SolidColor;
        tCam.cullingMask = 1 << LayerMask.NameToLayer("Attackable");

        RenderTexture targetTex = new RenderTexture(512, 512, 0, RenderTextureFormat.ARGB32);
        targetTex.Create();
        targetTex.filterMode = FilterMode.Bilinear;
        // Set as active so the ReadPixels calls in CreateThumbnailForSheet read this target.
        RenderTexture.active = targetTex;
        foreach (int sheetID in project.getAllSheetIDs())
        {
            HAN.Sheet sheet = project.SheetWithID(sheetID);
            // Scales the view to the sheet's larger side. For example, a 40x20 sheet gives 1 /
            // (768 / 40) ≈ 0.052.
            tCam.orthographicSize = 1.0f / (768.0f / Mathf.Max(sheet.size().columns, sheet.size().rows));

            GameObject tileWrapper = NGUITools.AddChild(thumbContainer) as GameObject;
            Transform thumbTransform = tileWrapper.transform;
            thumbTransform.localPosition = Vector3.zero;

            texCamTransform.localPosition = Vector3.zero;

            // The ref arguments are not reassigned inside.
            CreateThumbnailForSheet(sheet, texCamTransform, thumbTransform, ref tileWrapper, ref thumbContainer, ref tCam, ref targetTex);
        }
        Object.Destroy(thumbContainer);
        RenderTexture.active = null;

        yield return null;
    }

    /// <summary>
    /// Points the camera at the sheet, builds its tiles into tileWrapper, renders once, reads back
    /// the used part of the target, writes the PNG and destroys the wrapper.
    /// </summary>
    private void CreateThumbnailForSheet(HAN.Sheet sheet, Transform cameraTransform, Transform thumbTransform, ref GameObject tileWrapper, ref GameObject thumbContainer, ref Camera tCam, ref RenderTexture targetTex)
    {
        Vector3 cameraAlign = Vector3.zero;
        // Camera x/y per shape: 40x20 gives (20, 0), 20x40 gives (20, -20) and 20x20 gives (10,
        // -10). Z stays at -20.
        if (sheet.size().columns > sheet.size().rows)
            cameraAlign = new Vector3(
                (int)(sheet.size().columns / 2),
                0,
                -20);
        else if (sheet.size().columns < sheet.size().rows)
            cameraAlign = new Vector3(
                sheet.size().columns,
                (int)(-(sheet.size().rows / 2)),
                -20);
        else
            cameraAlign = new Vector3(
                (int)(sheet.size().columns / 2),
                (int)(-(sheet.size().rows / 2)),
                -20);

        cameraTransform.localPosition = cameraAlign;

        editorBuilder.initSheetForThumbnail(sheet, tileWrapper);
        NGUITools.SetLayer(thumbContainer, LayerMask.NameToLayer("Attackable"));

        // Assumes initSheetForThumbnail created the tile map as the wrapper's first child.
        Transform tileMapTransform = tileWrapper.transform.GetChild(0); // ugly, could be a gl mistake
        // Scales by 1/tileWidth so one tile spans one unit, and pushes the map to z 50, inside the
        // camera's -10 to 500 clip range.
        tileMapTransform.localScale = new Vector3(1.0f / editorBuilder.tileWidth, 1.0f / editorBuilder.tileWidth, 1.0f);
        tileMapTransform.localPosition = new Vector3(0.5f, -0.5f, 50.0f);


        tCam.enabled = true;
        tCam.targetTexture = targetTex;
        // Clears the active target so the previous sheet's pixels do not remain.
        GL.Clear(true, true, Color.clear);
        tileWrapper.SetActive(true);
        tCam.Render();
        tileWrapper.SetActive(false);
        tCam.enabled = false;

        // Pixels per tile from the larger side. For example, a 40x20 sheet gives 512 / 40 = 12.8,
        // so the PNG is 512 x 256 and is read from the target's origin corner.
        float unitRes = (float)targetTex.width / (float)Mathf.Max(sheet.size().columns, sheet.size().rows);
        Texture2D thumbTex = new Texture2D((int)(unitRes * sheet.size().columns), (int)(unitRes * sheet.size().rows), TextureFormat.ARGB32, true);
        thumbTex.filterMode = FilterMode.Bilinear;
        thumbTex.ReadPixels(new Rect(0, 0, thumbTex.width, thumbTex.height), 0, 0);
        thumbTex.Apply();
        byte[] thumbPNG = thumbTex.EncodeToPNG();
        File.WriteAllBytes(HANProject.thumbFilePathForMod(editorBuilder.project.ProjectID(), "thumbnail", sheet.sheetID), thumbPNG);

        tileWrapper.SetActive(false);
        Destroy(tileWrapper);
    }

	/// <summary>
	/// Renders the starting sheet's banner, only for a complete project, and its thumbnail, both
	/// with a theme background and one camera. The banner is saved at bannerWidth; the thumbnail is
	/// read at bannerWidth and then resized to thumbWidth.
	/// </summary>
	private IEnumerator CreateThumbnailsForStartingSheet()
	{
		editorBuilder.project = project; // update builder with last collected project
		editorBuilder.tileMaps = new Dictionary<int, List<GameObject>>();
		
		//NOTE: Deep seated bug makes banner have to be in rows of 8 (?)
		HAN.GridLocation BottomLeftCorner = GetBottomLeftForThumb(bannerCols, bannerRows);
		
		// Thumbnail objects are built under the Window object.
		GameObject thumbContainer = NGUITools.AddChild(GameObject.Find("Window")) as GameObject;
		GameObject textureCam = NGUITools.AddChild(thumbContainer) as GameObject;
		Transform texCamTransform = textureCam.transform;
		
		// Upper left corner of the 20 x 20 world starts at 10, -10, therefore it's used to align
		// the camera. Notice that for HTML5 Input, it assumes the 20x20 world as viewport
		Vector3 topLeftAlignment = new Vector3(10,-10, -20);
		
		// Shifts the camera by the window's corner. For example, corner (20, 14) gives (10 + 20,
		// -10 + 6, -20) = (30, -4, -20).
		texCamTransform.localPosition = topLeftAlignment;
		texCamTransform.localPosition += new Vector3(BottomLeftCorner.column, 20 - BottomLeftCorner.row, 0);
		
		GameObject tileWrapper = NGUITools.AddChild(thumbContainer) as GameObject;
		Transform thumbTransform = tileWrapper.transform;

		thumbTransform.localPosition = Vector3.zero;
		
		Camera tCam = textureCam.AddComponent<Camera>() as Camera;
		tCam.enabled = false;
		
		tCam.isOrthoGraphic = true;
		tCam.aspect = 1;
		// Fixed size, unlike CreateAllThumbnailsForWorld, which derives its size per sheet.
		tCam.orthographicSize = 0.026041666f;
		
		tCam.farClipPlane = 500;
		tCam.nearClipPlane = -10f;
		tCam.clearFlags = CameraClearFlags.SolidColor;
		tCam.cullingMask = 1 << LayerMask.NameToLayer("Attackable");
		
		
		editorBuilder.initSheetForThumbnail(project.StartingSheet(), tileWrapper);
		NGUITools.SetLayer(thumbContainer, LayerMask.NameToLayer("Attackable"));
		
		Transform tileMapTransform = tileWrapper.transform.GetChild(0); // ugly, could be a gl mistake
		tileMapTransform.localScale = new Vector3(1.0f / editorBuilder.tileWidth, 1.0f / editorBuilder.tileWidth, 1);
		tileMapTransform.localPosition =  new Vector3(0.5f, -0.5f, 50);	
		
		
		string themeBackgroundPath = "Thumbnail Backgrounds/";
		HAN.Sheet sheet = project.StartingSheet();
		// Land theme values select a named background resource; unlisted values use the default
		// one.
		switch (sheet.themeChoices.landTheme.theme) {
		case 1:
			themeBackgroundPath += "thumbBackgroundGrass";
			break;
		case 2:
			themeBackgroundPath += "thumbBackgroundIce";
			break;
		case 3:
			themeBackgroundPath += "thumbBackgroundCandy";
			break;
		case 4:
			themeBackgroundPath += "thumbBackgroundNighto";
			break;
		case 8:
			themeBackgroundPath += "thumbBackgroundDoodle";
			break;
		case 7:
			themeBackgroundPath += "thumbBackgroundDungeon";
			break;
		default:
			themeBackgroundPath += "thumbBackgroundDefault";
			break;
		}
		Texture2D backgroundTex = Resources.Load(themeBackgroundPath) as Texture2D;
		GameObject backgroundContainer = tk2dSprite.CreateFromTexture(backgroundTex, tk2dSpriteCollectionSize.ForResolution(tCam.orthographicSize, bannerWidth, bannerWidth), new Rect(0, 0, backgroundTex.width, backgroundTex.height), Vector2.zero);
		Transform backgroundTransform = backgroundContainer.transform;
		// Positioned relative to the tile wrapper and then reparented to the camera. Changing
		// parent keeps world position, so it stays put while becoming a child of the camera.
		backgroundTransform.parent = thumbTransform;
		backgroundContainer.layer = LayerMask.NameToLayer("Attackable");
		backgroundTransform.localScale = new Vector3(bannerWidth / 2f, bannerWidth / 2f, 10);
		backgroundTransform.localPosition = new Vector3(-3, 0, 50);
		backgroundTransform.localPosition += new Vector3(BottomLeftCorner.column, 20 - BottomLeftCorner.row, 0);
		backgroundTransform.parent = texCamTransform;
		
		
		// Waits until after the frame before enabling the camera and rendering.
		yield return new WaitForEndOfFrame();
		tCam.enabled = true;
		RenderTexture targetTex = new RenderTexture(bannerWidth, bannerWidth, 0, RenderTextureFormat.ARGB32);
		targetTex.Create();
		targetTex.filterMode = FilterMode.Bilinear;
		tCam.targetTexture = targetTex;
		RenderTexture.active = targetTex;
		GL.Clear(true, true, Color.clear);
		
		// Pixels per tile for a 20-column view: 1024 / 20 = 51.2 with the default width.
		float unitRes = (bannerWidth / 20.0f);
		Texture2D thumbTex;
		byte[] thumbPNG;

        if (project.isComplete())
        {
            // Renders twice, first with tiles hidden, then with tiles shown and background hidden.
            // The second render is the one read back.
            tileWrapper.SetActive(false);
            tCam.Render();
            tileWrapper.SetActive(true);
            backgroundContainer.SetActive(false);
            tCam.Render();
		
		
            // The banner is bannerWidth wide and bannerRows tiles tall, 1024 x 409 by default.
            thumbTex = new Texture2D(bannerWidth,(int)(unitRes * bannerRows), TextureFormat.ARGB32, true);
			thumbTex.filterMode = FilterMode.Bilinear;
			thumbTex.ReadPixels(new Rect(0, 0, thumbTex.width, thumbTex.height), 0, 0);
			thumbTex.Apply();
			thumbPNG = thumbTex.EncodeToPNG();
			File.WriteAllBytes(HANProject.worldImageThumbFilePath(project.ProjectID(), "banner", bannerCols, bannerRows), thumbPNG);
        }
		
		
		GL.Clear(true, true, Color.clear);
		
		// The thumbnail uses its own centred window, so the camera and background are moved again
		// using the same parenting steps.
		BottomLeftCorner = GetBottomLeftForThumb(thumbCols, thumbRows);


		
		texCamTransform.localPosition = topLeftAlignment;
		texCamTransform.localPosition += new Vector3(BottomLeftCorner.column, 20 - BottomLeftCorner.row, 0);		
		backgroundTransform.parent = thumbTransform;
		backgroundTransform.localPosition = new Vector3(-3, 0, 50);
        backgroundTransform.localPosition += new Vector3(BottomLeftCorner.column, 20 - BottomLeftCorner.row, 0);	
		backgroundTransform.parent = texCamTransform;
		tileWrapper.SetActive(false);
		backgroundContainer.SetActive(true);
		tCam.Render();		
		
		backgroundContainer.SetActive(false);
		tileWrapper.SetActive(true);
		tCam.Render();

        // Read at banner resolution (1024 x 819 by default), then scaled to 458 x 366 with unitRes
        // 458 / 20 = 22.9.
        thumbTex = new Texture2D(bannerWidth, (int)(unitRes * thumbRows), TextureFormat.ARGB32, true);
		thumbTex.filterMode = FilterMode.Bilinear;	
		thumbTex.ReadPixels(new Rect(0, 0, thumbTex.width, thumbTex.height), 0, 0);

		unitRes = (thumbWidth / 20.0f);
		TextureScale.Bilinear(thumbTex, thumbWidth, (int)(unitRes * thumbRows));
		
		thumbPNG = thumbTex.EncodeToPNG();
        File.WriteAllBytes(HANProject.worldImageThumbFilePath(project.ProjectID(), "thumbnail", thumbCols, thumbRows), thumbPNG);
		
		RenderTexture.active = null;
		thumbContainer.SetActive(false);
		backgroundContainer.SetActive(false);
		// The sprite collection that CreateFromTexture made is destroyed together with its sprite.
		Object.Destroy(backgroundContainer.GetComponent<tk2dSprite>().Collection.gameObject);
		Object.Destroy(backgroundContainer);
		Object.Destroy(thumbContainer);
	}

	/// <summary>
	/// Closes the add menu, opens the capture tutorial at a fixed position on the Perspective layer
	/// and records hasCaptured.
	/// </summary>
	public void ShowCaptureTutorial()
	{
		buttonAddPressedHide();
		
		GameObject captureTutorial = Resources.Load("PP/Prefabs/CaptureTutorial") as GameObject;
		GameObject instance = NGUITools.AddChild(nguiWindow, captureTutorial);
		NGUITools.SetLayer(instance, LayerMask.NameToLayer("Perspective"));
		instance.transform.localPosition = new Vector3(512, -384);

		PlayerPrefs.SetInt("hasCaptured", 1);
	}

	/// <summary>
	/// Switches every kind of NGUI input on each listed camera at once.
	/// </summary>
	public void SetNGUIInputActive(bool isActive)
	{
		foreach (Camera cam in cameras) {
			UICamera camInput = cam.GetComponent<UICamera>();
			camInput.useMouse = isActive;
			camInput.useKeyboard = isActive;
			camInput.useTouch = isActive;
			camInput.useController = isActive;
		}
	}
	
	/// <summary>
	/// Design zooms the design canvas, and every other mode zooms the sheet canvas. Nothing happens
	/// when that canvas is already zoomed to the threshold or beyond.
	/// </summary>
	public void ShowToolbarPressed()
	{		
		if (editorMode == EditorMode.Design) {
			if (designCanvasScrollView.transform.localScale.x < PPEditorPanelMap.layoutZoomThreshold) {
	            designCanvasScrollView.GetComponent<UIPanPinchZoom>().zoomInToShowTools();
	        }
		}
		else {
			if (sheetCanvasScrollView.transform.localScale.x < PPEditorPanelMap.layoutZoomThreshold) {
	            sheetCanvasScrollView.GetComponent<UIPanPinchZoom>().zoomInToShowTools();
	        }
		}
	}
	
	public void ShowToolbarButton()
	{
		// Fades the toolbar button to a fixed partial alpha over animationDuration.
		TweenAlpha.Begin(uiButtonShowToolbar, animationDuration, 0.5882353f);
	}
	
	public void HideToolbarButton()
	{
		TweenAlpha.Begin(uiButtonShowToolbar, animationDuration, 0.0f);
	}
    #region GlyphWorld
    static HANProject.ProjectMetaDataCallback saveSuccessHandler;
    static HANNativeInterface.BasicCallback saveFailureHandler;
	
    /// <summary>
    /// Drops prefab and builder references, and clears the editor atlas replacement set in Awake.
    /// </summary>
    void OnDestroy() {
		editorBuilder = null;
		sheetShadow = null;
		addMenuPrefab = null;
		indicatorPrefab = null;
		themeWatermarkPrefab = null;
		settingsPrefab = null;
		designIndicatorPrefab = null;
		highlightPrefab = null;
		addMenu = null;
        uiAlertView = null;
		atlasATEditor.replacement = null;
		atlasCheatSheet = null;
    }
    #endregion
}
