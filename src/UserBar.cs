/*
 * Shows the account bar and opens the account menu when its trigger is clicked. Awake hides the
 * bar when the device has no connection; otherwise it asks the arcade service and shows or hides
 * the bar from the answer. Each frame the logged-in view follows the loggedIn flag. Every click
 * builds a fresh menu from userForm and hands it whichever controllers this bar holds.
 */
using UnityEngine;

public partial class UserBar : MonoBehaviour 
{

	public GameObject userForm;
	public GameObject background;

	public GameObject loggedInView;
	public GameObject notLoggedInView;
	public PageController pageController;
	public UserRecord currentUser;
	public ArcadeController arcadeController;
	public UserController userController;
	public BrowseController browseController;
	public MyProjectsController myProjectsController;
	
	public string loggedInUserName;
	public string loggedInUserID;

	public UILabel userName;
	public bool loggedIn;
	public PPUserMenu.Mode menuMode;

	public int tabWidth = 274;
	public float openX = 137;
	public float wideClosedX = -170f;
	public float wideOpenX = -36f;
	public float closedX;
	public UISprite avatarSprite;
	public GameObject trigger;

	public PPResolution resolutionSpecs;

	#region Overrides

	void Awake () {
		PPLanguage.updateParentFont(gameObject);

		// Check for interwebs...
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			// SetActive(false) does not end Awake, so the lookups and click binding below still
			// run.
			gameObject.SetActive(false);
			Debug.Log("No internets");
		} else {
			Arcade.Reachable(delegate(bool isReachable) {
				if (isReachable) {
					gameObject.SetActive(true);
					Debug.Log("YAY Arcade reachable");
				} else {
					// disable and no tween - come back when reconnected!
					gameObject.SetActive(false);
					Debug.Log("Arcade not reachable");
				}
			});
		}
		pageController = GameObject.Find("PageController").GetComponent<PageController>(); 
		if (resolutionSpecs == null) {
			resolutionSpecs = GameObject.Find("UI Root").GetComponent<PPResolution>();
		}
		loggedIn = false;

		UIEventListener.Get(trigger).onClick += ButtonPressed;
	}

	/// <summary>
	/// Runs every frame, so a change to loggedIn shows on the next frame.
	/// </summary>
	void Update() {
		if (loggedIn) {
			showLoggedIn();
		} else {
			disableLoggedIn();
		}
	}
	#endregion

	#region Methods
	void ButtonPressed(GameObject sender)
	{
		accountMenu();

		sender.GetComponent<AudioSource>().Play();
	}

	void disableLoggedIn() {
		loggedInView.SetActive(false);
	}

	public void accountMenu()
	{
		// A new menu is created on every click. It is parented under the ArcadeController's root
		// window when the page has one, otherwise under the object named Window.
		GameObject forma = Instantiate(userForm) as GameObject;
		forma.SetActive(true);
		if (pageController.GetComponent<ArcadeController>()) {
			forma.gameObject.transform.parent = pageController.GetComponent<ArcadeController>().rootWindow.transform;
		} else {
			GameObject mainWindow = GameObject.Find("Window");
			forma.gameObject.transform.parent = mainWindow.transform;
		}
		// Scale and position are set after parenting, so they apply in the parent's space and
		// place the menu at (512, -384).
		forma.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		forma.gameObject.transform.localPosition = new Vector3(512, -384, 0);
		PPUserMenu uim = forma.GetComponent<PPUserMenu>();
		UserMenu userMenu = forma.GetComponent<UserMenu>();
		// Only controllers assigned on this bar are copied; the menu keeps its own values for the
		// rest.
		if (arcadeController != null) {
			userMenu.arcadeController = arcadeController;
		}
		if (userController != null) {
			userMenu.userController = userController;
		}
		if (browseController != null) {
			userMenu.browseController = browseController;
		}
		if (myProjectsController != null) {
			userMenu.myProjectsController = myProjectsController;
		}
		uim.SwitchMenuMode(menuMode);
		forma.SetActive(true);
	}
	#endregion
}
