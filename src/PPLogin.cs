/*
 * Drives the login panel. Awake fills the email placeholder and wires each button to a handler.
 * Most handlers ask the sibling PPUserMenu to switch mode, while submit asks the UserMenu
 * component on the same controller to validate and send the login. Closing, by button or Escape,
 * destroys the panel's parent background.
 */
using UnityEngine;

public class PPLogin : MonoBehaviour {
    public GameObject menuController;
    private PPUserMenu menu;
    public GameObject uiInputEmail;
    public GameObject uiButtonWhyWeNeed;
    public GameObject uiInputPassword;
    public GameObject uiButtonForgotPassword;
    public GameObject uiButtonCreateAccount;
    public GameObject uiButtonSubmit;
    public GameObject uiButtonClose;

	// Use this for initialization
	void Awake () {
        // menuController must carry PPUserMenu, since every mode-switch handler below uses this
        // cached reference.
        menu = menuController.GetComponent<PPUserMenu>();

        if(uiInputEmail != null && uiInputEmail.GetComponentInChildren<PPUIFormField>() != null) {
            PPUIFormField form = uiInputEmail.GetComponentInChildren<PPUIFormField>();
            var labels = form.GetComponentsInChildren<UILabel>();
            // The third UILabel under the email field holds the placeholder text, so the field
            // needs at least three labels.
            labels[2].text = Messages.Registration.placeholderEmail;
        }

        UIEventListener.Get(uiButtonClose).onClick += CloseButtonPressed;
        UIEventListener.Get(uiButtonCreateAccount).onClick += CreateAccountButtonPressed;
        UIEventListener.Get(uiButtonForgotPassword).onClick += ForgotPasswordPressed;
        UIEventListener.Get(uiButtonWhyWeNeed).onClick += WhyWeNeedPressed;
        UIEventListener.Get(uiButtonSubmit).onClick += SubmitButtonPressed;
    }

    private void CloseButtonPressed(GameObject sender) {
        TweenScale.Begin(gameObject, 0.1f, new Vector3(0,0,0));
        TweenAlpha.Begin(gameObject, 0.1f, 0);
        // Destroying the parent removes the background and this panel with it, so the menu is gone
        // rather than hidden.
        GameObject menuBackground = gameObject.transform.parent.gameObject;
        Destroy(menuBackground);
    }

    // Update is called once per frame
    void Update () {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            Debug.LogError("escape escape escape");
            // Escape takes the same path as the close button.
            CloseButtonPressed(gameObject);
        }
    }

    private void CreateAccountButtonPressed(GameObject sender) {
        menu.SwitchMenuMode(PPUserMenu.Mode.Register2);
    }

    private void ForgotPasswordPressed(GameObject sender) {
        menu.SwitchMenuMode(PPUserMenu.Mode.ResetPassword);
    }

    private void WhyWeNeedPressed(GameObject sender) {
        menu.SwitchMenuMode(PPUserMenu.Mode.WhyWeNeed);
    }

    private void SubmitButtonPressed(GameObject sender) {
        UserMenu userMenu = menuController.GetComponent<UserMenu>();
        // sendLogin runs only after ValidateLogin passes, and a failed validation only logs.
        if(userMenu.ValidateLogin()) {
            menuController.GetComponent<UserMenu>().sendLogin();
        }   
        else {
           Debug.Log("Boo No Login");
        }
    }
}
