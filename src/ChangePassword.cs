/*
 * Runs a change-password form. It wires up the back button, the submit button and clicks on the
 * input fields, and checks a field when the player moves on to another one. On submit it checks
 * the inputs, verifies the current password with the server, then saves the new one. The two
 * server calls are chained coroutines, so the save starts only after verification returns a user.
 * Every failure and the final success appear by switching the shared menu into its error or
 * success mode with a title and message.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangePassword : MonoBehaviour 
{
	public GameObject backButton;
    public PPUserMenu menu;
    public GameObject submitButton;

    public UIInput currentPassword;
    public UIInput newPassword;
    public UIInput newPasswordConfirm;

    /// <summary>
    /// The field clicked last; it is checked when the player clicks a different field.
    /// </summary>
    public UIInput CurrentField;
    

	// Use this for initialization
	void Awake ()
    {
        // Each listener is attached only if its reference is set, so a missing button or field is
        // skipped.
        if (backButton != null)
        {
            UIEventListener.Get(backButton).onClick += BackButtonPressed;
        }

        if (submitButton != null)
        {
            UIEventListener.Get(submitButton).onClick += SubmitButtonPressed;
        }

        var inputFields = new List<UIInput> { currentPassword, newPassword, newPasswordConfirm };
        foreach (var inputField in inputFields)
        {
            if (inputField != null)
            {
                UIEventListener.Get(inputField.gameObject).onClick += UIInputClicked;
            }
        }
    }

    public void UIInputClicked(GameObject sender)
    {
        ValidateFormField(sender.GetComponent<UIInput>());
    }

    public void ValidateFormField(UIInput sender)
    {
        // The first click only records the field, and clicking the same field again does nothing.
        if (CurrentField != null && CurrentField != sender)
        {
            if (CurrentField == currentPassword)
            {
                PPValidate.validateLoginPassword(CurrentField);
            }

            else if (CurrentField == newPassword || CurrentField == newPasswordConfirm)
            {
                // The two new-password fields are checked against each other, whichever one was
                // just left.
                var other = CurrentField == newPassword ? newPasswordConfirm : newPassword;
                PPValidate.validatePassword(CurrentField, other);
            }
        }

        CurrentField = sender;
    }

	
    void BackButtonPressed(GameObject sender)
    {
        if (menu != null)
        {
            menu.SwitchMenuMode(PPUserMenu.Mode.UserDetails);
        }
    }
    
    void SubmitButtonPressed(GameObject sender)
    {
        // The match check runs before the blank check, so a mismatch is reported first. Two empty
        // new fields count as matching.
        if (newPassword.text != newPasswordConfirm.text)
        {
            Error(Messages.ChangePassword.passwordNoMatch);
            return;
        }

        if (string.IsNullOrEmpty(currentPassword.text) || string.IsNullOrEmpty(newPassword.text))
        {
            Error(Messages.ChangePassword.blank);
            return;
        }

        Debug.LogError(AppStateManager.loggedInUserRecord.userEmail);
        StartCoroutine(ArcadeUser.userVerify(AppStateManager.loggedInUserID, currentPassword.text, (UserRecord found) => {
            // A null result means the current password did not verify for this user.
            if (found == null)
            {
                Error(Messages.ChangePassword.wrong);
            }
            else
            {
                // The new password is escaped because the JSON is built by hand, so a quote or
                // backslash cannot break it.
                StartCoroutine(ArcadeUser.SaveUser(@"{""_id"": """ + AppStateManager.loggedInUserID +
                                                    @""", ""password"": """ + EscapeJson(newPassword.text) + @"""}", (UserRecord saved) => {
                    if (saved == null)
                    {
                        Error(Messages.ChangePassword.errorMessageGeneric);
                    }
                    else
                    {
                        menu.successTitle = Messages.ChangePassword.successTitle;
                        menu.successMessage = Messages.ChangePassword.successMessage;
                        menu.SwitchMenuMode(PPUserMenu.Mode.Success);
                    }
                }));
            }
        }));
    }

    static string EscapeJson(string value)
    {
        // Null or empty input comes back unchanged.
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }
        // Backslashes are escaped before quotes, so the backslashes added for quotes are not
        // doubled. For example, a"b becomes a\"b.
        return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }

    void Error(string message)
    {
        // Every error shares the generic title; only the message changes.
        menu.errorTitle = Messages.ChangePassword.errorTitleGeneric;
        menu.errorMessage = message;
        menu.SwitchMenuMode(PPUserMenu.Mode.Error);
    }
}
