/*
 * Runs the multi-step sign-up panel. Back and Next move PPUserMenu between the Login, Register1,
 * Register2, Register3 and ResetPassword modes. The step from Register2 to Register3 depends on
 * the UserMenu component's step-one validation. Choosing an avatar swaps the preview sprite, plays
 * a short grow-and-shrink tween, and records the matching Avatar value.
 */
using UnityEngine;
using System.Collections.Generic;

public class PPRegister : MonoBehaviour {
    public GameObject uiButtonBack;
    public GameObject uiButtonNext;
    public GameObject menuController;
    private PPUserMenu menu;
    // The account menu that this panel switches; AvatarEditor reaches it through here.
    public PPUserMenu controller { get { return menu; } }
    public GameObject uiInputEmail;
    public GameObject uiButtonWhyWeNeed;
    public GameObject uiInputPassword;
    public GameObject uiInputPassword2;
    public GameObject uiLabelError;
    public GameObject uiSpriteAvatarContainer;
    public GameObject uiButtonSubmit;
    public UILabel submitError;
    public Avatar avatar;
    static Dictionary<string, int> days;

    // Use this for initialization
    void Awake () {
        menu = menuController.GetComponent<PPUserMenu>();
        // Each button gets a handler only if it is assigned, so the same component works on panels
        // that lack some of them.
        if(uiButtonBack != null) {
            UIEventListener.Get(uiButtonBack).onClick += BackButtonPressed;
        }
        if(uiButtonNext != null) {
            UIEventListener.Get(uiButtonNext).onClick += NextButtonPressed;
        }
        if(uiButtonWhyWeNeed != null) {
            UIEventListener.Get(uiButtonWhyWeNeed).onClick += WhyWeNeedPressed;
        }
        if(uiLabelError != null) {
            uiLabelError.SetActive(false);
        }

		if(uiInputEmail != null && uiInputEmail.GetComponentInChildren<PPUIFormField>() != null) {
			PPUIFormField form = uiInputEmail.GetComponentInChildren<PPUIFormField>();
			var labels = form.GetComponentsInChildren<UILabel>();
			// As in the login panel, the third label under the email field is the placeholder, and
			// ShrinkContent lets longer text shrink to fit.
			labels[2].text = Messages.Registration.placeholderEmail;
			labels[2].overflowMethod = UILabel.Overflow.ShrinkContent;
		}
    }

    private void BackButtonPressed(GameObject sender) {
        // Back steps one stage earlier, and both Register1 and ResetPassword return to Login. Any
        // other mode ignores the press.
        switch(menu.menuMode) {
            case PPUserMenu.Mode.Register1:
                menu.SwitchMenuMode(PPUserMenu.Mode.Login);
                break;
            case PPUserMenu.Mode.Register2:
                menu.SwitchMenuMode(PPUserMenu.Mode.Register1);
                break;
            case PPUserMenu.Mode.Register3:
                menu.SwitchMenuMode(PPUserMenu.Mode.Register2);
                break;
            case PPUserMenu.Mode.ResetPassword:
                menu.SwitchMenuMode(PPUserMenu.Mode.Login);
                break;
        }
    }

    private void NextButtonPressed(GameObject sender) {
        // Next moves Register1 to Register2 unconditionally, but moves Register2 to Register3 only
        // when ValidateRegisterStep1 passes. From any other mode the press does nothing.
        switch(menu.menuMode) {
            case PPUserMenu.Mode.Register1:
                menu.SwitchMenuMode(PPUserMenu.Mode.Register2);
                break;
            case PPUserMenu.Mode.Register2:
                if(menuController.GetComponent<UserMenu>().ValidateRegisterStep1()) {
                    menu.SwitchMenuMode(PPUserMenu.Mode.Register3);
                }
                break;
        }
    }

    private void WhyWeNeedPressed(GameObject sender) {
        menu.SwitchMenuMode(PPUserMenu.Mode.WhyWeNeed);
    }

    private void scaleBack() {
        TweenScale.Begin(uiSpriteAvatarContainer, 0.2f, new Vector3(1, 1, 1));
    }
    public enum Avatar: int { Finn1, Finn2, Finn3, Jake1, Jake2, Jake3, IceKing1, IceKing2, IceKing3, BMO1, BMO2, BMO3, Marceline1, Marceline2, Marceline3 }
    
    /// <summary>
    /// Maps a sprite name to its Avatar value. Names outside the fifteen known ones fall back to
    /// Finn1, so an Avatar value is always returned.
    /// </summary>
    public Avatar deriveAvatar(string spriteName) {
        switch(spriteName) {
        case "avatar_finn_1":
            return Avatar.Finn1;
        case "avatar_finn_2":
            return Avatar.Finn2;
        case "avatar_finn_3":
            return Avatar.Finn3;
        case "avatar_jake_1":
            return Avatar.Jake1;
        case "avatar_jake_2":
            return Avatar.Jake2;
        case "avatar_jake_3":
            return Avatar.Jake3;
        case "avatar_ice_king_1":
            return Avatar.IceKing1;
        case "avatar_ice_king_2":
            return Avatar.IceKing2;
        case "avatar_ice_king_3":
            return Avatar.IceKing3;
        case "avatar_bmo_1":
            return Avatar.BMO1;
        case "avatar_bmo_2":
            return Avatar.BMO2;
        case "avatar_bmo_3":
            return Avatar.BMO3;
        case "avatar_marceline_1":
            return Avatar.Marceline1;
        case "avatar_marceline_2":
            return Avatar.Marceline2;
        case "avatar_marceline_3":
            return Avatar.Marceline3;
        default:
            return Avatar.Finn1;
        }
    }
    
    public void SwitchAvatar(string spriteName) {
        uiSpriteAvatarContainer.GetComponent<UISprite>().spriteName = spriteName;
        // The preview grows to 1.2 over 0.2 seconds, and scaleBack, attached to the tween's
        // finish, returns it to 1 over another 0.2 seconds. The avatar field is set at once,
        // without waiting for the tween.
        TweenScale tween = TweenScale.Begin(uiSpriteAvatarContainer, 0.2f, new Vector3(1.2f, 1.2f, 1));
        EventDelegate.Add(tween.onFinished, scaleBack);
        avatar = deriveAvatar(spriteName);
    }
}
