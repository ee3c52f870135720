/*
 * Drives the in-game pause menu and its settings page for both story and arcade play. Awake
 * publishes this instance through the static manager, which the menu buttons use to reach its
 * screens. OnEnable picks the story or arcade button group depending on which game-start manager
 * exists. Start restores the two control-layout choices from PlayerPrefs, and the Update methods
 * show the chosen layout and write it back. Replay and ReplayFromCheckPoint pass the scene reload
 * to a persistent loading-screen prefab, while arcade test mode restarts in place through
 * ReplayTestMode.
 */
using UnityEngine;
using System.Collections;

public class PauseScreen : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so it points at the most recently awoken pause screen, and
    /// PauseScreenButton reaches this screen's objects through it.
    /// </summary>
    public static PauseScreen manager;
    public GameObject pauseScreen;
    public GameObject settingsScreen;
	public GameObject storyModeGroup;
	public GameObject arcadeModeGroup;

    /// <summary>
    /// Layout index from 1 to 4, shown through buttonOption1 to buttonOption4.
    /// </summary>
    public int currentButtonOption = 1;
    /// <summary>
    /// 1 selects the d-pad sprites and 2 the slider-arrow sprites; any other value changes no
    /// visuals.
    /// </summary>
    public int currentDpadOption = 1;

   

    //buttons screen
    public SettingsButton dPadButton;
    public SettingsButton sliderButton;
    public GameObject buttonOption1;
    public GameObject buttonOption2;
    public GameObject buttonOption3;
    public GameObject buttonOption4;
    public tk2dSprite dpadSpriteOption1;
    public tk2dSprite dpadSpriteOption2;
    public tk2dSprite dpadSpriteOption3;
    public tk2dSprite dpadSpriteOption4;

    public GameObject exitButton;
    public GameObject playButton;
    public GameObject retryButton;
    public GameObject retryFromStartButton;
    public GameObject retryFromCheckPointButton;
    public GameObject settingsButton;

    /// <summary>
    /// Guards Replay and ReplayFromCheckPoint against repeat presses. Nothing in this class clears
    /// it, so only the first request made on this instance is acted on.
    /// </summary>
    private bool pressed;
    
    void Awake()
    {
        manager = this;
        // In arcade play this screen is added to ArcadeGameStart's gameEndScreens list; in story
        // play nothing is registered.
        if (ArcadeGameStart.manager != null)
        {
            ArcadeGameStart.manager.gameEndScreens.Add(gameObject);
        }
    }
	
	/// <summary>
	/// Runs every time the menu is shown, so the group choice and the checkpoint layout are applied
	/// again on each showing.
	/// </summary>
	void OnEnable(){

		if (CampaignGameStart.manager != null)
		{
			if (storyModeGroup){
				storyModeGroup.SetActive(true);
			}
			if (arcadeModeGroup){
				arcadeModeGroup.SetActive(false);
			}
		}

		// If both managers existed, this arcade block runs second and its group choice is the one
		// that stays.
		if (ArcadeGameStart.manager != null)
		{
			if (storyModeGroup){
				storyModeGroup.SetActive(false);
			}
			if (arcadeModeGroup){
				arcadeModeGroup.SetActive(true);
			}
			
			//check if game has checkpoints to replay from
			if (!ArcadeGameStart.manager.isTestMode && GameSaveData.SaveData.checkPointsVisited.Count > 0)
			{
				// The two-way retry layout is used only outside test mode and only after at least
				// one checkpoint has been visited.
				UpdateForArcadeWithCheckpointReplay();
			}
		}

	}
	
	/// <summary>
	/// Hides the single play and retry buttons, shows retry-from-start and retry-from-checkpoint,
	/// and moves exit and settings to fixed local positions.
	/// </summary>
	private void UpdateForArcadeWithCheckpointReplay()
	{
        exitButton.transform.localPosition = new Vector3(-5.34f, 4.3f, -0.01f);
        settingsButton.transform.localPosition = new Vector3(6f, 4.3f, -0.25f);

        playButton.SetActive(false);
        retryButton.SetActive(false);
        retryFromCheckPointButton.SetActive(true);
        retryFromStartButton.SetActive(true);
	}
	
    void Start()
    {
        //get button_option previous setting
        currentButtonOption = PlayerPrefs.GetInt("Settings_Button_Option");
        // PlayerPrefs.GetInt returns 0 for a missing key, so 0 means no choice was saved yet and
        // falls back to layout 1.
        if (currentButtonOption == 0)
        {
            currentButtonOption = 1;
        }
        // The update also writes the value back, so on first run the default gets stored.
        UpdateButtonOption();
        //get dpad_option previous setting
        currentDpadOption = PlayerPrefs.GetInt("Settings_Dpad_Option");
        // Same missing-key fallback as for the button layout.
        if (currentDpadOption == 0)
        {
            currentDpadOption = 1;
        }
        UpdateDpadOption();
    }

    /// <summary>
    /// Gives all four layout previews the same control sprite, so every preview matches the current
    /// control choice.
    /// </summary>
    public void UpdateDpadSprite()
    {
        if (currentDpadOption == 1)
        {
            dpadSpriteOption1.SetSprite("menu_buttons_dPad");
            dpadSpriteOption2.SetSprite("menu_buttons_dPad");
            dpadSpriteOption3.SetSprite("menu_buttons_dPad");
            dpadSpriteOption4.SetSprite("menu_buttons_dPad");
        }
        if (currentDpadOption == 2)
        {
            dpadSpriteOption1.SetSprite("menu_buttons_slider_arrow");
            dpadSpriteOption2.SetSprite("menu_buttons_slider_arrow");
            dpadSpriteOption3.SetSprite("menu_buttons_slider_arrow");
            dpadSpriteOption4.SetSprite("menu_buttons_slider_arrow");

        }
    }
    /// <summary>
    /// Highlights the chosen control button by swapping the enabled and disabled backgrounds of
    /// both SettingsButtons, refreshes the preview sprites, then saves the choice.
    /// </summary>
    public void UpdateDpadOption()
    {
        if (currentDpadOption == 1)
        {
            dPadButton.enabledBG.SetActive(true);
            dPadButton.disabledBG.SetActive(false);
            sliderButton.enabledBG.SetActive(false);
            sliderButton.disabledBG.SetActive(true);
       
        }
        if (currentDpadOption == 2)
        {
            dPadButton.enabledBG.SetActive(false);
            dPadButton.disabledBG.SetActive(true);
            sliderButton.enabledBG.SetActive(true);
            sliderButton.disabledBG.SetActive(false);
        }
        UpdateDpadSprite();
        // Saved on every call, including the one from Start, so a settings change persists without
        // a separate save step.
        PlayerPrefs.SetInt("Settings_Dpad_Option", currentDpadOption);
    }

    /// <summary>
    /// Shows exactly one of the four layout objects for values 1 to 4. Any other value leaves all
    /// four as they are but is still saved.
    /// </summary>
    public void UpdateButtonOption()
    {
        if (currentButtonOption == 1)
        {
            buttonOption1.SetActive(true);
            buttonOption2.SetActive(false);
            buttonOption3.SetActive(false);
            buttonOption4.SetActive(false);
        }
        if (currentButtonOption == 2)
        {
            buttonOption1.SetActive(false);
            buttonOption2.SetActive(true);
            buttonOption3.SetActive(false);
            buttonOption4.SetActive(false);
        }
        if (currentButtonOption == 3)
        {
            buttonOption1.SetActive(false);
            buttonOption2.SetActive(false);
            buttonOption3.SetActive(true);
            buttonOption4.SetActive(false);
        }
        if (currentButtonOption == 4)
        {
            buttonOption1.SetActive(false);
            buttonOption2.SetActive(false);
            buttonOption3.SetActive(false);
            buttonOption4.SetActive(true);
        }
        PlayerPrefs.SetInt("Settings_Button_Option", currentButtonOption);
    }

    /// <summary>
    /// Destroys the whole pause screen object instead of hiding it.
    /// </summary>
    public void Remove()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Reloads the arcade level and leaves the saved lastCheckPointVisited as it is. That is the
    /// difference from Replay's arcade path, which clears the checkpoint first. It reads
    /// ArcadeGameStart.manager without a null check, so it needs an arcade session.
    /// </summary>
    public void ReplayFromCheckPoint()
    {
        if (!pressed)
        {
            pressed = true;
            
            //for Arcade
            if (ArcadeGameStart.manager.isTestMode)
            {
                // pressed is already set at this point, so in test mode any later press on this
                // screen also does nothing.
                return;
            }
            else
            {
                //load a new instance of the LoadingScreen
                GameObject prefab = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
                
                // The loading screen has to outlive the scene unload that it triggers.
                DontDestroyOnLoad(prefab);
                
                //need reference for launching arcade level test from editor from within game
                AppStateManager appState = GameObject.Find("AppStateManager")
                    .GetComponent<AppStateManager>();
                
                if (appState != null)
                {
                    appState.currentProject = ArcadeGameStart.manager.levelBuilder.project;
                }
                //will load ArcadeGameplay
                prefab.GetComponent<LoadingScreen>().StartLoadSceneDisable("ArcadeGameplay");
            }
        }
    }

    /// <summary>
    /// Restarts from the beginning. Story play reloads the StoryMode scene, arcade play clears the
    /// saved checkpoint and reloads ArcadeGameplay, and arcade test mode restarts in place through
    /// ReplayTestMode.
    /// </summary>
    public void Replay()
    {
        if (!pressed)
        {
            pressed = true;

            //for Story
            if (CampaignGameStart.manager != null)
            {
                //load a new instance of the LoadingScreen
                GameObject prefab = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
                // Set only on the story path, and before the load begins.
                LoadingScreen.waitToFinish = true;
                
                DontDestroyOnLoad(prefab);
                //will load StoryMode
                prefab.GetComponent<LoadingScreen>().StartLoadSceneDisable("StoryMode");
            }

            //for Arcade
            if (ArcadeGameStart.manager != null)
            {
                if (ArcadeGameStart.manager.isTestMode)
                {
                    // Started by name, so this string has to match the coroutine's method name.
                    StartCoroutine("ReplayTestMode");
                }
                else
                {
                    //load a new instance of the LoadingScreen
                    GameObject prefab = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
                    DontDestroyOnLoad(prefab);

                    //reset the Saved checkpoint, so player can replay level from start
                    GameSaveData.SaveData.lastCheckPointVisited = string.Empty;
                    // Saved before the load starts, so the stored data already holds the cleared
                    // checkpoint when ArcadeGameplay loads.
                    GameSaveData.Save(false);

                    //need reference for launching arcade level test from editor from within game
                    AppStateManager appState = GameObject.Find("AppStateManager")
                        .GetComponent<AppStateManager>();

                    if (appState != null)
                    {
                        appState.currentProject = ArcadeGameStart.manager.levelBuilder.project;
                    }
                    //will load ArcadeGameplay
                    prefab.GetComponent<LoadingScreen>().StartLoadSceneDisable("ArcadeGameplay");
                }
            }
        }
    }

    /// <summary>
    /// Restarts an editor test run without loading a scene. It shows the loading screen, waits one
    /// second, calls ToggleTestMode twice while the screen covers the view, hides the screen, and
    /// one frame step later turns off the editor camera and destroys this pause screen.
    /// </summary>
    IEnumerator ReplayTestMode()
    {
        
        PPEditorController pageController = null;
        if (GameObject.Find("PageController"))
        {
            pageController = GameObject.Find("PageController").GetComponent<PPEditorController>();
        }

        //load a new instance of the LoadingScreen
        GameObject prefab = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
        // No DontDestroyOnLoad here, because this path loads no scene.
        prefab.GetComponent<LoadingScreen>().ShowLoadingScreen();
        yield return new WaitForSeconds(1);
        
        pageController.ToggleTestMode();
        pageController.ToggleTestMode();

        prefab.GetComponent<LoadingScreen>().HideLoadingScreen(true);
        yield return new WaitForEndOfFrame();
        if (pageController)
        {
            pageController.cameraEditor.SetActive(false);
        }
        
        // The pause screen is destroyed rather than hidden once the restart is done.
        Destroy(gameObject);
    }

}
