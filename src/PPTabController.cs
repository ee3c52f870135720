/*
 * Chooses which of four tab groups to show from the loaded scene and the login state, then hands
 * setup to that group. Arcade and EmptyScene choose between the logged-in and guest home tabs. The
 * User scene shows the dashboard when the searched user is the logged-in user and the profile
 * otherwise. SwitchTabGroup hides every group and gives each one the current mode before enabling
 * one, because PPTabGroup branches on tabGroupID when it sets up.
 */
using UnityEngine;

public class PPTabController : MonoBehaviour {

	public AppStateManager appStateManager;

	public enum TabMode {ArcadeHomeLoggedIn,ArcadeHomeNotLoggedIn,UserProfile,UserDashboard};
	public TabMode currentTabMode;

	public GameObject tabsArcadeHomeLoggedIn;
	public GameObject tabsArcadeHomeNotLoggedIn;
	public GameObject tabsUserProfile;
	public GameObject tabsUserDashboard;

	public GameObject pageController;

	private ArcadeController arcadeController;
	private UserController userProfileController;

	void Awake () {
		// A PageController assigned in the Inspector wins; otherwise it is looked up by name.
		if (pageController == null) {
			pageController = GameObject.Find("PageController");
		}
		if (GameObject.Find("AppStateManager")) {
			appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		}
	}

	void Start () {
		if (Application.loadedLevelName == "Arcade" || Application.loadedLevelName == "EmptyScene") {
			arcadeController = pageController.GetComponent<ArcadeController>();
			if(appStateManager.loggedInUser.registeredUser()){
				currentTabMode = TabMode.ArcadeHomeLoggedIn;
			}
			else{
				currentTabMode = TabMode.ArcadeHomeNotLoggedIn;
			}

			SwitchTabGroup();
		} else if (Application.loadedLevelName == "User") {

			userProfileController = pageController.GetComponent<UserController>();
			// Matching ids mean the user is viewing their own page.
			if (appStateManager.loggedInUser._id == appStateManager.searchUser._id) {

				Debug.Log("User DASHBOARD");
				currentTabMode = TabMode.UserDashboard;

			} else {

				Debug.Log("User PROFILE");
				currentTabMode = TabMode.UserProfile;

			}
			SwitchTabGroup();

		}

	}

	void Reset () {
		tabsArcadeHomeLoggedIn.SetActive(false);
		tabsArcadeHomeNotLoggedIn.SetActive(false);
		tabsUserProfile.SetActive(false);
		tabsUserDashboard.SetActive(false);

		// Every group receives the mode, not just the one about to be enabled, so tabGroupID
		// always matches currentTabMode.
		tabsArcadeHomeLoggedIn.GetComponent<PPTabGroup>().tabGroupID = currentTabMode;
		tabsArcadeHomeNotLoggedIn.GetComponent<PPTabGroup>().tabGroupID = currentTabMode;
		tabsUserProfile.GetComponent<PPTabGroup>().tabGroupID = currentTabMode;
		tabsUserDashboard.GetComponent<PPTabGroup>().tabGroupID = currentTabMode;
	}


	void SwitchTabGroup () {
		// Reset must run first because it writes tabGroupID, which SetupTabs reads to choose its
		// starting tab and queries.
		Reset();

		switch(currentTabMode){
		case TabMode.ArcadeHomeLoggedIn:
		{
			tabsArcadeHomeLoggedIn.SetActive(true);
			// SetActive comes before SetupTabs because SetupTabs starts coroutines on this object,
			// and Unity refuses to start coroutines on an inactive GameObject.
			tabsArcadeHomeLoggedIn.GetComponent<PPTabGroup>().SetupTabs();
		}
			break;
		case TabMode.ArcadeHomeNotLoggedIn:
		{
			tabsArcadeHomeNotLoggedIn.SetActive(true);
			tabsArcadeHomeNotLoggedIn.GetComponent<PPTabGroup>().SetupTabs();
		}
			break;
		case TabMode.UserProfile:
		{
			tabsUserProfile.SetActive(true);
			tabsUserProfile.GetComponent<PPTabGroup>().SetupTabs();
		}
			break;
		case TabMode.UserDashboard:
		{
			tabsUserDashboard.SetActive(true);
			tabsUserDashboard.GetComponent<PPTabGroup>().SetupTabs();
		}
			break;
		}
	}

}
