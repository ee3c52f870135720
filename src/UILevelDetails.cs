/*
 * Drives a level-details popup. On each enable it picks the world record (from the app state after
 * a finished game, otherwise the one already assigned), fills labels, avatar, thumbnail and button
 * components from it, and scales the details panel in. The share, report, delete, downloading and
 * account-message panels are all activated but parked off to the right. SwitchMenuMode records the
 * old mode and SwapVisibleMenu slides the visible panel off to the left while sliding the chosen
 * one to the centre. Closing shrinks the details panel and disables the object when the tween
 * ends, guarded by shutWindow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UILevelDetails: MonoBehaviour {
    public GameObject mainWindow;

    // various elements 
    public GameObject menuDetails;
    public GameObject menuShare;
    public GameObject menuDelete;
    public GameObject menuReport;
    public GameObject menuDownloading;
    public GameObject menuAccountMessage;
    // this is our current menu
    public GameObject currentMenuVisible;
    
    
    /// <summary>
    /// Which panel is centred; each value maps to exactly one panel in SwapVisibleMenu.
    /// </summary>
    public enum Mode {
        details,
        share,
        report,
        delete,
        accountmessage,
        downloading

    };
    
    public Mode menuMode;
    /// <summary>
    /// Set by SwitchMenuMode to the mode in force just before each switch.
    /// </summary>
    public Mode previousMode;

    public AppStateManager appStateManager;

    public GameObject pageControllerObject;
    public ArcadeController pageController;
    
    public UserController userController;

    public BrowseController browseController;

    public WorldRecord record;
    public UserRecord userRecord;

    public GameObject characterHead;

    public UICharacterHead characterSwap;

    public GameObject worldThumb;

    // text elements
    public UILabel userName;
    public UISprite userAvatar;
    public UILabel titleLabel;
    public UILabel worldSheetCountLabel;
    public UILabel likeCount;

    public GameObject buttonDeleteNo;
    public GameObject buttonDeleteYes;

    public GameObject deniedIndicator;
    
    // back buttons
    // back from report to details
    public GameObject buttonBackShare;
    public GameObject buttonBackReport;
    public GameObject buttonBackAccountMessage;

    public ShareButton shareButton;

    public GameObject playCount;
    
    // user share buttons
    
    public GameObject uiButtonDelete;
    public GameObject uiButtonReport;
    public GameObject uiButtonPlay;
    public GameObject uiButtonDismiss;
    public GameObject uiButtonLike;
    public GameObject uiButtonFavorite;
    public GameObject uiButtonShare;
    
    public GameObject uiPlayCount;
    public GameObject uiButtonUser;

    /// <summary>
    /// Fixed layout values assigned in Init: panels centre at viewportWidth/2 (512) and are parked
    /// at menuOffScreenX (1800) or its negative.
    /// </summary>
    private float viewportWidth;
    private float offScreen;
    private float viewportHeight;
    private float menuOffScreenX;
    
    /// <summary>
    /// Finds the page controller and app state manager by scene object name only when they are not
    /// already assigned. It then wires the button clicks here, since Awake runs once per object and
    /// the handlers are not added again on each re-enable.
    /// </summary>
    void Awake() {
	    if (pageController == null) {
		    pageControllerObject = GameObject.Find("PageController");
		    pageController = pageControllerObject.GetComponent<ArcadeController>();
	    }
	    
	    if (appStateManager == null) {
		    if (GameObject.Find("AppStateManager")) {
			    appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		    }
	    }
	    
	    // All four back-style buttons, including the No of the delete confirmation, return to the
	    // details panel.
	    UIEventListener.Get(buttonBackReport).onClick += BackButtonPressed;
	    UIEventListener.Get(buttonBackShare).onClick += BackButtonPressed;
	    UIEventListener.Get(buttonBackAccountMessage).onClick += BackButtonPressed;
	    UIEventListener.Get(buttonDeleteNo).onClick += BackButtonPressed;

	    UIEventListener.Get(uiButtonReport).onClick += ReportButtonPressed;
	    UIEventListener.Get(uiButtonUser).onClick += UserButtonPressed;
	    UIEventListener.Get(uiButtonDelete).onClick += DeletePressed;
	    UIEventListener.Get(buttonDeleteYes).onClick += DeleteYes;
    }
    
    /// <summary>
    /// Clears shutWindow so a tween callback from an earlier close cannot hide the reopened window,
    /// then rebuilds everything from the record.
    /// </summary>
    void OnEnable() {
	    shutWindow = false;
	    Startup();
    }
    
    void Startup() {
	    // After a finished game the record comes from the app state; otherwise record must already
	    // be set, because userRecord and every label below are read from it.
	    if (appStateManager != null && appStateManager.isTransitionFromGameEnd) {
		    record = appStateManager.transitionFromGameRecord;
	    }
	    userRecord = record._creator;
	    
	    characterSwap.hero = UICharacterHead.SwitchCharacterString(record.worldCharacter);

	    userAvatar.spriteName = PPUtil.avatarSprite(userRecord.userAvatar);
	    
	    // Delete is shown only when the logged-in user's ID matches the creator's ID.
	    uiButtonDelete.SetActive(true);
	    if (appStateManager.loggedInUser._id == userRecord._id) {
	    } else {
		    uiButtonDelete.SetActive(false);
	    }
	    
	    // CheckDeniedGame relies on userRecord having been set above.
	    CheckDeniedGame();

	    Init();
    }
    
    
    /// <summary>
    /// Shows the denied indicator only for the logged-in user's own level whose status is exactly
    /// "denied", and only if a local project with the same world ID exists. It hands that project,
    /// the record and this controller to ArcadeDeniedGame. If no such project is found, the
    /// indicator is hidden.
    /// </summary>
    public void CheckDeniedGame() {
	    if (appStateManager.loggedInUser._id == userRecord._id) {
		    if (record.worldStatus == "denied") {
			    HANProject project = HANProject.ProjectWithID(record.worldID);
			    if (project != null) {
				    deniedIndicator.SetActive(true);
				    ArcadeDeniedGame denied = deniedIndicator.GetComponent<ArcadeDeniedGame>();
				    denied.project = project;
				    denied.record = record;
				    denied.menuController = this;
			    } else {
				    deniedIndicator.SetActive(false);
			    }
		    } else {
			    deniedIndicator.SetActive(false);
		    }
	    } else {
		    deniedIndicator.SetActive(false);
	    }
    }
    
    /// <summary>
    /// Falls back to the page controller's current world when no record is set, refreshes the
    /// character head and share link, then calls record.Update and passes its result on to
    /// callback. If no record can be found it returns without invoking callback.
    /// </summary>
    public void loadRecord(System.Action<bool> callback) {
	    if (pageController == null) {
		    pageControllerObject = GameObject.Find("PageController");
		    pageController = pageControllerObject.GetComponent<ArcadeController>();
	    }

	    if (record == null) {
		    Debug.LogError("using current world from page controller");
		    record = pageController.currentWorld;
	    }
	    
	    if (record == null) {
		    return;
	    }
	    
	    Debug.LogError("Still here");
	    characterSwap.hero = UICharacterHead.SwitchCharacterString(record.worldCharacter);
	    characterSwap.SwitchStartHero(characterSwap.hero);

	    if (shareButton != null) {
		    // The share link ends with the world ID after a hash.
		    shareButton.shareUrl = "http://levels.example/share/#" + record.worldID;
	    }

	    record.Update( (bool updated) => {
		  callback.Invoke(updated);
	    });

    }

    /// <summary>
    /// Starts fade and shrink tweens on the details panel and asks Unity to free assets that are no
    /// longer referenced.
    /// </summary>
    void OnDestroy() {
	    TweenAlpha.Begin(menuDetails, appStateManager.menuAnimationSpeed, 0f);
	    TweenScale scaler = TweenScale.Begin(menuDetails, appStateManager.menuScaleSpeed, new Vector3(0f, 0f, 0f));
	    Resources.UnloadUnusedAssets();
    }
    
    /// <summary>
    /// Performs the same close as Escape in Update. It shrinks the details panel to a tenth of its
    /// size, and deActivate then disables the whole object when the tween finishes. The sender
    /// argument only fits the NGUI click signature.
    /// </summary>
    public void Close(GameObject sender) {
	    shutWindow = true;
	    TweenScale scaler = TweenScale.Begin(menuDetails, appStateManager.menuScaleSpeed, new Vector3(0.1f, 0.1f, 0.1f));
	    EventDelegate.Add(scaler.onFinished, deActivate);
    }

    bool shutWindow = false;
    
    /// <summary>
    /// Runs when the close tween finishes. The shutWindow check stops it from disabling the window
    /// unless a close is in progress; OnEnable clears the flag.
    /// </summary>
    void deActivate() {
	    if (shutWindow) {
			gameObject.SetActive(false);    
	    }
    }

    /// <summary>
    /// Disables the element's Animator, optionally moves the element under the details panel, and
    /// collapses it to zero scale, ready for AnimateElement to grow it back.
    /// </summary>
    void SetupElement(GameObject element, bool reparent = true) {
	    element.GetComponent<Animator>().enabled = false;

	    if (reparent) {
		element.transform.parent = menuDetails.transform;    
	    }
	    element.transform.localScale = new Vector3(0f, 0f, 0f);
    }
    
    /// <summary>
    /// Turns the Animator back on one menuScaleSpeed after starting, so it only runs once the scale
    /// tween should be done.
    /// </summary>
    IEnumerator ActivateAnimator(GameObject element) {
	    yield return new WaitForSeconds(appStateManager.menuScaleSpeed);
	    element.GetComponent<Animator>().enabled = true;
    }
    
    /// <summary>
    /// Waits one menuScaleSpeed, tweens the element to full scale over another, and re-enables its
    /// Animator after a further one. With a speed of 0.3 the element grows from 0.3 s to 0.6 s and
    /// animates from 0.6 s on.
    /// </summary>
    IEnumerator AnimateElement(GameObject element) {
	    yield return new WaitForSeconds(appStateManager.menuScaleSpeed);
	    TweenScale.Begin(element, appStateManager.menuScaleSpeed, new Vector3(1f, 1f, 1f));
	    StartCoroutine(ActivateAnimator(element));
    }

    /// <summary>
    /// Clears the current project in the app state and destroys this popup outright rather than
    /// just hiding it.
    /// </summary>
    void Reset() {
	    appStateManager.setCurrentProject(null);
	    Destroy(gameObject);
    }

    /// <summary>
    /// Clears both transition flags so the next opening starts in details mode unless a game end
    /// sets the flag again.
    /// </summary>
    void OnDisable () {
	    appStateManager.isTransitionFromGameEnd = false;
	    appStateManager.isTransitionFromEditorPublish = false;
    }
    
    /// <summary>
    /// After a game end the share panel comes first, and the flag is consumed here so a later
    /// re-enable starts on details.
    /// </summary>
    void Init() {
	    if (appStateManager.isTransitionFromGameEnd) {
		    menuMode = Mode.share;
		    appStateManager.isTransitionFromGameEnd = false;
	    } else {
		    menuMode = Mode.details;
	    }
	    
	    viewportWidth = 1024f;
	    offScreen = 1024f;
	    viewportHeight = 768f;
	    menuOffScreenX = 1800f;
	    
	    // Re-parents the popup under mainWindow and resets its local transform, so it sits at the
	    // window origin at unit scale wherever it was instantiated.
	    gameObject.transform.parent = mainWindow.transform;
	    
	    gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
	    gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
	    
	    // Starts small so that SetupMenus can scale it up.
	    menuDetails.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
	    
	    titleLabel.text = PPLanguage.multiString(record.worldTitle, "GAME TITLE BANKS");
	    likeCount.text = record.worldLikeCount.ToString();
	    

	    int sheets = record.worldSheetCount;
	    // The singular label is used only for exactly one sheet; 0 and 2 or more take the plural,
	    // so 3 shows "3" followed by the SHEETS text.
	    string countString = sheets == 1 ? Language.Get("SHEET", "CREATE, ACCOUNTS, ARCADE") : Language.Get("SHEETS", "CREATE, ACCOUNTS, ARCADE");
	    worldSheetCountLabel.text = sheets.ToString() + " " + countString;
	    
	    
	    DownloadTexture thumb = worldThumb.GetComponent<DownloadTexture>();
	    thumb.url = record.worldThumb;
	    // The URL is set every time, but an explicit reload starts only from the second Init
	    // onward; the first time, no reload is started here.
	    if (thumbLoaded) {
		    StartCoroutine(worldThumb.GetComponent<DownloadTexture>().Reload(
			    (bool loaded) => {
				    
			    }));	    
	    }
	    thumbLoaded = true;
	    

	    userName.text = PPLanguage.multiString(userRecord.userName, "USERNAME BANKS");
	    

	    // Play, like and favourite components get a back-reference to this controller; play also
	    // gets the record.
	    UIButtonPlay playButton = uiButtonPlay.GetComponent<UIButtonPlay>();
	    playButton.record = record;
	    playButton.menuController = this;
	    
	    PPWorldLike uiButtonLikeUnit = uiButtonLike.GetComponent<PPWorldLike>();
	    uiButtonLikeUnit.menuController = this;

	    PPWorldFavorite uiButtonFavoriteUnit = uiButtonFavorite.GetComponent<PPWorldFavorite>();
	    uiButtonFavoriteUnit.menuController = this;
	    
	    SetupMenus();
    }
    
    private bool thumbLoaded = false;



    /// <summary>
    /// Activates every side panel and moves it to x = menuOffScreenX (1800), keeping its y and
    /// setting z to 1, so tweens can slide it in. The details panel becomes currentMenuVisible
    /// before the first swap.
    /// </summary>
    void SetupMenus() {
	    menuDetails.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
	    menuDetails.SetActive(true);
	    TweenScale.Begin(menuDetails, appStateManager.menuScaleSpeed, new Vector3(1f, 1f, 1f));
	    currentMenuVisible = menuDetails;
	    
	    menuShare.SetActive(true);
	    menuDelete.SetActive(true);
	    menuReport.SetActive(true);
	    menuDownloading.SetActive(true);
	    menuAccountMessage.SetActive(true);
	    
	    menuShare.transform.localPosition = new Vector3( menuOffScreenX, menuShare.transform.localPosition.y, 1f);
	    menuDelete.transform.localPosition = new Vector3( menuOffScreenX, menuDelete.transform.localPosition.y, 1f);
	    menuReport.transform.localPosition = new Vector3( menuOffScreenX, menuReport.transform.localPosition.y, 1f);
	    menuDownloading.transform.localPosition = new Vector3( menuOffScreenX, menuDownloading.transform.localPosition.y, 1f);
	    menuAccountMessage.transform.localPosition = new Vector3( menuOffScreenX, menuAccountMessage.transform.localPosition.y, 1f);
	
	    // In details mode the details panel is both the current and the target panel; the second
	    // position tween on it replaces the first, so it ends centred.
	    SwitchMenuMode(menuMode);
    }
    
    /// <summary>
    /// Stores the old mode, sets the new one and swaps panels. A value outside the enum leaves
    /// menuMode unchanged but still triggers a swap.
    /// </summary>
    public void SwitchMenuMode(Mode mode) {
	    previousMode = menuMode;
	    switch (mode) {
	    case Mode.details:
		    menuMode = Mode.details; break;
	    case Mode.share:
		    menuMode = Mode.share; break;
	    case Mode.report:
		    menuMode = Mode.report; break;
	    case Mode.delete:
			menuMode = Mode.delete; break;
	    case Mode.downloading:
			menuMode = Mode.downloading; break;
	    case Mode.accountmessage:
		    menuMode = Mode.accountmessage; break;
	    }
	    SwapVisibleMenu();
    }
    
    /// <summary>
    /// Each case slides the current panel to x = -menuOffScreenX (-1800) and the target panel to
    /// viewportWidth/2 (512), both over menuScaleSpeed, keeping y. A panel that left to the left
    /// comes back from there next time, because nothing moves it to the right again until
    /// SetupMenus runs.
    /// </summary>
    public void SwapVisibleMenu() {

	    switch (menuMode) {
	    case Mode.details:
			TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3( -1f * menuOffScreenX, currentMenuVisible.transform.localPosition.y, 1f) );
		    TweenPosition.Begin(menuDetails, appStateManager.menuScaleSpeed, new Vector3( viewportWidth/2f, menuDetails.transform.localPosition.y, 1f));
		    currentMenuVisible = menuDetails;
		    break;
	    case Mode.share:
			TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3( -1f * menuOffScreenX, currentMenuVisible.transform.localPosition.y, 1f) );
		    TweenPosition.Begin(menuShare, appStateManager.menuScaleSpeed, new Vector3( viewportWidth/2f, menuShare.transform.localPosition.y, 1f));
		    currentMenuVisible = menuShare;
		    break;
	    case Mode.report:
			TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3( -1f * menuOffScreenX, currentMenuVisible.transform.localPosition.y, 1f) );
		    TweenPosition.Begin(menuReport, appStateManager.menuScaleSpeed, new Vector3( viewportWidth/2f, menuReport.transform.localPosition.y, 1f));
		    currentMenuVisible = menuReport;
		    break;
	    case Mode.delete:
			TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3( -1f * menuOffScreenX, currentMenuVisible.transform.localPosition.y, 1f) );
		    TweenPosition.Begin(menuDelete, appStateManager.menuScaleSpeed, new Vector3( viewportWidth/2f, menuDelete.transform.localPosition.y, 1f));
		    currentMenuVisible = menuDelete;
		    break;
	    case Mode.downloading:
		    TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3( -1f * menuOffScreenX, currentMenuVisible.transform.localPosition.y, 1f) );
		    TweenPosition.Begin(menuDownloading, appStateManager.menuScaleSpeed, new Vector3( viewportWidth/2f, menuDownloading.transform.localPosition.y, 1f));
		    currentMenuVisible = menuDownloading;
		    break;
	    case Mode.accountmessage:
		    TweenPosition.Begin(currentMenuVisible, appStateManager.menuScaleSpeed, new Vector3( -1f * menuOffScreenX, currentMenuVisible.transform.localPosition.y, 1f) );
		    TweenPosition.Begin(menuAccountMessage, appStateManager.menuScaleSpeed, new Vector3( viewportWidth/2f, menuAccountMessage.transform.localPosition.y, 1f));
		    currentMenuVisible = menuAccountMessage;
		    break;		    
	    }
    }
    
    /// <summary>
    /// Looks up the creator by ID. When the answer arrives, it stores that user as the searched
    /// user, clears the current world and loads the User scene.
    /// </summary>
    void UserButtonPressed(GameObject sender) {
	    UserRecord.findUser(userRecord._id, (UserRecord found) => {
		    appStateManager.searchUser = found;
		    appStateManager.currentWorld = null;
		    Application.LoadLevel("User");
	    });
    }
    
    void BackButtonPressed(GameObject sender) {
	    SwitchMenuMode(Mode.details);
    }
    
    void CloseButtonPressed(GameObject sender) {
	    Reset();
    }
    
    /// <summary>
    /// Archives the record. On success it reloads the creator's record by ID with an empty
    /// callback; the popup stays on the delete panel.
    /// </summary>
    void DeleteYes(GameObject sender) {
	    record.Archive( (bool deleted) => {
			if (deleted) {
				userRecord.Find(userRecord._id, (bool loaded) => {
		    		
				});
			}
	    });
    }
    
    void DeletePressed(GameObject sender) {
	    SwitchMenuMode(Mode.delete);    
    }
    
    void ReportButtonPressed(GameObject sender) {
	    SwitchMenuMode(Mode.report);
    }

    /// <summary>
    /// Escape performs the same shrink-and-disable close as Close.
    /// </summary>
    void Update() {
	    if (Input.GetKeyDown(KeyCode.Escape)) {
		    Debug.LogError("escape escape escape");
		    shutWindow = true;
		    TweenScale scaler = TweenScale.Begin(menuDetails, appStateManager.menuScaleSpeed, new Vector3(0.1f, 0.1f, 0.1f));
		    EventDelegate.Add(scaler.onFinished, deActivate);
	    }
    }
}
