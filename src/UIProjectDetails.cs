/*
 * A dialog for one project, created by a tile click. Awake finds the page controller and app
 * state, then Init loads the project by the controller's active ID and makes it the app's current
 * project. Init also fills in the title, sheet count and thumbnail, then SetupMenus parks every
 * sub-menu off to the right and scales the details panel in. Each button handler calls
 * SwitchMenuMode, which slides the visible panel off to the left and the chosen one to the centre.
 * Close, login and a successful delete clear the current project and destroy the dialog; play,
 * edit, publish OK and finish load another scene instead.
 */
using UnityEngine;

public class UIProjectDetails : MonoBehaviour {
	public GameObject fromButton;
	/// <summary>
	/// Each value selects one sub-menu panel in SwapVisibleMenu.
	/// </summary>
	public enum Mode {
		details,
		publish,
		notLoggedIn,
		notFinished,
		publishing,
		published,
		error,
		delete
	}
	/// <summary>
	/// Set to details in Init, then changed only by SwitchMenuMode.
	/// </summary>
	public Mode menuMode;
	
	public AppStateManager appStateManager;
	public string projectTitle;
	public string projectID;
	public HAN.HeroType projectCharacter;
	public GameObject characterHead;
	public GameObject projectThumb;
	public UILabel titleLabel;
	public UILabel projectSheetCountLabel;
	public UILabel errorMessageHolder;
	// Menu buttons
	public GameObject buttonClose;
	public GameObject buttonPlay;
	public GameObject buttonEdit;
	public GameObject buttonDelete;
	public GameObject buttonDeleteNo;
	public GameObject buttonDeleteYes;
	public GameObject buttonPublishMenu;
	public GameObject uiButtonBackPublish;
	public GameObject uiButtonBackNotLoggedIn;
	public GameObject uiButtonBackNotFinished;
	public GameObject uiButtonPublishedOk;
	public GameObject uiButtonErrorOk;
	public GameObject uiButtonLogin;
	public GameObject uiButtonFinishProject;
	public GameObject uiButtonFixGame;
	public GameObject deniedIndicator;

	// Menus
	public GameObject menuDetails;
	public GameObject menuPublish;
	public GameObject menuNotLoggedIn;
	public GameObject menuNotFinished;
	public GameObject menuDelete;
	public GameObject menuPublishing;
	public GameObject menuPublished;
	public GameObject menuError;
	
	/// <summary>
	/// Filled in Init. offScreen is the x where panels are parked outside the 1024-wide view.
	/// </summary>
	private float viewportWidth;
	private float offScreen;
	private float viewportHeight;
	
	private HANProject project;
	/// <summary>
	/// The panel that the next SwapVisibleMenu slides away. It is first set in SetupMenus, so it
	/// must not be used before Init.
	/// </summary>
	public GameObject currentMenuVisible;
	/// <summary>
	/// Holds the mode that was showing before the latest SwitchMenuMode call.
	/// </summary>
	public Mode previousMode;
	public GameObject pageControllerObject;
	public MyProjectsController pageController;

	public UICharacterHead characterSwap;
	/// <summary>
	/// These flags make Play and Edit start only one scene load, even if the button is pressed
	/// several times.
	/// </summary>
	private bool hasPressedEdit;
	private bool hasPressedPlay;

	/// <summary>
	/// The page controller and app state must be found before Init, because Init uses both of them.
	/// </summary>
	void Awake() {
		if(pageControllerObject == null) {
			pageControllerObject = GameObject.Find("PageController");
			pageController = pageControllerObject.GetComponent<MyProjectsController>();
		}

		if(GameObject.Find("AppStateManager")) {
			appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		}
		Init();
		hasPressedEdit = false;
		hasPressedPlay = false;
		// Every handler is attached here once. The three Back buttons and Delete-No all return to
		// details, and Fix Game reuses the Edit handler.
		UIEventListener.Get(buttonClose).onClick += CloseButtonPressed;
		UIEventListener.Get(buttonPublishMenu).onClick += PublishMenuButtonPressed;
		UIEventListener.Get(buttonPlay).onClick += PlayButtonPressed;
		UIEventListener.Get(buttonEdit).onClick += EditButtonPressed;
		UIEventListener.Get(uiButtonFixGame).onClick += EditButtonPressed;
		UIEventListener.Get(uiButtonBackPublish).onClick += BackButtonPressed;
		UIEventListener.Get(uiButtonBackNotLoggedIn).onClick += BackButtonPressed;
		UIEventListener.Get(uiButtonBackNotFinished).onClick += BackButtonPressed;
		UIEventListener.Get(buttonDeleteNo).onClick += BackButtonPressed;

		UIEventListener.Get(uiButtonPublishedOk).onClick += PublishOkPressed;
		UIEventListener.Get(uiButtonErrorOk).onClick += ErrorOkPressed;

		UIEventListener.Get(buttonDelete).onClick += DeletePressed;
		UIEventListener.Get(buttonDeleteYes).onClick += DeleteYes;

		UIEventListener.Get(uiButtonLogin).onClick += Login;
		UIEventListener.Get(uiButtonFinishProject).onClick += FinishProject;
	}
	
	void Start () {
		characterSwap.hero = projectCharacter;
		// The head may have run its own Start already, so it is redrawn with this hero.
		characterSwap.SwitchStartHero(projectCharacter);
		PPLanguage.updateParentFont(gameObject);
	}

	/// <summary>
	/// Starts the details panel fading and shrinking, then asks Unity to unload assets that nothing
	/// references any more.
	/// </summary>
	void OnDestroy() {
		TweenAlpha.Begin(menuDetails, appStateManager.menuAnimationSpeed, 0f);
		TweenScale.Begin(menuDetails, appStateManager.menuScaleSpeed, new Vector3(0f, 0f, 0f));
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Clears both double-press guards so Play and Edit can fire again.
	/// </summary>
	void Disable() {
		Debug.Log("disabled");
		hasPressedEdit = false;
		hasPressedPlay = false;
	}

	/// <summary>
	/// The app's current project is cleared before the dialog destroys itself, so no stale project
	/// is left selected.
	/// </summary>
	void Reset() {
		appStateManager.setCurrentProject(null);
		Destroy(gameObject);
	}

	/// <summary>
	/// Called only after a successful delete. It reloads MyProjects so the list is rebuilt without
	/// that project.
	/// </summary>
	void ResetScene() {
		Reset();
		Application.LoadLevel("MyProjects");
	}

	void Init() {
		deniedIndicator.SetActive(false);
		menuMode = Mode.details;
		// With a 1024x768 layout, the position below is (512, -384, 0), the middle of rootWindow
		// measured down from its top-left.
		viewportWidth = 1024f;
		offScreen = 1524f;
		viewportHeight = 768f;
		
		gameObject.transform.parent = pageController.rootWindow.transform;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.localPosition = new Vector3(viewportWidth/2, -viewportHeight/2, 0f);

		menuDetails.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

		// This ID was set by the tile just before it instantiated this dialog.
		projectID = pageController.currentActiveID;
		project = HANProject.ProjectWithID(projectID);
		appStateManager.currentProject = null;
		appStateManager.setCurrentProject(project);

		// A denied world has its tested state reset and shows the denied badge. The badge was
		// hidden at the top of Init, so it appears only in this case.
		if(project.wasDeniedByModeration()) {
			project.resetUserTestedWorld();
			deniedIndicator.SetActive(true);
		}

		projectTitle = project.worldTitle();
		titleLabel.text = projectTitle;

		// Example: 3 sheets gives the text "3 " followed by the localized SHEETS string from that
		// bank.
		int sheetCount = project.numberOfPositionedSheets();
		string sheets = Language.Get("SHEETS", "CREATE, ACCOUNTS, ARCADE");
		projectSheetCountLabel.text = sheetCount.ToString() + " " + sheets;
		string from = HANProject.GetWorldThumb(projectID);
		string url = "file://" + from;
		projectThumb.GetComponent<DownloadTexture>().url = url;

		// Start copies this value to characterSwap.hero and redraws the head, which works because
		// Awake, and so Init, always runs before Start.
		projectCharacter = project.GetStartingCharacter();
	
		SetupMenus();
	}

	/// <summary>
	/// All panels are switched on but moved to x = offScreen with z = 1, so only the details panel
	/// shows. That panel grows from 0.1 to full scale.
	/// </summary>
	void SetupMenus() {
		gameObject.transform.parent = pageController.rootWindow.transform;
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.localPosition = new Vector3(viewportWidth/2, -viewportHeight/2, 0f);
		
		menuDetails.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		menuDetails.SetActive(true);
		TweenScale.Begin(menuDetails, appStateManager.menuScaleSpeed, new Vector3(1f, 1f, 1f));
		currentMenuVisible = menuDetails;
		
		menuPublish.SetActive(true);
		menuNotFinished.SetActive(true);
		menuNotLoggedIn.SetActive(true);
		menuDelete.SetActive(true);
		menuPublishing.SetActive(true);
		menuPublished.SetActive(true);
		menuError.SetActive(true);

		menuPublish.transform.localPosition = new Vector3(offScreen, menuPublish.transform.localPosition.y, 1f);
		menuNotFinished.transform.localPosition = new Vector3(offScreen, menuNotFinished.transform.localPosition.y, 1f);
		menuNotLoggedIn.transform.localPosition = new Vector3(offScreen, menuNotLoggedIn.transform.localPosition.y, 1f);
		menuDelete.transform.localPosition = new Vector3(offScreen, menuDelete.transform.localPosition.y, 1f);
		menuPublishing.transform.localPosition = new Vector3(offScreen, menuPublishing.transform.localPosition.y, 1f);
		menuPublished.transform.localPosition = new Vector3(offScreen, menuPublishing.transform.localPosition.y, 1f);
		menuError.transform.localPosition = new Vector3(offScreen, menuPublishing.transform.localPosition.y, 1f);
	}


	/// <summary>
	/// Copies the mode into menuMode and then slides the panels. A value not in the switch leaves
	/// menuMode unchanged, but the slide still runs.
	/// </summary>
	public void SwitchMenuMode(Mode mode) {
		previousMode = menuMode;
		switch(mode) {
			case Mode.details:
				menuMode = Mode.details;
				break;
			case Mode.notFinished:
				menuMode = Mode.notFinished;
				break;
			case Mode.notLoggedIn:
				menuMode = Mode.notLoggedIn;
				break;
			case Mode.publish:
				menuMode = Mode.publish;
				break;
			case Mode.publishing:
				menuMode = Mode.publishing;
				break;
			case Mode.published:
				menuMode = Mode.published;
				break;
			case Mode.error:
				menuMode = Mode.error;
				break;
			case Mode.delete:
				menuMode = Mode.delete;
				break;
		}
		SwapVisibleMenu();
	}
	
	/// <summary>
	/// The outgoing panel moves to -offScreen and the incoming one to x = 0, each keeping its y. On
	/// its first visit a panel slides in from +1524; after that it comes in from -1524, on the
	/// left.
	/// </summary>
	public void SwapVisibleMenu() {
		switch(menuMode) {
			case Mode.details:
				TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3(-1f*offScreen, currentMenuVisible.transform.localPosition.y, 1f));
				TweenPosition.Begin(menuDetails, appStateManager.menuScaleSpeed, new Vector3(0f, menuDetails.transform.localPosition.y, 1f));
				currentMenuVisible = menuDetails;
				break;
			case Mode.notFinished:
				TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3(-1f*offScreen, currentMenuVisible.transform.localPosition.y, 1f));
				TweenPosition.Begin(menuNotFinished, appStateManager.menuScaleSpeed, new Vector3(0f, menuNotFinished.transform.localPosition.y, 1f));
				currentMenuVisible = menuNotFinished;
				break;
			case Mode.notLoggedIn:
				TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3(-1f*offScreen, currentMenuVisible.transform.localPosition.y, 1f));
				TweenPosition.Begin(menuNotLoggedIn, appStateManager.menuScaleSpeed, new Vector3(0f, menuNotLoggedIn.transform.localPosition.y, 1f));
				currentMenuVisible = menuNotLoggedIn;
				break;
			case Mode.publish:
				TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3(-1f*offScreen, currentMenuVisible.transform.localPosition.y, 1f));
				TweenPosition.Begin(menuPublish, appStateManager.menuScaleSpeed, new Vector3(0f, menuPublish.transform.localPosition.y, 1f));
				currentMenuVisible = menuPublish;
				break;
			case Mode.publishing:
				TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3(-1f*offScreen, currentMenuVisible.transform.localPosition.y, 1f));
				TweenPosition.Begin(menuPublishing, appStateManager.menuScaleSpeed, new Vector3(0f, menuPublishing.transform.localPosition.y, 1f));
				currentMenuVisible = menuPublishing;
				break;
			case Mode.published:
				TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3(-1f*offScreen, currentMenuVisible.transform.localPosition.y, 1f));
				TweenPosition.Begin(menuPublished, appStateManager.menuScaleSpeed, new Vector3(0f, menuPublished.transform.localPosition.y, 1f));
				currentMenuVisible = menuPublished;
				break;
			case Mode.error:
				TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3(-1f*offScreen, currentMenuVisible.transform.localPosition.y, 1f));
				TweenPosition.Begin(menuError, appStateManager.menuScaleSpeed, new Vector3(0f, menuError.transform.localPosition.y, 1f));
				currentMenuVisible = menuError;
				break;
			case Mode.delete:
				TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3(-1f*offScreen, currentMenuVisible.transform.localPosition.y, 1f));
				TweenPosition.Begin(menuDelete, appStateManager.menuScaleSpeed, new Vector3(0f, menuDelete.transform.localPosition.y, 1f));
				currentMenuVisible = menuDelete;
				break;

		}
	}

	/// <summary>
	/// Shared by every Back button and by Delete-No, it always returns to the details panel.
	/// </summary>
	void BackButtonPressed(GameObject sender) {
			SwitchMenuMode(Mode.details);
			pageController.PlaySoundForObject(sender);
	}
	
	/// <summary>
	/// Marks backToTitle, which a tile click sets to false, then tears down the dialog.
	/// </summary>
	void CloseButtonPressed(GameObject sender) {
		pageController.PlaySoundForObject(sender);
		pageController.backToTitle = true;
		Reset();
	}
	
	/// <summary>
	/// Publishing is allowed only when the project exists, the user has completed the world and the
	/// user is registered. A missing project or unfinished world shows notFinished, and an
	/// unregistered user sees notLoggedIn.
	/// </summary>
	void PublishMenuButtonPressed(GameObject sender) {
		if(project!=null) {
			if(project.hasUserCompletedWorld()) {
				if(appStateManager.loggedInUser.registeredUser()){
					SwitchMenuMode(Mode.publish);
				} else {
					SwitchMenuMode(Mode.notLoggedIn);
				}
			} else {
				SwitchMenuMode(Mode.notFinished);
			}
		} else {
			SwitchMenuMode(Mode.notFinished);
		}
		pageController.PlaySoundForObject(sender);
	}

	/// <summary>
	/// Sets searchUser to the logged-in user before loading the User scene.
	/// </summary>
	void PublishOkPressed(GameObject sender) {
		pageController.PlaySoundForObject(sender);
		appStateManager.searchUser = appStateManager.loggedInUser;
		Application.LoadLevel("User");
	}

	void ErrorOkPressed(GameObject sender) {
		SwitchMenuMode(Mode.details);
		pageController.PlaySoundForObject(sender);
	}
	
	/// <summary>
	/// Only the first press does anything, because the flag is cleared only by Disable.
	/// </summary>
	void PlayButtonPressed(GameObject sender) {
			if(!hasPressedPlay) {
				hasPressedPlay = true;
				pageController.PlaySoundForObject(sender);
				AppStateManager.LoadingToScene("ArcadeGameplay", false);
			}
	}

	void EditButtonPressed(GameObject sender) {
		if (!hasPressedEdit) {
			hasPressedEdit = true;
			pageController.PlaySoundForObject(sender);
			AppStateManager.LoadingToScene("CreateEditorMulti", false);
		}
	}
	
	/// <summary>
	/// Reads the whole file into memory and returns it as one base64 string. FileMode.Open throws
	/// if the file does not exist.
	/// </summary>
	public string base64EncodeFile(string filename) {
		// load file
		var fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
		byte[] barray = new byte[fs.Length];
		fs.Read(barray, 0, (int)fs.Length);
		//convert to base64
		string base64Data = System.Convert.ToBase64String(barray);
		fs.Close();
		return base64Data;
	}
	
	/// <summary>
	/// Runs ArcadeWorld.PublishProject as a coroutine. The User scene loads only when the callback
	/// reports success; on failure the dialog stays as it is.
	/// </summary>
	void PublishButtonPressed(GameObject sender) {
		pageController.PlaySoundForObject(sender);

		StartCoroutine(ArcadeWorld.PublishProject(project, published => {
			if(!published) {
				return;
			} else {
				Application.LoadLevel("User");
			}
		}));
	}

	/// <summary>
	/// If the local delete succeeds, the scene reloads. Otherwise the error panel appears, and its
	/// OK button leads back to details.
	/// </summary>
	void DeleteYes(GameObject sender) {
		pageController.PlaySoundForObject(sender);
		if(HANProject.DeleteLocalWorld(projectID)) {
			ResetScene();
		} else {
			SwitchMenuMode(Mode.error);
		}
	}

	void DeletePressed(GameObject sender) {
		SwitchMenuMode(Mode.delete);
		pageController.PlaySoundForObject(sender);
	}

	/// <summary>
	/// Opens the account menu from the user bar, then closes this dialog and clears the current
	/// project.
	/// </summary>
	void Login(GameObject sender) {
		pageController.PlaySoundForObject(sender);
		pageController.userBar.accountMenu();
		Reset();
	}

	/// <summary>
	/// Loads the editor scene directly, without LoadingToScene and without the guard that Edit
	/// uses.
	/// </summary>
	void FinishProject(GameObject sender) {
		pageController.PlaySoundForObject(sender);
		Application.LoadLevel("CreateEditorMulti");
	}

	/// <summary>
	/// Escape acts like Close, passing the dialog itself as the sender for the sound.
	/// </summary>
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			CloseButtonPressed(gameObject);
		}
	}
}//class
