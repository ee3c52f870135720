/*
 * Story mode: the title screen's tutorial intro starting a first session (StoryMode, the GameIntro
 * sheet and its neighbour, the tutorial's opening conversation, the hero placed), the sheets
 * streaming in as the hero crosses them, a checkpoint saved and a later run starting there, the
 * end portal bringing back the title screen with the ending, a camera trigger's cut, and the create
 * room's opening swap-in. The tests build what the scenes and
 * prefabs would hold: the HUD's wiring, the camera, the heroes, the intro's hand rigs, each sheet's
 * parallax portal and the objects a test places on a sheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class StoryTests : GameTest
{
	// What the test places on a sheet when its scene loads, by sheet name.
	readonly Dictionary<string, Action<GameObject>> sheetContent = new Dictionary<string, Action<GameObject>>();
	readonly List<string> conversationsEnded = new List<string>();
	float lineShownAt;

	public StoryTests()
	{
		NewRun();
		Program.RegisterScenes();
		Program.SceneBuilt = (scene, roots) =>
		{
			if (scene == "StoryMode")
				WireStoryScene(roots.Find(root => root.name == "GameHUD").GetComponent<GameHUD>());
			if (scene == "TitleScreen")
				WireTitleScreen(roots[0].GetComponent<TitleScreenBook>());
		};
		Prefabs();
	}

	// A fresh start of the game: nothing is left of the last run but its saved files.
	void NewRun()
	{
		Engine.Reset();
		ArcadeGameStart.manager = null;
		CampaignGameStart.manager = null;
		StoryModeIntro.manager = null;
		Messenger.Clear();
		GameSaveData.ResetAndLoadStoryModeSaveData();
		TitleScreenBook.showGameEndingDirty = false;
		CheckPoint.ignoreFirstTouch = false;
		typeof(LoadingScreen).GetField("isLoading", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		LoadingScreen.waitToFinish = false;
		conversationsEnded.Clear();
		DialogueSystem.EndConversation -= ConversationEnded;
		DialogueSystem.EndConversation += ConversationEnded;
		DialogueSystem.ProgressedItem -= LineShown;
		DialogueSystem.ProgressedItem += LineShown;
	}

	void LineShown(ConversationItem item)
	{
		lineShownAt = Time.time;
	}

	void ConversationEnded(ConversationItem item)
	{
		conversationsEnded.Add(DialogueSystem.currentConversationName);
	}

	static GameObject Prefab(string path)
	{
		return (GameObject)Resources.Load(path);
	}

	static void Prefabs()
	{
		GameObject camera = Prefab("Prefabs/Mandatory/tk2dCamera");
		if (camera.GetComponent<CameraController>() != null)
			return;
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<tk2dCamera>();
		camera.AddComponent<CameraController>().parallaxers = new Parallaxer[0];
		Prefab("Prefabs/Characters/PC/CharacterSwapper").AddComponent<tk2dSpriteAnimator>();
		foreach (CharacterName name in new[] { CharacterName.Finn, CharacterName.Jake, CharacterName.BMO, CharacterName.IceKing, CharacterName.FlamePrincess })
		{
			GameObject hero = Prefab("Prefabs/Characters/PC/" + name);
			hero.tag = "Player";
			Health health = hero.AddComponent<Health>();
			typeof(Health).GetField("healthVariables", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(health, new HealthVariables[0]);
			typeof(Health).GetField("maximumHitPoints", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(health, 6f);
			hero.AddComponent<CharacterActor>().characterName = name;
			hero.AddComponent<BoxCollider2D>();
			hero.AddComponent<Rigidbody2D>();
		}
		foreach (string side in new[] { "Left", "Right" })
		{
			GameObject bubble = Prefab("Prefabs/Dialogue/DialogueBubble" + side);
			Child(bubble, "Text").AddComponent<tk2dTextMesh>();
		}
		// The swap wheel's portraits, as the wheel shows them: a heart row, the pick and its tap area.
		foreach (CharacterName name in new[] { CharacterName.Finn, CharacterName.Jake })
		{
			GameObject portrait = Prefab("Prefabs/UI/HotSwap/" + name + "_Portrait");
			portrait.AddComponent<HotSwapPortrait>();
			portrait.AddComponent<SphereCollider>();
			Child(portrait, name + "_Portrait_AnimGRP");
			Child(portrait, "DeadSprite").AddComponent<tk2dSprite>();
			Hearts<PortraitHeartContainer>(portrait).characterType = name;
		}
		Prefab("Prefabs/Tutorial/JakeHand_glyphPage").AddComponent<Animator>();
		Prefab("Prefabs/Tutorial/tutorialDrawMask").AddComponent<Animator>();
		GameObject prefab = Prefab("Prefabs/Tutorial/StoryModeIntro");
		StoryModeIntro intro = prefab.AddComponent<StoryModeIntro>();
		intro.finnHands = Child(prefab, "FinnHands").AddComponent<Animator>();
		intro.jakeHands = Child(prefab, "JakeHands").AddComponent<Animator>();
		intro.finnLine = Child(prefab, "FinnLine");
		intro.controlTypeSelection = Child(prefab, "ControlTypeSelection");
		intro.signPost = Child(prefab, "SignPost");
		intro.tutorialTriggers = Child(prefab, "TutorialTriggers");
		LoadingScreenPrefab();
	}

	// The loading screen group, as MenuTests builds it, kept as the prefab the game instantiates.
	static void LoadingScreenPrefab()
	{
		GameObject root = Prefab("Prefabs/GUI/DoNotDestroyLoadingScreenGroup");
		LoadingScreen screen = root.AddComponent<LoadingScreen>();
		screen.loadingPageAnimator = Child(root, "LoadingPage").AddComponent<Animator>();
		screen.titleScreenCameraAnimator = Child(root, "Camera").AddComponent<Animator>();
		screen.loadingHide = Child(root, "LoadingHide");
		screen.loadingAnimationGO = Child(root, "LoadingAnimation");
		screen.loadingAnimationGO.AddComponent<AEAnimationControllerTk2dNew>();
		screen.loadingAnimationGOText = Child(root, "LoadingText");
		screen.loadingAnimationGOText.AddComponent<AEAnimationControllerTk2dNew>();
	}

	// A row of hearts with its one heart, which the container clones for the rest.
	static T Hearts<T>(GameObject parent) where T : HeartContainer
	{
		T hearts = Child(parent, "Hearts").AddComponent<T>();
		GameObject heart = Child(hearts.gameObject, "Heart");
		heart.AddComponent<tk2dSprite>();
		hearts.hearts = new[] { heart.transform };
		return hearts;
	}

	// The title screen's book as its scene holds it, with the scene's loading screen group.
	static void WireTitleScreen(TitleScreenBook book)
	{
		GameObject go = book.gameObject;
		book.logoPositions = new Transform[7];
		for (int i = 0; i < book.logoPositions.Length; i++)
			book.logoPositions[i] = Child(go, "Logo" + i).transform;
		book.animator = go.AddComponent<Animator>();
		book.cameraAnimator = Child(go, "Camera").AddComponent<Animator>();
		book.rockSettings = Child(go, "RockSettings");
		book.rockSettings.AddComponent<Animator>();
		book.settingsCollider = book.rockSettings.AddComponent<BoxCollider>();
		book.moreGamesCollider = Child(go, "MoreGames").AddComponent<BoxCollider>();
		book.loadingAnim = Child(go, "LoadingAnim");
		book.doNotDestroyGroup = (GameObject)Object.Instantiate(Prefab("Prefabs/GUI/DoNotDestroyLoadingScreenGroup"));
	}

	// The StoryMode scene's wiring: the HUD's parts.
	static void WireStoryScene(GameHUD hud)
	{
		GameObject go = hud.gameObject;
		hud.uiHearts = Child(go, "Hearts");
		hud.uiUpperLeft = Child(go, "UpperLeft");
		hud.uiUpperRight = Child(go, "UpperRight");
		hud.uiLowerLeft = Child(go, "LowerLeft");
		hud.uiLowerRight = Child(go, "LowerRight");
		hud.uiCameraCenter = Child(go, "CameraCenter");
		hud.HotSwapCenterAnchor = Child(go, "HotSwapCenter");
		hud.HotSwapBackplate = Child(go, "HotSwapBackplate");
		hud.HotSwapBackplate.AddComponent<tk2dSprite>();
		hud.buttonPortraitFinn = Child(go, "FinnButtonPortrait");
		hud.buttonPortraitJake = Child(go, "JakeButtonPortrait");
		hud.buttonPortraitIceKing = Child(go, "IceKingButtonPortrait");
		hud.buttonPortraitBMO = Child(go, "BMOButtonPortrait");
		hud.buttonPortraitFlamePrincess = Child(go, "FlamePrincessButtonPortrait");
		hud.counterDinkyKey = Child(go, "DinkyKeys").AddComponent<tk2dTextMesh>();
		hud.counterFancyKey = Child(go, "FancyKeys").AddComponent<tk2dTextMesh>();
		hud.counterSuperCoin = Child(go, "SuperCoins").AddComponent<tk2dTextMesh>();
		hud.counterCoin = Child(go, "Coins").AddComponent<tk2dTextMesh>();
		WireControls(hud);
		hud.tutorialArrow = Child(go, "TutorialArrow");
		hud.tutorialSkip = Child(go, "TutorialSkip");
		hud.tutorialHotSwapWheel = Child(go, "TutorialHotSwapWheel");
		hud.pauseButton = Child(go, "PauseButton");
		hud.pauseButton.AddComponent<BoxCollider>();
		hud.heartOverPortraits = Child(go, "HeartOverPortraits").AddComponent<Animator>();
		hud.heartContainer = Hearts<HeartContainer>(go);
	}

	// One frame of play: each sheet that has just loaded gets its parallax portal (spanning the
	// sheet as the level asset places it) and what the test puts there, and a line of dialogue
	// is tapped away once the player has read it (after a second and a half).
	void Frame()
	{
		foreach (LevelLoader loader in Object.FindObjectsOfType<LevelLoader>())
			if (loader.parallaxPortal == null)
			{
				LevelData levelData = LevelDataLoader.manager.levelData;
				string sheet = loader.gameObject.name;
				Vector2 size = levelData.GetDimensionsForCanvas(sheet);
				Vector2 corner = levelData.GetOriginForCanvas(sheet);
				GameObject portal = Child(loader.gameObject, "ParallaxPortal");
				portal.transform.position = new Vector3(corner.x + size.x / 2f, corner.y - size.y / 2f, 0f) * Game.TILE_SIZE;
				ParallaxPortal parallax = portal.AddComponent<ParallaxPortal>();
				parallax.SetSize(size);
				parallax.theme = levelData.GetThemeForCanvas(sheet);
				typeof(ParallaxPortal).GetField("combinedMeshes", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(parallax, true);
				portal.SetActive(false);
				loader.parallaxPortal = portal;
				if (sheetContent.ContainsKey(sheet))
					sheetContent[sheet](loader.gameObject);
			}
		if (Time.time - lineShownAt > 1.5f)
			Input.Tap(Vector2.zero);
		Engine.RunFrame();
	}

	void RunUntil(Func<bool> done, int frames = 600)
	{
		for (int i = 0; i < frames && !done(); i++)
			Frame();
		Assert.True(done());
	}

	// Loads StoryMode as the loading screen does and runs until the hero is in play.
	void StartStory()
	{
		Application.LoadLevel("StoryMode");
		Engine.RunFrame();
		RunUntil(() => CampaignGameStart.manager.finishedInitialLoading && Hero() != null && Hero().activeSelf
			&& LevelDataLoader.manager.CheckAllConnectionsLoadedForCurrentSheet());
	}

	static GameObject Hero()
	{
		return BadServiceLocator.GetHotSwapWheel().activeCharacter;
	}

	static List<string> LoadedSheets()
	{
		return LevelDataLoader.manager.loaded.ConvertAll(loader => loader.levelName);
	}

	static void Touch(GameObject thing)
	{
		thing.SendMessage("OnTriggerEnter2D", Hero().GetComponent<Collider2D>());
	}

	[Fact]
	public void AFirstRunPlaysTheTutorialIntoGameIntroWithItsNeighbourAndItsOpeningConversation()
	{
		PlayerPrefs.SetInt("Game_Tutorial_Dirty", 1);
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		GameObject finn = null;
		try
		{
			Application.LoadLevel("TitleScreen");
			RunUntil(() => CampaignGameStart.manager != null);
			Assert.Equal("StoryMode", LoadingScreen.lastSceneLoaded);
			RunUntil(() => conversationsEnded.Contains("IntroConversation") && LoadedSheets().Count == 2
				&& BadServiceLocator.GetPlayerInfo().GetCharacterList().TryGetValue(CharacterName.Finn, out finn) && finn.activeSelf);
		}
		finally
		{
			Console.SetOut(console);
		}

		Assert.DoesNotContain("[Exception]", log.ToString());
		Assert.Equal("GameIntro", CampaignGameStart.manager.currentSheetName);
		Assert.Equal(new[] { "GameIntro", "Grasslands_02" }, LoadedSheets());
		Assert.Equal(0, PlayerPrefs.GetInt("Game_Tutorial_Dirty"));
		Assert.Equal(new Vector3(32f, -46f, 0f), finn.transform.position);
		Assert.True(GameHUD.manager.tutorialArrow.activeSelf);
	}

	[Fact]
	public void TheNextSheetStreamsInAsTheHeroCrossesIntoItAndTheFarSheetGoes()
	{
		PlayerPrefs.SetInt("Game_Tutorial_Dirty", 1);
		StartStory();
		RunUntil(() => LoadedSheets().Contains("Grasslands_02"));
		Assert.DoesNotContain("IceKingdom_06", LoadedSheets());

		Hero().transform.position = new Vector3(250f, -46f, 0f);
		RunUntil(() => LoadedSheets().Contains("IceKingdom_06"));
		Assert.Equal("Grasslands_02", CampaignGameStart.manager.currentSheetName);
		Assert.True(GameSaveData.HasVisitedCanvas("Grasslands_02"));

		Hero().transform.position = new Vector3(400f, -46f, 0f);
		RunUntil(() => LoadedSheets().Contains("IceKingdom_08") && GameObject.Find("GameIntro") == null);
		Assert.DoesNotContain("GameIntro", LoadedSheets());
	}

	[Fact]
	public void AStoryWithNoCheckpointOpensInsideGrasslandsAndATouchedCheckpointIsWhereTheNextRunStarts()
	{
		sheetContent["Grasslands_02"] = sheet =>
		{
			GameObject checkPoint = Child(sheet, "CheckPoint");
			checkPoint.AddComponent<GUID>().ID = "Grasslands_02_CheckPoint";
			GameObject flag = Child(checkPoint, "Flag");
			flag.AddComponent<BoxCollider2D>();
			flag.AddComponent<CheckPoint>();
			flag.transform.position = new Vector3(200f, -46f, 0f);
		};
		StartStory();
		Assert.Equal("Grasslands_02", CampaignGameStart.manager.currentSheetName);
		Assert.Equal(new Vector3(192f, -46f, 0f), Hero().transform.position);
		Touch(GameObject.Find("Flag"));
		Assert.Equal("Grasslands_02_CheckPoint", GameSaveData.GetLastCheckPointVisited());

		NewRun();
		StartStory();
		Assert.Equal("Grasslands_02", CampaignGameStart.manager.currentSheetName);
		Assert.Equal(new Vector3(200f, -46f, 0f), Hero().transform.position);
		Assert.Contains("GameIntro", LoadedSheets());
		Assert.Contains("IceKingdom_06", LoadedSheets());
		Assert.DoesNotContain("StoryIntroConversation", conversationsEnded);
	}

	[Fact]
	public void TheEndPortalBringsBackTheTitleScreenWhichPlaysTheEnding()
	{
		GameSaveData.AddToCheckPointVisits("IceKingdom_08_CheckPoint");
		GameObject portal = null;
		sheetContent["IceKingdom_08"] = sheet =>
		{
			portal = Child(sheet, "EndGamePortal");
			portal.AddComponent<BoxCollider2D>();
			portal.AddComponent<EndGamePortal>();
			portal.transform.position = new Vector3(600f, -46f, 0f);
		};
		NewRun();
		StartStory();
		RunUntil(() => portal.GetComponentsInChildren<tk2dSpriteAnimator>(true).Length > 0);
		Touch(portal);

		RunUntil(() => Object.FindObjectOfType<TitleScreenBook>() != null);
		Assert.True(TitleScreenBook.showGameEndingDirty);
		Engine.RunFrame();
		Assert.False(TitleScreenBook.showGameEndingDirty);
	}

	// Found Jake: the story points at the HUD's swap button and waits for it. A press opens the
	// wheel (and the story goes on), the next one closes it; from the wheel Jake is picked.
	[Fact]
	public void TheHUDsSwapButtonOpensAndClosesTheWheelWhereJakeIsPickedAndTheStoryWaitsForIt()
	{
		sheetContent["Grasslands_02"] = sheet =>
		{
			GameObject trigger = Child(sheet, "FoundJake");
			trigger.AddComponent<GUID>().ID = "Grasslands_02_FoundJake";
			trigger.AddComponent<DialogueTrigger>().conversation = "ADVFOUNDJAKE";
		};
		StartStory();
		BadServiceLocator.GetPlayerInfo().UnlockCharacter(CharacterName.Jake);
		Touch(GameObject.Find("FoundJake"));
		RunUntil(() => GameHUD.manager.tutorialHotSwapWheel.activeSelf);
		for (int i = 0; i < 200; i++)
			Frame();
		Assert.DoesNotContain("ADVFOUNDJAKE", conversationsEnded);

		tk2dUIItem button = GameObject.Find("HotSwapButton").GetComponent<tk2dUIItem>();
		button.SimulateClick();
		float opened = Time.time;
		Assert.True(Pause.isPaused);
		GameObject jake = GameObject.Find("Jake_Portrait");
		Assert.NotNull(jake);
		RunUntil(() => !GameHUD.manager.tutorialHotSwapWheel.activeSelf && conversationsEnded.Contains("ADVFOUNDJAKE"));
		// The wheel takes no press while it grows (a second).
		RunUntil(() => Time.time - opened > 1f);
		button.SimulateClick();
		Assert.False(Pause.isPaused);
		RunUntil(() => !jake.activeSelf);

		button.SimulateClick();
		RunUntil(() => jake.GetComponent<SphereCollider>().enabled);
		jake.GetComponent<HotSwapPortrait>().Select();
		RunUntil(() => Hero().GetComponent<CharacterActor>().characterName == CharacterName.Jake && !Pause.isPaused);
		Assert.False(BadServiceLocator.GetPlayerInfo().GetCharacterList()[CharacterName.Finn].activeSelf);
	}

	// A camera trigger with no glide time set cuts the camera to its target at once.
	[Fact]
	public void ACameraTriggerWithNoGlideTimeCutsTheCameraToItsTarget()
	{
		sheetContent["Grasslands_02"] = sheet =>
		{
			GameObject zone = Child(sheet, "CameraTrigger");
			zone.AddComponent<BoxCollider2D>();
			CameraTrigger trigger = zone.AddComponent<CameraTrigger>();
			trigger.moveCamera = true;
			trigger.manualTargetPosition = new Vector2(240f, -30f);
		};
		StartStory();
		Touch(GameObject.Find("CameraTrigger"));
		Frame();
		Frame();
		Vector3 camera = CameraController.manager.transform.position;
		Assert.Equal(240f, camera.x);
		Assert.Equal(-30f, camera.y);
	}

	// The create room after a story saved with Jake last in play: Jake's swap-in plays, then the
	// tutorial's conversation, then the selection menu shows.
	[Fact]
	public void TheCreateRoomSwapsInTheHeroThePlayerCameWith()
	{
		GameSaveData.SetLastCharacterUsed(CharacterName.Jake);
		GameSaveData.Save();
		CreateRoom room = null;
		Program.SceneBuilt = (scene, roots) =>
		{
			if (scene != "CreateRoom")
				return;
			WireStoryScene(roots[1].GetComponent<GameHUD>());
			room = roots[0].GetComponent<CreateRoom>();
			room.playerCharacter = Child(roots[0], "Jake");
			room.swapInAnimator = Child(roots[0], "CharacterSwapper").AddComponent<tk2dSpriteAnimator>();
			room.portal = Child(roots[0], "Portal");
			room.portal.AddComponent<BoxCollider2D>();
			room.importLevelScrollerContainer = Child(roots[0], "ScrollerContainer");
			room.selectionMenu = Child(roots[0], "SelectionMenu");
			room.selectionMenu.SetActive(false);
			room.projectsScroller = Child(roots[0], "Scroller").AddComponent<tk2dUIScrollableArea>();
		};
		Application.LoadLevel("CreateRoom");
		Engine.RunFrame();
		RunUntil(() => !room.playerCharacter.activeSelf);
		RunUntil(() => room.playerCharacter.activeSelf);
		Assert.Equal("Jake_SwapIn", room.swapInAnimator.CurrentClip.name);
		RunUntil(() => room.selectionMenu.activeSelf);
		Assert.Contains("CreateRoomTutorial", conversationsEnded);
	}
}
