/*
 * Drives the add-sheet tooltip, a three-step menu. It opens on an index with three choices: scan
 * paper, start from scratch, or use a template. Scratch and template swap in a sub-menu and tween
 * the background texture to that sub-menu's size. The sheet-size buttons hand the chosen SheetSize
 * to the page controller's add-sheet menu. Scanning branches three ways: on whether a rear camera
 * was found in Awake, and on the "hasCaptured" player pref. Show and
 * ShowWithSheetSizes_WithTargetLocation decide whether the new sheet is staged or placed straight
 * onto the canvas at a given point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PPTooltipAddSheet : MonoBehaviour {

	public GameObject uiMenuIndex;
	public GameObject uiMenuChooseSheet;
	public GameObject uiMenuChooseTemplate;

	public GameObject uiButtonScanPaper;
	public GameObject uiButtonFromScratch;
	public GameObject uiButtonFromTemplate;
	public GameObject uiButtonSheet40x20;
	public GameObject uiButtonSheet20x40;
	public GameObject uiButtonSheet40x40;
	public GameObject uiButtonSheet20x20;
	public GameObject uiButtonTemplateComplex20x20;
	public GameObject uiButtonTemplateComplex40x20;
	public GameObject uiButtonTemplateComplex20x40;
	public GameObject uiButtonTemplateComplex40x40;
	public GameObject uiButtonTemplateSimple20x20;
	public GameObject uiButtonTemplateSimple40x20;
	public GameObject uiButtonTemplateSimple20x40;
	public GameObject uiButtonTemplateSimple40x40;

	public GameObject pageController;
	public PPEditorController pageControllerComponent;

	/// <summary>
	/// Init and SwitchTooltipMode keep the current mode and the visible menu in step with whichever
	/// sub-menu is active.
	/// </summary>
	public TooltipMode currentTooltipMode;
	public TooltipMode previousTooltipMode;
	public GameObject currentVisibleMenu;
	public GameObject background;

	/// <summary>
	/// The base and sheet widths are both 626, and the base and template heights are both 752. Each
	/// mode change therefore only needs to tween one dimension.
	/// </summary>
	public int backgroundBaseWidth = 626;
	public int backgroundBaseHeight = 752;
	public int backgroundSheetWidth = 626;
	public int backgroundSheetHeight = 700;
	public int backgroundTemplateWidth = 1164;
	public int backgroundTemplateHeight = 752;

	public float tweenSizeSpeed = 0.1f;
	public float tweenAlphaSpeed = 0.3f;

	/// <summary>
	/// Set only by CheckForRearCamera during Awake, so a camera attached later is not seen.
	/// </summary>
	private WebCamDevice rearCamera;
	private bool hasARearCamera;

	public enum TooltipMode {
		Index, Sheets, Templates
	};

	void Awake() {
		PPLanguage.updateParentFont(gameObject);
		
		// The component is looked up only here. When the inspector supplies pageController, it
		// must supply pageControllerComponent too.
		if (pageController == null) {
			pageController = GameObject.Find("PageController");
			pageControllerComponent = pageController.GetComponent<PPEditorController>();
		}
		// The camera check runs before any button is hooked up, so the scan handler always sees a
		// settled hasARearCamera.
		CheckForRearCamera();
		Init();

		UIEventListener.Get(uiButtonScanPaper).onClick += IndexModeButtonPressed;
		UIEventListener.Get(uiButtonFromScratch).onClick += IndexModeButtonPressed;
		UIEventListener.Get(uiButtonFromTemplate).onClick += IndexModeButtonPressed;
		UIEventListener.Get(uiButtonSheet20x20).onClick += SheetButtonPressed;
		UIEventListener.Get(uiButtonSheet40x20).onClick += SheetButtonPressed;
		UIEventListener.Get(uiButtonSheet20x40).onClick += SheetButtonPressed;
		UIEventListener.Get(uiButtonSheet40x40).onClick += SheetButtonPressed;
		UIEventListener.Get(uiButtonTemplateComplex20x20).onClick += ComplexTemplatePressed;
		UIEventListener.Get(uiButtonTemplateComplex20x40).onClick += ComplexTemplatePressed;
		UIEventListener.Get(uiButtonTemplateComplex40x20).onClick += ComplexTemplatePressed;
		UIEventListener.Get(uiButtonTemplateComplex40x40).onClick += ComplexTemplatePressed;
		UIEventListener.Get(uiButtonTemplateSimple20x20).onClick += SimpleTemplatePressed;
		UIEventListener.Get(uiButtonTemplateSimple20x40).onClick += SimpleTemplatePressed;
		UIEventListener.Get(uiButtonTemplateSimple40x20).onClick += SimpleTemplatePressed;
		UIEventListener.Get(uiButtonTemplateSimple40x40).onClick += SimpleTemplatePressed;
	}
	
	/// <summary>
	/// Hides the sheet outline on the canvas scroll view's map panel whenever the tooltip goes
	/// away, including after a scan choice destroys it.
	/// </summary>
	void OnDestroy() {
		pageControllerComponent.sheetCanvasScrollView.GetComponent<PPEditorPanelMap>().sheetOutline.SetActive(false);
	}

	/// <summary>
	/// Any device that is not front facing counts. A device list with only a front camera, or no
	/// devices at all, leaves this false.
	/// </summary>
	void CheckForRearCamera() {
		hasARearCamera = false;
		foreach(WebCamDevice device in WebCamTexture.devices) {
			if (device.isFrontFacing == false) {
				hasARearCamera = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// Restores the index view and snaps the background to the base size. SwitchTooltipMode also
	/// calls this to return to the index.
	/// </summary>
	void Init() {
		uiMenuChooseSheet.SetActive(false);
		uiMenuChooseTemplate.SetActive(false);
		uiMenuIndex.SetActive(true);
		currentTooltipMode = TooltipMode.Index;

		currentVisibleMenu = uiMenuIndex;
		gameObject.GetComponent<Animator>().enabled = true;
		background.GetComponent<UITexture>().width = backgroundBaseWidth;
		background.GetComponent<UITexture>().height = backgroundBaseHeight;

	}
	
	/// <summary>
	/// All three index buttons share this handler, which tells them apart by comparing the sender.
	/// </summary>
	void IndexModeButtonPressed(GameObject sender) {
		PPSoundManager.instance.PlaySound("button1");
		if (sender == uiButtonScanPaper) {
			if (hasARearCamera) {
				// A missing key or a value of 0 means no capture has been made yet. In that case
				// the capture tutorial is shown and this tooltip stays open. Otherwise the scan
				// reminder prefab is added to the main overlay and this tooltip is destroyed.
				if (!PlayerPrefs.HasKey("hasCaptured") ||
					PlayerPrefs.GetInt("hasCaptured") == 0) {
					pageControllerComponent.ShowCaptureTutorial();
				} else {
					GameObject scanReminderPrefab = Resources.Load("PP/Prefabs/MenuScanReminder") as GameObject;
					NGUITools.AddChild(pageControllerComponent.overlayMain, scanReminderPrefab);
					Destroy(gameObject);
				}
			} else {
				// Without a rear camera, the page controller's add-button handler runs with its
				// own add button, and the no-camera notice opens instead. Its scale and local
				// position are set after re-parenting because assigning transform.parent keeps the
				// old world transform.
				pageControllerComponent.buttonAddPressed(pageControllerComponent.uiButtonAdd);
				GameObject noCameraMenu = (GameObject)Instantiate(Resources.Load("PP/Prefabs/MenuNoCamera"));
				noCameraMenu.transform.parent = pageControllerComponent.nguiWindow.transform;
				noCameraMenu.transform.SetScale(1,1,1);
				noCameraMenu.transform.SetLocalPosition(0,0,0);
			}
		} else if (sender == uiButtonFromScratch) {
			SwitchTooltipMode(TooltipMode.Sheets);
			// Guided mode gets the same sheet-sizes event whether the player picked scratch or
			// template.
			if (pageController.GetComponent<PPEditorController>().isGuidedMode) {
				pageController.GetComponent<PPEditorController>().guidedModeController.EventSheetSizesMenuShown();
			}
		} else if (sender == uiButtonFromTemplate) {
			SwitchTooltipMode(TooltipMode.Templates);
			if (pageController.GetComponent<PPEditorController>().isGuidedMode) {
				pageController.GetComponent<PPEditorController>().guidedModeController.EventSheetSizesMenuShown();
			}
		}
	}
	
	/// <summary>
	/// Index tweens only the width back to base, and Init then sets both dimensions at once. Sheets
	/// tweens only the height, from 752 to 700. Templates tweens only the width, from 626 to 1164.
	/// </summary>
	void SwitchTooltipMode(TooltipMode mode) {
		UITexture newTexture = background.GetComponent<UITexture>();
		switch (mode) {
			case TooltipMode.Index:
				TweenWidth.Begin(newTexture, tweenSizeSpeed, backgroundBaseWidth);
				Init();
				break;
			case TooltipMode.Sheets:
				TweenHeight.Begin(newTexture, tweenSizeSpeed, backgroundSheetHeight);

				uiMenuIndex.SetActive(false);
				uiMenuChooseSheet.SetActive(true);
				
				currentTooltipMode = TooltipMode.Sheets;
				previousTooltipMode = TooltipMode.Index;
				currentVisibleMenu = uiMenuChooseSheet;
				break;
			case TooltipMode.Templates:
				TweenWidth.Begin(newTexture, tweenSizeSpeed, backgroundTemplateWidth);
				
				uiMenuIndex.SetActive(false);
				uiMenuChooseTemplate.SetActive(true);
				
				currentTooltipMode = TooltipMode.Templates;
				previousTooltipMode = TooltipMode.Index;
				currentVisibleMenu = uiMenuChooseTemplate;
				break;
		}
	}
	
	/// <summary>
	/// Maps each size button to its SheetSize and starts a blank sheet of that size. A sender that
	/// matches no button does nothing.
	/// </summary>
	void SheetButtonPressed(GameObject sender) {
		PPSoundManager.instance.PlaySound("button1");
		if (sender == uiButtonSheet20x20) {
			pageControllerComponent.uiMenuAddSheet.ButtonBlankPressed(SheetSize.Sheet20x20);
		} else if (sender == uiButtonSheet20x40) {
			pageControllerComponent.uiMenuAddSheet.ButtonBlankPressed(SheetSize.Sheet20x40);
		} else if (sender == uiButtonSheet40x20) {
			pageControllerComponent.uiMenuAddSheet.ButtonBlankPressed(SheetSize.Sheet40x20);
		} else if (sender == uiButtonSheet40x40) {
			pageControllerComponent.uiMenuAddSheet.ButtonBlankPressed(SheetSize.Sheet40x40);
		}
	}
	
	void ComplexTemplatePressed(GameObject sender) {
	}
	
	void SimpleTemplatePressed(GameObject sender) {
	}
	
	/// <summary>
	/// Makes the panel fully visible and sets up a staged add: the next sheet does not go directly
	/// to the canvas.
	/// </summary>
	public void Show() {
		GetComponent<UIPanel>().alpha = 1f;
		pageControllerComponent.uiMenuAddSheet.addSheetMode = PPEditorMenuAddSheet.AddSheetMode.Staging;
		pageControllerComponent.appStateManager.addNextSheetDirectlyToCanvas = false;
	}
	
	/// <summary>
	/// Show must run first, because it sets Staging mode and this method then overrides it with
	/// Canvas. All four size buttons are greyed to 0.4 alpha and have their colliders disabled.
	/// Only the listed sizes are then restored. Listing a size twice is harmless; an empty list
	/// leaves every size unclickable.
	/// </summary>
	public void ShowWithSheetSizes_WithTargetLocation(List<SheetSize> sheetSizes, Vector2 location) {
		Show();
		
		uiButtonSheet40x20.GetComponent<UISprite>().color = new Color(1,1,1,0.4f);
		uiButtonSheet20x20.GetComponent<UISprite>().color = new Color(1,1,1,0.4f);
		uiButtonSheet40x40.GetComponent<UISprite>().color = new Color(1,1,1,0.4f);
		uiButtonSheet20x40.GetComponent<UISprite>().color = new Color(1,1,1,0.4f);
		
		uiButtonSheet40x20.GetComponent<BoxCollider>().enabled = false;
		uiButtonSheet20x20.GetComponent<BoxCollider>().enabled = false;
		uiButtonSheet40x40.GetComponent<BoxCollider>().enabled = false;
		uiButtonSheet20x40.GetComponent<BoxCollider>().enabled = false;
		
		foreach (SheetSize size in sheetSizes) {
			switch(size) {
				case SheetSize.Sheet20x20:
					uiButtonSheet20x20.GetComponent<UISprite>().color = new Color(1,1,1,1);
					uiButtonSheet20x20.GetComponent<BoxCollider>().enabled = true;
					break;
				case SheetSize.Sheet40x40:
					uiButtonSheet40x40.GetComponent<UISprite>().color = new Color(1,1,1,1);
					uiButtonSheet40x40.GetComponent<BoxCollider>().enabled = true;
					break;
				case SheetSize.Sheet40x20:
					uiButtonSheet40x20.GetComponent<UISprite>().color = new Color(1,1,1,1);
					uiButtonSheet40x20.GetComponent<BoxCollider>().enabled = true;
					break;
				case SheetSize.Sheet20x40:
					uiButtonSheet20x40.GetComponent<UISprite>().color = new Color(1,1,1,1);
					uiButtonSheet20x40.GetComponent<BoxCollider>().enabled = true;
					break;
			}
		}

		// The location's x and y become the target, with z fixed at 0.
		pageControllerComponent.uiMenuAddSheet.addSheetMode = PPEditorMenuAddSheet.AddSheetMode.Canvas;
		pageControllerComponent.uiMenuAddSheet.targetLocation = new Vector3(location.x, location.y, 0);
	}
	
}
