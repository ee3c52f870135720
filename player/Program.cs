/*
 * The start: plays the engine's part. It registers, for each scene that the game loads, the game's
 * own root classes that the scene starts, creates the boot object with GameStart, and runs frames
 * until Application.Quit or the frame count given on the command line. Fields that a scene would
 * wire in the editor stay unset; what fails for want of them is logged.
 */
using System;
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
	// for, carrying the scene's controller. A scene whose controller does not build yet is empty.
	public static void RegisterScenes()
	{
		Scene("GameInit", "TitleCards", typeof(TitleCardsScreen));
		Scene("TitleScreen", "DoNotDestroyLoadingScreenGroup", typeof(LoadingScreen));
		Scene("Home");
		Scene("User");
		Scene("MyProjects");
		Scene("CreateEditorMulti");
		Scene("Arcade");
		Scene("Browse");
		Scene("Gameplay");
		Scene("ArcadeGameplay");
		Scene("StoryMode");
		Scene("CreateRoom");
		Scene("Empty");
		Scene("EmptyScene");
		Scene("TransitionScene", "TransitionScene", typeof(TransitionScene));
	}

	static void Scene(string name, params object[] roots)
	{
		Engine.RegisterScene(name, () =>
		{
			for (int i = 0; i < roots.Length; i += 2)
				new GameObject((string)roots[i]).AddComponent((Type)roots[i + 1]);
		});
	}
}
