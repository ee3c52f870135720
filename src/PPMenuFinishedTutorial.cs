/*
 * A notice shown after a tutorial step: its dismiss button advances the tutorial manager to the
 * next part and then destroys the notice.
 */
using UnityEngine;

public class PPMenuFinishedTutorial : UIMenu {

	public PPEditorController pageController;

	void Awake() {
		if (GameObject.Find("PageController")) {
			pageController = GameObject.Find("PageController").GetComponent<PPEditorController>();
		}
		PPLanguage.updateParentFont(gameObject);
		UIEventListener.Get(uiButtonDismiss).onClick += DismissButtonPressed;
	}
	
	void DismissButtonPressed(GameObject sender) {
		Tutorial.manager.NextPart();
		Destroy(gameObject);
	}
}
