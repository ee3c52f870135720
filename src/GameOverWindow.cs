/*
 * Configures and runs the game-over screen for story and arcade play. On enable it shows the group
 * for the active mode. On its first enable in arcade it may swap in a checkpoint restart button,
 * logs a play record and plays the game-over sound. Exit, Retry and RetryFromCheckPoint share one
 * pressed flag, so the first button tapped is the only one that acts. Each loads its target scene
 * through a persistent loading screen or, in arcade test mode, hands control back to the page
 * controller.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Game over window.
/// Handles who and what can be seen in the story mode
/// and arcade game over screens.
/// </summary>
public class GameOverWindow : MonoBehaviour {

	/// <summary>
	/// Shared by Exit, Retry and RetryFromCheckPoint; it is never cleared, so the window acts on
	/// only one button press.
	/// </summary>
	private bool pressed;
	public GameObject storyModeGroup;
	public GameObject arcadeModeGroup;
	
	public PPEditorController pageController;

	public GameObject restartFromStart;
	public GameObject restartFromCheckPoint;

	/// <summary>
	/// Set at the end of the first OnEnable, so the arcade setup, play record and sound run once
	/// per window, while the story group is shown again on every enable.
	/// </summary>
	private bool previouslyEnabled;

	void Awake()
	{
		// Registers this window in the arcade starter's list of end screens when an arcade session
		// exists.
		if (ArcadeGameStart.manager != null) 
		{
			ArcadeGameStart.manager.gameEndScreens.Add(gameObject);
		}
	}

	/// <summary>
	/// This will be enabled when the player's heart containers hit zero
	/// or when a boss kills the player.
	/// </summary>
	void OnEnable()
	{
        
		if(CampaignGameStart.manager!= null) 
		{
			if(storyModeGroup)
			{
				storyModeGroup.SetActive(true);
			}
			
			if(arcadeModeGroup)
			{
				arcadeModeGroup.SetActive(false);
			}
		}
		
		// If both managers exist, this block runs after the story branch and leaves the arcade
		// group showing.
		if (!previouslyEnabled) 
		{
			if(ArcadeGameStart.manager!= null) 
			{
				if(storyModeGroup)
				{
					storyModeGroup.SetActive(false);
				}
				
				if(arcadeModeGroup)
				{
					arcadeModeGroup.SetActive(true);
				}

				// Let checkpoint mode set slightly different Game Over screen
				if (!ArcadeGameStart.manager.isTestMode
					&& GameSaveData.SaveData.checkPointsVisited.Count > 0)
				{
					UpdateForArcadeWithCheckpointReplay();
				}

				// Logged PlayRecord Game Over
				string projectID = ArcadeGameStart.manager.levelBuilder.project.ProjectID();
				string userID = AppStateManager.loggedInUserID;
				// Only the regular coin count and the project and user ids vary here; the save
				// result is logged only on success.
				PlayRecord record = PlayRecord.Create(0, GameSaveData.GetRegularCoinCount(), 0, 0, 0, 0, 0, projectID, userID, false);
				record.Save(delegate(bool saved)
				{
					if(saved)
					{
						Debug.Log("Saved PlayRecord Game Over");
					}
				});
			}
			Audio.PlaySoundEffect("sfx_gameover");
		}
		previouslyEnabled = true;
		
	}

	private void UpdateForArcadeWithCheckpointReplay()
	{
		restartFromStart.SetActive(false);
		restartFromCheckPoint.SetActive(true);
	}

	private void Start()
	{
		// If no PageController object exists, the field keeps its inspector value.
		if(GameObject.Find("PageController"))
		{
			pageController = GameObject.Find("PageController").GetComponent<PPEditorController>();
		}
	}

	public void Exit()
	{
		if(!pressed)
		{
			pressed = true;
			if(CampaignGameStart.manager!= null) 
			{
				GameObject loading = Instantiate (Resources.Load ("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
				DontDestroyOnLoad(loading);
				
				loading.GetComponent<LoadingScreen>().StartLoadSceneDisable("TitleScreen");
			}
			
			// In test mode, leaving toggles test mode on the page controller and destroys this
			// window; otherwise the project is handed to AppStateManager before MyProjects loads.
			if(ArcadeGameStart.manager!= null) 
			{
				if (ArcadeGameStart.manager.isTestMode) 
				{
					pageController.ToggleTestMode();
					Destroy(gameObject);
				} 
				else 
				{
					GameObject loading = Instantiate (Resources.Load ("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
					DontDestroyOnLoad(loading);
					
					AppStateManager asm = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
					if(asm != null)
					{
						asm.currentProject = ArcadeGameStart.manager.levelBuilder.project;
					}
					
					loading.GetComponent<LoadingScreen>().StartLoadSceneDisable("MyProjects");
				}
			}
		}
	}

	public void RetryFromCheckPoint()
	{
		if (!pressed) 
		{
			pressed = true;
			
			// Acts only outside test mode and reloads ArcadeGameplay with the same project;
			// ArcadeGameStart.manager is assumed to exist here.
			if (!ArcadeGameStart.manager.isTestMode) 
			{
				GameObject loading = Instantiate (Resources.Load ("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
				DontDestroyOnLoad(loading);
				
				// Copy over campaign ID
				AppStateManager asm = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
				if(asm != null)
				{
					asm.currentProject = ArcadeGameStart.manager.levelBuilder.project;
				}
				
				loading.GetComponent<LoadingScreen>().StartLoadSceneDisable("ArcadeGameplay");
			} 
		}
	}
	public void Retry()
	{
		if (!pressed) 
		{
			pressed = true;
			
			if(CampaignGameStart.manager!= null) 
			{
				// Story save data is reset and reloaded before the loading screen starts, and
				// waitToFinish is set before StartLoadSceneDisable so the loader can read it.
				GameSaveData.ResetAndLoadStoryModeSaveData();

				GameObject loading = Instantiate (Resources.Load ("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
				DontDestroyOnLoad(loading);

				LoadingScreen.waitToFinish = true;
				loading.GetComponent<LoadingScreen>().StartLoadSceneDisable("StoryMode");
			}
			
			if(ArcadeGameStart.manager!= null) 
			{
				if (!ArcadeGameStart.manager.isTestMode) 
				{
					GameObject loading = Instantiate (Resources.Load ("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
					DontDestroyOnLoad(loading);
					
					// Copy over campaign ID
					AppStateManager asm = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
					if(asm != null)
					{
						asm.currentProject = ArcadeGameStart.manager.levelBuilder.project;
					}
					
					loading.GetComponent<LoadingScreen>().StartLoadSceneDisable("ArcadeGameplay");
				} 
				else 
				{
					StartCoroutine("ReplayTestMode");
				}
			}
		}
	}

	IEnumerator ReplayTestMode()
	{
		GameObject loadingPrefab = Instantiate (Resources.Load ("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
		loadingPrefab.GetComponent<LoadingScreen>().ShowLoadingScreen();

		yield return new WaitForSeconds(1);
		// Toggling twice ends in the starting mode after the page controller has left and
		// re-entered it.
		pageController.ToggleTestMode();
		pageController.ToggleTestMode();
		loadingPrefab.GetComponent<LoadingScreen>().HideLoadingScreen(true);

		// Waits until the end of the frame before hiding the editor camera and destroying this
		// window.
		yield return new WaitForEndOfFrame();
		if(pageController)
		{
			pageController.cameraEditor.SetActive(false);
		}
		Destroy(gameObject);
	}
	
	public void Achievements()
	{
	}
}
