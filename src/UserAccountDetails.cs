/*
 * Handles the account detail buttons: the profile button opens the User scene on the logged-in
 * player, and reset password switches the user menu mode.
 */
using UnityEngine;

public class UserAccountDetails : MonoBehaviour {

	public AppStateManager appStateManager;
	public PPUserMenu menu;

	void Start () {
	
	}

	public void ProfileButtonPressed(GameObject sender) {
		if (appStateManager != null) {
			appStateManager.searchUser = appStateManager.loggedInUser;
			Application.LoadLevel("User");
		}
	}

	public void ResetPasswordPressed() {
		menu.SwitchMenuMode(PPUserMenu.Mode.ResetPasswordDetails);
	}

}
