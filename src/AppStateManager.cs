/*
 * Keeps app-wide state on one object that survives scene loads: the signed-in player, read from
 * and saved to PlayerPrefs, the current project and level, the current and previous scene, and
 * flags for a pending transition or editor sheet. Awake keeps the object alive across loads,
 * stores the starting scene under previousLevel and reloads the saved player. The static
 * properties find the object by its GameObject name, so they work only once an object named
 * AppStateManager exists.
 */
using UnityEngine;

public partial class AppStateManager : MonoBehaviour 
{
	public UserRecord loggedInUser;
	public WorldRecord currentWorld;
	/// <summary>
	/// levelWasDownloaded reads this to decide whether a finished download launches the level.
	/// </summary>
	public DownloadCompletedAction downloadCompletedAction;
	public HANProject currentProject;
	public HANProject currentLevel;
	public string levelTitle;
	public bool postCapture;
	
	//Tutorial Globals
	public bool guidedModeCapture;
	public Tutorial.Part guidedModePart;
	
    public string selectedLocalWorld;
    public float menuAnimationSpeed = .3f;
    public float menuScaleSpeed = .1f;

    public string searchUrl;

    public SceneName currentScene;
    public SceneName previousScene;

    public UserRecord searchUser;

    /// <summary>
    /// Settings for the next editor sheet; like every field here, they persist across scene loads.
    /// </summary>
    public bool addNextSheetDirectlyToCanvas = false;
    public Vector2 nextSheetLocation;
    public PPEditorSheet nextEditorSheet;
    public SheetSize nextSheetSize;
    public HAN.GlyphGrid nextGlyphGrid;   
	
	
	/// <summary>
	/// ResetTransitionDetails clears this together with transitionFromEditorID.
	/// </summary>
	public bool isTransitionFromEditorPublish = false;
    public string transitionFromEditorID;

    public bool isTransitionFromGameEnd = false;
    public WorldRecord transitionFromGameRecord;

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        // If another instance already exists, this copy is destroyed. Destroy takes effect at the
        // end of the frame, so the rest of Awake still runs.
        if(FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy( gameObject );
        }

		// Setting the previous level to be used by the pause/end menu
        if(Application.loadedLevelName != "User")
		{
            PlayerPrefs.SetString("previousLevel", Application.loadedLevelName);
		}
		Application.targetFrameRate = 60; 
        TouchScreenKeyboard.hideInput = true;
		getSavedUserData();


    }
	
    public void setCurrentScene(SceneName scene)
    {
        // The old current scene moves into previousScene, so only one step of history is kept.
        // Setting the same scene twice makes both fields equal.
        this.previousScene = currentScene;
        this.currentScene = scene;
    }

    public SceneName getCurrentScene()
    {
        return this.currentScene;
    }

    public SceneName getPreviousScene()
    {
        return this.previousScene;
    }

    public void setCurrentProject(HANProject aProject)
    {
        currentProject = aProject;
    }

    public void setCurrentLevel(string uuid)
    {
        // Looks the project up by its UUID and stores the result as is.
        HANProject aProject = HANProject.ProjectWithID(uuid);
        currentLevel = aProject;
    }

    public void levelWasDownloaded(string levelID)
    {
        // Only PlayLevel loads the Gameplay scene; any other action only logs.
        if (downloadCompletedAction == DownloadCompletedAction.PlayLevel) // launch the levle
        {
            setCurrentLevel(levelID);
            Application.LoadLevel("Gameplay");
        }
        else
        {
            Debug.Log("JQD: levelWasDownloaded");
        }
    }

    public void getSavedUserData()
    {
        // Falls back to an empty JSON object when no player was saved.
        string savedUserDataString = PlayerPrefs.GetString("userData", "{}");
        loggedInUser = new UserRecord(savedUserDataString);
        
        string userID = loggedInUser._id;
        // With no saved id there is nobody to refresh, so the locally parsed record is kept.
        if (userID == null)
        {
            return;
        }

        // Refreshes the saved record from the server and passes the result to OnSavedUserFound.
        loggedInUser.Find(userID, OnSavedUserFound);
    }

    public void saveLoggedInUser()
    {
        // Writes under the same key that getSavedUserData reads, and flushes to disk at once.
        PlayerPrefs.SetString("userData", loggedInUser.ToJSON(0));
        PlayerPrefs.Save();
    }

    public void clearUserData()
    {
        // The in-memory user is reset only when a saved entry existed; otherwise loggedInUser
        // stays unchanged.
        if (PlayerPrefs.HasKey("userData"))
        {
            PlayerPrefs.DeleteKey("userData");
            PlayerPrefs.Save();
            loggedInUser = new UserRecord();
        }
    }

	
	// Including methods to help clear edit id and transition types 
	public void  ResetTransitionDetails()
	{
		transitionFromEditorID = null;
		isTransitionFromEditorPublish = false;
	}
	
	
	
    public static UserRecord loggedInUserRecord
    {
        get 
        {
            // Searches for the object by name on every call. If no object named AppStateManager is
            // present, the next line dereferences null and throws.
            GameObject stObject = GameObject.Find("AppStateManager");
            AppStateManager stateManager = stObject.GetComponent<AppStateManager>() as AppStateManager;
            return stateManager.loggedInUser;
        }
        
	}
	
	
	/// <summary>
	/// The saved player's server id, or null when nobody is logged in. Same lookup as
	/// loggedInUserRecord.
	/// </summary>
	public static string loggedInUserID
	{
		get { return loggedInUserRecord._id; }
	}

	/// <summary>
	/// Called when the server lookup started by getSavedUserData ends: a found record, now merged
	/// into loggedInUser, is saved again; otherwise the saved copy stays as it was.
	/// </summary>
	void OnSavedUserFound(bool found)
	{
		if (found)
		{
			saveLoggedInUser();
		}
	}

	public static string currentProjectID
    {
        get 
        {
            GameObject stObject = GameObject.Find("AppStateManager");
            AppStateManager stateManager = stObject.GetComponent<AppStateManager>() as AppStateManager;
            // Uses the same lookup, so currentProject must be set before this is read.
            return stateManager.currentProject.ProjectID();
        }
    }

    public static void LoadingToScene(string scene, bool waitToFinish = false)
    {
        // Referenced LoadingScreen.cs for the following two lines.
        GameObject loadingScreen = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
        DontDestroyOnLoad(loadingScreen);

        // The flag is static and is set before loading starts, so it applies to this load.
        LoadingScreen.waitToFinish = waitToFinish;
        loadingScreen.GetComponent<LoadingScreen>().StartLoadSceneDisable(scene);
    }

}
