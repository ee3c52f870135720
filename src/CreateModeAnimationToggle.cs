/*
 * Stops a tk2d animation controller from playing on its own start. Awake records and clears the
 * controller's playOnStart flag, and Activate later plays the default clip only if that flag had
 * been set. While enabled, the component is registered with ObjectLookup so other code can
 * Activate or Deactivate it.
 */
using UnityEngine;

public class CreateModeAnimationToggle : MonoBehaviour {
	
	//we cache the reference for performance reasons
	private AEAnimationControllerTk2d animationController;
	
	private bool setAnimationToPlayOnActivate;
	
	void OnEnable() {
		ObjectLookup.manager.RegisterObject(this);
	}

	void OnDisable() {
		ObjectLookup.manager.UnRegisterObject(this);
	}
	
	public void Activate() {
		if (setAnimationToPlayOnActivate) {
			animationController.PlayDefault(true);
		}
	}
	
	public void Deactivate() {
		animationController.Stop();
	}
	
	public void Awake() {
		animationController = GetComponent<AEAnimationControllerTk2d>();
		// Only a true value is ever copied, so setAnimationToPlayOnActivate stays false for
		// controllers not set to play on start.
		if (animationController.playOnStart) {
			setAnimationToPlayOnActivate = animationController.playOnStart;
			animationController.playOnStart = false;
		}
	}
		
}
