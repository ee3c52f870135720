/*
 * Starts arcade gameplay. Awake takes the project handed over by AppStateManager and clears it
 * there so it is used only once; otherwise it creates a new project titled "AT-" plus its ID. It
 * gives the project to LevelBuilder, and Start then calls initForGameplay, so the project is
 * always set before the builder initialises.
 */
using UnityEngine;

public class ArcadeGameplayController : MonoBehaviour {
	private AppStateManager appStateManager;
	public GameObject levelBuilderObject;
	public LevelBuilder levelBuilder;
	public HANProject project;
	void Awake() {
		//Most of the controls take advantage of the iphone's accelerometer which forces platforminput to engage a 30fps rate. touch is still 60fps
		Application.targetFrameRate = 60;
		if (GameObject.Find("AppStateManager")) {
			appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		}
		// Runs without an AppStateManager too, falling back to a new project.
		if (appStateManager != null && appStateManager.currentProject != null) {
			project = appStateManager.currentProject;
			appStateManager.currentProject = null;
		} else {
			project = new HANProject(true);
			project.setWorldTitle("AT-" + project.ProjectID());
		}
		if (appStateManager != null && appStateManager.currentWorld != null) {
			Debug.Log("Current World = " + appStateManager.currentWorld.worldTitle);
		}
		levelBuilder = levelBuilderObject.GetComponent<LevelBuilder>();
		levelBuilder.project = project;
	}
	
	void Start() {
		levelBuilder.initForGameplay();
	}
	
	void Update() {
	}
}
