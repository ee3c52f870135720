/*
 * Runs the create-room hub scene. Start hides the HUD and player and starts an intro coroutine: a
 * swap-in animation, then a tutorial dialogue, then the selection menu. Meanwhile it lays out one
 * ProjectButton per local project inside the import scroller. A ProjectButton calls back
 * SelectedProjectID, which saves the portal pair, computes the spawn point and loads
 * ArcadeGameplay. DrawLevel, after confirmation, loads CreateEditorMulti, and Exit loads
 * StoryMode. Every load goes through a loading-screen prefab kept alive with DontDestroyOnLoad.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CreateRoom : MonoBehaviour {
	
	public Animator finnHands;
	
	public GameObject playerCharacter;
	
	public tk2dSpriteAnimator swapInAnimator;
	
	public GameObject importLevelScroller;
	public GameObject importLevelScrollerContainer;
	
	public GameObject selectionMenu;
	
	public GameObject portal;
	
	public GameObject projectButtonPrefab;
	
	public GameObject scrollerTouchBlock;
	
	public tk2dUIScrollableArea projectsScroller;
	
	/// <summary>
	/// Guards Exit so that repeated taps start only one scene load.
	/// </summary>
	private bool pressed = false;
	
	/// <summary>
	/// These static values outlive scene loads. SelectedProjectID passes the portal IDs on as
	/// strings, and Exit uses fromPortalID as the portal to leave by; -1 is the default.
	/// </summary>
	public static string fromSheet = string.Empty;
	public static int fromPortalID = -1;
	
	public static string exitToSheet = string.Empty;
	public static int exitToPortalID = -1;
	
	private AppStateManager appStateManager;
	
	private CharacterName character;
	
	// Use this for initialization
	void Start () {
		
		Game.inCreateRoom = true;
		// The hero swapped in is the one the player came with, as the wheel last saved it.
		character = GameSaveData.GetLastCharacterUsed();
		
		GameHUD.manager.HideAll();
		playerCharacter.SetActive(false);
		// The portal's collider stays off while the intro plays.
		portal.GetComponent<BoxCollider2D>().enabled = false;
		
		// The coroutine's first step is a wait, so the button layout below still runs within this
		// Start.
		StartCoroutine("StartCreateRoom");
		
		
		List<HANProjectMetaData> metaDatas = new List<HANProjectMetaData>();
		
		foreach(string projectID in HANProject.MyLocalProjectIDs())
		{
			HANProjectMetaData metaData = HANProject.MetaDataForProjectID(projectID);
			
			// Inserting at index 0 reverses the order of the IDs: A, B, C becomes C, B, A.
			metaDatas.Insert(0, metaData);
			
		}
		
		int projectsCount = metaDatas.Count;
		float startingX = -6.5f;
		float startingY = 1.25f;
		float modifyX = 4.25f;
		float modifyY = -3.5f;
		// Buttons fill rows of four across X, moving down 3.5 units per row. maxColumnCount starts
		// at 1 and only grows when a later row index exceeds it.
		int maxColumnHeight = 4;
		int maxColumnCount = 1;
		
		for (int i = 0; i < projectsCount; i++)
		{
		
			// Worked example for i = 5: column = 5 % 4 = 1 and row = (5 - 1) / 4 = 1. That gives x
			// = 1 × 4.25 - 6.5 = -2.25 and y = 1.25 + 1 × -3.5 = -2.25.
			int column = (i % maxColumnHeight);
			int row = (i - column) / maxColumnHeight;
			
			if (row > maxColumnCount)
				maxColumnCount = row;
			
			float projectX = (column * modifyX) + startingX;
			float projectY = startingY + (row * modifyY);
			
			GameObject projectButton = (GameObject) GameObject.Instantiate(projectButtonPrefab) as GameObject;
		
			projectButton.SetActive(true);
			projectButton.GetComponent<ProjectButton>().projectID = metaDatas[i].projectID;
			projectButton.GetComponent<ProjectButton>().projectTitle.text = metaDatas[i].worldTitle.ToUpper();
			
			projectButton.GetComponent<ProjectButton>().createRoom = this;
	
			projectButton.transform.parent = importLevelScrollerContainer.transform;
			
			projectButton.transform.localPosition = new Vector3(projectX,projectY,0);
			
			projectButton.transform.localScale = new Vector3(0.85f,0.85f,0.85f);
			
		}
		
		// The content length is the number of rows times the row height.
		projectsScroller.ContentLength = ((projectsCount + maxColumnHeight - 1) / maxColumnHeight) * Mathf.Abs(modifyY);
		
	}
	
	/// <summary>
	/// Waits 1.2 seconds, then plays the swap-in clip at the player's position and polls every
	/// frame until it stops. It then reveals the player and hides the portal. The selection menu
	/// appears only after the tutorial dialogue finishes.
	/// </summary>
	IEnumerator StartCreateRoom()
	{
		yield return new WaitForSeconds(1.2f);
		portal.SetActive(true);
		swapInAnimator.gameObject.SetActive(true);
		swapInAnimator.gameObject.transform.position = playerCharacter.transform.position;
		// The clip name is the character name followed by "_SwapIn".
		tk2dSpriteAnimationClip clip = swapInAnimator.GetClipByName(character.ToString() + "_SwapIn");
		swapInAnimator.Play(clip);
		while (swapInAnimator.IsPlaying(clip))
		{
			yield return null;
		}
		
		swapInAnimator.gameObject.SetActive(false);
		playerCharacter.SetActive(true);
		portal.SetActive(false);
		
		yield return StartCoroutine(DialogueSystem.Play("CreateRoomTutorial", this));
		
		selectionMenu.SetActive(true);
		yield return new WaitForSeconds(1f);
		
	}
	
	public void SelectedProjectID(string projectID)
	{
		Game.createProjectID = projectID;
		
		HANProject project = HANProject.ProjectWithID(projectID);
		
		// Records the portal pair together with the chosen project before leaving for gameplay.
		GameSaveData.SetCreateRoomPortals (fromPortalID.ToString (), exitToPortalID.ToString (), projectID);
		
		HAN.WorldLocation startingLocation = project.StartingLocationForGameplay ();
		HAN.Sheet currentSheet = project.SheetWithID (startingLocation.sheetID);
		// The sheet origin is converted to world units. Despite the name sheetCenter, this is
		// origin × TILE_SIZE.
		Vector2 sheetCenter = new Vector2 (currentSheet.origin.column * Game.TILE_SIZE, currentSheet.origin.row * Game.TILE_SIZE);
		
		// Rows grow downward, so y subtracts. Example: origin (column 2, row 3) and location
		// (column 5, row 4) give x = 2T + 5T = 7T and y = 3T - 3T = 0, where T is TILE_SIZE.
		Vector3 spawnPosition = new Vector3 (sheetCenter.x + (startingLocation.sheetLocation.column) * Game.TILE_SIZE, 
			sheetCenter.y - (startingLocation.sheetLocation.row - 1) * Game.TILE_SIZE, 0);
		
		ArcadeGameStart.SpawnPosition = spawnPosition;
		// The AppStateManager is found lazily on first use and cached for later selections.
		if (appStateManager == null) {
			appStateManager = GameObject.Find ("AppStateManager").GetComponent<AppStateManager> ();
		}
		appStateManager.setCurrentProject (project);
		
		GameObject loadingPrefab = (GameObject)Instantiate (Resources.Load ("Prefabs/GUI/DoNotDestroyLoadingScreenGroup"))as GameObject;
		DontDestroyOnLoad (loadingPrefab);
		loadingPrefab.GetComponent<LoadingScreen>().StartLoadSceneDisable("ArcadeGameplay");
		
	}
	
	public void CloseImportLevel()
	{
		importLevelScroller.SetActive(false);
		selectionMenu.SetActive(true);
	}
	
	public void DrawLevel()
	{
		GameObject messagePopUpPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/MessagePopUp"))as GameObject;
        messagePopUpPrefab.transform.position = new Vector3(-964.060f, -996.5f, 0.5f);
        // The pop-up is placed at a fixed world position. Only a confirmation loads the editor
        // scene; cancelling only logs.
        messagePopUpPrefab.GetComponent<MessagePopUp>().Pop("DRAW NEW LEVEL", "Do you want to save your progress and exit to Create Mode?", (bool confirmed) => {
			if (confirmed)
			{
				GameObject loadingPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup"))as GameObject;
				DontDestroyOnLoad(loadingPrefab);
				loadingPrefab.GetComponent<LoadingScreen>().StartLoadSceneDisable("CreateEditorMulti");
			}
			else
			{
				Debug.Log("Cancel Draw Level");
			}
		});
	}
	
	public void ImportLevel()
	{
		selectionMenu.SetActive(false);
		importLevelScroller.SetActive(true);
	}
	
	public void Exit()
	{
		if (! pressed) {
			pressed = true;
			Game.inCreateRoom = false;
			Game.exitingCreatePortal = true;
			Game.exitPortalID = fromPortalID.ToString ();
			
			GameObject loadingPrefab = (GameObject)Instantiate (Resources.Load ("Prefabs/GUI/DoNotDestroyLoadingScreenGroup"))as GameObject;
			DontDestroyOnLoad (loadingPrefab);
			
			// Set before the load starts, so the loading screen reads it for this transition.
			LoadingScreen.waitToFinish = true;
			
			loadingPrefab.GetComponent<LoadingScreen> ().StartLoadSceneDisable ("StoryMode");
		}
		
	}
	
}
