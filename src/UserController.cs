/*
 * Drives the user profile screen. It shows the form and disables the menu button that match the
 * current UserMode, opens the follow menu in followers or following mode, and leaves the scene
 * through the back or arcade buttons. Awake wires the NGUI click handlers and, when no
 * AppStateManager is assigned, finds one, marks the scene as User and clears its current project.
 * Update polls userMode every frame and reapplies buttons and forms only when it has changed. It
 * also routes the Escape key to the back handler while backToTitle is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserController : PageController
{
    public UILevelDetails levelDetails;
    public AppStateManager appStateManager;

    public string deviceModel;

    public GameObject mainWindow;
    public GameObject formWindow;

    public List<UIMenuButton> menuButtons;
    public List<Userform> userForms;

    public GameObject testButton;
	public GameObject userAccountSystem;
	public GameObject uiButtonArcade;
	public UserRecord loadUser;
	public UserDetails userDetails;

    public enum UserMode{Create, Login, View};
	
	public GameObject menuFollow;
	public GameObject uiButtonFollowing;
	public GameObject uiButtonFollowers;
	public GameObject uiButtonBack;

	public bool isLoggedInUser;
	public UserMode userMode;

    public UserMode currentMode;
	public PPMenuFollow.Mode followMode;

	public bool backToTitle;
    void Awake()
    {
		backToTitle = true;
		PPLanguage.updateRootFont();

        currentMode = userMode;

        setButtons();
        setForms();

		// The lookup, the scene update and the project reset run only when no manager was assigned
		// in the inspector; an assigned manager is left untouched.
		if (appStateManager == null && GameObject.Find ("AppStateManager")) {
			appStateManager = GameObject.Find ("AppStateManager").GetComponent<AppStateManager> ();
			if (appStateManager.getCurrentScene () != SceneName.User) {
				appStateManager.setCurrentScene (SceneName.User);
			}
			appStateManager.currentProject = null;
		}

		UIEventListener.Get (uiButtonArcade).onClick += ArcadeButtonPressed;
		UIEventListener.Get (uiButtonFollowers).onClick += FollowersButtonPressed;
		UIEventListener.Get (uiButtonFollowing).onClick += FollowingButtonPressed;
		UIEventListener.Get (uiButtonBack).onClick += BackButtonPressed;
    }

    /// <summary>
    /// With no network the back button goes straight to MyProjects. Otherwise Arcade.Reachable
    /// decides in its callback, loading Arcade only when it reports true.
    /// </summary>
    void BackButtonPressed(GameObject sender){
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Application.LoadLevel("MyProjects");
		} else {
			Arcade.Reachable((isReachable) => {
				if (isReachable) {
					Application.LoadLevel("Arcade");
				} else {
					Application.LoadLevel("MyProjects");
				}
			});
		}


    }

	/// <summary>
	/// followMode is set before menuFollow is activated, so it already holds the new mode when the
	/// menu turns on.
	/// </summary>
	void FollowersButtonPressed(GameObject sender){
		followMode = PPMenuFollow.Mode.Followers;
		menuFollow.SetActive(true);
	}

	void FollowingButtonPressed(GameObject sender){
		followMode = PPMenuFollow.Mode.Following;
		menuFollow.SetActive(true);
	}

    void Update()
    {   
        if (Input.GetKeyDown(KeyCode.Escape)) {
			Debug.Log("escape");
			if(backToTitle){
				BackButtonPressed(uiButtonBack);		
			}
		}

        // currentMode remembers the mode applied last. A change made to userMode elsewhere, e.g.
        // Create to Login, refreshes buttons and forms once, and then currentMode catches up.
        if (currentMode != userMode)
        {
            setButtons();
            setForms();
        }
        currentMode = userMode;
    }

    void TestButtonPressed(GameObject sender)
    {
        Debug.Log("Test Button Bro");
		GameObject temp = Instantiate(userAccountSystem) as GameObject;
		temp.SetActive(true);
        
    }

	void ArcadeButtonPressed (GameObject sender){
		Application.LoadLevel("Arcade");
	}



    /// <summary>
    /// The button whose buttonMode equals userMode is disabled and its collider switched off, so
    /// the active mode cannot be picked again; every other button is re-enabled.
    /// </summary>
    void setButtons()
    {


        foreach (UIMenuButton button in menuButtons)
        {
            UIButton buttonU = button.gameObject.GetComponent<UIButton>();
            BoxCollider buttonC = button.gameObject.GetComponent<BoxCollider>();
            if (button.buttonMode == userMode)
            {
                buttonU.SetState(UIButtonColor.State.Disabled, true);
                buttonC.enabled = false;
            }
            else
            {
                buttonU.SetState(UIButtonColor.State.Normal, true);
                buttonC.enabled = true;
            }
        }
    }

    /// <summary>
    /// Only forms whose menuType matches userMode are shown; if none match, every form is hidden.
    /// </summary>
    void setForms()
    {
        foreach (Userform form in userForms)
        {
            if (form.menuType != userMode)
            {
                form.gameObject.SetActive(false);
            }
            else
            {
                form.gameObject.SetActive(true);
            }
        }

    }


}
