/*
 * Logs the player out by deleting the saved "userData" preference, resetting the shared
 * AppStateManager's logged-in user to an empty UserRecord, and reloading the scene so its UI
 * redraws logged out.
 */
using UnityEngine;

/// <summary>
/// Logout button.
/// </summary>
public class LogoutButton : MonoBehaviour 
{
	private AppStateManager appStateManager;

	private void Awake()
	{
		if (GameObject.Find("AppStateManager")) {
			appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		}
	}

	private void OnClick()
	{
		PlayerPrefs.DeleteKey("userData");
		PlayerPrefs.Save();
		appStateManager.loggedInUser = new UserRecord();
		// EmptyScene reloads as Arcade, and any scene not listed here is not reloaded.
		if (Application.loadedLevelName == "Arcade" || Application.loadedLevelName == "EmptyScene") {
			Application.LoadLevel("Arcade");
		} else if (Application.loadedLevelName == "MyProjects") {
			Application.LoadLevel("MyProjects");
		} else if (Application.loadedLevelName == "User") {
			Application.LoadLevel("User");
		}
	}
}
