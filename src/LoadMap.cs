/*
 * Starts a scene change from a map name. Activate first turns placeholder names into a concrete
 * scene, based on which game-mode manager exists. It then hands the load to a persistent
 * loading-screen prefab, or loads asynchronously itself through StartLoad. The mode managers are
 * cached in Start, so Activate relies on Start having run. isLoading blocks repeat activations and
 * is never cleared in this class.
 */
using UnityEngine;
using System.Collections;


public class LoadMap : MonoBehaviour
{
    // ~~~~~~~~~~~~~~~~~~~ VARIABLES ~~~~~~~~~~~~~~~~~~~
    public string mapName;
    public bool isLoading;
    public bool showLoadingPage;

    // Mode variables
    private ArcadeGameStart arcadeGameStart;
    private CampaignGameStart campaignGameStart;

    public void Start()
    {
        arcadeGameStart = ArcadeGameStart.manager;
        campaignGameStart = CampaignGameStart.manager;
    }

    static AsyncOperation async = null; // When assigned, this holds the async status of AsyncLoader(), which we can query.

    public void Activate()
    {
        if (isLoading) { return; }

        // Clean Up Messenger
        Messenger.Clear();

        showLoadingPage = true;

        // BaseOnStarter resolves to the hub of the active mode. With neither manager present,
        // mapName becomes empty and nothing is loaded.
        if (mapName == "BaseOnStarter")
        {
            if (arcadeGameStart != null)
            {
                mapName = "MyProjects";
            }
            else if (campaignGameStart != null)
            {
                mapName = "StoryMode";
            }
            else
            {
                mapName = string.Empty;
            }
        }
        
        if (mapName == "TitleScreen" && arcadeGameStart != null)
        {
            mapName = "MyProjects";

            if (arcadeGameStart.inArcade)
            {
                mapName = "Arcade";
            }
            // In test mode no scene is loaded. The editor page controller toggles test mode
            // instead, and isLoading is still set.
            if (arcadeGameStart.isTestMode)
            {
                if (GameObject.Find("PageController"))
                {
                    PPEditorController pageController = GameObject.Find("PageController").GetComponent<PPEditorController>();
                    isLoading = true;
                    if (pageController)
                        pageController.ToggleTestMode();
                    return;
                }
            }
        }

        if (mapName != string.Empty)
        {
            isLoading = true;
         
            if (showLoadingPage)
            {
                if (mapName == "StoryMode")
                {
                    GameSaveData.ResetAndLoadStoryModeSaveData();
                }

                // The group is kept across the scene change so that its LoadingScreen can run the
                // whole transition.
                GameObject loadingScreenGroup = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
                DontDestroyOnLoad(loadingScreenGroup);
                LoadingScreen loadingScreen = loadingScreenGroup.GetComponent<LoadingScreen>();
                loadingScreen.StartLoadSceneDisable(mapName);
            }
            else
            {
                async = Application.LoadLevelAsync(mapName);
                async.allowSceneActivation = false; // Bind the async loading.
                StartCoroutine(StartLoad());
            }
        }
    }

    /// <summary>
    /// While scene activation is held back, progress stops at 0.9, so reaching 0.9 means the data
    /// is loaded. Activation is then released and the new scene replaces the current one.
    /// </summary>
    IEnumerator StartLoad()
    {
        Pause.TogglePause(false);
        // async.IsDone is a COMPLETION flag. If it's not done, we need to wait.
        while (!async.isDone)
        {
            // async.progress == how much the Scene has loaded, where 0.9 == 100%.
            if (async.progress >= 0.9f)
            {
                // We're done. Stop this loop.
                break;
            }

            Debug.Log("Loading... " + async.progress);

            yield return null;
        }

        // Allow Unity to reload the Scene.
        async.allowSceneActivation = true;
        Resources.UnloadUnusedAssets();
    }
}
