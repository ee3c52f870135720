/*
 * Drives a pop-up panel that switches between an index page and sub-pages for adding a sheet,
 * either as a blank or captured from paper, in six sizes. Show opens it in staging mode.
 * ShowWithSheetSizes_WithTargetLocation opens it in canvas mode, enables only the sizes passed in
 * and stores the map location to place at. The size buttons lead to ButtonBlankPressed, which adds
 * through the staging panel or onto the map, and to ButtonCapturePressed, which checks the staging
 * sheet limit and then hands off to the controller's capture flow. Hide fades and shrinks the
 * panel, then moves it below the screen once the tween time has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PPEditorMenuAddSheet : MonoBehaviour {
	/// <summary>
	/// Staging sends new sheets to the staging panel, while Canvas places them on the map at
	/// targetLocation. Show always resets this to Staging, and only
	/// ShowWithSheetSizes_WithTargetLocation sets Canvas.
	/// </summary>
	public enum AddSheetMode { Staging, Canvas };

	public PPEditorController pageController = null;
	public PPEditorPanelStaging panelStaging = null;

	public GameObject contentIndex = null;
	public GameObject contentAddFromCapture = null;
	public GameObject contentAddFromBlank = null;
	public GameObject contentAddFromTemplate = null;
	public GameObject contentAddBossArea = null;

	/// <summary>
	/// Width and height the panel takes for each page. Reset applies contentIndexSize directly, and
	/// the page buttons tween to the others. Values are truncated to int when used.
	/// </summary>
	public Vector2 contentIndexSize = Vector2.zero;
	public Vector2 contentAddFromCaptureSize = Vector2.zero;
	public Vector2 contentAddFromBlankSize = Vector2.zero;
	public Vector2 contentAddFromTemplateSize = Vector2.zero;
	public Vector2 contentAddBossAreaSize = Vector2.zero;

	public GameObject uiButtonAddFromPaper = null;
	public GameObject uiButtonAddFromBlank = null;
	public GameObject uiButtonAddFromTemplate = null;
	public GameObject uiButtonAddBossArea = null;

	public GameObject uiButtonBackCapture = null;
	public GameObject uiButtonBackBlank = null;
	public GameObject uiButtonBackTemplate = null;
	public GameObject uiButtonBackBoss = null;

	public GameObject uiButtonCloseFromIndex = null;
	public GameObject uiButtonCloseFromCapture = null;
	public GameObject uiButtonCloseFromBlank = null;
	public GameObject uiButtonCloseFromTemplate = null;
	public GameObject uiButtonCloseBossArea = null;

	public GameObject uiButtonBlank60x20 = null;
	public GameObject uiButtonBlank40x20 = null;
	public GameObject uiButtonBlank20x20 = null;
	public GameObject uiButtonBlank40x40 = null;
	public GameObject uiButtonBlank20x60 = null;
	public GameObject uiButtonBlank20x40 = null;

	public GameObject uiButtonCapture60x20 = null;
	public GameObject uiButtonCapture40x20 = null;
	public GameObject uiButtonCapture20x20 = null;
	public GameObject uiButtonCapture40x40 = null;
	public GameObject uiButtonCapture20x60 = null;
	public GameObject uiButtonCapture20x40 = null;

	/// <summary>
	/// Tracks whether the panel is open, and Toggle reads it. Hide clears it at once rather than
	/// after the fade, so a Toggle during the fade reopens the panel.
	/// </summary>
	public bool isActive = false;
	public AddSheetMode addSheetMode = AddSheetMode.Staging;

	/// <summary>
	/// Map position used only in Canvas mode: blank sheets are fitted around it, and captured
	/// sheets are queued to land there.
	/// </summary>
	public Vector2 targetLocation = Vector2.zero;

	/// <summary>
	/// Seconds for every fade, scale, size and position tween, and also the wait in HideDelayed, so
	/// the move off-screen happens just as the hide tween ends.
	/// </summary>
	private float animationDuration = 0.1f;

	// Use this for initialization
	void Awake ()
	{
		// Puts the panel into its hidden, index-page state before any button is wired, so the
		// first Show starts from the same state as later ones.
		Reset();

		UIEventListener.Get(uiButtonAddFromPaper).onClick += ButtonAddFromPaperPressed;
		UIEventListener.Get(uiButtonAddFromBlank).onClick += ButtonAddFromBlankPressed;

		// Back buttons on every sub-page share ButtonIndexPressed, and every close button shares
		// ButtonClosePressed. Both handlers ignore their sender.
		UIEventListener.Get(uiButtonBackCapture).onClick += ButtonIndexPressed;
		UIEventListener.Get(uiButtonBackBlank).onClick += ButtonIndexPressed;
		UIEventListener.Get(uiButtonBackTemplate).onClick += ButtonIndexPressed;
        UIEventListener.Get(uiButtonBackBoss).onClick += ButtonIndexPressed;

		UIEventListener.Get(uiButtonCloseFromIndex).onClick += ButtonClosePressed;
		UIEventListener.Get(uiButtonCloseFromCapture).onClick += ButtonClosePressed;
		UIEventListener.Get(uiButtonCloseFromBlank).onClick += ButtonClosePressed;
		UIEventListener.Get(uiButtonCloseFromTemplate).onClick += ButtonClosePressed;
        UIEventListener.Get(uiButtonCloseBossArea).onClick += ButtonClosePressed;

		UIEventListener.Get(uiButtonBlank60x20).onClick += ButtonBlank60x20Pressed;
		UIEventListener.Get(uiButtonBlank40x20).onClick += ButtonBlank40x20Pressed;
		UIEventListener.Get(uiButtonBlank20x20).onClick += ButtonBlank20x20Pressed;
		UIEventListener.Get(uiButtonBlank40x40).onClick += ButtonBlank40x40Pressed ;
		UIEventListener.Get(uiButtonBlank20x60).onClick += ButtonBlank20x60Pressed;
		UIEventListener.Get(uiButtonBlank20x40).onClick += ButtonBlank20x40Pressed;

		UIEventListener.Get(uiButtonCapture60x20).onClick += ButtonCapture60x20Pressed;
		UIEventListener.Get(uiButtonCapture40x20).onClick += ButtonCapture40x20Pressed;
		UIEventListener.Get(uiButtonCapture20x20).onClick += ButtonCapture20x20Pressed;
		UIEventListener.Get(uiButtonCapture40x40).onClick += ButtonCapture40x40Pressed;
		UIEventListener.Get(uiButtonCapture20x60).onClick += ButtonCapture20x60Pressed;
		UIEventListener.Get(uiButtonCapture20x40).onClick += ButtonCapture20x40Pressed;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Runs after Awake, so these capture buttons start dimmed on first open. A later
		// ShowWithSheetSizes_WithTargetLocation call overrides the states from its list.
		DisableCaptureOptionsForPAX();
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	/// <summary>
	/// Dims buttons to 40% alpha and turns off their colliders, which is what stops NGUI delivering
	/// clicks to them. After this, only the 40x20 and 20x20 capture buttons keep their colliders,
	/// and a plain Show does not restore the others.
	/// </summary>
	void DisableCaptureOptionsForPAX()
	{
		uiButtonCapture20x40.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonCapture60x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonCapture60x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonCapture40x40.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonCapture20x60.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		
		uiButtonCapture20x40.GetComponent<BoxCollider>().enabled = false;
		uiButtonCapture60x20.GetComponent<BoxCollider>().enabled = false;
		uiButtonCapture60x20.GetComponent<BoxCollider>().enabled = false;
		uiButtonCapture40x40.GetComponent<BoxCollider>().enabled = false;
		uiButtonCapture20x60.GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Snaps the panel to alpha 0 and 30% scale, sizes it to the index page and leaves only the
	/// index page active, giving the tweens in Show a fixed starting point.
	/// </summary>
	void Reset()
	{
		GetComponent<UITexture>().alpha = 0f;
		transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		GetComponent<UITexture>().SetDimensions(
			 (int)contentIndexSize.x,
			 (int)contentIndexSize.y);
		contentIndex.transform.localPosition = new Vector3(0f, 0f, 0f);

		contentIndex.SetActive(true);
		contentAddFromCapture.SetActive(false);
		contentAddFromBlank.SetActive(false);
		contentAddFromTemplate.SetActive(false);
		contentAddBossArea.SetActive(false);
	}

	public void Toggle()
	{
		if(!isActive)
		{
			Show();
		}
		else
		{
			Hide();
		}
	}

	/// <summary>
	/// Opens in staging mode. The panel is placed at (512, -384), moved 200 units lower to (512,
	/// -584), then tweened back up over 0.1 s while fading to alpha 1 and growing from 0.3 to full
	/// scale. Button enabled states are left as the last call set them.
	/// </summary>
	public void Show()
	{
		Reset();

		transform.localPosition = new Vector3(512f, -384f, transform.localPosition.z);
		float startOffset = 200f;

		TweenAlpha.Begin(gameObject, animationDuration, 1f);
		TweenScale.Begin(gameObject, animationDuration, new Vector3(1f, 1f, 1f));

		Vector3 pTarget = transform.localPosition;
		transform.localPosition = new Vector3(pTarget.x, pTarget.y - startOffset, pTarget.z);
		TweenPosition.Begin(gameObject, animationDuration, pTarget);

		// Clearing the controller's direct-to-canvas flag here keeps a capture made in staging
		// mode from being sent to the map by a flag left over from an earlier canvas-mode capture.
		addSheetMode = PPEditorMenuAddSheet.AddSheetMode.Staging;
		pageController.appStateManager.addNextSheetDirectlyToCanvas = false;

		isActive = true;
	}

	/// <summary>
	/// Opens the panel for placing on the map. Every blank and capture size button is first dimmed
	/// and disabled, then each size found in sheetSizes is restored to full alpha with its collider
	/// on. For example, a list of Sheet20x20 and Sheet40x20 leaves just those two sizes pressable
	/// on both pages. An empty list leaves no size pressable, and a duplicate just repeats the same
	/// enable.
	/// </summary>
	public void ShowWithSheetSizes_WithTargetLocation(List<SheetSize> sheetSizes, Vector2 location)
	{
		Show();

		uiButtonBlank60x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonBlank40x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonBlank20x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonBlank40x40.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonBlank20x60.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonBlank20x40.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);

		uiButtonBlank60x20.GetComponent<BoxCollider>().enabled = false;
		uiButtonBlank40x20.GetComponent<BoxCollider>().enabled = false;
		uiButtonBlank20x20.GetComponent<BoxCollider>().enabled = false;
		uiButtonBlank40x40.GetComponent<BoxCollider>().enabled = false;
		uiButtonBlank20x60.GetComponent<BoxCollider>().enabled = false;
		uiButtonBlank20x40.GetComponent<BoxCollider>().enabled = false;

		uiButtonCapture60x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonCapture40x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonCapture20x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonCapture40x40.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonCapture20x60.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);
		uiButtonCapture20x40.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0.4f);

		uiButtonCapture60x20.GetComponent<BoxCollider>().enabled = false;
		uiButtonCapture40x20.GetComponent<BoxCollider>().enabled = false;
		uiButtonCapture20x20.GetComponent<BoxCollider>().enabled = false;
		uiButtonCapture40x40.GetComponent<BoxCollider>().enabled = false;
		uiButtonCapture20x60.GetComponent<BoxCollider>().enabled = false;
		uiButtonCapture20x40.GetComponent<BoxCollider>().enabled = false;

		foreach(SheetSize sheetSize in sheetSizes)
		{
			switch(sheetSize)
			{
				case SheetSize.Sheet20x20:
					uiButtonBlank20x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
					uiButtonBlank20x20.GetComponent<BoxCollider>().enabled = true;

					uiButtonCapture20x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
					uiButtonCapture20x20.GetComponent<BoxCollider>().enabled = true;
					break;
				case SheetSize.Sheet40x40:
					uiButtonBlank40x40.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
					uiButtonBlank40x40.GetComponent<BoxCollider>().enabled = true;
				
					uiButtonCapture40x40.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
					uiButtonCapture40x40.GetComponent<BoxCollider>().enabled = true;
					break;
				case SheetSize.Sheet40x20:
					uiButtonBlank40x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
					uiButtonBlank40x20.GetComponent<BoxCollider>().enabled = true;
				
					uiButtonCapture40x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
					uiButtonCapture40x20.GetComponent<BoxCollider>().enabled = true;
					break;
				case SheetSize.Sheet60x20:
					uiButtonBlank60x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
					uiButtonBlank60x20.GetComponent<BoxCollider>().enabled = true;
				
					uiButtonCapture60x20.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
					uiButtonCapture60x20.GetComponent<BoxCollider>().enabled = true;
					break;
				case SheetSize.Sheet20x40:
					uiButtonBlank20x40.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
					uiButtonBlank20x40.GetComponent<BoxCollider>().enabled = true;
				
					uiButtonCapture20x40.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
					uiButtonCapture20x40.GetComponent<BoxCollider>().enabled = true;
					break;
				case SheetSize.Sheet20x60:
					uiButtonBlank20x60.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
					uiButtonBlank20x60.GetComponent<BoxCollider>().enabled = true;
				
					uiButtonCapture20x60.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
					uiButtonCapture20x60.GetComponent<BoxCollider>().enabled = true;
					break;
			}
		}

		// Set after Show, because Show forces Staging mode; reversing the order would lose canvas
		// mode.
		addSheetMode = PPEditorMenuAddSheet.AddSheetMode.Canvas;
		// The Vector3 is implicitly converted back to Vector2, so only x and y are kept.
		targetLocation = new Vector3(location.x, location.y, 0f);
	}

	/// <summary>
	/// Starts the fade to alpha 0 and the shrink to 30% scale. The panel stays where it is until
	/// HideDelayed moves it.
	/// </summary>
	public void Hide()
	{
		TweenAlpha.Begin(gameObject, animationDuration, 0f);
		TweenScale.Begin(gameObject, animationDuration, new Vector3(0.3f, 0.3f, 0.3f));

		isActive = false;

		// hide sheet outline
		pageController.sheetCanvasScrollView.GetComponent<PPEditorPanelMap>().sheetOutline.SetActive(false);

		StartCoroutine(HideDelayed());
	}
	
	/// <summary>
	/// Waits out the hide tween, then moves the panel to y = -1024, keeping x and z, so the
	/// invisible panel no longer sits over the editor.
	/// </summary>
	IEnumerator HideDelayed()
	{
		yield return new WaitForSeconds(animationDuration);
		transform.localPosition = new Vector3(transform.localPosition.x, -1024f, transform.localPosition.z);
	}

	/// <summary>
	/// Returns to the index page: the panel's sprite size tweens back to contentIndexSize, all
	/// pages are hidden, and the index page is activated at 30% scale and tweened to full size.
	/// </summary>
	public void ButtonIndexPressed(GameObject sender)
	{
		TweenWidth.Begin(GetComponent<UISprite>(), animationDuration, (int)contentIndexSize.x);
		TweenHeight.Begin(GetComponent<UISprite>(), animationDuration, (int)contentIndexSize.y);

		HideContent();

		// GetComponentsInChildren skips inactive objects, and HideContent has just deactivated
		// every page. So only labels outside the content pages are moved to their parent's origin.
		UILabel[] pLabels = gameObject.GetComponentsInChildren<UILabel>();
		foreach(UILabel pLabel in pLabels)
		{
			// Hack to fix labels scale issue
			pLabel.transform.localPosition = new Vector3(0f, 0f, 0f);
		}

		contentIndex.SetActive(true);
		contentIndex.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		TweenScale.Begin(contentIndex,
			animationDuration,
			new Vector3(1f, 1f, 1f));
	}

	public void ButtonClosePressed(GameObject sender)
	{
		Hide();
	}

	/// <summary>
	/// Shows the paper-capture page, using the same pattern as the other page buttons: resize the
	/// panel, hide every page, then scale the chosen page up from 0.3.
	/// </summary>
	public void ButtonAddFromPaperPressed(GameObject sender)
	{
		TweenWidth.Begin(GetComponent<UISprite>(), animationDuration, (int)contentAddFromCaptureSize.x);
		TweenHeight.Begin(GetComponent<UISprite>(), animationDuration, (int)contentAddFromCaptureSize.y);

		HideContent();
		contentAddFromCapture.SetActive(true);
		contentAddFromCapture.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		TweenScale.Begin(contentAddFromCapture,
			animationDuration,
			new Vector3(1f, 1f, 1f));
	}

	public void ButtonAddFromBlankPressed(GameObject sender)
	{
		TweenWidth.Begin(GetComponent<UITexture>(), animationDuration, (int)contentAddFromBlankSize.x);
		TweenHeight.Begin(GetComponent<UITexture>(), animationDuration, (int)contentAddFromBlankSize.y);
		
		HideContent();
		contentAddFromBlank.SetActive(true);
		contentAddFromBlank.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		TweenScale.Begin(contentAddFromBlank,
			animationDuration,
			new Vector3(1f, 1f, 1f));
	}

	public void ButtonAddFromTemplatePressed(GameObject sender)
	{
		TweenWidth.Begin(GetComponent<UITexture>(), animationDuration, (int)contentAddFromTemplateSize.x);
		TweenHeight.Begin(GetComponent<UITexture>(), animationDuration, (int)contentAddFromTemplateSize.y);
		
		HideContent();
		contentAddFromTemplate.SetActive(true);
		contentAddFromTemplate.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		TweenScale.Begin(contentAddFromTemplate,
			animationDuration,
			new Vector3(1f, 1f, 1f));
	}

    public void ButtonAddBossAreaPressed(GameObject sender)
    {
        TweenWidth.Begin(GetComponent<UISprite>(), animationDuration, (int)contentAddBossAreaSize.x);
        TweenHeight.Begin(GetComponent<UISprite>(), animationDuration, (int)contentAddBossAreaSize.y);

        HideContent();
        contentAddBossArea.SetActive(true);
        contentAddBossArea.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        TweenScale.Begin(contentAddBossArea,
            animationDuration,
            new Vector3(1f, 1f, 1f));
    }

	/// <summary>
	/// Deactivates all five pages. Each page handler calls this before activating its own page, so
	/// only one page is active after a switch.
	/// </summary>
	void HideContent()
	{
		contentIndex.SetActive(false);
		contentAddFromCapture.SetActive(false);
		contentAddFromBlank.SetActive(false);
		contentAddFromTemplate.SetActive(false);
        contentAddBossArea.SetActive(false);
	}

	/// <summary>
	/// In canvas mode, the staging panel creates the sheet and this callback sets it up. It inits
	/// the sheet as a custom blank, fits the size to a grid location near targetLocation, snaps the
	/// sheet there, and records that column and row in the project under the sheet's ID. The menu
	/// then closes.
	/// </summary>
	public void ButtonBlankPressed(SheetSize sheetSize)
	{
		if(addSheetMode == PPEditorMenuAddSheet.AddSheetMode.Canvas)
		{
			panelStaging.AddSheet_AtLocation_WithInitializer(
				sheetSize,
				targetLocation,
				(editorSheet) => { 
				
				PPEditorPanelMap panelMap = pageController.sheetCanvasScrollView.GetComponent<PPEditorPanelMap>();

				editorSheet.Init(sheetSize, (HAN.GlyphSheet)null, HAN.SheetMode.CustomBlank);
				int sheetId = editorSheet.sheetID;
				// The fitted grid location, not the raw targetLocation, is used both for the
				// on-screen snap and for the stored position, so the two agree.
				HAN.GridLocation gridLocation = panelMap.FitSheetSize_AtLocation(sheetSize, targetLocation);
				editorSheet.SnapToPosition(gridLocation);

				pageController.project.PositionGlyphSheet(sheetId, gridLocation.column, gridLocation.row); }
			);

      pageController.buttonAddPressedHide();
			Hide();

            // The sheet-added event always fires in guided mode. Outside guided mode, it fires
            // only when isSecondTimeEditor is set and didExplainSheetZoom is not. Setting that key
            // afterwards makes the second case happen once.
            if (pageController.isGuidedMode || (PlayerPrefs.HasKey("isSecondTimeEditor") &&
                        !PlayerPrefs.HasKey("didExplainSheetZoom")))
            {
                pageController.guidedModeController.EventSheetAddedToCanvas();
                PlayerPrefs.SetInt("didExplainSheetZoom", 1);
            }
        }
		else
		{
			// Staging mode adds straight to the staging panel. Outside guided mode, it leaves the
			// menu open so more sheets can be added.
			panelStaging.AddSheetBlank (sheetSize);

			if (pageController.isGuidedMode) {
        pageController.guidedModeController.EventSheetAddedToStaging ();
        pageController.buttonAddPressedHide();
      }
		}
	}

	/// <summary>
	/// Each size button maps to one SheetSize and ignores its sender.
	/// </summary>
	void ButtonBlank60x20Pressed(GameObject sender)
	{
		ButtonBlankPressed(SheetSize.Sheet60x20);
	}

	void ButtonBlank40x20Pressed(GameObject sender)
	{
		ButtonBlankPressed(SheetSize.Sheet40x20);
	}

	void ButtonBlank20x20Pressed(GameObject sender)
	{
		ButtonBlankPressed(SheetSize.Sheet20x20);
	}

	void ButtonBlank40x40Pressed(GameObject sender)
	{
		ButtonBlankPressed(SheetSize.Sheet40x40);
	}

	void ButtonBlank20x60Pressed(GameObject sender)
	{
		ButtonBlankPressed(SheetSize.Sheet20x60);
	}
	
	void ButtonBlank20x40Pressed(GameObject sender)
	{
		ButtonBlankPressed(SheetSize.Sheet20x40);
	}
	
	public void ButtonCapturePressed(SheetSize sheetSize)
	{
		// Capture is allowed only while the staging panel is below its limit. With a limit of 5, a
		// count of 4 proceeds, while a count of 5 shows the upgrade prompt instead and leaves the
		// menu open.
		if(panelStaging.sheetCount < panelStaging.sheetLimit)
		{
			if(addSheetMode == PPEditorMenuAddSheet.AddSheetMode.Canvas)
			{
				// In canvas mode, the capture result is routed to the map by flags on the app
				// state manager. They are set before CaptureSheetOfSize starts the capture.
				pageController.appStateManager.addNextSheetDirectlyToCanvas = true;
				pageController.appStateManager.nextSheetLocation = targetLocation;
			}

			pageController.CaptureSheetOfSize(sheetSize);
			Hide();
		}
		else
		{
			pageController.uiAlertView.init("Sheet Limit Reached",
			                                "Upgrade to unlock more sheets?",
			                                gameObject,
			                                "UpgradeModalCanceled",
			                                "UpgradeModalConfirmed");
		}
	}

	void ButtonCapture60x20Pressed(GameObject sender)
	{
		ButtonCapturePressed(SheetSize.Sheet60x20);
	}

	void ButtonCapture40x20Pressed(GameObject sender)
	{
		ButtonCapturePressed(SheetSize.Sheet40x20);
	}

	void ButtonCapture20x20Pressed(GameObject sender)
	{
		ButtonCapturePressed(SheetSize.Sheet20x20);
	}

	void ButtonCapture40x40Pressed(GameObject sender)
	{
		ButtonCapturePressed(SheetSize.Sheet40x40);
	}

	void ButtonCapture20x60Pressed(GameObject sender)
	{
		ButtonCapturePressed(SheetSize.Sheet20x60);
	}

	void ButtonCapture20x40Pressed(GameObject sender)
	{
		ButtonCapturePressed(SheetSize.Sheet20x40);
	}
}
