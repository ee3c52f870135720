/*
 * The start: plays the engine's part. It registers, for each scene that the game loads, the game's
 * own root classes that the scene starts, creates the boot object with GameStart, and runs frames
 * until Application.Quit or the frame count given on the command line. Fields that a scene would
 * wire in the editor stay unset; what fails for want of them is logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
		RegisterScenes();
		new GameObject("GameStart").AddComponent<GameStart>();
		int ran = Engine.Run(frames);
		Console.WriteLine("Ran " + ran + " frames; scene " + Application.loadedLevelName);
		return 0;
	}

	// Each scene's roots, as the scene would hold them: a GameObject of the name the code looks
	// for, carrying the scene's controllers. As in Unity, every object of the scene exists before
	// the first Awake runs.
	public static void RegisterScenes()
	{
		Scene("GameInit", "PPUtil", typeof(Arcade), "AppStateManager", typeof(AppStateManager), "TitleCards", typeof(TitleCardsScreen));
		Scene("TitleScreen", "TitleScreenBook", typeof(TitleScreenBook));
		Scene("Home", "PageController", typeof(HomeController));
		Scene("User", "PageController", typeof(UserController));
		Scene("MyProjects", "PageController", typeof(MyProjectsController));
		Scene("CreateEditorMulti", "PageController", typeof(PPEditorController), typeof(PPEditorGuideController),
			"LevelBuilder", typeof(LevelBuilder), "ArcadeGameStart", typeof(ArcadeGameStart));
		Scene("Arcade", "PageController", typeof(ArcadeController));
		Scene("Browse", "PageController", typeof(BrowseController));
		Scene("Gameplay", "PageController", typeof(GameplayController));
		Scene("ArcadeGameplay", "ArcadeGameplayController", typeof(ArcadeGameplayController), "LevelBuilder", typeof(LevelBuilder),
			"ArcadeGameStart", typeof(ArcadeGameStart), "GameHUD", typeof(GameHUD), SwapButton);
		// The story opens on Grasslands_02, near its left edge, when neither the tutorial nor a
		// checkpoint picks its sheet. The HUD wakes before Controls, which binds to it.
		Scene("StoryMode", "_GAMEPLAY_ROOT", typeof(ObjectLookup), "GameHUD", typeof(GameHUD), SwapButton,
			"Controls", typeof(Controls), "CampaignGameStart", typeof(CampaignGameStart), (Action<GameObject>)(go =>
			{
				go.GetComponent<CampaignGameStart>().currentSheetName = "Grasslands_02";
				go.GetComponent<CampaignGameStart>().spawnPosition = new Vector3(192f, -46f, 0f);
			}),
			"LevelDataLoader", typeof(LevelDataLoader));
		Scene("CreateRoom", "CreateRoom", typeof(CreateRoom), "GameHUD", typeof(GameHUD), SwapButton);
		// The story's sheets, loaded additively by name: each a root of the sheet's name with its loader.
		Scene("GameIntro", "GameIntro", typeof(LevelLoader));
		Scene("Grasslands_02", "Grasslands_02", typeof(LevelLoader));
		Scene("IceKingdom_06", "IceKingdom_06", typeof(LevelLoader));
		Scene("IceKingdom_08", "IceKingdom_08", typeof(LevelLoader));
		Scene("Empty");
		Scene("EmptyScene");
		Scene("TransitionScene", "TransitionScene", typeof(TransitionScene));
	}

	// The HUD's hot-swap button, a child of the GameHUD root: its collider, sprite and tk2d button.
	static readonly Action<GameObject> SwapButton = hud =>
	{
		GameObject button = new GameObject("HotSwapButton");
		button.transform.parent = hud.transform;
		hud.GetComponent<GameHUD>().hotSwapCollider = button.AddComponent<CircleCollider2D>();
		button.AddComponent<tk2dSprite>();
		button.AddComponent<tk2dUIItem>();
		button.AddComponent<HotSwapButton>();
	};

	// Called with a scene's name and roots once they are built and before they wake, for what else
	// the scene file would hold (the tests' wiring).
	public static Action<string, List<GameObject>> SceneBuilt;

	// roots: a GameObject's name, then the classes it carries and the settings made on it; then the
	// next name, and so on.
	static void Scene(string name, params object[] roots)
	{
		Engine.RegisterScene(name, () =>
		{
			List<GameObject> made = new List<GameObject>();
			foreach (object root in roots)
			{
				if (root is string)
				{
					made.Add(new GameObject((string)root));
					made[made.Count - 1].SetActive(false);
				}
				else if (root is Action<GameObject>)
					((Action<GameObject>)root)(made[made.Count - 1]);
				else
					made[made.Count - 1].AddComponent((Type)root);
			}
			if (SceneBuilt != null)
				SceneBuilt(name, made);
			foreach (GameObject go in made)
				go.SetActive(true);
		});
	}
}
