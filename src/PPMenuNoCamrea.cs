/*
 * A notice whose dismiss button simply destroys its own game object.
 */
using UnityEngine;

public class PPMenuNoCamrea : UIMenu {

	void Start() {
		UIEventListener.Get(uiButtonDismiss).onClick += Close;
	}

	void Close(GameObject sender) {
		Destroy(gameObject);
	}
}
