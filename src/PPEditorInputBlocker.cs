/*
 * Deactivates the gesture controller object while this component is enabled and reactivates it on
 * disable, skipping a null reference.
 */
using UnityEngine;

public class PPEditorInputBlocker : MonoBehaviour {

	public GameObject fingerGesturesController;
	
	void OnEnable () {
		if(fingerGesturesController != null) {
			fingerGesturesController.SetActive(false);
		}
	}
	
	void OnDisable () {
		if(fingerGesturesController != null) {
			fingerGesturesController.SetActive(true);
		}
	}
}
