/*
 * The logged-in half of the account bar. Start sets loggedIn when a player is saved on the
 * AppStateManager. While it is set, showLoggedIn shows the logged-in view with that player's name
 * (read through the USERNAME BANKS sheet) and avatar, hides the guest view, and makes the bar open
 * the account menu on the user details panel.
 */
using UnityEngine;

public partial class UserBar
{
	void Start()
	{
		loggedIn = AppStateManager.loggedInUserID != null;
	}

	void showLoggedIn()
	{
		currentUser = AppStateManager.loggedInUserRecord;
		loggedInUserName = currentUser.userName;
		loggedInUserID = currentUser._id;
		userName.text = PPLanguage.multiString(loggedInUserName, "USERNAME BANKS");
		avatarSprite.spriteName = PPUtil.avatarSprite(currentUser.userAvatar);
		menuMode = PPUserMenu.Mode.UserDetails;
		notLoggedInView.SetActive(false);
		loggedInView.SetActive(true);
	}
}
