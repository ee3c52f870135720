/*
 * Runs a play session for a built world as a MonoBehaviour that Awake registers in the static
 * manager field. Awake creates the gameplay roots, camera, object pool and controls, then wires up
 * the player services. Activate re-enables the root and calls BeginGame, which works out the test,
 * arcade or own-project mode, loads or resets save data, and picks the spawn point. BeginGame then
 * surrounds every sheet with edge colliders, a parallax backdrop and tiled walls, activates the
 * level objects, and starts the CheckLoadingFinished coroutine that reveals the player. While
 * gameActivate is set, LateUpdate records which sheet the active character is in; Deactivate
 * undoes all of this and hides the root until the next Activate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArcadeGameStart : MonoBehaviour, IGameStart
{
	
	/// <summary>
	/// Set to the latest instance in Awake, before anything else runs, so other code can reach the
	/// session through this field.
	/// </summary>
	public static ArcadeGameStart manager;
	//--references for start
	private CharacterName startingCharacter;
	
	//--normal references
	private PlayerInfo playerInfo;
	/// <summary>
	/// Created anew in BeginAwake and handed to BadServiceLocator by ref, so this field and
	/// BadServiceLocator.GetHotSwapWheel() point at the same wheel.
	/// </summary>
	private HotSwapWheel hotSwapWheel;
	/// <summary>
	/// If left unassigned in the Inspector, BeginGame looks it up by the object name
	/// "AppStateManager", so that object must exist in the scene.
	/// </summary>
	public AppStateManager appStateManager;
	public LevelBuilder levelBuilder;
	
	//--states
	public bool loadingFinished = false;
	/// <summary>
	/// Set by BeginGame when a PPEditorController sits on "PageController" or the scene is
	/// "CreateEditorMulti". In test mode no checkpoint spawn is used, the never-played reset is
	/// skipped, and inArcade stays false.
	/// </summary>
	public bool isTestMode = false;
	/// <summary>
	/// Only ever set to true in this class, either by the "MyProjects" scene or by a locally
	/// available world; nothing here sets it back to false.
	/// </summary>
	public bool isMyProject = false;
	/// <summary>
	/// True when the world's ID is not among the local project IDs and the session is not a test.
	/// It is passed to save-data loading and blocks both resets in BeginGame.
	/// </summary>
	public bool inArcade = false;
	
	//--parents
	private Transform root;
	/// <summary>
	/// Children of this object are destroyed by Deactivate, except objects named "CoroutineManager"
	/// or whose name contains "CharacterSwapper".
	/// </summary>
	private Transform dynamicGameplayElements;
	private Transform staticGameplayElements;
	/// <summary>
	/// InitGameplayRoots overwrites this with the camera it instantiates, so any value set in the
	/// Inspector is replaced during Awake.
	/// </summary>
	public GameObject tk2dCameraObject;
	
	//--movables
	private bool gameActivate = false;
	/// <summary>
	/// Time.time of the last sheet check in LateUpdate. It starts at 0, so the first check happens
	/// once the game has run for half a second.
	/// </summary>
	private float lastCheck;
	/// <summary>
	/// Holds a name of the form "Sheet-&lt;id&gt;". BeginGame clears it so that the first sheet
	/// found afterwards is always recorded as a visit.
	/// </summary>
	public string previousSheet;
		
	//--flags	
	private float TILE_SIZE = Game.TILE_SIZE;
	
	//--objects
	private GameObject drawingHand;
	
	//--Lists
	private PortalAT[] warpPortals;
	/// <summary>
	/// These arrays, like warpPortals above, are copies of the ObjectLookup.manager lists taken in
	/// ActivateObjects. Deactivate walks these same arrays, so objects that join the lookup later
	/// are not deactivated through them.
	/// </summary>
	private HazardPillarEmitter[] hazardPillars;
	private CheckPoint[] checkpointObjects;
	private Bob[] bobbingObjects;
	private CreateModeAnimationToggle[] animationToggle;
	private Lockable[] lockableObjects;
	private LockedChest[] lockedChests;
	private HazardBallEmitter[] hazardBallEmitter;
	private EndGamePortal[] endGamePortal;
	private Lockicade[] lockicade;
	private BossDoorTrigger[] bossDoorTriggers;
	private BossDoor[] bossDoorSpawners;
	private Switch[] switches;
	/// <summary>
	/// Starts empty. BeginGame replaces it with the five default characters and passes it to
	/// playerInfo.StartInit; the property below can also overwrite it.
	/// </summary>
	private CharacterName[] unlockedCharacters = new CharacterName[0];
	
	//-- Enemy Objects
	private BananaGuardAIActor[] bananaGuards;
	/// <summary>
	/// Enemy copies taken in ActivateObjects. Unlike the level objects, these are driven through
	/// ActivateSelf and DeactivateSelf.
	/// </summary>
	private BigSkeletonAIActor[] bigSkeletons;
	private BugBatAIActor[] bugBats;
	private CandyBatAIActor[] candyBats;
	private CupcakeAIActor[] cupCakes;
	private GunterAIActor[] gunters;
	private SkeletonAIActor[] skeletons;
	private WormAIActor[] worms;
	
	
	/// <summary>
	/// Lowest sheet bottom in world units across all sheets. -1 doubles as "unset": BeginGame
	/// resets it, and CreateColliderBoundariesToSheets takes the first sheet's value whenever it
	/// still reads -1.
	/// </summary>
	public float lowestSheetPosition = -1;
	/// <summary>
	/// The same lowest value kept per theme and indexed by (int)Theme, so theme values must stay
	/// below 9. BeginGame resets all nine slots to -1.
	/// </summary>
	public float[] lowestThemePosition = new float[9];
	/// <summary>
	/// Everything in this list is destroyed at the start of each BeginGame.
	/// </summary>
	public List<GameObject> gameEndScreens = new List<GameObject>();
	/// <summary>
	/// Holds one ParallaxPortal object per sheet. LateUpdate scans them and Deactivate destroys
	/// them; the wall sprites are their children, so the walls go with them.
	/// </summary>
	private List<GameObject> parallaxPortals = new List<GameObject>();
	/// <summary>
	/// The edge colliders from CreateCollider have no parent, so Deactivate can only find and
	/// destroy them through this list.
	/// </summary>
	private List<GameObject> createdSheetColliders = new List<GameObject>();
	
	/// <summary>
	/// Static, so its value carries over from one session to the next. BeginGame either replaces x
	/// and y with the last checkpoint's position or moves y down by one TILE_SIZE; z is kept in
	/// both cases.
	/// </summary>
	public static Vector3 SpawnPosition = Vector3.zero;

	/// <summary>
	/// The singleton is registered first and the roots are built before BeginAwake, so the camera
	/// and ObjectLookup already exist by the time BeginGame needs them.
	/// </summary>
	public void Awake()
	{
		manager = this;
		InitGameplayRoots();
		BeginAwake();
	}
	
	/// <summary>
	/// Fetches playerInfo, registers a fresh HotSwapWheel, then calls AwakeInit. This must complete
	/// before BeginGame, which uses both objects without waiting.
	/// </summary>
	public void BeginAwake()
	{
		playerInfo = BadServiceLocator.GetPlayerInfo();
		hotSwapWheel = ScriptableObject.CreateInstance<HotSwapWheel>();
		BadServiceLocator.ProvideHotSwapWheel(ref hotSwapWheel);
		playerInfo.AwakeInit();
		
	}
	
	//handle case for android device screen off/on
	public void OnApplicationPause(bool isPaused)
	{
		// Acts only when the app is going into pause, the HUD pause button is showing, and the
		// game is not paused already. It then clicks that button through tk2dUIItem, so the same
		// handler runs as for a tap.
		if (GameHUD.manager != null && isPaused && GameHUD.manager.pauseButton != null && GameHUD.manager.pauseButton.activeInHierarchy && !Pause.isPaused)
		{
			GameHUD.manager.pauseButton.GetComponent<tk2dUIItem>().SimulateClick();
		}	
	}

	/// <summary>
	/// Runs on every Activate. It resets the static play flags, determines the mode, prepares save
	/// data and the spawn point, builds the sheet boundaries, sets up the camera and music, starts
	/// the player, and finally calls LoadObjects. Each step feeds the next, so their order matters.
	/// </summary>
	public void BeginGame()
	{
		// Static flags belonging to other classes are reset here, so a pause or an open checkpoint
		// window from the last run does not carry into this one.
		loadingFinished = false;
		isTestMode = false;
		inArcade = false;
		PlayerMove.pauseMovement = false;
		CheckPointWindow.isOpen = false;
		Pause.isPaused = false;

		// Removes end screens left over from the previous run.
		foreach(GameObject go in gameEndScreens)
		{
			Destroy(go);
		}

		//Get Testmode
		GameObject ppController = GameObject.Find("PageController");
		// A PageController holding a PPEditorController means play was started from the editor.
		if(ppController)
		{
			PPEditorController ppe = ppController.GetComponent<PPEditorController>();
			if(ppe != null)
			{
				isTestMode = true;	
			}
		}

		//If in Multiplayer, check for testmode
		if(Application.loadedLevelName == "CreateEditorMulti")
		{
			isTestMode = true;
		}
		
		// The HUD stays hidden until CheckLoadingFinished calls ShowAll once characters and
		// portraits have loaded.
		GameHUD.manager.HideAll();

		if(Application.loadedLevelName == "MyProjects")
		{
			isMyProject = true;
		}
		
		if(appStateManager == null)
		{
			// Must be present if HeyMandy doesn't start from the start with all prefabs in the scene.
			appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		}
		
		// The LevelBuilder singleton supplies the project used for the rest of this method.
		levelBuilder = LevelBuilder.instance;
		
		// The project ID serves as the world folder key. If a local copy of the world exists, the
		// session counts as the player's own project.
		string selectedWorldDirectory = levelBuilder.project.ProjectID();
		if (HANProject.IsWorldAvailableLocally(selectedWorldDirectory))
		{
			isMyProject = true;
		}
		
		// A world that is not one of the local project IDs, and is not being tested, is treated as
		// an arcade world.
		if(!PPUtil.ArrayContains(HANProject.MyLocalProjectIDs(), selectedWorldDirectory) && !isTestMode)
		{
			//if not from MyProjects save data, then must have come from world thumbnail
			inArcade = true;
		}
		
		//set up games data
		GameSaveData.ResetAndLoadSaveDataForWorld(levelBuilder.project.ProjectID(), inArcade);
		// This runs after loading. An unfinished world the player has already played outside the
		// arcade is reset with false, and a never-played world outside test mode and the arcade is
		// reset with true. Arcade runs always keep the data just loaded.
		if(levelBuilder.project.isComplete() == false && GameSaveData.SaveData.hasPlayedWorld == true && inArcade == false)
		{
			Debug.LogError("RESET DATA");
			GameSaveData.ResetWorldData(levelBuilder.project.ProjectID(), false);
		}
		else if(GameSaveData.SaveData.hasPlayedWorld == false && isTestMode == false && inArcade == false)
		{
			Debug.LogError("RESET DATA");
			GameSaveData.ResetWorldData(levelBuilder.project.ProjectID(), true);
		}

		//get inventory
		if(playerInfo != null)
		{
			// The inventory is read here after the save data is settled, and read again in
			// CheckLoadingFinished once loading is done.
			playerInfo.RefreshInventory();	
		}
		
		//Override starting position if we have a checkpoint visited
		bool overridePosition = false;
		// A checkpoint spawn needs at least one saved checkpoint, the player not in the create
		// room, no test mode, and a non-empty name for the last checkpoint visited.
		if(GameSaveData.GetCheckPointCount() > 0 && Game.inCreateRoom == false && !isTestMode && GameSaveData.SaveData.lastCheckPointVisited != string.Empty)
		{
			Vector2 lastCheckpointLocation = GameSaveData.GetPositionForLastCheckPointVisited();
			
			// A returned Vector2.zero is taken to mean "no position", so a checkpoint placed
			// exactly at the origin is never used as a spawn.
			if(lastCheckpointLocation != Vector2.zero)
			{
				// Set only when spawning at a checkpoint. The CheckPoint class reads this flag.
				CheckPoint.ignoreFirstTouch = true;
				overridePosition = true;
				SpawnPosition = new Vector3 (lastCheckpointLocation.x, lastCheckpointLocation.y, SpawnPosition.z); 
			}
		}

		//Lift the first position up for character spawn
		if(overridePosition == false)
		{
			// Example with TILE_SIZE written T: a SpawnPosition of (5, -3, 0) becomes (5, -3 - T,
			// 0). Because the field is static, this is applied to whatever value it currently
			// holds.
			SpawnPosition = new Vector3(SpawnPosition.x, SpawnPosition.y - TILE_SIZE, SpawnPosition.z);
		}
		
		// Placeholder only; the next lines replace it with the starting sheet's land theme.
		Theme t = Theme.Grasslands;
		lowestSheetPosition = -1;
		// Nine slots, matching the size of lowestThemePosition.
		for(int i = 0; i <= 8; ++i)
		{
			lowestThemePosition[i] = -1;
		}
		
		// The starting sheet's theme selects which parallax stays on and which music plays.
		HAN.Sheet sheet = levelBuilder.project.StartingSheet();
		t = (Theme)sheet.themeChoices.landTheme.theme;
		previousSheet = "";							
		// This must run before the parallax calls below, so the portals and walls for every sheet
		// already exist when parallax is turned off and the camera sets it up.
		CreateColliderBoundariesToSheets();
		ParallaxPortal.TurnOffAllParallaxExceptTheme(t);
		
		// The camera is placed at the spawn point now, and again in CheckLoadingFinished after the
		// player has been started.
		tk2dCameraObject.GetComponent<CameraController>().enabled = true;
		tk2dCameraObject.GetComponent<CameraController>().MoveCameraImmediately(SpawnPosition);
		tk2dCameraObject.GetComponent<CameraController>().SetupParallax();
		tk2dCameraObject.GetComponent<CameraController>().ResetParallax(false);
		
		// Themes without a case here, if there are any, start no new music.
		switch(t)
		{
			case Theme.DesignMode: 		SoundManager.PlayConnection("GrassLands"); 		break;
			case Theme.Grasslands: 		SoundManager.PlayConnection("GrassLands"); 		break;
			case Theme.CandyKingdom: 	SoundManager.PlayConnection("CandyKingdom"); 		break;
			case Theme.IceKingdom: 		SoundManager.PlayConnection("IceKingdom"); 		break;
			case Theme.Dungeon: 		SoundManager.PlayConnection("Dungeon");	 		break;
			case Theme.Nightosphere: 	SoundManager.PlayConnection("Nightosphere"); 		break;
			case Theme.DoodleKingdom:	SoundManager.PlayConnection("DoodleKingdom"); 	break;
		}
		
		// Stored in the field, so StartInit and CheckLoadingFinished use the same character.
		startingCharacter = CharacterNameForHeroType(levelBuilder.project.GetStartingCharacter());
		// The same five characters are unlocked every time, whatever the project says.
		unlockedCharacters = new CharacterName[]{CharacterName.Finn, CharacterName.Jake, CharacterName.IceKing, CharacterName.BMO, CharacterName.FlamePrincess};
		playerInfo.StartInit(unlockedCharacters, startingCharacter);
		
		// LoadObjects must come last, because it activates objects inside the sheets built above
		// and then starts the loading coroutine.
		LoadObjects();
	}
	
	#region stuff from Game.cs
	/// <summary>
	/// Maps the project's hero type to a playable CharacterName. Any value without a case falls
	/// back to CharacterName.Finn.
	/// </summary>
	private CharacterName CharacterNameForHeroType(HAN.HeroType heroType)
    {
        switch (heroType)
        {
            case HAN.HeroType.FINN:             return CharacterName.Finn;
            case HAN.HeroType.JAKE:             return CharacterName.Jake;
            case HAN.HeroType.ICE_KING:         return CharacterName.IceKing;
            case HAN.HeroType.BMO:              return CharacterName.BMO;
            case HAN.HeroType.FLAME_PRINCESS:   return CharacterName.FlamePrincess;
            case HAN.HeroType.MARCELINE:        return CharacterName.Marcelene;
            case HAN.HeroType.FIONA_CAKE:       return CharacterName.FionaCake;
        }
        
        return CharacterName.Finn;
    }
	
	/// <summary>
	/// Initialises the wheel, activates level objects, then restarts the loading coroutine.
	/// StopCoroutine with a string only stops coroutines started by name, which matches the
	/// StartCoroutine call here, so at most one copy of CheckLoadingFinished runs.
	/// </summary>
	private void LoadObjects()
	{
		hotSwapWheel.Init();
		ActivateObjects();
		StopCoroutine("CheckLoadingFinished");
		StartCoroutine("CheckLoadingFinished");
    }
	
	/// <summary>
	/// Waits until characters and portraits have loaded, then shows the HUD, refreshes inventory
	/// and counters, starts the chosen character at SpawnPosition, and resets the camera. It then
	/// hides that character while unused assets are freed and the drawing hand loads, plays the
	/// sketch sound, runs the wheel's SwapIn, shows the character again, and finally ends the
	/// loading screen.
	/// </summary>
	private IEnumerator CheckLoadingFinished()
	{		
		while(!playerInfo.finishedLoadingCharacters || !hotSwapWheel.finishedLoadingPortraits) yield return null;
			
		GameHUD.manager.ShowAll();
		
		//get inventory
		if(playerInfo != null)
		{
			playerInfo.RefreshInventory();
		}
		
		GameHUD.manager.UpdateCounters();
		// This runs after the HUD counters are updated, so the unlock check sees the refreshed
		// inventory.
		playerInfo.CheckUnlockedCharacters();

		// Reads the startingCharacter field, which BeginGame sets from the project.
		playerInfo.StartWithCharacter(SpawnPosition, startingCharacter);
		Messenger.Broadcast<CharacterName>("SetButtonPortrait", startingCharacter);
		
		tk2dCameraObject.GetComponent<CameraController>().MoveCameraImmediately(SpawnPosition);
		tk2dCameraObject.GetComponent<CameraController>().SetupParallax();
		tk2dCameraObject.GetComponent<CameraController>().ResetParallax(false);	
		
		// The started character is looked up by name and switched off, so it stays hidden until
		// SwapIn finishes below.
		GameObject player;
		BadServiceLocator.GetPlayerInfo().GetCharacterList().TryGetValue(startingCharacter, out player);
		player.SetActive(false);
		
		//Unload resources and load some prefabs
		yield return Resources.UnloadUnusedAssets();
		yield return new WaitForSeconds(0.6f);
		
		// The drawing-hand prefab loads asynchronously, and the yield waits until the asset is
		// ready before it is instantiated.
		ResourceRequest request1 = Resources.LoadAsync("Prefabs/GUI/DrawInCharacter");
		yield return request1;
		drawingHand = Instantiate(request1.asset) as GameObject;

		// Set once the drawing hand exists but before the intro delay and the swap-in, so code
		// reading this flag can run while the character is still hidden.
		loadingFinished = true;

		yield return new WaitForSeconds(0.85f);
		
		Audio.PlaySoundEffect("sfx_introtutorial_sketchinsound");
		
		// The yield makes this coroutine wait for the whole SwapIn coroutine before the character
		// is shown again.
		yield return StartCoroutine(BadServiceLocator.GetHotSwapWheel().SwapIn(startingCharacter, true));
		
		player.SetActive(true);

		if (LoadingScreen.manager)
			LoadingScreen.manager.FinishLoading();
	}

    /// <summary>
    /// Records sheet visits. While gameActivate is true, and at most once every half second, it
    /// finds the portal rectangle that contains the active character. When that sheet differs from
    /// previousSheet, it is added to the canvas visits in the save data.
    /// </summary>
    void LateUpdate() 
    {
        if(gameActivate && Time.time - lastCheck > 0.5f)// 1/2 second after awake
        {
            lastCheck = Time.time;
            
            // Skips the check until loading has finished and the wheel has an active character.
            if(hotSwapWheel && playerInfo && hotSwapWheel.finishedLoadingPortraits && playerInfo.finishedLoadingCharacters && BadServiceLocator.GetHotSwapWheel().activeCharacter != null)
            {
                Vector3 currentPos = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform.position;
                string foundSheet = "";
                foreach(GameObject portalGO in parallaxPortals)
				{	
                    Vector2 rectSize = portalGO.GetComponent<ParallaxPortal>().rectSizeScaled;
                    // Despite its name, this point is the portal's upper-left corner: the centre
                    // minus half the width in x, plus half the height in y.
                    Vector3 bottomLeftCorner = portalGO.transform.position + new Vector3((-rectSize.x/2),(rectSize.y/2),0);//refactored to support upper left origin
                
                    // The test is strict on every side. Example: a portal centred at (0,0) with
                    // rectSizeScaled (10,6) has its corner at (-5,3) and accepts -5<x<5 and
                    // -3<y<3. If portals overlap, the last match in the list wins.
                    if(currentPos.x > bottomLeftCorner.x && currentPos.x < bottomLeftCorner.x + rectSize.x && currentPos.y  > bottomLeftCorner.y - rectSize.y && currentPos.y  < bottomLeftCorner.y) {
                        foundSheet = portalGO.GetComponent<ParallaxPortal>().sheetName;
                    }
                }
                // When the character is outside every portal, previousSheet is left unchanged, so
                // coming back into the same sheet is not counted again.
                if(foundSheet != previousSheet && foundSheet != "") 
                {
                    GameSaveData.AddToCanvasVisits(foundSheet);
                    previousSheet = foundSheet;
                }
            }
        }
    }
	
	/// <summary>
	/// Sets gameActivate, which also turns on LateUpdate tracking. It then copies each ObjectLookup
	/// list into its field array and activates every entry: level objects through Activate, enemies
	/// through ActivateSelf. The copies are what Deactivate later walks.
	/// </summary>
	private void ActivateObjects()
	{
		gameActivate = true;
		//Warp Portals

		switches = ObjectLookup.manager.switches.ToArray();

		if( switches != null )
		{
			for( int i = 0; i < switches.Length; ++i)
			{
				switches[i].Activate();
			}
		}

		bossDoorTriggers = ObjectLookup.manager.bossDoorTriggers.ToArray();

		if( bossDoorTriggers != null )
		{
			for(int i = 0; i < bossDoorTriggers.Length; ++i)
			{
				bossDoorTriggers[i].Activate();
			}
		}

		bossDoorSpawners = ObjectLookup.manager.bossDoorSpawners.ToArray();

		if( bossDoorSpawners != null )
		{
			for(int i = 0; i < bossDoorSpawners.Length; ++i)
			{
				bossDoorSpawners[i].Activate();
			}
		}
		
		warpPortals = ObjectLookup.manager.warpPortals.ToArray();
		
		if( warpPortals != null )
		{
			for(int i = 0; i < warpPortals.Length; ++i)
			{
				warpPortals[i].Activate();
			}
		}
		
		//Hazard Pillars
		hazardPillars = ObjectLookup.manager.hazardPillars.ToArray();
		
		if( hazardPillars != null )
		{
			for(int i = 0; i < hazardPillars.Length; ++i)
			{
				hazardPillars[i].Activate();
			}
		}
		
		//--CheckPoints
		checkpointObjects = ObjectLookup.manager.checkpointObjects.ToArray();
		
		if( checkpointObjects != null )
		{
			for(int i = 0; i < checkpointObjects.Length; ++i)
			{
				checkpointObjects[i].Activate();
			}
		}

		//--Lockicade
		lockicade= ObjectLookup.manager.lockicade.ToArray();
		
		if( lockicade != null )
		{
			for(int i = 0; i < lockicade.Length; ++i)
			{
				lockicade[i].Activate();
			}
		}
		
		//--BOB
		bobbingObjects= ObjectLookup.manager.bobbingObjects.ToArray();
		
		if( bobbingObjects != null )
		{
			for(int i = 0; i < bobbingObjects.Length; ++i)
			{
				bobbingObjects[i].Activate();
			}
		}
		
		//--ANIM_TOGGLE
		animationToggle= ObjectLookup.manager.animationToggle.ToArray();
		
		if( animationToggle != null )
		{
			for(int i = 0; i < animationToggle.Length; ++i)
			{
				animationToggle[i].Activate();
			}
		}
		
		//--lockables
		lockableObjects = ObjectLookup.manager.lockableObjects.ToArray();

		if(lockableObjects != null)
		{
			for(int i = 0; i < lockableObjects.Length; i++)
			{
				lockableObjects[i].Activate();
			}
		}

		lockedChests = ObjectLookup.manager.lockedChests.ToArray();
		
		if(lockedChests != null)
		{
			for(int i = 0; i < lockedChests.Length; ++i)
			{
				lockedChests[i].Activate();
			}
		}

		//--hazard ball emitters
		hazardBallEmitter = ObjectLookup.manager.hazardBallEmitter.ToArray();
		
		if(hazardBallEmitter != null)
		{
			for(int i = 0; i < hazardBallEmitter.Length; ++i)
			{
				hazardBallEmitter[i].Activate();
			}
		}
		
		//--endGamePortal
		endGamePortal = ObjectLookup.manager.endGamePortal.ToArray();
		
		if(endGamePortal != null)
		{
			for(int i = 0; i < endGamePortal.Length; ++i)
			{
				endGamePortal[i].Activate();
			}
		}

		// Enemies are activated after all the level objects.
		bananaGuards = ObjectLookup.manager.bananaGuards.ToArray();

		if(bananaGuards != null)
		{
			for(int i=0; i<bananaGuards.Length; ++i)
			{
				bananaGuards[i].ActivateSelf();
			}
		}

		bigSkeletons = ObjectLookup.manager.bigSkeletons.ToArray();

		if(bigSkeletons != null)
		{
			for(int i=0; i<bigSkeletons.Length; ++i)
			{
				bigSkeletons[i].ActivateSelf();
			}
		}

		bugBats = ObjectLookup.manager.bugBats.ToArray();

		if(bugBats != null)
		{
			for(int i=0; i<bugBats.Length; ++i)
			{
				bugBats[i].ActivateSelf();
			}
		}

		candyBats = ObjectLookup.manager.candyBats.ToArray();

		if(candyBats != null)
		{
			for(int i=0; i<candyBats.Length; ++i)
			{
				candyBats[i].ActivateSelf();
			}
		}

		cupCakes = ObjectLookup.manager.cupCakes.ToArray();

		if(cupCakes != null)
		{
			for(int i=0; i<cupCakes.Length; ++i)
			{
				cupCakes[i].ActivateSelf();
			}
		}

		gunters = ObjectLookup.manager.gunters.ToArray();

		if(gunters != null)
		{
			for(int i=0; i<gunters.Length; ++i)
			{
				gunters[i].ActivateSelf();
			}
		}

		skeletons = ObjectLookup.manager.skeletons.ToArray();

		if(skeletons != null)
		{
			for(int i=0; i<skeletons.Length; ++i)
			{
				skeletons[i].ActivateSelf();
			}
		}

		worms = ObjectLookup.manager.worms.ToArray();

		if(worms != null)
		{
			for(int i=0; i<worms.Length; ++i)
			{
				worms[i].ActivateSelf();
			}
		}


		lockedChests = ObjectLookup.manager.lockedChests.ToArray();
		
		if(lockedChests != null)
		{
			for(int i = 0; i < lockedChests.Length; ++i)
			{
				lockedChests[i].Activate();
			}
		}
	}
	
	/// <summary>
	/// Finds or creates the three root objects and makes sure the root has an ObjectLookup. It then
	/// instantiates the camera, object pool and UI camera prefabs, adds a Controls object, and
	/// parents them all under the static and dynamic roots.
	/// </summary>
	private void InitGameplayRoots()
	{
		GameObject rootObject = GameObject.Find("_GAMEPLAY_ROOT");
		
		if(rootObject == null) rootObject = new GameObject("_GAMEPLAY_ROOT");
		// ObjectLookup must live on the root, because ActivateObjects reads its lists through
		// ObjectLookup.manager.
		if(rootObject.GetComponent<ObjectLookup>() == null) rootObject.AddComponent<ObjectLookup>();
		root = rootObject.transform;
		
		GameObject dynamicGameParentObject = GameObject.Find("_DYNAMIC_GAMEPLAY_ELEMENTS");
		
		if(dynamicGameParentObject == null) dynamicGameParentObject = new GameObject("_DYNAMIC_GAMEPLAY_ELEMENTS");
		dynamicGameplayElements = dynamicGameParentObject.transform;
		// Both containers sit under the root, so the root.gameObject.SetActive calls in Deactivate
		// and Activate hide and show them together.
		dynamicGameplayElements.parent = root.transform;
		
		GameObject staticGameParentObject = GameObject.Find("_STATIC_GAMEPLAY_ELEMENTS");
		
		if(staticGameParentObject == null) staticGameParentObject = new GameObject("_STATIC_GAMEPLAY_ELEMENTS");
		staticGameplayElements = staticGameParentObject.transform;
		staticGameplayElements.parent = root.transform;

		// Removing "(Clone)" leaves each instance with the same name as its prefab.
		GameObject tk2dObject = Instantiate(Resources.Load("Prefabs/Mandatory/tk2dCamera")) as GameObject;
		tk2dObject.name = tk2dObject.name.Replace("(Clone)", string.Empty);

		GameObject poolObject = Instantiate(Resources.Load("Prefabs/Mandatory/_ObjectPool")) as GameObject;
		poolObject.name = poolObject.name.Replace("(Clone)", string.Empty);

		GameObject tk2uiObject = Instantiate(Resources.Load("Prefabs/UI/tk2dUICamera")) as GameObject;
		tk2uiObject.name = tk2uiObject.name.Replace("(Clone)", string.Empty);
		
		GameObject controlsObject = new GameObject("Controls");
		controlsObject.AddComponent<Controls>();
		
		tk2dObject.transform.parent = staticGameplayElements;
		// The pool sits under the dynamic root, which Deactivate clears and hides.
		poolObject.transform.parent = dynamicGameplayElements;
		tk2uiObject.transform.parent = staticGameplayElements;
		controlsObject.transform.parent = staticGameplayElements;
		
		// From here on the camera controller is reached through this field.
		tk2dCameraObject = tk2dObject;
	}
	
	/// <summary>
	/// For every sheet, works out which edges have no neighbouring sheet. Each open edge gets a
	/// BoxCollider2D edge and a tiled wall sprite. The method also creates a ParallaxPortal behind
	/// the sheet and updates the lowest-position values. Rows count downward from origin.row, and
	/// columns count rightward from origin.column.
	/// </summary>
	public void CreateColliderBoundariesToSheets()
	{
		Debug.Log("Creating Collider Boundaries...");
		// This local is found by the object name "LevelBuilder" and hides the levelBuilder field
		// inside this method.
		LevelBuilder levelBuilder = GameObject.Find("LevelBuilder").GetComponent<LevelBuilder>();

		levelBuilder.project.EnumerateAllWorldSheets((HAN.World.SheetCallback)(
			delegate(ref HAN.Sheet sheet)
			{
				// Every edge starts open. A neighbour can only close an edge by setting its flag
				// to false, so a sheet with no neighbours keeps all eight flags true.
				bool createLeftCollider = true;
				bool createLeftDownCollider = true;
				bool createRightCollider = true;
				bool createRightDownCollider = true;
				bool createTopLeftCollider = true;
				bool createTopRightCollider = true;
				bool createDownLeftCollider = true;
				bool createDownRightCollider = true;

				HAN.Sheet originalSheet = sheet;
				levelBuilder.project.EnumerateSheetsNeighboringSheet(originalSheet, (HAN.World.SheetCallback)(
					delegate(ref HAN.Sheet neighborSheet)
					{
						// Left edge: the cell just left of the sheet in its top row.
						if(DoesSheetContainsCoordinate(neighborSheet, originalSheet.origin.row, originalSheet.origin.column - 1)) 
						{
							createLeftCollider = false;
						}
						
						// Right edge: the cell just right of the sheet in its top row.
						if(DoesSheetContainsCoordinate(neighborSheet, originalSheet.origin.row, originalSheet.origin.column + originalSheet.size().columns)) 
						{
							createRightCollider = false;
						}
						
						// Top edge: the cell directly above the sheet's first column.
						if(DoesSheetContainsCoordinate(neighborSheet, originalSheet.origin.row + 1, originalSheet.origin.column)) 
						{
							createTopLeftCollider = false;
						}
						
						if(DoesSheetContainsCoordinate(neighborSheet, originalSheet.origin.row - originalSheet.size().rows - 1, originalSheet.origin.column)) 
						{
							createDownLeftCollider = false;
						}
						

						// Sheets taller than 20 rows are treated as two halves. The lower half is
						// probed 21 rows below the top, on each side.
						if(originalSheet.size().rows > 20)
						{
							if(DoesSheetContainsCoordinate(neighborSheet, originalSheet.origin.row - 21, originalSheet.origin.column - 1)) 
							{
								createLeftDownCollider = false;
							}
							
							if(DoesSheetContainsCoordinate(neighborSheet, originalSheet.origin.row - 21, originalSheet.origin.column + originalSheet.size().columns)) 
							{
								createRightDownCollider = false;
							}	
						}
						else
						{
							// A short sheet never has a separate lower half, so any neighbour it
							// has clears the lower-side flags.
							createLeftDownCollider = false;
							createRightDownCollider = false;
						}
						


						// Sheets wider than 20 columns also have a right half, probed at column
						// offset 21 above and below the sheet.
						if(originalSheet.size().columns > 20)
						{
							if(DoesSheetContainsCoordinate(neighborSheet, originalSheet.origin.row + 1, originalSheet.origin.column + 21)) 
							{
								createTopRightCollider = false;
							}
							
							if(DoesSheetContainsCoordinate(neighborSheet, originalSheet.origin.row - originalSheet.size().rows - 1, originalSheet.origin.column + 21)) 
							{
								createDownRightCollider = false;
							}
						}
						else
						{
							createTopRightCollider = false;
							createDownRightCollider = false;
						}
					}
				));
				
				//create left collider
				if(createLeftCollider && createLeftDownCollider)
				{
					// Full-height left wall. With TILE_SIZE written T, origin (row 0, column 5)
					// and 20 rows, the centre is (4T, -9.5T) and the size is (T, 20T). Integer
					// rows/2 keeps the centre on tile rows.
					Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) - (TILE_SIZE),
					                                  (originalSheet.origin.row * TILE_SIZE) - ((originalSheet.size().rows / 2) * TILE_SIZE) + (TILE_SIZE / 2));
					
					Vector2 newSize = new Vector2(TILE_SIZE, TILE_SIZE * originalSheet.size().rows);						 
					CreateCollider(newPosition, newSize, originalSheet.sheetID);
				}
				else if(createLeftCollider && !createLeftDownCollider)
				{
					// Only the upper left half is open. For a sheet of 40 rows at row 0, the
					// centre y is -10T+0.5T and the height is 20T, which covers rows 0 to -19.
					if(originalSheet.size().rows > 20)
					{
						Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) - (TILE_SIZE),
						                                  (originalSheet.origin.row * TILE_SIZE) - ((originalSheet.size().rows * 0.25f) * TILE_SIZE) + (TILE_SIZE / 2));
						
						Vector2 newSize = new Vector2(TILE_SIZE, TILE_SIZE * (originalSheet.size().rows / 2f));						 
						CreateCollider(newPosition, newSize, originalSheet.sheetID);						
					}
					else
					{
						Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) - (TILE_SIZE),
						                                  (originalSheet.origin.row * TILE_SIZE) - ((originalSheet.size().rows / 2) * TILE_SIZE) + (TILE_SIZE / 2));
						
						Vector2 newSize = new Vector2(TILE_SIZE, TILE_SIZE * originalSheet.size().rows);						 
						CreateCollider(newPosition, newSize, originalSheet.sheetID);							
					}
				}
				else if(!createLeftCollider && createLeftDownCollider)
				{
					// Only the lower left half is open. For 40 rows the centre y is -30T+0.5T with
					// height 20T, which covers rows -20 to -39.
					Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) - (TILE_SIZE),
					                                  (originalSheet.origin.row * TILE_SIZE) - ((originalSheet.size().rows * 0.75f) * TILE_SIZE) + (TILE_SIZE / 2));
					
					Vector2 newSize = new Vector2(TILE_SIZE, TILE_SIZE * (originalSheet.size().rows/2));						 
					CreateCollider(newPosition, newSize, originalSheet.sheetID);
				}
				
				//create right collider
				if(createRightCollider && createRightDownCollider)
				{
					// The right side mirrors the left, with x set one tile past the last column.
					Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) + (originalSheet.size().columns * TILE_SIZE),
					                                  (originalSheet.origin.row * TILE_SIZE) - ((originalSheet.size().rows / 2) * TILE_SIZE) + (TILE_SIZE / 2));
					
					Vector2 newSize = new Vector2(TILE_SIZE, TILE_SIZE * originalSheet.size().rows);						 
					CreateCollider(newPosition, newSize, originalSheet.sheetID);						
				}
				else if(createRightCollider && !createRightDownCollider)
				{
					if(originalSheet.size().rows > 20)
					{
						Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) + (originalSheet.size().columns * TILE_SIZE),
						                                  (originalSheet.origin.row * TILE_SIZE) - ((originalSheet.size().rows * 0.25f) * TILE_SIZE) + (TILE_SIZE / 2));
						
						Vector2 newSize = new Vector2(TILE_SIZE, TILE_SIZE * (originalSheet.size().rows / 2f));						 
						CreateCollider(newPosition, newSize, originalSheet.sheetID);						
					}
					else
					{
						Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) + (originalSheet.size().columns * TILE_SIZE),
						                                  (originalSheet.origin.row * TILE_SIZE) - ((originalSheet.size().rows / 2) * TILE_SIZE) + (TILE_SIZE / 2));
						
						Vector2 newSize = new Vector2(TILE_SIZE, TILE_SIZE * originalSheet.size().rows);						 
						CreateCollider(newPosition, newSize, originalSheet.sheetID);							
					}
				}
				else if(!createRightCollider && createRightDownCollider)
				{
					Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) + (originalSheet.size().columns * TILE_SIZE),
					                                  (originalSheet.origin.row * TILE_SIZE) - ((originalSheet.size().rows * 0.75f) * TILE_SIZE) + (TILE_SIZE / 2));
					
					Vector2 newSize = new Vector2(TILE_SIZE, TILE_SIZE * (originalSheet.size().rows/2));						 
					CreateCollider(newPosition, newSize, originalSheet.sheetID);
				}
				
				//create top collider
				if(createTopLeftCollider && createTopRightCollider)
				{
					// Full-width top wall. With origin column 0 and 30 columns, the centre is
					// (14.5T, (row+1)T) and the width is 30T.
					Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) + ((originalSheet.size().columns / 2) * TILE_SIZE) - (TILE_SIZE/2), 
					                                  (originalSheet.origin.row * TILE_SIZE) + (TILE_SIZE));
					
					Vector2 newSize = new Vector2(TILE_SIZE * originalSheet.size().columns, TILE_SIZE);						 
					CreateCollider(newPosition, newSize, originalSheet.sheetID);							
				}
				else if(createTopLeftCollider && !createTopRightCollider)
				{
					// If the sheet is 20 columns or narrower, an open top still gets the full
					// width.
					if(originalSheet.size().columns > 20)
					{
						Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) + ((originalSheet.size().columns * 0.25f) * TILE_SIZE) - (TILE_SIZE/2), 
						                                  (originalSheet.origin.row * TILE_SIZE) + (TILE_SIZE));
						
						Vector2 newSize = new Vector2(TILE_SIZE * (originalSheet.size().columns / 2), TILE_SIZE);						 
						CreateCollider(newPosition, newSize, originalSheet.sheetID);						
					}
					else
					{
						Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) + ((originalSheet.size().columns / 2) * TILE_SIZE) - (TILE_SIZE/2), 
						                                  (originalSheet.origin.row * TILE_SIZE) + (TILE_SIZE));
						
						Vector2 newSize = new Vector2(TILE_SIZE * originalSheet.size().columns, TILE_SIZE);						 
						CreateCollider(newPosition, newSize, originalSheet.sheetID);							
					}
				}
				else if(!createTopLeftCollider && createTopRightCollider)
				{
					Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) + ((originalSheet.size().columns * 0.75f) * TILE_SIZE) - (TILE_SIZE/2), 
					                                  (originalSheet.origin.row * TILE_SIZE) + (TILE_SIZE));
					
					Vector2 newSize = new Vector2(TILE_SIZE * (originalSheet.size().columns / 2), TILE_SIZE);						 
					CreateCollider(newPosition, newSize, originalSheet.sheetID);					
				}
				
				
				//create down collider
				if(createDownLeftCollider && createDownRightCollider)
				{
					// Bottom wall placed one row below the bottom row, (row - rows)T, using the
					// same horizontal rules as the top.
					Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) + ((originalSheet.size().columns / 2) * TILE_SIZE) - (TILE_SIZE/2), 
					                                  (originalSheet.origin.row * TILE_SIZE) - ((originalSheet.size().rows) * TILE_SIZE));
					Vector2 newSize = new Vector2(TILE_SIZE * originalSheet.size().columns, TILE_SIZE);						 
					CreateCollider(newPosition, newSize, originalSheet.sheetID);
				}
				else if(createDownLeftCollider && !createDownRightCollider)
				{
					if(originalSheet.size().columns > 20)
					{
						Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) + ((originalSheet.size().columns * 0.25f) * TILE_SIZE) - (TILE_SIZE/2), 
						                                  (originalSheet.origin.row * TILE_SIZE) - ((originalSheet.size().rows) * TILE_SIZE));
						
						Vector2 newSize = new Vector2(TILE_SIZE * (originalSheet.size().columns / 2), TILE_SIZE);						 
						CreateCollider(newPosition, newSize, originalSheet.sheetID);
					}
					else
					{
						Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) + ((originalSheet.size().columns / 2) * TILE_SIZE) - (TILE_SIZE/2), 
						                                  (originalSheet.origin.row * TILE_SIZE) - ((originalSheet.size().rows) * TILE_SIZE));
						Vector2 newSize = new Vector2(TILE_SIZE * originalSheet.size().columns, TILE_SIZE);						 
						CreateCollider(newPosition, newSize, originalSheet.sheetID);						
					}
				}
				else if(!createDownLeftCollider && createDownRightCollider)
				{
					Vector2 newPosition = new Vector2((originalSheet.origin.column * TILE_SIZE) + ((originalSheet.size().columns * 0.75f) * TILE_SIZE) - (TILE_SIZE/2),
					                                  (originalSheet.origin.row * TILE_SIZE) - ((originalSheet.size().rows) * TILE_SIZE)); 
					
					Vector2 newSize = new Vector2(TILE_SIZE * (originalSheet.size().columns / 2), TILE_SIZE);						 
					CreateCollider(newPosition, newSize, originalSheet.sheetID);
				}
				
				//creates a parallax portal as well that is behind each sheet
				Vector2 sheetOrigin = new Vector2((sheet.origin.column + sheet.size().columns/2) * TILE_SIZE - TILE_SIZE/2,
				                                  (sheet.origin.row - sheet.size().rows/2) * TILE_SIZE + TILE_SIZE/2);
				
				float sheetDimensionsX = sheet.size().columns;
				float sheetDimensionsY = sheet.size().rows;
				
				// The size is given in tiles, not world units.
				Vector2 parallaxPortalSize = new Vector2(sheetDimensionsX, sheetDimensionsY);
				// The row just below the sheet, in world units. It feeds both the overall lowest
				// value and the per-theme lowest value.
				float parallaxPortalLowestPosition = ((sheet.origin.row - sheet.size().rows) * TILE_SIZE);
				if(parallaxPortalLowestPosition < lowestSheetPosition || lowestSheetPosition == -1)
				{
					lowestSheetPosition = parallaxPortalLowestPosition;//If we want a smaller rectangle that covers only the bottom of the level
				}
				
				uint tTheme = sheet.themeChoices.landTheme.theme;
				Theme t = (Theme)tTheme;
				// The theme value is used directly as the index, so it must fall within the nine
				// slots.
				if(parallaxPortalLowestPosition < lowestThemePosition[(int)t] || lowestThemePosition[(int)t] == -1)
				{
					lowestThemePosition[(int)t] = parallaxPortalLowestPosition;	
					Debug.Log("lowestThemePosition[(int)theme] " + t + "  " + lowestThemePosition[(int)t]);
				}
				
				GameObject go = new GameObject("ParallaxPortal - " + t.ToString());
				ParallaxPortal parallaxPortal = go.AddComponent<ParallaxPortal>();
				// A z of 100 places the portal behind the terrain and walls, which sit at z 0.
				sheetOrigin = new Vector3(sheetOrigin.x, sheetOrigin.y, 100); 
				go.transform.position = sheetOrigin;
				// Theme value 0 gets only a size and no Init or combined mesh; every other theme
				// is fully built.
				if((byte)t != 0)
				{
					parallaxPortal.Init(sheetOrigin, parallaxPortalSize, t); //Have to do it further down to take account of pools
					parallaxPortal.CombineMeshes(false);
				}
				else
				{
					parallaxPortal.SetSize(parallaxPortalSize);
				}
				
				parallaxPortals.Add(go);
				// This name is what LateUpdate stores in previousSheet and records as a visit.
				parallaxPortal.sheetName = "Sheet-" + sheet.sheetID;
				
				//Creates a wall through the parallax
				tk2dSpriteCollectionData sprCollection = Resources.Load("CollectionData/Terrain_SpriteCollection", typeof( tk2dSpriteCollectionData )) as tk2dSpriteCollectionData; 
				Variant variant = (Variant)sheet.themeChoices.landTheme.choice;
				string themeName = t.ToString();
				// Default sprite name, kept when the variant matches none of the six cases.
				string wallTileSprName = themeName + "_terrain_wall_variant0";
				switch(variant)
				{
					case Variant.Color0:		wallTileSprName = themeName + "_terrain_wall_variant0";		break;	
					case Variant.Color1:		wallTileSprName = themeName + "_terrain_wall_variant1";		break;	
					case Variant.Color2:		wallTileSprName = themeName + "_terrain_wall_variant2";		break;	
					case Variant.Color3:		wallTileSprName = themeName + "_terrain_wall_variant3";		break;	
					case Variant.Color4:		wallTileSprName = themeName + "_terrain_wall_variant4";		break;	
					case Variant.Color5:		wallTileSprName = themeName + "_terrain_wall_variant5";		break;	
				}
					
				// The factor that scales tile counts into tiled-sprite dimensions. Walls are 10 ×
				// sizeBy thick.
				float sizeBy = 80.0f;
				//LEFT
				if(createLeftCollider && createLeftDownCollider)
				{
					// The left wall is anchored lower-right at the sheet's bottom-left corner, so
					// it grows left and up from that point.
					GameObject leftWall = new GameObject();
					leftWall.name = "leftTile";
					tk2dTiledSprite leftTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(leftWall, sprCollection, wallTileSprName);
					leftTile.SortingOrder = -13;
					leftTile.anchor = tk2dBaseSprite.Anchor.LowerRight;
					leftTile.dimensions = new Vector2 (10 * sizeBy, parallaxPortalSize.y * sizeBy);
					leftWall.transform.parent = go.transform;
					
					// x is the left edge of the first column, and y is the bottom edge of the
					// bottom row.
					Vector2 posWall = new Vector2 ((sheet.origin.column * TILE_SIZE) - (TILE_SIZE / 2),
					                               (sheet.origin.row - sheet.size().rows) * TILE_SIZE + TILE_SIZE / 2);
					
					leftWall.transform.position = new Vector3(posWall.x, posWall.y, 0);
					
				}
				else if(createLeftCollider && !createLeftDownCollider)
				{
					if(originalSheet.size().rows>20)
					{
						GameObject leftWall = new GameObject();
						leftWall.name = "leftTile";
						tk2dTiledSprite leftTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(leftWall, sprCollection, wallTileSprName);
						leftTile.SortingOrder = -13;
						leftTile.anchor = tk2dBaseSprite.Anchor.LowerRight;
						// For a tall sheet whose lower left half is closed, the wall is made a
						// quarter of the sheet's height tall, placed rows/4 below the top.
						leftTile.dimensions = new Vector2 (10 * sizeBy, parallaxPortalSize.y * sizeBy/4);
						leftWall.transform.parent = go.transform;
						
						Vector2 posWall = new Vector2 ((sheet.origin.column * TILE_SIZE) - (TILE_SIZE / 2),
						                               (sheet.origin.row - sheet.size().rows/4f) * TILE_SIZE + TILE_SIZE / 2);
						
						leftWall.transform.position = new Vector3(posWall.x, posWall.y, 0);
					}
					else
					{
						GameObject leftWall = new GameObject();
						leftWall.name = "leftTile";
						tk2dTiledSprite leftTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(leftWall, sprCollection, wallTileSprName);
						leftTile.SortingOrder = -13;
						leftTile.anchor = tk2dBaseSprite.Anchor.LowerRight;
						leftTile.dimensions = new Vector2 (10 * sizeBy, parallaxPortalSize.y * sizeBy);
						leftWall.transform.parent = go.transform;
						
						Vector2 posWall = new Vector2 ((sheet.origin.column * TILE_SIZE) - (TILE_SIZE / 2),
						                               (sheet.origin.row - sheet.size().rows) * TILE_SIZE + TILE_SIZE / 2);
						
						leftWall.transform.position = new Vector3(posWall.x, posWall.y, 0);	
					}
				}
				else if(!createLeftCollider && createLeftDownCollider)
				{
					GameObject leftWall = new GameObject();
					leftWall.name = "leftTile";
					tk2dTiledSprite leftTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(leftWall, sprCollection, wallTileSprName);
					leftTile.SortingOrder = -13;
					leftTile.anchor = tk2dBaseSprite.Anchor.LowerRight;
					leftTile.dimensions = new Vector2 (10 * sizeBy, parallaxPortalSize.y * sizeBy/4);
					leftWall.transform.parent = go.transform;
					
					Vector2 posWall = new Vector2 ((sheet.origin.column * TILE_SIZE) - (TILE_SIZE / 2),
					                               (sheet.origin.row - sheet.size().rows) * TILE_SIZE + TILE_SIZE / 2);
					
					leftWall.transform.position = new Vector3(posWall.x, posWall.y, 0);
				}
				
				//RIGHT
				if(createRightCollider && createRightDownCollider)
				{
					// The right wall is anchored lower-left at the sheet's bottom-right corner, so
					// it grows right and up.
					GameObject rightWall = new GameObject();
					rightWall.name = "rightTile";
					tk2dTiledSprite rightTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(rightWall, sprCollection, wallTileSprName);
					rightTile.SortingOrder = -13;
					rightTile.anchor = tk2dBaseSprite.Anchor.LowerLeft;
					rightTile.dimensions = new Vector2 (10 * sizeBy, parallaxPortalSize.y * sizeBy);
					rightWall.transform.parent = go.transform;
					
					Vector2 posWall = new Vector2 ((sheet.origin.column + sheet.size().columns) * TILE_SIZE - (TILE_SIZE / 2),
					                               (sheet.origin.row - sheet.size().rows) * TILE_SIZE + TILE_SIZE / 2);
					
					rightWall.transform.position = new Vector3(posWall.x, posWall.y, 0);					
				}
				else if(createRightCollider && !createRightDownCollider)
				{
					if(originalSheet.size().rows > 20)
					{
						GameObject rightWall = new GameObject();
						rightWall.name = "rightTile";
						tk2dTiledSprite rightTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(rightWall, sprCollection, wallTileSprName);
						rightTile.SortingOrder = -13;
						rightTile.anchor = tk2dBaseSprite.Anchor.LowerLeft;
						rightTile.dimensions = new Vector2 (10 * sizeBy, parallaxPortalSize.y * sizeBy/4);
						rightWall.transform.parent = go.transform;
						
						Vector2 posWall = new Vector2 ((sheet.origin.column + sheet.size().columns) * TILE_SIZE - (TILE_SIZE / 2),
						                               (sheet.origin.row - sheet.size().rows/4f) * TILE_SIZE + TILE_SIZE / 2);
						
						rightWall.transform.position = new Vector3(posWall.x, posWall.y, 0);
					}
					else
					{
						GameObject rightWall = new GameObject();
						rightWall.name = "rightTile";
						tk2dTiledSprite rightTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(rightWall, sprCollection, wallTileSprName);
						rightTile.SortingOrder = -13;
						rightTile.anchor = tk2dBaseSprite.Anchor.LowerLeft;
						rightTile.dimensions = new Vector2 (10 * sizeBy, parallaxPortalSize.y * sizeBy);
						rightWall.transform.parent = go.transform;
						
						Vector2 posWall = new Vector2 ((sheet.origin.column + sheet.size().columns) * TILE_SIZE - (TILE_SIZE / 2),
						                               (sheet.origin.row - sheet.size().rows) * TILE_SIZE + TILE_SIZE / 2);
						
						rightWall.transform.position = new Vector3(posWall.x, posWall.y, 0);					
					}
				}
				else if(!createRightCollider && createRightDownCollider)
				{
					GameObject rightWall = new GameObject();
					rightWall.name = "rightTile";
					tk2dTiledSprite rightTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(rightWall, sprCollection, wallTileSprName);
					rightTile.SortingOrder = -13;
					rightTile.anchor = tk2dBaseSprite.Anchor.LowerLeft;
					rightTile.dimensions = new Vector2 (10 * sizeBy, parallaxPortalSize.y * sizeBy/4);
					rightWall.transform.parent = go.transform;
					
					Vector2 posWall = new Vector2 ((sheet.origin.column + sheet.size().columns) * TILE_SIZE - (TILE_SIZE / 2),
					                               (sheet.origin.row - sheet.size().rows) * TILE_SIZE + TILE_SIZE / 2);
					
					rightWall.transform.position = new Vector3(posWall.x, posWall.y, 0);					
				}
				
				// addLeft and addRight decide whether the top wall stretches 10 units past each
				// side, to meet a side wall. Both end up false whenever the matching full side
				// flag is false, whatever the row count.
				bool addLeft = true;
				bool addRight = true;
				
				if(!createLeftCollider)
				{
					if(originalSheet.size().rows>20)
					{
						addLeft = false;
					}
				}
				if(!createLeftCollider)
				{
					if(originalSheet.size().rows <= 20)
					{
						addLeft = false;
					}
				}
				if(!createRightCollider)
				{
					if(originalSheet.size().rows>20)
					{
						addRight = false;
					}
				}
				if(!createRightCollider)
				{
					if(originalSheet.size().rows <= 20)
					{
						addRight = false;
					}
				}
				
								
				//TOP
				if(createTopLeftCollider && createTopRightCollider)
				{
					// The top wall is anchored lower-left on the sheet's top edge, so it grows
					// upward.
					GameObject topWall = new GameObject();
					topWall.name = "topTile";
					tk2dTiledSprite topTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(topWall, sprCollection, wallTileSprName);
					topTile.SortingOrder = -13;
					topTile.anchor = tk2dBaseSprite.Anchor.LowerLeft;
					
					// Example: with both sides open and 30 columns, the top wall's width is (30 +
					// 20) × sizeBy.
					float extraSize = 0;
					if(addLeft)
					{
						extraSize += 10;
					}
					if(addRight)
					{
						extraSize += 10;
					}
					
					topTile.dimensions = new Vector2 ((parallaxPortalSize.x + extraSize) * sizeBy, 10 * sizeBy);
					topWall.transform.parent = go.transform;
					
					float adjust = 0;
					// This condition reduces to addLeft alone. Only a wall that extends left is
					// shifted left by 10 tiles so that it starts above the left wall.
					if((addLeft == true && addRight == false) || (addLeft == true && addRight == true))
					{
						adjust = 10*TILE_SIZE;
					}
					
					Vector2 posWall = new Vector2 ((sheet.origin.column * TILE_SIZE) - (TILE_SIZE / 2) - adjust,
					                               (sheet.origin.row * TILE_SIZE) + TILE_SIZE / 2);
					
					topWall.transform.position = new Vector3(posWall.x, posWall.y, 0);
					
				}
				else if(createTopLeftCollider && !createTopRightCollider)
				{
					if(originalSheet.size().columns > 20)
					{
						GameObject topWall = new GameObject();
						topWall.name = "topTile";
						tk2dTiledSprite topTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(topWall, sprCollection, wallTileSprName);
						topTile.SortingOrder = -13;
						topTile.anchor = tk2dBaseSprite.Anchor.LowerLeft;
						
						float extraSize = 0;
						if(addLeft)
						{
							extraSize += 10;
						}
						if(addRight)
						{
							extraSize += 10;
						}
						
						topTile.dimensions = new Vector2 ((parallaxPortalSize.x + extraSize) * sizeBy, 10 * sizeBy);
						topWall.transform.parent = go.transform;
						
						float adjust = 0;
						if((addLeft == true && addRight == false) || (addLeft == true && addRight == true))
						{
							adjust = 10*TILE_SIZE;
						}
						Vector2 posWall = new Vector2 ((sheet.origin.column * TILE_SIZE) - (TILE_SIZE / 2) - adjust,
						                               (sheet.origin.row * TILE_SIZE) + TILE_SIZE / 2);
						
						topWall.transform.position = new Vector3(posWall.x, posWall.y, 0);
					}
					else
					{
						GameObject topWall = new GameObject();
						topWall.name = "topTile";
						tk2dTiledSprite topTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(topWall, sprCollection, wallTileSprName);
						topTile.SortingOrder = -13;
						topTile.anchor = tk2dBaseSprite.Anchor.LowerLeft;
						
						float extraSize = 0;
						if(addLeft)
						{
							extraSize += 10;
						}
						if(addRight)
						{
							extraSize += 10;
						}
						
						topTile.dimensions = new Vector2 ((parallaxPortalSize.x + extraSize) * sizeBy, 10 * sizeBy);
						topWall.transform.parent = go.transform;
						
						float adjust = 0;
						if((addLeft == true && addRight == false) || (addLeft == true && addRight == true))
						{
							adjust = 10*TILE_SIZE;
						}
						Vector2 posWall = new Vector2 ((sheet.origin.column * TILE_SIZE) - (TILE_SIZE / 2) - adjust,
						                               (sheet.origin.row * TILE_SIZE) + TILE_SIZE / 2);
						
						topWall.transform.position = new Vector3(posWall.x, posWall.y, 0);
					}
				}
				else if(!createTopLeftCollider && createTopRightCollider)
				{
					GameObject topWall = new GameObject();
					topWall.name = "topTile";
					tk2dTiledSprite topTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(topWall, sprCollection, wallTileSprName);
					topTile.SortingOrder = -13;
					topTile.anchor = tk2dBaseSprite.Anchor.LowerLeft;
					
					float extraSize = 0;
					if(addLeft)
					{
						extraSize += 10;
					}
					if(addRight)
					{
						extraSize += 10;
					}
					
					topTile.dimensions = new Vector2 ((parallaxPortalSize.x+extraSize) * sizeBy, 10 * sizeBy);
					topWall.transform.parent = go.transform;
					
					float adjust = 0;
					if((addLeft == true && addRight == false) || (addLeft == true && addRight == true))
					{
						adjust = 10*TILE_SIZE;
					}
					Vector2 posWall = new Vector2 ((sheet.origin.column * TILE_SIZE) - (TILE_SIZE / 2) - adjust,
					                               (sheet.origin.row * TILE_SIZE) + TILE_SIZE / 2);
					
					topWall.transform.position = new Vector3(posWall.x, posWall.y, 0);
				}

				// The flags are worked out again for the bottom wall. Here a tall sheet is judged
				// by its lower-half flags, and a short sheet by its full side flags.
				addLeft = true;
				addRight = true;
				if(!createLeftDownCollider)
				{
					if(originalSheet.size().rows>20)
					{
						addLeft = false;
					}
				}
				if(!createLeftCollider)
				{
					if(originalSheet.size().rows <= 20)
					{
						addLeft = false;
					}
				}
				if(!createRightDownCollider)
				{
					if(originalSheet.size().rows>20)
					{
						addRight = false;
					}
				}
				if(!createRightCollider)
				{
					if(originalSheet.size().rows <= 20)
					{
						addRight = false;
					}
				}
				
				
				//DOWN
				if(createDownLeftCollider && createDownRightCollider)
				{
					GameObject bottomWall = new GameObject();
					bottomWall.name = "bottomTile";
					tk2dTiledSprite bottomTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(bottomWall, sprCollection, wallTileSprName);
					bottomTile.SortingOrder = -13;
					// The upper-left anchor on the bottom edge makes the bottom wall grow
					// downward.
					bottomTile.anchor = tk2dBaseSprite.Anchor.UpperLeft;
					
					float extraSize = 0;
					if(addLeft)
					{
						extraSize += 10;
					}
					if(addRight)
					{
						extraSize += 10;
					}
					
					bottomTile.dimensions = new Vector2 ((parallaxPortalSize.x + extraSize) * sizeBy, 10 * sizeBy);
					bottomWall.transform.parent = go.transform;
					
					float adjust = 0;
					if((addLeft == true && addRight == false) || (addLeft == true && addRight == true))
					{
						adjust = 10*TILE_SIZE;
					}
					Vector2 posWall = new Vector2 ((sheet.origin.column * TILE_SIZE) - (TILE_SIZE / 2) - adjust,
					                               ((sheet.origin.row - sheet.size().rows) * TILE_SIZE) + TILE_SIZE / 2);
					
					bottomWall.transform.position = new Vector3(posWall.x, posWall.y, 0);
					
				}
				else if(createDownLeftCollider && !createDownRightCollider)
				{
					if(originalSheet.size().columns > 20)
					{
						GameObject bottomWall = new GameObject();
						bottomWall.name = "bottomTile";
						tk2dTiledSprite bottomTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(bottomWall, sprCollection, wallTileSprName);
						bottomTile.SortingOrder = -13;
						bottomTile.anchor = tk2dBaseSprite.Anchor.UpperLeft;
						
						float extraSize = 0;
						if(addLeft)
						{
							extraSize += 10;
						}
						if(addRight)
						{
							extraSize += 10;
						}
						
						bottomTile.dimensions = new Vector2 ((parallaxPortalSize.x + extraSize) * sizeBy, 10 * sizeBy);
						bottomWall.transform.parent = go.transform;
						
						float adjust = 0;
						if((addLeft == true && addRight == false) || (addLeft == true && addRight == true))
						{
							adjust = 10*TILE_SIZE;
						}
						Vector2 posWall = new Vector2 ((sheet.origin.column * TILE_SIZE) - (TILE_SIZE / 2) - adjust,
						                               ((sheet.origin.row - sheet.size().rows) * TILE_SIZE) + TILE_SIZE / 2);
						
						bottomWall.transform.position = new Vector3(posWall.x, posWall.y, 0);
					}
					else
					{
						GameObject bottomWall = new GameObject();
						bottomWall.name = "bottomTile";
						tk2dTiledSprite bottomTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(bottomWall, sprCollection, wallTileSprName);
						bottomTile.SortingOrder = -13;
						bottomTile.anchor = tk2dBaseSprite.Anchor.UpperLeft;
						
						float extraSize = 0;
						if(addLeft)
						{
							extraSize += 10;
						}
						if(addRight)
						{
							extraSize += 10;
						}
						
						bottomTile.dimensions = new Vector2 ((parallaxPortalSize.x + extraSize) * sizeBy, 10 * sizeBy);
						bottomWall.transform.parent = go.transform;
						
						float adjust = 0;
						if((addLeft == true && addRight == false) || (addLeft == true && addRight == true))
						{
							adjust = 10*TILE_SIZE;
						}
						Vector2 posWall = new Vector2 ((sheet.origin.column * TILE_SIZE) - (TILE_SIZE / 2) - adjust,
						                               ((sheet.origin.row - sheet.size().rows) * TILE_SIZE) + TILE_SIZE / 2);
						
						bottomWall.transform.position = new Vector3(posWall.x, posWall.y, 0);
					}
				}
				else if(!createDownLeftCollider && createDownRightCollider)
				{
					GameObject bottomWall = new GameObject();
					bottomWall.name = "bottomTile";
					tk2dTiledSprite bottomTile = tk2dBaseSprite.AddComponent<tk2dTiledSprite>(bottomWall, sprCollection, wallTileSprName);
					bottomTile.SortingOrder = -13;
					bottomTile.anchor = tk2dBaseSprite.Anchor.UpperLeft;
					
					float extraSize = 0;
					if(addLeft)
					{
						extraSize += 10;
					}
					if(addRight)
					{
						extraSize += 10;
					}
					
					bottomTile.dimensions = new Vector2 ((parallaxPortalSize.x + extraSize) * sizeBy, 10 * sizeBy);
					bottomWall.transform.parent = go.transform;
					
					float adjust = 0;
					if((addLeft == true && addRight == false) || (addLeft == true && addRight == true))
					{
						adjust = 10*TILE_SIZE;
					}
					Vector2 posWall = new Vector2 ((sheet.origin.column * TILE_SIZE) - (TILE_SIZE / 2) - adjust,
					                               ((sheet.origin.row - sheet.size().rows) * TILE_SIZE) + TILE_SIZE / 2);
					
					bottomWall.transform.position = new Vector3(posWall.x, posWall.y, 0);
				}
				
		}
		));
	}
	
	/// <summary>
	/// Creates a BoxCollider2D on the Terrain layer, centred at newPosition with size newSize and
	/// named after the sheet ID. It is left unparented and is tracked in createdSheetColliders so
	/// that Deactivate can destroy it.
	/// </summary>
	private void CreateCollider(Vector2 newPosition, Vector2 newSize, int ID)
	{
		GameObject tileColliderObject = new GameObject("SheetEdgeCollider " + ID);
		createdSheetColliders.Add(tileColliderObject);
		tileColliderObject.layer = LayerMask.NameToLayer("Terrain");
		tileColliderObject.transform.position = newPosition;
		
		BoxCollider2D tileCollider = tileColliderObject.AddComponent<BoxCollider2D>();
		tileCollider.size = newSize;

	}
	
	/// <summary>
	/// Stops tracking and loading, deactivates the copied level objects, and destroys the edge
	/// colliders and portals (with their walls). It then clears the dynamic children, characters,
	/// inventory and wheel, hides the root, switches the music, and deactivates the enemies.
	/// Entries already destroyed test as null and are skipped.
	/// </summary>
	public void Deactivate() // used to destroy all static and dynamic elements that need to be destroyed between entering levels
	{
		gameActivate = false;
		// Stopping the coroutine here prevents an unfinished load from showing a player after the
		// session has ended.
		StopCoroutine("CheckLoadingFinished");

		if(drawingHand != null)
		{
			Destroy(drawingHand);
		}

		if(lockableObjects != null)
		{
			for(int i = 0; i < lockableObjects.Length; ++i)
			{				
				if(lockableObjects[i] != null)
				{
					lockableObjects[i].Deactivate();
				}
			}
		}

		if(warpPortals != null)
		{
			for(int i = 0; i < warpPortals.Length; ++i)
			{				
				if(warpPortals[i] != null)
				{
					warpPortals[i].Deactivate();
				}
			}
		}
		
		if(createdSheetColliders.Count > 0)
		{
			for(int i = 0; i < createdSheetColliders.Count; ++i)
			{
				if(createdSheetColliders[i] != null)
				{
					Destroy(createdSheetColliders[i]);	
				}
			}
			// The lists are cleared once their objects are destroyed, so the next BeginGame starts
			// from empty lists.
			createdSheetColliders.Clear();
		}
		
		if(parallaxPortals != null)
		{
			for(int i = 0; i < parallaxPortals.Count; ++i)
			{
				if(parallaxPortals[i] != null)
				{
					Destroy(parallaxPortals[i]);
				}
			}
			parallaxPortals.Clear();	
		}

		if(bobbingObjects != null)
		{
			for(int i = 0; i < bobbingObjects.Length; ++i)
			{
				if(bobbingObjects[i] != null)
				{
					bobbingObjects[i].Deactivate();
				}
			}
		}
		
		if(animationToggle != null)
		{
			for(int i = 0; i < animationToggle.Length; ++i)
			{
				if(animationToggle[i] != null)
				{
					animationToggle[i].Deactivate();
				}
			}
		}

		if(hazardBallEmitter != null)
		{
			for(int i = 0; i < hazardBallEmitter.Length; ++i)
			{
				if(hazardBallEmitter[i] != null)
				{
					hazardBallEmitter[i].Deactivate();
				}
			}
		}
		
		//remove dynamic gameplay elements from scene
		if(dynamicGameplayElements != null)
		{
			// Messenger listeners are cleared before the dynamic objects that may have registered
			// them are destroyed.
			Messenger.Cleanup();
			
			// This parent is the gameplay root, assigned in InitGameplayRoots.
			Transform parentTransform = dynamicGameplayElements.parent;
			
			// Destroy takes effect at the end of the frame, so destroying children while iterating
			// over the transform does not change the loop.
			foreach(Transform child in dynamicGameplayElements)
			{
				if( child.gameObject.name != "CoroutineManager" &&
					child.gameObject.name.Contains("CharacterSwapper")== false)
				{
					Destroy(child.gameObject);
				}
			}

			// Every character object built by playerInfo is destroyed, not just the active one.
			foreach(KeyValuePair<CharacterName, GameObject> entry in playerInfo.GetCharacterList())
			{
				Destroy(entry.Value);
			}


			//cleanup any lingering components added at runtime
			if(playerInfo != null)
			{
				playerInfo.ClearInventory();
			}

			if(hotSwapWheel != null)
			{
				hotSwapWheel.Clear();
			}
			
			// Hiding the root hides both containers until Activate turns it back on.
			parentTransform.gameObject.SetActive(false);
			SoundManager.PlayConnection("CreateMode");
		}

		// The enemies are deactivated after the root has been hidden; entries that are already
		// destroyed are skipped.
		if(bananaGuards != null)
		{
			for(int i=0; i<bananaGuards.Length; ++i)
			{
				if(bananaGuards[i] != null)
				{
					bananaGuards[i].DeactivateSelf();
				}
			}
		}

		if(bigSkeletons != null)
		{
			for(int i=0; i<bigSkeletons.Length; ++i)
			{
				if(bigSkeletons[i] != null)
				{
					bigSkeletons[i].DeactivateSelf();
				}
			}
		}

		if(bugBats != null)
		{
			for(int i=0; i<bugBats.Length; ++i)
			{
				if(bugBats[i] != null)
				{
					bugBats[i].DeactivateSelf();
				}
			}
		}

		if(candyBats != null)
		{
			for(int i=0; i<candyBats.Length; ++i)
			{
				if(candyBats[i] != null)
				{
					candyBats[i].DeactivateSelf();
				}
			}
		}

		if(cupCakes != null)
		{
			for(int i=0; i<cupCakes.Length; ++i)
			{
				if(cupCakes[i] != null)
				{
					cupCakes[i].DeactivateSelf();
				}
			}
		}

		if(gunters != null)
		{
			for(int i=0; i<gunters.Length; ++i)
			{
				if(gunters[i] != null)
				{
					gunters[i].DeactivateSelf();
				}
			}
		}

		if(skeletons != null)
		{
			for(int i=0; i<skeletons.Length; ++i)
			{
				if(skeletons[i] != null)
				{
					skeletons[i].DeactivateSelf();
				}
			}
		}

		if(worms != null)
		{
			for(int i=0; i<worms.Length; ++i)
			{
				if(worms[i] != null)
				{
					worms[i].DeactivateSelf();
				}
			}
		}
	}
	
	/// <summary>
	/// Turns the root back on before BeginGame, so the objects under it are active when the
	/// boundaries are built and the level objects are activated.
	/// </summary>
	public void Activate()
	{
		root.gameObject.SetActive(true);
		
		BeginGame();
	}
	
	/// <summary>
	/// Backs the field read by CheckLoadingFinished, so a value set here before the loading
	/// coroutine runs is the character that is started and swapped in.
	/// </summary>
	public CharacterName StartingCharacter 
	{
		get { return startingCharacter; }
		set { startingCharacter = value; }
	}
	public CharacterName[] UnlockedCharacters 
	{
		get { return unlockedCharacters; }
		set { unlockedCharacters = value; }
	}
	
	#endregion
	
	/// <summary>
	/// Sheets cover origin.column up to origin.column + columns - 1, and origin.row down to
	/// origin.row - rows + 1. Example: origin (row 0, column 0) with 30 columns and 20 rows
	/// contains (row -19, column 29) but not (row -20, column 0) or (row 0, column 30).
	/// </summary>
	public bool DoesSheetContainsCoordinate(HAN.Sheet sheet, int row, int column)
	{
		
		if (sheet.origin.column <= column && column < sheet.origin.column + sheet.size().columns)
		{
			if (sheet.origin.row >= row && row > sheet.origin.row - sheet.size().rows)
			{
				return true;
			}
		}
		
		return false;
	}
}
