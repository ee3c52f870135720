/*
 * The end of a successful login or registration: updateUser makes the returned user the
 * AppStateManager's logged-in player, saves it for the next start, and reloads the current scene
 * (EmptyScene reloads as Arcade, as on logout) so every view redraws logged in. A login answers
 * with the list of users that have the e-mail address and password: its first user is taken, and an
 * empty list shows the same error as a failed login.
 */
using UnityEngine;
using Language = Prime31.Localization.Language;

public partial class UserMenu
{
	void updateUser(UserRecord user)
	{
		if (user.isCollection)
		{
			if (user.Count == 0)
			{
				menuController.errorTitle = Messages.Generic.errorTitleGeneric;
				menuController.errorMessage = Language.Get("THE_EMAIL_OR_PA", "CREATE, ACCOUNTS, ARCADE");
				menuController.SwitchMenuMode(PPUserMenu.Mode.Error);
				return;
			}
			user = (UserRecord)user[0];
		}

		appStateManager.loggedInUser = user;
		appStateManager.saveLoggedInUser();

		currentScene = Application.loadedLevelName;
		if (currentScene == "EmptyScene")
		{
			currentScene = "Arcade";
		}
		Application.LoadLevel(currentScene);
	}
}
