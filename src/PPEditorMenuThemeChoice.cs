/*
 * Drives a pop-up panel that sets the theme of the sheet last touched in the editor. Show and Hide
 * animate the panel in and out the same way as the add-sheet menu. The three theme buttons share
 * ButtonThemePressed, which picks the theme from the sender, updates the sheet's component and
 * background sprite, records the theme in the project, and closes the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PPEditorMenuThemeChoice : MonoBehaviour
{
	public PPEditorController pageController = null;
	
	public GameObject contentThemeChoice = null;
	public GameObject uiButtonCloseThemeChoice = null;
	
	public GameObject uiButtonTheme1 = null;
	public GameObject uiButtonTheme2 = null;
	public GameObject uiButtonTheme3 = null;

	private float animationDuration = 0.1f;

	public bool isActive = false;
	
	// Use this for initialization
	void Awake ()
	{
		Reset();
		
		UIEventListener.Get(uiButtonCloseThemeChoice).onClick += ButtonClosePressed;
		
		UIEventListener.Get(uiButtonTheme1).onClick += ButtonThemePressed;
		UIEventListener.Get(uiButtonTheme2).onClick += ButtonThemePressed;
		UIEventListener.Get(uiButtonTheme3).onClick += ButtonThemePressed;
	}
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void Reset()
	{
		// Forces the object active so Show works even on a deactivated panel. Alpha is set on the
		// first UITexture found on this object or its children.
		gameObject.SetActive(true);
		gameObject.GetComponentInChildren<UITexture>().alpha = 0f;
		transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		contentThemeChoice.transform.localPosition = new Vector3(0f, 0f, 0f);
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
	
	public void Show()
	{
		Reset();
		
		// Same entry animation as the add-sheet menu: start 200 units below (512, -384), then
		// tween up to it while fading in and scaling from 0.3 to 1.
		transform.localPosition = new Vector3(512f, -384f, transform.localPosition.z);
		float startOffset = 200f;
		
		TweenAlpha.Begin(gameObject, animationDuration, 1f);
		TweenScale.Begin(gameObject, animationDuration, new Vector3(1f, 1f, 1f));
		
		Vector3 pTarget = transform.localPosition;
		transform.localPosition = new Vector3(pTarget.x, pTarget.y - startOffset, pTarget.z);
		TweenPosition.Begin(gameObject, animationDuration, pTarget);
		
		isActive = true;
	}
	
	public void Hide()
	{
		TweenAlpha.Begin(gameObject, animationDuration, 0f);
		TweenScale.Begin(gameObject, animationDuration, new Vector3(0.3f, 0.3f, 0.3f));
		
		isActive = false;
		
		StartCoroutine(HideDelayed());
	}
	
	IEnumerator HideDelayed()
	{
		yield return new WaitForSeconds(animationDuration);
		transform.localPosition = new Vector3(transform.localPosition.x, -1024f, transform.localPosition.z);
	}
	
	public void ButtonClosePressed(GameObject sender)
	{
		Hide();
	}
	
	void HideContent()
	{
		contentThemeChoice.SetActive(false);
	}

	/// <summary>
	/// Maps each listed theme to a lower-camel name, with None giving default. An unlisted value
	/// returns the empty string.
	/// </summary>
	public string GetThemeName(Theme theme)
	{
		string themeName = string.Empty;
		switch(theme)
		{
		case Theme.None:
			themeName = "default";
			break;
		case Theme.Grasslands:
			themeName = "grasslands";
			break;
		case Theme.IceKingdom:
			themeName = "iceKingdom";
			break;
		case Theme.CandyKingdom:
			themeName = "candyKingdom";
			break;
		}
		
		return themeName;
	}

	/// <summary>
	/// Static, unlike GetThemeName, so callers need no instance. Theme.None gives an empty string,
	/// and any unlisted theme falls through to empty as well.
	/// </summary>
	public static string GetSpriteColor(Theme theme) {
		string spriteColor = string.Empty;
		switch(theme)
		{
		case Theme.None:
			spriteColor = string.Empty;
			break;
		case Theme.Grasslands:
			spriteColor = "green";
			break;
		case Theme.IceKingdom:
			spriteColor = "blue";
			break;
		case Theme.CandyKingdom:
			spriteColor = "pink";
			break;
		}
		
		return spriteColor;
	}

	/// <summary>
	/// Any sender other than the three theme buttons yields Theme.None. The sprite name is the
	/// size's base sprite, an underscore, then the colour, so IceKingdom ends in _blue and None
	/// ends in a bare underscore.
	/// </summary>
	void ButtonThemePressed(GameObject sender)
	{
		GameObject pSheetLastTouched = pageController.sheetLastTouched;
		UISprite pSheetBackground = pageController.sheetLastTouched.GetComponent<UISprite>();
		SheetSize sheetSize = pageController.sheetLastTouched.GetComponent<PPEditorSheet>().sheetSize;
		
		Theme sheetTheme = Theme.None;
		if(sender == uiButtonTheme1) sheetTheme = Theme.Grasslands;
		else if(sender == uiButtonTheme2) sheetTheme = Theme.IceKingdom;
		else if(sender == uiButtonTheme3) sheetTheme = Theme.CandyKingdom;

		pageController.sheetLastTouched.GetComponent<PPEditorSheet>().theme = sheetTheme;

		pSheetBackground.spriteName = pSheetLastTouched.GetComponent<PPEditorSheet>().GetSheetSpriteFromSize(sheetSize) + "_" + GetSpriteColor(sheetTheme);

		PPEditorSheet editorSheet = pSheetLastTouched.GetComponent<PPEditorSheet>();
		// Stores the theme as a byte in the sheet's land theme through ModifySheetWithID, after
		// the sheet component and sprite have already been updated locally.
		pageController.project.ModifySheetWithID (
			editorSheet.SheetID(),
			(ref HAN.Sheet theSheet) =>
			{
				theSheet.themeChoices.landTheme.theme = (byte)sheetTheme;
			},
			true
		);

		Hide();

	}
}
