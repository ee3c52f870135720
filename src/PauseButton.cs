/*
 * Toggles the game's paused state from a tk2d button press and swaps the HUD for a pause screen.
 * Awake starts an asynchronous load of the pause screen prefab and clears Pause.isPaused. Start
 * caches the HUD anchors from GameHUD.manager and subscribes to the button's OnDown. Each press
 * plays a sound, then shows or hides the screen depending on Pause.isPaused. If the screen is not
 * loaded yet when shown, a second coroutine loads and instantiates it and shows it once the
 * request completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseButton : MonoBehaviour {
	tk2dUIItem pauseButton;
	GameObject pauseScreen;
	GameObject uiHearts;
	GameObject anchorUpperLeft;
	GameObject anchorUpperRight;
	GameObject anchorLowerLeft;
	GameObject anchorLowerRight;
	GameObject uiCameraCenter;

	void Awake(){

		StartCoroutine("LoadPauseScreenPrefab");
		// PauseButtonPressed picks show or hide from this flag alone, so it must start false for
		// the first press to show the menu.
		Pause.isPaused = false;
	}

	void Start () {

		uiHearts = GameHUD.manager.uiHearts;
		anchorUpperLeft = GameHUD.manager.uiUpperLeft;
		anchorUpperRight = GameHUD.manager.uiUpperRight;
		anchorLowerRight = GameHUD.manager.uiLowerRight;
		anchorLowerLeft = GameHUD.manager.uiLowerLeft;
		uiCameraCenter = GameHUD.manager.uiCameraCenter;

		pauseButton = gameObject.GetComponent<tk2dUIItem>();
		pauseButton.OnDown += PauseButtonPressed;

	}

	IEnumerator LoadPauseScreenPrefab(){

		if(pauseScreen == null){

			ResourceRequest request = Resources.LoadAsync("Prefabs/GUI/Pause_Screen");

			// Yielding the request suspends the coroutine until the load completes, so
			// request.asset is filled in on the next line.
			yield return request;

			pauseScreen = Instantiate(request.asset) as GameObject;
			// Kept hidden until ShowPauseMenu activates it.
			pauseScreen.SetActive(false);

		}
	}

	IEnumerator LoadPauseScreenPrefabAndShow(){

		ResourceRequest request = Resources.LoadAsync("Prefabs/GUI/Pause_Screen");
			
		yield return request;
			
		pauseScreen = Instantiate(request.asset) as GameObject;

		uiHearts.SetActive(false);
		anchorUpperLeft.SetActive(false);
		anchorUpperRight.SetActive(false);
		anchorLowerRight.SetActive(false);
		anchorLowerLeft.SetActive(false);
		
		pauseScreen.SetActive(true);
		// Parenting under the UI camera centre and then zeroing the local position puts the screen
		// in the middle of the UI view.
		pauseScreen.transform.parent = uiCameraCenter.transform;
		pauseScreen.transform.localPosition = Vector3.zero;


	}

	void  PauseButtonPressed () {

		Audio.PlaySoundEffect( "sfx_menus_createmode_glyphbutton" );

		if(Pause.isPaused){ //if game is paused

			HidePauseMenu();
		}
		else if(!Pause.isPaused){ //if game is not paused

			ShowPauseMenu();
		}
	}

	public void ShowPauseMenu () {

		if (pauseScreen == null ){
			StartCoroutine("LoadPauseScreenPrefabAndShow");

		}
		else{
			uiHearts.SetActive(false);
			anchorUpperLeft.SetActive(false);
			anchorUpperRight.SetActive(false);
			anchorLowerRight.SetActive(false);
			anchorLowerLeft.SetActive(false);
			
			pauseScreen.SetActive(true);
			pauseScreen.transform.parent = uiCameraCenter.transform;
			pauseScreen.transform.localPosition = Vector3.zero;
		}

		// Runs in both branches, so the game pauses at once even while the prefab is still
		// loading.
		Pause.TogglePause(true);

	}

	public void HidePauseMenu () {
		Pause.TogglePause(false);

		pauseScreen.SetActive(false);

		uiHearts.SetActive(true);
		anchorUpperLeft.SetActive(true);
		anchorUpperRight.SetActive(true);
		anchorLowerRight.SetActive(true);
		anchorLowerLeft.SetActive(true);
	}
	
}
