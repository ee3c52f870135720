/*
 * Publishes a saved project to the online arcade once the player has given it a three-word title.
 * Awake fills three localized word pickers and hooks up the publish button. A coroutine delayed by
 * one second then preloads the labels and pickers from the stored world title of the controller's
 * active project. Pressing publish requires a registered user and starts Publish, which rebuilds
 * the title from the pickers, rejects unchosen or default titles, saves the title and hands the
 * project to ArcadeWorld. Each outcome is shown by switching the UIProjectDetails menu mode, and
 * rejections are written to its error label.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIMenuPublish : MonoBehaviour {

	public MyProjectsController pageController;
	public UIProjectDetails menuController;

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
	/// The three banks hold the same entries. Each entry is localized through Language.Get under
	/// GAME TITLE BANKS as it is inserted into its picker.
	/// </summary>
	List<string> picker1Text = new List<string> {"WORLD", "WIZARD", "WILD", "WITCH", "WEIRD", "WARRIOR", "VILLAINOUS", "VAMPIRE", "ULTIMATE", "TROUBLE", "TIME", "TEMPLE", "TALE", "SWORD", "SUPREME", "STRIKE", "SLAM", "SKULL", "SKETCH", "SKELETON", "SHOWDOWN", "SCARY", "RUSH", "RUMBLE", "ROYAL", "RHOMBUS", "RESCUE", "RIGHTEOUS", "QUEST", "QUEEN", "PUNCH", "POWER", "PRINCESS", "PANIC", "PARTY", "MYSTERIOUS", "MOUNTAIN", "MONDO", "MISSION", "MIGHTY", "MATHEMATICAL", "MAGIC", "LINES", "LIGHTNING", "LEGENDARY", "LAND", "LADY", "KINGDOM", "KING", "KICK", "JOURNEY", "JAKE", "INVASION", "ICE", "HUMAN", "HEROIC", "GOOD", "GOO", "GREATEST", "FUN", "FROZEN", "FOREST", "FLYING", "FIRE", "FINN", "FIGHTER", "FIGHT", "FEARLESS", "EVIL", "EPIC", "DUNGEON", "DOODLE", "DOG", "DARK", "CASTLE", "CHAMPION", "CHALLENGE", "CANDY", "BOY", "BRAVE", "BATTLE", "ATTACK", "AMAZING", "ALGEBRAIC", "ADVENTURE"};

	List<string> picker2Text = new List<string> {"WORLD", "WIZARD", "WILD", "WITCH", "WEIRD", "WARRIOR", "VILLAINOUS", "VAMPIRE", "ULTIMATE", "TROUBLE", "TIME", "TEMPLE", "TALE", "SWORD", "SUPREME", "STRIKE", "SLAM", "SKULL", "SKETCH", "SKELETON", "SHOWDOWN", "SCARY", "RUSH", "RUMBLE", "ROYAL", "RHOMBUS", "RESCUE", "RIGHTEOUS", "QUEST", "QUEEN", "PUNCH", "POWER", "PRINCESS", "PANIC", "PARTY", "MYSTERIOUS", "MOUNTAIN", "MONDO", "MISSION", "MIGHTY", "MATHEMATICAL", "MAGIC", "LINES", "LIGHTNING", "LEGENDARY", "LAND", "LADY", "KINGDOM", "KING", "KICK", "JOURNEY", "JAKE", "INVASION", "ICE", "HUMAN", "HEROIC", "GOOD", "GOO", "GREATEST", "FUN", "FROZEN", "FOREST", "FLYING", "FIRE", "FINN", "FIGHTER", "FIGHT", "FEARLESS", "EVIL", "EPIC", "DUNGEON", "DOODLE", "DOG", "DARK", "CASTLE", "CHAMPION", "CHALLENGE", "CANDY", "BOY", "BRAVE", "BATTLE", "ATTACK", "AMAZING", "ALGEBRAIC", "ADVENTURE"};

	List<string> picker3Text = new List<string> {"WORLD", "WIZARD", "WILD", "WITCH", "WEIRD", "WARRIOR", "VILLAINOUS", "VAMPIRE", "ULTIMATE", "TROUBLE", "TIME", "TEMPLE", "TALE", "SWORD", "SUPREME", "STRIKE", "SLAM", "SKULL", "SKETCH", "SKELETON", "SHOWDOWN", "SCARY", "RUSH", "RUMBLE", "ROYAL", "RHOMBUS", "RESCUE", "RIGHTEOUS", "QUEST", "QUEEN", "PUNCH", "POWER", "PRINCESS", "PANIC", "PARTY", "MYSTERIOUS", "MOUNTAIN", "MONDO", "MISSION", "MIGHTY", "MATHEMATICAL", "MAGIC", "LINES", "LIGHTNING", "LEGENDARY", "LAND", "LADY", "KINGDOM", "KING", "KICK", "JOURNEY", "JAKE", "INVASION", "ICE", "HUMAN", "HEROIC", "GOOD", "GOO", "GREATEST", "FUN", "FROZEN", "FOREST", "FLYING", "FIRE", "FINN", "FIGHTER", "FIGHT", "FEARLESS", "EVIL", "EPIC", "DUNGEON", "DOODLE", "DOG", "DARK", "CASTLE", "CHAMPION", "CHALLENGE", "CANDY", "BOY", "BRAVE", "BATTLE", "ATTACK", "AMAZING", "ALGEBRAIC", "ADVENTURE"};


	/// <summary>
	/// Pickers in title order. Publish walks this list to assemble the words, so its order decides
	/// the word order of the title.
	/// </summary>
	List<PPPicker> pickerList;
	
	public string projectID;
	public UISelect uiSelect1;
	public UISelect uiSelect2;
	public UISelect uiSelect3;
	public GameObject uiButtonPublish;
	
	/// <summary>
	/// Last title built by updateUserName; only the log line in PublishButtonPressed reads it.
	/// </summary>
	private string userNameFull;
	
	void Awake() {
		pickerList = new List<PPPicker> {picker1.GetComponent<PPPicker>(), picker2.GetComponent<PPPicker>(), picker3.GetComponent<PPPicker>()};
		
		
		
		// Each picker is filled, rewound to its first entry and hidden until dropDown toggles it
		// open.
		if (picker3 != null) {
			picker3Text.ForEach(
				delegate(string item)
				{
					picker3Picker.InsertElement(Language.Get(item, "GAME TITLE BANKS"));
				});

			picker3.GetComponent<PPPicker>().scroller.ResetPosition();
			picker3Picker.gameObject.SetActive(false);
		}
		
		if (picker2 != null) {
			picker2Text.ForEach(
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
			pageController = GameObject.Find("PageController").GetComponent<MyProjectsController>();
		}
		

		UIEventListener.Get(uiButtonPublish).onClick += PublishButtonPressed;
		

		
	}
	
	// Use this for initialization
	void Start () {
		// Loading the title runs in a coroutine, so it happens one second after Start.
		StartCoroutine(playActionFake());
	}


	/// <summary>
	/// After one second, hides any earlier error text. For the active project, it splits the stored
	/// world title on spaces into the three labels and marks every picker as updated with its word,
	/// so an already named project can be published without picking again. A title equal to "my new
	/// world" leaves the labels and flags untouched, so Publish refuses it until all three words
	/// are picked.
	/// </summary>
	IEnumerator playActionFake(){
		yield return new WaitForSeconds(1.0f);
		
		if(menuController.errorMessageHolder != null){
			menuController.errorMessageHolder.gameObject.active = false;
		}

		if (pageController.currentActiveID != null) {
			projectID = pageController.currentActiveID;
			HANProjectMetaData metaData = HANProject.MetaDataForProjectID(projectID);

			string[] word = metaData.worldTitle.Split(' ');

			if (name1 != null && metaData.worldTitle != "my new world") {
				
				name1.text = word[0];
				name2.text = word[1];
				name3.text = word[2];

				for (int i = 0; i < pickerList.Count; i++) {
					PPPicker picker = pickerList[i];
					if (picker != null) {
						picker.updatedString = true;
					}
					picker.nameString = word[i];
				}

			}

		}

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
	/// With lookup, each select's current value is passed through PPLanguage.rGet with GAME TITLE
	/// BANKS before joining; without it, the raw values are joined. Either way the three parts are
	/// separated by single spaces.
	/// </summary>
	void updateUserName(bool lookup = true) {
		
		if (lookup) {
			userNameFull = PPLanguage.rGet(uiSelect1.current, "GAME TITLE BANKS") + " " + PPLanguage.rGet(uiSelect2.current, "GAME TITLE BANKS") + " " + PPLanguage.rGet(uiSelect3.current, "GAME TITLE BANKS");
		} else {
			userNameFull = uiSelect1.current + " " + uiSelect2.current + " " + uiSelect3.current;
		}
		
	}
	
	/// <summary>
	/// Waits 0.2 s and shows the publishing state. It then joins each picker's nameString, passed
	/// through PPLanguage.rGet, with a trailing space each, so three words give "A B C " before
	/// TrimEnd removes the last space. Publishing goes ahead only if every non-null picker was
	/// marked updated and the result is not "my new world".
	/// </summary>
	IEnumerator Publish() {

		yield return new WaitForSeconds(0.2f);

		menuController.SwitchMenuMode(UIProjectDetails.Mode.publishing);

		HANProject project = HANProject.ProjectWithID(projectID);

		string updatedTitle = string.Empty;

		bool titleUpdated = true;

		pickerList.ForEach(
			delegate(PPPicker picker)
			{
				if (picker != null) {
					if (!picker.updatedString) {
						titleUpdated = false;
					}
					updatedTitle = updatedTitle + PPLanguage.rGet(picker.nameString, "GAME TITLE BANKS") + " ";
				}
			});

		updatedTitle = updatedTitle.TrimEnd(' ');

		// Comparing against the default title catches pickers that were all set but still spell
		// the starting name.
		if (updatedTitle == "my new world") {
			titleUpdated = false;
		}

		if (titleUpdated) {

			// The title is saved onto the project before the upload so the published copy carries
			// it. The callback turns the result into the published or error mode.
			project.SetWorldTitle(updatedTitle);

			StartCoroutine(ArcadeWorld.PublishProject(project, (didPublish) => {
				if (didPublish) {
					menuController.SwitchMenuMode(UIProjectDetails.Mode.published);
				} else {
					menuController.SwitchMenuMode(UIProjectDetails.Mode.error);
				}
			}));
		} else {

			// On rejection, the error label gets one message for the default title and another for
			// a word that was never chosen. The menu returns to publish so the player can try
			// again.
			if(menuController.errorMessageHolder != null){

				if (updatedTitle == "my new world") {
					menuController.errorMessageHolder.text = Messages.Publish.noNameSet;
				} else {
					menuController.errorMessageHolder.text = Messages.Publish.defaultName;
				}

				menuController.errorMessageHolder.gameObject.active = true;
			}
			menuController.SwitchMenuMode(UIProjectDetails.Mode.publish);

		}
		
	}
	
	/// <summary>
	/// Unregistered users are sent to the notLoggedIn mode instead of publishing. The log line runs
	/// right after the coroutine starts, before Publish has done anything, and shows whatever
	/// updateUserName last built.
	/// </summary>
	void PublishButtonPressed(GameObject sender) {

		if (menuController.appStateManager.loggedInUser.registeredUser()) {
			
			StartCoroutine(Publish());
			Debug.Log ("Full title = " + userNameFull);
			
		} else {
			menuController.SwitchMenuMode(UIProjectDetails.Mode.notLoggedIn);
		}

		
	}
	
	/// <summary>
	/// Toggles the picker's list. With a selection, it stores the text in the label and the picker
	/// and marks that picker updated, which Publish requires of every picker. No preview title is
	/// refreshed here.
	/// </summary>
	public void dropDown(GameObject whichPicker, UILabel updateLabel, UILabel selected = null) {
		
		PPPicker picker = whichPicker.GetComponent<PPPicker>();
		IPTextPicker ipPicker = picker.ipPicker;
		
		ipPicker.gameObject.SetActive(!ipPicker.gameObject.active);
		
		if (selected != null) {
			updateLabel.text = selected.text;
			picker.nameString = selected.text;
			picker.updatedString = true;
		}
	}
	
}
