/*
 * Lets the player rename a world from three word lists, and reach the print, publish and checklist
 * panels from one settings popup. Awake fills the three scrolling pickers with localized words,
 * finds the editor's PPEditorController and wires every button. Start then reads the current tab
 * title into the three name labels and parks the secondary menus off to the side. Picking a word
 * goes through dropDown, which copies it into a label and refreshes the title preview, and Save
 * writes the three labels back to the project and the tab. SwitchMenuMode slides one menu in and
 * the visible one out, tracked by currentVisibleMenu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIMenuProjectSettings : MonoBehaviour {

	public enum Mode {index, print, publish, noPublish};

	public UILabel name1;
	public UILabel name2;
	public UILabel name3;
	public GameObject picker1;
	public GameObject picker2;
	public GameObject picker3;
	public IPTextPicker picker1Picker;
	public IPTextPicker picker2Picker;
	public IPTextPicker picker3Picker;
	
	/// <summary>
	/// Word bank shared by all three pickers. Each entry is passed through Language.Get with the
	/// GAME TITLE BANKS group before it is inserted, so the pickers show localized text while these
	/// keys stay fixed.
	/// </summary>
	List<string> picker1Text = new List<string> {"WORLD", "WIZARD", "WILD", "WITCH", "WEIRD", "WARRIOR", "VILLAINOUS", "VAMPIRE", "ULTIMATE", "TROUBLE", "TIME", "TEMPLE", "TALE", "SWORD", "SUPREME", "STRIKE", "SLAM", "SKULL", "SKETCH", "SKELETON", "SHOWDOWN", "SCARY", "RUSH", "RUMBLE", "ROYAL", "RHOMBUS", "RESCUE", "RIGHTEOUS", "QUEST", "QUEEN", "PUNCH", "POWER", "PRINCESS", "PANIC", "PARTY", "MYSTERIOUS", "MOUNTAIN", "MONDO", "MISSION", "MIGHTY", "MATHEMATICAL", "MAGIC", "LINES", "LIGHTNING", "LEGENDARY", "LAND", "LADY", "KINGDOM", "KING", "KICK", "JOURNEY", "JAKE", "INVASION", "ICE", "HUMAN", "HEROIC", "GOOD", "GOO", "GREATEST", "FUN", "FROZEN", "FOREST", "FLYING", "FLAME", "FIRE", "FINN", "FIGHTER", "FIGHT", "FEARLESS", "EVIL", "EPIC", "DUNGEON", "DOODLE", "DOG", "DARK", "CASTLE", "CHAMPION", "CHALLENGE", "CANDY", "BOY", "BRAVE", "BMO", "BATTLE", "ATTACK", "AMAZING", "ALGEBRAIC", "ADVENTURE"};

	List<PPPicker> pickerList;

	// navigation menus:

	public Mode previousMenuMode;
	public Mode currentMenuMode;
	/// <summary>
	/// The menu currently slid into view. SwitchMenuMode slides this one out before replacing it,
	/// so Start and every mode switch leave it pointing at one of the four menus.
	/// </summary>
	public GameObject currentVisibleMenu;

	// Editor Controller
	public PPEditorController pageController = null;
	public UILabel tabTitle;

	public GameObject uiButtonSave;

	public UILabel projectTitle;
	public string projectID;
	public UISelect uiSelect1;
	public UISelect uiSelect2;
	public UISelect uiSelect3;

	public GameObject uiButtonPrint;
	public GameObject uiButtonPublish;
	public GameObject uiButtonPublishToArcade;
	
	public UILabel publishMessage;
	public UILabel publishButtonText;

	public GameObject uiButtonDismiss;
	public GameObject uiButtonBackPublish;
	public GameObject uiButtonBackPrint;

	public GameObject uiButtonFinish;

	// menus
	public GameObject menuIndex;
	public GameObject menuPrint;
	public GameObject menuPublish;
	public GameObject menuNoPublish;
	
	/// <summary>
	/// Local x at which hidden menus are parked. It is set to 1600 in Awake and used by Start and
	/// by SwitchMenuMode as the off-screen target.
	/// </summary>
	private float menuOffset;

	void Awake() {
		pickerList = new List<PPPicker> {picker1.GetComponent<PPPicker>(), picker2.GetComponent<PPPicker>(), picker3.GetComponent<PPPicker>()};

		// Each picker is filled, rewound to its first entry and then hidden until dropDown toggles
		// it open.
		if (picker3 != null) {
			picker1Text.ForEach(
				delegate(string item)
				{
					picker3Picker.InsertElement(Language.Get(item, "GAME TITLE BANKS"));
				});

			picker3.GetComponent<PPPicker>().scroller.ResetPosition();
			picker3Picker.gameObject.SetActive(false);
		}

		if (picker2 != null) {
			picker1Text.ForEach(
				delegate(string item)
				{
					picker2Picker.InsertElement(Language.Get(item, "GAME TITLE BANKS"));
				});

			picker2.GetComponent<PPPicker>().scroller.ResetPosition();
			picker2Picker.gameObject.SetActive(false);
		}

		if (picker1 != null) {
			picker1Text.ForEach(
				delegate(string item)
				{
					picker1Picker.InsertElement(Language.Get(item, "GAME TITLE BANKS"));
				});
			
			picker1.GetComponent<PPPicker>().scroller.ResetPosition();
			picker1Picker.gameObject.SetActive(false);
		}

		// Overrides the inspector value only when an object named PageController exists in the
		// scene.
		if (GameObject.Find("PageController")) {
			pageController = GameObject.Find("PageController").GetComponent<PPEditorController>();
		}

		gameObject.SetActive(true);

		UIEventListener.Get(uiButtonSave).onClick += SaveButtonPressed;

		UIEventListener.Get(uiButtonDismiss).onClick += DismissButtonPressed;

		UIEventListener.Get(uiButtonPrint).onClick +=  PrintButtonPressed;
		UIEventListener.Get(uiButtonPublish).onClick += PublishButtonPressed;
		UIEventListener.Get(uiButtonPublishToArcade).onClick += PublishToArcade;

		UIEventListener.Get(uiButtonBackPrint).onClick += BackButtonPressed;
		UIEventListener.Get(uiButtonBackPublish).onClick += BackButtonPressed;
		UIEventListener.Get(uiButtonFinish).onClick += FinishMyGame;

		// Set in Awake so the offset is ready before Start positions the menus.
		menuOffset = 1600;

	}

	// Use this for initialization
	void Start () {
		PPLanguage.updateParentFont(gameObject);

		// With an open project, the three labels are seeded from the tab title, which is expected
		// to hold three space-separated words; for example "EPIC CANDY QUEST" gives name1 EPIC,
		// name2 CANDY and name3 QUEST.
		if (pageController.project != null) {
			projectID = pageController.project.ProjectID ();
			HANProjectMetaData metaData = HANProject.MetaDataForProjectID(projectID);
			
			projectTitle.text = tabTitle.text;

			string[] word = tabTitle.text.Split(' ');
			
			name1.text = word[0];
			name2.text = word[1];
			name3.text = word[2];

			// An incomplete project swaps in the not-finished text on the publish panel.
			// PublishButtonPressed makes its own separate check with hasUserCompletedWorld.
			if (!pageController.project.isComplete()) {
				publishMessage.text = Messages.Publish.gameNotFinishedMessage;
				publishButtonText.text = Messages.Publish.gameNotFinishedButtonText;
			}
		} else {
			projectTitle.text = "My New World";
		}

		// All four menus are activated so they can be tweened later. Only menuIndex keeps its
		// place; the others are moved to menuOffset and so start out of view.
		menuIndex.SetActive(true);
		menuPrint.SetActive(true);
		menuPublish.SetActive(true);
		menuNoPublish.SetActive(true);

		menuIndex.transform.SetLocalX(menuIndex.transform.localPosition.x);
		menuPrint.transform.SetLocalX(menuOffset);
		menuPublish.transform.SetLocalX(menuOffset);
		menuNoPublish.transform.SetLocalX(menuOffset);

		currentVisibleMenu = menuIndex;

	}

	/// <summary>
	/// Sets backToTitle before destroying the popup, so the controller sees the flag once this menu
	/// is gone. Escape and FinishMyGame also close the popup through this method.
	/// </summary>
	void DismissButtonPressed(GameObject sender) {
		pageController.backToTitle = true;
		Destroy(gameObject);
	}

	void uiSelect1Changed() {
		updateUserName();
	}

	void uiSelect2Changed() {
		updateUserName();
	}

	void uiSelect3Changed() {
		updateUserName();
	}

	/// <summary>
	/// Rebuilds the preview title from the three label texts, then pulses it to 1.2 scale over 0.2
	/// s. When that tween finishes, scaleBack returns it to 1. The project itself is not changed
	/// until Save.
	/// </summary>
	void updateUserName() {

		string fullName = name1.text + " " + name2.text + " " + name3.text;

		projectTitle.text = fullName;	

		TweenScale ts2 = TweenScale.Begin(projectTitle.gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1));
		EventDelegate.Add(ts2.onFinished, scaleBack);


	}

	/// <summary>
	/// Commits the three label texts, joined by single spaces, as the project's world title. It
	/// then mirrors the same string onto the tab and the preview, so Start splits it back into the
	/// same three words the next time the popup opens.
	/// </summary>
	void SaveButtonPressed(GameObject sender) {


		string fullName = name1.text + " " + name2.text + " " + name3.text;

		if (pageController.project != null) {
			pageController.project.SetWorldTitle(fullName);
		}

		// update the tab title when the save button is pressed

		tabTitle.text = fullName;

		projectTitle.text = fullName;	

		TweenScale ts2 = TweenScale.Begin(projectTitle.gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1));
		EventDelegate.Add(ts2.onFinished, scaleBack);

	}

	/// <summary>
	/// Finish callback for the enlarge tween; it brings the preview back to normal scale over the
	/// same 0.2 s.
	/// </summary>
	void scaleBack() {
		TweenScale ts2 = TweenScale.Begin(projectTitle.gameObject, 0.2f, new Vector3(1, 1, 1));
	}

	/// <summary>
	/// Records the mode being left in previousMenuMode. It then tweens the visible menu to x =
	/// menuOffset and the chosen menu to the origin over 0.2 s, and makes the chosen menu the
	/// visible one. Asking for the mode already shown gives the same object both tweens; NGUI's
	/// TweenPosition.Begin reuses one tweener per object, so the later move to the origin wins and
	/// the menu stays in place.
	/// </summary>
	public void SwitchMenuMode(Mode mode) {
		
		previousMenuMode = currentMenuMode;
		
		Vector3 menuIndexOff = new Vector3(menuOffset, 0, 0);
		Vector3 menuIndexOn = new Vector3(0, 0, 0);

		switch (mode){
			
		case Mode.index: 
			currentMenuMode = Mode.index;
			TweenPosition.Begin(currentVisibleMenu, 0.2f, menuIndexOff);
			TweenPosition.Begin(menuIndex, 0.2f, menuIndexOn);
			currentVisibleMenu = menuIndex;
			break;
			
		case Mode.print: 
			currentMenuMode = Mode.print;
			TweenPosition.Begin(currentVisibleMenu, 0.2f, menuIndexOff);
			TweenPosition.Begin(menuPrint, 0.2f, menuIndexOn);
			currentVisibleMenu = menuPrint;
			break;

		case Mode.publish: 
			currentMenuMode = Mode.publish;
			TweenPosition.Begin(currentVisibleMenu, 0.2f, menuIndexOff);
			TweenPosition.Begin(menuPublish, 0.2f, menuIndexOn);
			currentVisibleMenu = menuPublish;
			break;

		case Mode.noPublish: 
			currentMenuMode = Mode.noPublish;
			TweenPosition.Begin(currentVisibleMenu, 0.2f, menuIndexOff);
			TweenPosition.Begin(menuNoPublish, 0.2f, menuIndexOn);
			currentVisibleMenu = menuNoPublish;
			break;
		
		// Only reached for values outside the enum; it falls back to the index menu.
		default:
			currentMenuMode = Mode.index;
			TweenPosition.Begin(menuIndex, 0.2f, menuIndexOn);
			TweenPosition.Begin(currentVisibleMenu, 0.2f, menuIndexOff);
			currentVisibleMenu = menuIndex;
			break;
			
		}
		
	}

	void PrintButtonPressed(GameObject sender) {
		SwitchMenuMode(Mode.print);
	}

	/// <summary>
	/// Opens the publish menu only when an open project reports the world as completed. With no
	/// project, or an unfinished world, the noPublish menu is shown instead.
	/// </summary>
	void PublishButtonPressed(GameObject sender) {

		if (pageController.project != null) {

			if (pageController.project.hasUserCompletedWorld()) {
				SwitchMenuMode(Mode.publish);
			} else {
				SwitchMenuMode(Mode.noPublish);
			}

		} else {
			SwitchMenuMode(Mode.noPublish);
		}

	}

	void BackButtonPressed(GameObject sender) {
		SwitchMenuMode(Mode.index);
	}

	/// <summary>
	/// Loads the checklist prefab from Resources and parents it to the editor's NGUI window before
	/// resetting scale and local position, so both are relative to that window. It then closes this
	/// popup through the dismiss path.
	/// </summary>
	void FinishMyGame(GameObject sender) {
		GameObject checklist = Instantiate(Resources.Load("PP/Prefabs/Menu - Checklist")) as GameObject;  

        checklist.transform.parent = pageController.nguiWindow.transform;
        checklist.transform.SetScale(1.0f, 1.0f, 1.0f);
		checklist.transform.SetLocalPosition(0, 0, 0);

		DismissButtonPressed(sender);
		
	}

	/// <summary>
	/// Stores the publish request and the project ID on the app state manager before calling the
	/// editor's exit handler, so the state reached after leaving the editor can read them.
	/// </summary>
	void PublishToArcade(GameObject sender) {
		pageController.appStateManager.isTransitionFromEditorPublish = true;
		pageController.appStateManager.transitionFromEditorID = pageController.project.ProjectID();
		pageController.buttonExitPressed(pageController.uiButtonExit);
	}

	/// <summary>
	/// Called by a picker, and each call toggles that picker's list open or closed. When a selected
	/// label is passed, its text goes into the target label and the picker's nameString, the picker
	/// is flagged as changed, and the preview title is refreshed. A call without a selection only
	/// toggles the list.
	/// </summary>
	public void dropDown(GameObject whichPicker, UILabel updateLabel, UILabel selected = null) {
		
		PPPicker picker = whichPicker.GetComponent<PPPicker>();
		IPTextPicker ipPicker = picker.ipPicker;
		
		ipPicker.gameObject.SetActive(!ipPicker.gameObject.active);

		if (selected != null) {
			updateLabel.text = selected.text;
			picker.nameString = selected.text;
			picker.updatedString = true;

			updateUserName();
			
		}
	}

	/// <summary>
	/// Escape closes the popup the same way the dismiss button does.
	/// </summary>
	void Update() {

		// keyboard handling
		if (Input.GetKeyDown(KeyCode.Escape)) {
			DismissButtonPressed(gameObject);
		}
		
		
	}

}
