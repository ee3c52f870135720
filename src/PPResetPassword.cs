/*
 * Runs the password-reset form: it checks the typed email, requests a reset token for it, and
 * sends the user menu to a success, error, login or details screen. Every screen change goes
 * through the PPUserMenu cached in Awake, so Awake must run before any button press.
 */
using UnityEngine;

public class PPResetPassword : MonoBehaviour {

	public GameObject menuController;
	private PPUserMenu menu;

	public GameObject uiInputEmail;
	public UILabel uiInputEmailLabel;

	public GameObject uiButtonSubmit;
	public GameObject uiButtonBack;
	public GameObject uiButtonWhyWeNeed;

	public bool isRegistering;

	void Awake () {
		isRegistering = true;

		menu = menuController.GetComponent<PPUserMenu>();

		UIEventListener.Get(uiButtonBack).onClick += BackButtonPressed;
		UIEventListener.Get(uiButtonWhyWeNeed).onClick += WhyWeNeedPressed;
		UIEventListener.Get(uiButtonSubmit).onClick += SubmitPressed;
	}

	public void SubmitPressed (GameObject sender) {

		// With no label there is no email to check, so the press is ignored.
		if(uiInputEmailLabel == null) return;

		PPValidate.validateEmail (uiInputEmailLabel.GetComponent<UIInput>());

		// Only the flag on the field's PPUIFormField gates the request, so the token is requested
		// only when that flag is set.
		if (!uiInputEmailLabel.gameObject.GetComponent<PPUIFormField>().isValid) return;

		// The callback runs when the coroutine finishes. Title and message are assigned before
		// SwitchMenuMode so they are in place when the target screen is shown.
		StartCoroutine(TokenRecord.Create(uiInputEmailLabel.text, delegate(bool created){
			if(created){
				menu.successTitle = Messages.Registration.successResetPasswordTitle;
				menu.successMessage = Messages.Registration.successResetPasswordMessage;
				menu.SwitchMenuMode(PPUserMenu.Mode.Success);
			} else {
				menu.errorTitle = Messages.Registration.doesNotExistTitle;
				menu.errorMessage = Messages.Registration.doesNotExistMessage;
				menu.SwitchMenuMode(PPUserMenu.Mode.Error);
			}
		}));
	}


	void BackButtonPressed (GameObject sender) {
		// isRegistering decides where Back goes. Leaving toward UserDetails resets it to true, so
		// the next Back returns to Login.
		if(isRegistering)
		{
			menu.SwitchMenuMode(PPUserMenu.Mode.Login);
		}
		else
		{
			isRegistering = true;
			menu.SwitchMenuMode(PPUserMenu.Mode.UserDetails);
		}
	}

	void WhyWeNeedPressed (GameObject sender) {
		menu.SwitchMenuMode(PPUserMenu.Mode.WhyWeNeed);
	}
}
