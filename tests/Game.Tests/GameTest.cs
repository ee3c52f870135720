/*
 * Shared set-up of the tests: the engine is one per process, so tests run one at a time, each on
 * a fresh engine with its own data folder (GAME_DATA_PATH); and the helpers that build what a scene
 * or prefab would hold.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
		Engine.Reset();
		Program.SceneBuilt = null;
	}

	protected static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// The HUD's part of the controls: its A, B and C buttons in each layout, the arrows'
	// MobileControls and the rage bar. The arrows stay asleep, as their touch handling needs the UI
	// camera and hitboxes: the tests raise the arrow events themselves.
	protected static void WireControls(GameHUD hud)
	{
		hud.controlsUI = Child(hud.gameObject, "ControlsUI");
		hud.controlsUI.SetActive(false);
		MobileControls mobile = hud.controlsUI.AddComponent<MobileControls>();
		GameObject[] layouts = new GameObject[4];
		for (int i = 0; i < layouts.Length; i++)
		{
			layouts[i] = new GameObject("Layout" + i);
			foreach (string button in new[] { "A Button", "B Button", "C Button" })
				Child(layouts[i], button).AddComponent<tk2dUIItem>();
		}
		mobile.buttonControlsDiag1 = layouts[0];
		mobile.buttonControlsDiag2 = layouts[1];
		mobile.buttonControlsHori1 = layouts[2];
		mobile.buttonControlsHori2 = layouts[3];
		hud.AButtons = new[] { layouts[0].transform.Find("A Button").gameObject };
		hud.BButtons = new[] { layouts[0].transform.Find("B Button").gameObject };
		hud.CButtons = new[] { layouts[0].transform.Find("C Button").gameObject };

		GameObject bar = new GameObject("EnrageBar");
		bar.SetActive(false);
		EnrageGUI enrage = bar.AddComponent<EnrageGUI>();
		enrage.barFill = Child(bar, "Fill").AddComponent<tk2dSprite>();
		enrage.multiplierText = Child(bar, "Multiplier").AddComponent<tk2dTextMesh>();
		enrage.enragedButton = Child(bar, "Button").AddComponent<tk2dUIItem>();
		bar.SetActive(true);
		hud.enrangeBar = bar;
	}

	// The ArcadeGameplay scene's controller with its level builder wired, as the scene has them,
	// playing the given project; one frame builds the level.
	protected static void PlayArcade(HANProject project)
	{
		new GameObject("AppStateManager").AddComponent<AppStateManager>().currentProject = project;
		GameObject builderObject = new GameObject("LevelBuilder");
		GameObject controllerObject = new GameObject("ArcadeGameplayController");
		builderObject.SetActive(false);
		controllerObject.SetActive(false);
		builderObject.AddComponent<LevelBuilder>();
		controllerObject.AddComponent<ArcadeGameplayController>().levelBuilderObject = builderObject;
		builderObject.SetActive(true);
		controllerObject.SetActive(true);
		Engine.Run(1);
	}

	protected static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(dataPath))
			Directory.Delete(dataPath, true);
	}
}
