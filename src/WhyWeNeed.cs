/*
 * Sends the Back and OK buttons on this screen back to the PPUserMenu's previous mode, so OK
 * simply closes the screen.
 */
using UnityEngine;

public class WhyWeNeed : MonoBehaviour {

	public GameObject menuController;
	private PPUserMenu menu;

	public GameObject uiButtonOk;
	public GameObject uiButtonBack;
	public GameObject uiButtonPrivacyPolicy;

	// Use this for initialization
	void Awake () {
		menu = menuController.GetComponent<PPUserMenu>();
		UIEventListener.Get(uiButtonBack).onClick += BackButtonPressed;
		UIEventListener.Get(uiButtonOk).onClick += OkButtonPressed;

	}
	
	void BackButtonPressed (GameObject sender)
	{
		menu.SwitchMenuMode(menu.previousMode);
	}

	void OkButtonPressed (GameObject sender)
	{
		BackButtonPressed(sender);
	}


}
