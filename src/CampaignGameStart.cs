/*
 * Starts a campaign session. Awake registers this instance as the shared manager and makes sure
 * the gameplay roots, cameras and object pool exist. It also prepares player info and a new
 * hot-swap wheel. Start resets paused state, picks the sheet and spawn point and loads that sheet
 * additively. When the loader reports the first sheet finished, level objects and enemies are
 * activated over several frames. A coroutine then waits for characters and portraits before
 * placing the camera, playing music, running the intro or the character draw-in and closing the
 * loading screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CampaignGameStart : MonoBehaviour 
{
	/// <summary>
	/// Set true at the end of CheckLoadingFinished, and earlier for the sheets listed in its name
	/// check.
	/// </summary>
	[HideInInspector]
	public bool finishedInitialLoading;
	/// <summary>
	/// Assigned in Awake; static so other scripts can reach the running instance.
	/// </summary>
	public static CampaignGameStart manager;
	/// <summary>
	/// Character to spawn with first when loading screen is up
	/// </summary>
	public CharacterName startingCharacter;
	public CharacterName StartingCharacter
	{
		get {return startingCharacter;}
		set {startingCharacter = value;}
	}
	/// <summary>
	/// Loading this sheet forces Finn as the starting character and selects the tutorial music and
	/// tutorial intro.
	/// </summary>
	public static string tutorialLevelName = "GameIntro";
	/// <summary>
	/// Recomputed in CheckLoadingFinished: true when the sheet is not the tutorial and a checkpoint
	/// exists, which skips the intro prefab.
	/// </summary>
	private static bool didPlayStoryModeIntro = false;
	
	[SerializeField]
	[HideInInspector]
	private CharacterName[] unlockedCharacters;
	public CharacterName[] UnlockedCharacters
	{
		get{return unlockedCharacters;}
		set {unlockedCharacters = value;}
	}
	
	/// <summary>
	/// Sheet to load first; when empty, BeginGame loads nothing and goes straight to LoadObjects.
	/// </summary>
	public string currentSheetName = string.Empty;
	/// <summary>
	/// BeginGame replaces only x and y from a tutorial, portal or checkpoint position; z always
	/// comes from here.
	/// </summary>
	public Vector3 spawnPosition = Vector3.zero;
	public Vector3 SpawnPosition
	{
		get {return spawnPosition;}
		set {spawnPosition = value;}
	}
	
	[HideInInspector]
	[SerializeField] private HotSwapWheel hotSwapWheel;
	[HideInInspector]
	public PlayerInfo playerInfo;
	private Transform root;
	private Transform dynamicGameplayElements;
	private Transform staticGameplayElements;
	
	public GameObject storyModeIntro;
	public GameObject jakeHeroPickup;
	public GameObject iceKingHeroPickup;
	
	public Theme currentTheme;
	
	/// <summary>
	/// True between starting the first sheet's load and the loader reporting that sheet, so the
	/// full start-up in LoadObjects runs once.
	/// </summary>
	private bool waitForFirstLevel = false;
	
	/// <summary>
	/// Snapshots taken from ObjectLookup during ActivateObjects; they are refilled on every run.
	/// </summary>
	private PortalAT[] warpPortals;
	private HazardPillarEmitter[] hazardPillars;
	private CheckPoint[] checkpointObjects;
	private Bob[] bobbingObjects;
	private CreateModeAnimationToggle[] animationToggle;
	private Lockable[] lockableObjects;
	private HazardBallEmitter[] hazardBallEmitter;
	private EndGamePortal[] endGamePortal;
	private Lockicade[] lockicade;
	private BossDoorTrigger[] bossDoorTriggers;
	private BossDoor[] bossDoorSpawners;
	private Switch[] switches;
	
	/// <summary>
	/// Enemy snapshots refilled by each ActivateAllEnemies call.
	/// </summary>
	private BananaGuardAIActor[] bananaGuards;
	private BigSkeletonAIActor[] bigSkeletons;
	private BugBatAIActor[] bugBats;
	private CandyBatAIActor[] candyBats;
	private CupcakeAIActor[] cupCakes;
	private GunterAIActor[] gunters;
	private SkeletonAIActor[] skeletons;
	private WormAIActor[] worms;
	private HiveAIActor[] hives;
	
	public void Awake()
	{
		// Set before InitGameplayRoots and BeginAwake run, so manager is already valid during
		// them.
		manager = this;
		InitGameplayRoots();
		BeginAwake();
	}
	
	public void Start()
	{
		BeginGame();
	}

	/// <summary>
	/// On an application pause, clicks the HUD pause button itself, but only when the button is
	/// active in the hierarchy and the game is not already paused.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) 
	{
		if(GameHUD.manager != null)
		{
			if(pauseStatus == true && GameHUD.manager.pauseButton != null)
			{
				if(GameHUD.manager.pauseButton.activeInHierarchy == true && Pause.isPaused == false)
				{
					GameHUD.manager.pauseButton.GetComponent<tk2dUIItem>().SimulateClick();
				}
			}
		}
	}
	
	/// <summary>
	/// The subscription follows enable and disable, so a disabled or destroyed manager receives no
	/// loader events.
	/// </summary>
	void OnEnable()
	{
		LevelLoader.LoadingFinished += HandleLoadingFinished;
	}

	void OnDisable()
	{
		LevelLoader.LoadingFinished -= HandleLoadingFinished;
	}
	
	void HandleLoadingFinished (LevelLoader levelLoaded)
	{
		// Only a finished load named currentSheetName, while still waiting, runs LoadObjects.
		// Every other load only re-runs ActivateObjects, even another sheet finishing first, so
		// newly loaded objects get activated.
		if(waitForFirstLevel == true && levelLoaded.levelName == currentSheetName)
		{
			waitForFirstLevel = false;
			LoadObjects();
		} else {
			StartCoroutine("ActivateObjects");
		}
	}
		
	public void BeginAwake()
	{
		// playerInfo must exist here because BeginGame, called from Start, calls StartInit on it.
		playerInfo = BadServiceLocator.GetPlayerInfo();
		
		hotSwapWheel = ScriptableObject.CreateInstance<HotSwapWheel>();
		BadServiceLocator.ProvideHotSwapWheel(ref hotSwapWheel);

		playerInfo.AwakeInit();
	}
	
	IEnumerator LoadFirstLevel()
	{
		// Additive loading keeps this manager and the roots built in Awake in the scene; the rest
		// of start-up is driven by HandleLoadingFinished, not by this coroutine.
		yield return Application.LoadLevelAdditiveAsync(currentSheetName);
	}
	
	void LoadObjects()
	{
		// Init must run before CheckLoadingFinished, which waits on the wheel's
		// finishedLoadingPortraits flag.
		hotSwapWheel.Init();
		
		StartCoroutine("ActivateObjects");
		StartCoroutine("CheckLoadingFinished");
	}
	
	IEnumerator CheckLoadingFinished()
	{
		// Polls once a frame; start-up stops here until both the character and portrait flags turn
		// true.
		while(playerInfo.finishedLoadingCharacters == false || hotSwapWheel.finishedLoadingPortraits == false)
		{
			yield return null;
		}
		
		yield return Resources.UnloadUnusedAssets();
		
		playerInfo.CheckUnlockedCharacters();
		
		// The last used character is restored from save data, except on the tutorial sheet.
		startingCharacter = GameSaveData.GetLastCharacterUsed();
		
		// Starting character should always be Finn in the tutorial level
		if (currentSheetName == tutorialLevelName)
		{	
			startingCharacter = CharacterName.Finn;
		}
		
		// The HUD portrait, the spawn and the wheel portrait all use the same startingCharacter so
		// they agree.
		Messenger.Broadcast<CharacterName>("SetButtonPortrait", startingCharacter);
		playerInfo.StartWithCharacter(spawnPosition, startingCharacter);
		hotSwapWheel.ForceSwapButtonPortraitOn(startingCharacter.ToString());
		
		GameObject playerObject;
		// The spawned object for that character is fetched so it can stay hidden until the
		// draw-in.
		BadServiceLocator.GetPlayerInfo().GetCharacterList().TryGetValue(startingCharacter, out playerObject);

		// Hack check so that we don't start with hero powerups based on characters
		if(currentSheetName == "IceKingdom_08" || currentSheetName == "IceKingdom_06" || currentSheetName == "Grasslands_02" || 
			currentSheetName.Contains("Dungeon") || currentSheetName.Contains("DoodleKingdom") || currentSheetName.Contains("CandyKingdom"))     
		{
			finishedInitialLoading = true;
			// On these sheets finishedInitialLoading is raised early, then the coroutine waits one
			// frame end at a time until LevelDataLoader reports all connections of the current
			// sheet loaded.
			while(LevelDataLoader.manager.CheckAllConnectionsLoadedForCurrentSheet() == false)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		
		// Hidden here; only the checkpoint draw-in path below turns it back on.
		playerObject.SetActive(false);
		
		CameraController cameraController = Camera.main.gameObject.GetComponent<CameraController>();
		// The camera jumps to the spawn before parallax is set up and reset, so the layers start
		// from the spawn view.
		cameraController.MoveCameraImmediately(spawnPosition);

		cameraController.SetupParallax();
		cameraController.ResetParallax(true);
		
		// Read once and used for both the intro decision and the draw-in below.
		int checkPointCount = GameSaveData.GetCheckPointCount();
		
		ParallaxPortal.ForceThemeCheck();
		
		if (currentSheetName == tutorialLevelName)
		{	
			SoundManager.PlayConnection("IntroTutorial");
		}
		else
		{	
			// Music is chosen by the sheet's theme; a theme with no case here starts no music.
			Theme sheetTheme = GameSaveData.GetThemeForSheetName(currentSheetName);
			
			switch (sheetTheme)
			{
				case Theme.Grasslands:
					SoundManager.PlayConnection("GrassLands");
					break;
				case Theme.CandyKingdom:
					SoundManager.PlayConnection("CandyKingdom");					
					break;
				case Theme.IceKingdom:
					SoundManager.PlayConnection("IceKingdom");
					break;
				case Theme.Dungeon:
					SoundManager.PlayConnection("Dungeon");
					break;
				case Theme.DoodleKingdom:
					SoundManager.PlayConnection("DoodleKingdom");
					break;
				case Theme.Nightosphere:
					SoundManager.PlayConnection("Nightosphere");
					break;
			}
		}

		didPlayStoryModeIntro = false;
		
		// Example: a non-tutorial sheet with 3 checkpoints skips the intro and gets the draw-in
		// below; the tutorial, or any sheet with 0 checkpoints, gets the intro prefab.
		if (currentSheetName != tutorialLevelName && checkPointCount > 0)
		{
			didPlayStoryModeIntro = true;
		}
		
		if (didPlayStoryModeIntro == false)
		{
			ResourceRequest request = Resources.LoadAsync("Prefabs/Tutorial/StoryModeIntro");
			yield return request;
			
			storyModeIntro = Instantiate(request.asset) as GameObject;
			storyModeIntro.SetActive(true);
			
			if(currentSheetName != tutorialLevelName)
			{
				// Outside the tutorial the story intro runs; on the tutorial sheet the tutorial
				// sequence runs.
				storyModeIntro.GetComponent<StoryModeIntro>().StartCoroutine("StartStoryModeIntro");
			}
			else
			{
				storyModeIntro.GetComponent<StoryModeIntro>().StartCoroutine("StartTutorial");
			}
		}
		
		if(LoadingScreen.manager)
		{
			// The loading screen closes after any intro is created, then a one-second wait comes
			// before the draw-in.
			LoadingScreen.manager.FinishLoading();
		}
		
		yield return new WaitForSeconds(1f);

		// If we are not in the tutorial and a checkpoint was reached, draw in the character
		if (currentSheetName != tutorialLevelName && checkPointCount > 0)
		{
			didPlayStoryModeIntro = true;
			// Draw-in sequence: the hand prefab loads, 0.7 s pass, the sketch sound plays, and the
			// player is shown only after SwapIn completes.
			ResourceRequest request = Resources.LoadAsync("Prefabs/GUI/DrawInCharacter");
			yield return request;
			
			GameObject drawingHand = Instantiate(request.asset) as GameObject;
			
			yield return new WaitForSeconds(0.7f);
			
			Audio.PlaySoundEffect("sfx_introtutorial_sketchinsound");

			yield return StartCoroutine(BadServiceLocator.GetHotSwapWheel().SwapIn(startingCharacter,true));
			playerObject.SetActive(true);

		}
		
		// Reached on every path that gets past the loading wait.
		finishedInitialLoading = true;
		
	}
	
	public void BeginGame()
	{
		// Clears static state that may remain from a previous session before anything loads.
		ParallaxPortal.TurnOffAllParallax();
		PlayerMove.pauseMovement = false;
		CheckPointWindow.isOpen = false;
		Pause.isPaused = false;
		
		playerInfo.StartInit();
		
		// Sheet choice in priority order: tutorial flag, then portal exit, then last checkpoint;
		// otherwise currentSheetName stays as set.
		if(currentSheetName != string.Empty)
		{
			waitForFirstLevel = true;
	
			if(PlayerPrefs.GetInt("Game_Tutorial_Dirty") == 1)
			{
				// Turn off game dirty flag if we're playing the intro tutorial
				PlayerPrefs.SetInt("Game_Tutorial_Dirty", 0);
	 
				currentSheetName = tutorialLevelName;
				GameHUD.manager.tutorialSkip.SetActive(true);
				spawnPosition = new Vector3(32f, -46f, spawnPosition.z);
			}
			else if(Game.exitingCreatePortal == true)
			{
				Game.exitingCreatePortal = false;
				PortalTrigger.ignoreFirstTouch = true;
				// exitPortalID is parsed as an int; both the sheet and the position come from save
				// data for that ID.
				currentSheetName = GameSaveData.GetSheetForPortalID(int.Parse(Game.exitPortalID));
				Vector2 spawnPoint = GameSaveData.GetPositionForPortalID(int.Parse(Game.exitPortalID));
				CheckPoint.ignoreFirstTouch = true;
				spawnPosition = new Vector3(spawnPoint.x, spawnPoint.y, spawnPosition.z);
			}
			else if(GameSaveData.GetCheckPointCount() > 0)
			{
				string lastSheetName = GameSaveData.GetSheetNameForLastCheckPointVisited();
				// An empty sheet name or a zero position leaves that value unchanged; for example,
				// a saved position of (0, 0) keeps spawnPosition as it was.
				if(lastSheetName != string.Empty)
				{
					currentSheetName = lastSheetName;
				}
				
				Vector2 lastCheckPointSpawn = GameSaveData.GetPositionForLastCheckPointVisited();
				if(lastCheckPointSpawn != Vector2.zero)
				{
					CheckPoint.ignoreFirstTouch = true;
					spawnPosition = new Vector3(lastCheckPointSpawn.x, lastCheckPointSpawn.y, spawnPosition.z);
				}
				
			}
		
			// The visit is recorded for the final sheet, after every override.
			GameSaveData.AddToCanvasVisits(currentSheetName);
			
			StartCoroutine("LoadFirstLevel");
		} else {
			LoadObjects();
		}
		
	}
	
	/// <summary>
	/// Activates level objects in a fixed order, spread over several frames. Switches, boss door
	/// triggers, boss door spawners and warp portals come first in one frame. Each later group
	/// waits for a frame end before it runs, and enemies come last.
	/// </summary>
	IEnumerator ActivateObjects()
	{
		switches = ObjectLookup.manager.switches.ToArray();
		if (switches != null)
		{
			for(int i = 0; i < switches.Length; i ++)
			{
				switches[i].Activate();
			}
		}

		bossDoorTriggers = ObjectLookup.manager.bossDoorTriggers.ToArray();
		if (bossDoorTriggers != null)
		{
			for(int i = 0; i < bossDoorTriggers.Length; i ++)
			{
				bossDoorTriggers[i].Activate();
			}
		}
	
		bossDoorSpawners = ObjectLookup.manager.bossDoorSpawners.ToArray();
		if (bossDoorSpawners != null)
		{
			for(int i = 0; i < bossDoorSpawners.Length; i ++)
			{
				bossDoorSpawners[i].Activate();
			}
		}
		
		warpPortals = ObjectLookup.manager.warpPortals.ToArray();	
		if (warpPortals != null)
		{
			for(int i = 0; i < warpPortals.Length; i ++)
			{
				warpPortals[i].Activate();
			}
		}
		
		yield return new WaitForEndOfFrame();

		hazardPillars = ObjectLookup.manager.hazardPillars.ToArray();
		if (hazardPillars != null)
		{
			for(int i = 0; i < hazardPillars.Length; i ++)
			{
				hazardPillars[i].Activate();
			}
		}
	
		yield return new WaitForEndOfFrame();
		
		checkpointObjects = ObjectLookup.manager.checkpointObjects.ToArray();
		if (checkpointObjects != null)
		{
			for(int i = 0; i < checkpointObjects.Length; i ++)
			{
				checkpointObjects[i].Activate();
			}
		}
	
		yield return new WaitForEndOfFrame();

		lockicade = ObjectLookup.manager.lockicade.ToArray();
		if (lockicade != null)
		{
			for(int i = 0; i < lockicade.Length; i ++)
			{
				lockicade[i].Activate();
			}
		}

		yield return new WaitForEndOfFrame();

		bobbingObjects = ObjectLookup.manager.bobbingObjects.ToArray();
		if (bobbingObjects != null)
		{
			for(int i = 0; i < bobbingObjects.Length; i ++)
			{
				bobbingObjects[i].Activate();
			}
		}
		
		yield return new WaitForEndOfFrame();

		animationToggle = ObjectLookup.manager.animationToggle.ToArray();
		if (animationToggle != null)
		{
			for(int i = 0; i < animationToggle.Length; i ++)
			{
				animationToggle[i].Activate();
			}
		}
		
		yield return new WaitForEndOfFrame();

		lockableObjects = ObjectLookup.manager.lockableObjects.ToArray();
		if (lockableObjects != null)
		{
			for(int i = 0; i < lockableObjects.Length; i ++)
			{
				lockableObjects[i].Activate();
			}
		}
		
		yield return new WaitForEndOfFrame();

		hazardBallEmitter = ObjectLookup.manager.hazardBallEmitter.ToArray();
		if (hazardBallEmitter != null)
		{
			for(int i = 0; i < hazardBallEmitter.Length; i ++)
			{
				hazardBallEmitter[i].Activate();
			}
		}
		
		yield return new WaitForEndOfFrame();

		endGamePortal = ObjectLookup.manager.endGamePortal.ToArray();
		if (endGamePortal != null)
		{
			for(int i = 0; i < endGamePortal.Length; i ++)
			{
				endGamePortal[i].Activate();
			}
		}
		
		yield return new WaitForEndOfFrame();

		ActivateAllEnemies();		
	}
	
	/// <summary>
	/// ActivateSelf is only called on enemies whose isActive is false, so runs after later loads
	/// leave running enemies alone.
	/// </summary>
	void ActivateAllEnemies()
	{
		bananaGuards = ObjectLookup.manager.bananaGuards.ToArray();
		if (bananaGuards != null)
		{
			for (int i = 0; i < bananaGuards.Length; i ++)
			{
				if(bananaGuards[i].isActive == false)
				{
					bananaGuards[i].ActivateSelf();
				}
			}
		}
		
		bigSkeletons = ObjectLookup.manager.bigSkeletons.ToArray();
		if (bigSkeletons != null)
		{
			for (int i  = 0; i < bigSkeletons.Length; i ++)
			{
				if(bigSkeletons[i].isActive == false)
				{
					bigSkeletons[i].ActivateSelf();
				}
			}
		}
		
		bugBats = ObjectLookup.manager.bugBats.ToArray();
		if (bugBats != null)
		{
			for (int i = 0; i < bugBats.Length; i ++)
			{
				if(bugBats[i].isActive == false)
				{
					bugBats[i].ActivateSelf();
				}
			}
		}
		
		candyBats = ObjectLookup.manager.candyBats.ToArray();
		if (candyBats != null)
		{
			for (int i = 0; i < candyBats.Length; i ++)
			{
				if(candyBats[i].isActive == false)
				{
					candyBats[i].ActivateSelf();
				}
			}
		}
		
		cupCakes = ObjectLookup.manager.cupCakes.ToArray();
		if (cupCakes != null)
		{
			for (int i = 0; i < cupCakes.Length; i ++)
			{
				if(cupCakes[i].isActive == false)
				{
					cupCakes[i].ActivateSelf();
				}
			}
		}
		
		gunters = ObjectLookup.manager.gunters.ToArray();
		if (gunters != null)
		{
			for (int i = 0; i < gunters.Length; i ++)
			{
				if(gunters[i].isActive == false)
				{
					gunters[i].ActivateSelf();
				}
			}
		}
		
		skeletons = ObjectLookup.manager.skeletons.ToArray();
		if (skeletons != null)
		{
			for (int i = 0; i < skeletons.Length; i ++)
			{
				if(skeletons[i].isActive == false)
				{
					skeletons[i].ActivateSelf();
				}
			}
		}
		
		worms = ObjectLookup.manager.worms.ToArray();
		if (worms != null)
		{
			for (int i = 0; i < worms.Length; i ++)
			{
				if(worms[i].isActive == false)
				{
					worms[i].ActivateSelf();
				}
			}
		}
		
		hives = ObjectLookup.manager.hives.ToArray();
		if (hives != null)
		{
			for (int i = 0; i < hives.Length; i ++)
			{
				if(hives[i].isActive == false)
				{
					hives[i].ActivateSelf();
				}
			}
		}
	}
	
	void InitGameplayRoots()
	{
		// Each root is found by name or created. The dynamic and static containers are always
		// re-parented under _GAMEPLAY_ROOT.
		GameObject rootObject = GameObject.Find("_GAMEPLAY_ROOT");
		root = rootObject != null ? rootObject.transform : null;
		if (root == null)
		{
			root = new GameObject("_GAMEPLAY_ROOT").transform;
		}

		GameObject dynamicObject = GameObject.Find("_DYNAMIC_GAMEPLAY_ELEMENTS");
		dynamicGameplayElements = dynamicObject != null ? dynamicObject.transform : null;
		if (dynamicGameplayElements == null)
		{
			dynamicGameplayElements = new GameObject("_DYNAMIC_GAMEPLAY_ELEMENTS").transform;
		}
		dynamicGameplayElements.parent = root.transform;
		
		GameObject staticObject = GameObject.Find("_STATIC_GAMEPLAY_ELEMENTS");
		staticGameplayElements = staticObject != null ? staticObject.transform : null;
		if (staticGameplayElements == null)
		{
			staticGameplayElements = new GameObject("_STATIC_GAMEPLAY_ELEMENTS").transform;
		}
		staticGameplayElements.parent = root.transform;
				
		GameObject tk2dCameraObject = GameObject.Find("tk2dCamera");
		// An object named tk2dCamera without the MainCamera tag is ignored, and a new one is made
		// from the prefab.
		if (tk2dCameraObject && tk2dCameraObject.tag != "MainCamera")
			tk2dCameraObject = null;
		
		if (tk2dCameraObject == null)
		{
			tk2dCameraObject = Instantiate(Resources.Load("Prefabs/Mandatory/tk2dCamera")) as GameObject;
			// Stripping "(Clone)" lets later lookups by the plain name find the instance.
			tk2dCameraObject.name = tk2dCameraObject.name.Replace("(Clone)", string.Empty);
		}
		
		GameObject objectPoolObject = GameObject.Find("_ObjectPool");
		if (objectPoolObject == null)
		{
			objectPoolObject = Instantiate(Resources.Load("Prefabs/Mandatory/_ObjectPool")) as GameObject;
			objectPoolObject.name = objectPoolObject.name.Replace("(Clone)", string.Empty);
		}
		
		GameObject tk2dUICameraObject = GameObject.Find("tk2dUICamera");
		if (tk2dUICameraObject == null)
		{
			tk2dUICameraObject = Instantiate(Resources.Load("Prefabs/UI/tk2dUICamera")) as GameObject;
			tk2dUICameraObject.name = tk2dUICameraObject.name.Replace("(Clone)", string.Empty);
		}
		
		// Both cameras go under the static container and the object pool goes under the dynamic
		// one.
		tk2dCameraObject.transform.parent = staticGameplayElements;
		objectPoolObject.transform.parent = dynamicGameplayElements;
		tk2dUICameraObject.transform.parent = staticGameplayElements;
	}	
}
