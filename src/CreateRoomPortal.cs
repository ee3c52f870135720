/*
 * A portal that reacts when the object tagged Player enters its trigger. It turns off the camera
 * controller, hides the HUD when a campaign start exists, hides the player at the portal and plays
 * the player's swap-out clip. After the clip it loads the CreateRoom scene behind a persistent
 * loading screen. It registers with ObjectLookup only while enabled, and only when that manager
 * exists.
 */
using System.Collections;
using UnityEngine;

public class CreateRoomPortal : EndGamePortal {
	
	public string createRoomID;
	
	void OnEnable() {
		if (ObjectLookup.manager) {
			ObjectLookup.manager.RegisterObject(this);
		}
	}

	void OnDisable() {
		if (ObjectLookup.manager) {
			ObjectLookup.manager.UnRegisterObject(this);
		}
	}
	
	public void OnTriggerEnter2D(Collider2D collider2D) {
		if (collider2D.gameObject.tag == "Player") {	
			GameObject cameraGUI = GameObject.Find("tk2dCamera");
			if (cameraGUI)  {
				cameraGUI.GetComponent<CameraController>().enabled = false;
			}
			if (campaignGameStart != null) {
				GameHUD.manager.HideAll();
			}
			collider2D.gameObject.SetActive(false);
			// The player is moved onto the portal, so the swap-out animation plays at the portal.
			collider2D.gameObject.transform.localPosition = transform.localPosition;
			StartCoroutine(SketchoutBeforeEndLevel(collider2D.gameObject.name, collider2D.gameObject));
		}
	}
	
	
	IEnumerator SketchoutBeforeEndLevel(string name, GameObject gameObj) {
		swapAnimator.gameObject.transform.position = gameObj.transform.position;
		// Unity appends "(Clone)" to instantiated objects' names. Stripping it turns a name like
		// "X(Clone)" into the clip name "X_SwapOut".
		swapAnimator.Play(name.Replace("(Clone)", string.Empty) + "_SwapOut");
		swapAnimator.gameObject.SetActive(true);
        while (swapAnimator.IsPlaying(name.Replace("(Clone)", string.Empty) + "_SwapOut")) {
        	yield return null;
        }
        swapAnimator.gameObject.SetActive(false);
			
			GameObject loadingPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup"))as GameObject;
			DontDestroyOnLoad(loadingPrefab);
			
			loadingPrefab.GetComponent<LoadingScreen>().StartLoadSceneDisable("CreateRoom");
	}
	
}
