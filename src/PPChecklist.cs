/*
 * Shows the editor's publish checklist. On Start it reads six checks from the project held by the
 * "PageController" object, ticks or clears each of the six checklist rows, and shows the overall
 * checkmark only when all six pass. Dismissing, by button or by Escape, sets the controller's
 * backToTitle and destroys the menu.
 */
using UnityEngine;

public class PPChecklist : UIMenu {

	public GameObject checklistItem1;
	public GameObject checklistItem2;
	public GameObject checklistItem3;
	public GameObject checklistItem4;
	public GameObject checklistItem5;
	public GameObject checklistItem6;

	public PPEditorController	pageController;
	public HANProject project;
	public UILabel description;

	public GameObject checkmarkComplete;

	public int completedItems = 0;
	
	public string checkMark = "ui_checkmark_green";
	public string indicator = "indicator";

	private bool hasStartPoint = false;
	private bool hasEndPoint = false;
	private bool hasThemes = false;
	private bool hasPortalConnections = false;
	private bool hasHeroPickupDefinitions = false;
	private bool hasBeenBeaten = false;

	void Start ()
	{
		PPLanguage.updateRootFont();
		// Without a PageController object, or without a project on it, all six flags stay false
		// and every row shows as unfinished.
		if ( GameObject.Find ("PageController") )
		{
			pageController = GameObject.Find("PageController").GetComponent<PPEditorController> ();
			if ( pageController.project != null )
			{
				project = pageController.project;
				
				hasStartPoint = project.hasUserDefinedStartPoint();
				hasEndPoint = project.hasUserDefinedEndPoint();
				hasThemes = project.hasUserDefinedThemeForAllSheets();
				hasPortalConnections = project.hasUserDefinedAllPortalConnections();
				hasHeroPickupDefinitions = project.hasUserDefinedAllHeroPickups();
				hasBeenBeaten = project.hasUserCompletedTestingTheWorld();
			}
		}
		
		// The inherited uiButtonDismiss button is wired to the same handler that Escape uses.
		UIEventListener.Get (uiButtonDismiss).onClick += DismissButtonPressed;
	
		RunChecklist();
		SetCheckmarkComplete();
	}

	private void RunChecklist ()
	{
		checkItem( checklistItem1, hasStartPoint );
		checkItem( checklistItem2, hasEndPoint );
		checkItem( checklistItem3, hasThemes );
		checkItem( checklistItem4, hasPortalConnections );
		checkItem( checklistItem5, hasHeroPickupDefinitions );
		checkItem( checklistItem6, hasBeenBeaten );
	}

	/// <summary>
	/// A complete item switches its status sprite to checkMark, shows the strike-through and adds
	/// one to completedItems; an incomplete item shows the indicator sprite and hides the
	/// strike-through.
	/// </summary>
	public void checkItem(GameObject item, bool isComplete)
	{
		if ( isComplete )
		{
			item.GetComponentInChildren<UIChecklistStatus> ().GetComponent<UISprite>().spriteName = checkMark;
			item.GetComponentInChildren<UIStrikeThrough> ().GetComponent<UISprite>().alpha = 1;
			completedItems += 1;
		}
		else
		{
			item.GetComponentInChildren<UIChecklistStatus> ().GetComponent<UISprite>().spriteName = indicator;
			item.GetComponentInChildren<UIStrikeThrough> ().GetComponent<UISprite>().alpha = 0;
		}
	}

	/// <summary>
	/// Must run after RunChecklist. completedItems is not reset anywhere shown, so the count of 6
	/// reflects the single pass made in Start.
	/// </summary>
	public void SetCheckmarkComplete ()
	{
		if ( completedItems == 6 )
		{
			checkmarkComplete.GetComponent<UISprite>().alpha = 1;
		}
		else
		{
			checkmarkComplete.GetComponent<UISprite>().alpha = 0;
		}
	}

	private void DismissButtonPressed(GameObject sender)
	{
		pageController.backToTitle = true;
		Destroy (gameObject);
	}
	
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			DismissButtonPressed(gameObject);
		}
	}
}
