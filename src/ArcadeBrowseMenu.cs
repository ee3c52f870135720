/*
 * Browse search panel. Three UISelect controls copy their current value into urlChoices. On
 * submit, Arcade.buildBrowseUrl turns those values into a conditions query, and
 * ArcadeWorld.getCount checks how many worlds match. When the count is positive, the URL is stored
 * on the AppStateManager and the Browse scene is loaded; otherwise the error message fades in. The
 * exit button or Escape destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArcadeBrowseMenu : MonoBehaviour {
    public GameObject exitButton;
	public GameObject searchBar;
	public GameObject mainWindow;
	public GameObject resultsWindow;
	public GameObject playerResultsWindow;
	public GameObject worldView;
	public GameObject resultPrefab;
    public GameObject resultPlayerPrefab;
	public UISelect pagesChoice;
	public UISelect heroChoice;
	public UISelect themeChoice;
	public UIButton submitButton;
    public GameObject errorMessage;

	
	public ArcadeController arcadeController;
	public BrowseController browseController;
	public UserController userController;

	/// <summary>
	/// Keys match the cases handled in Arcade.buildBrowseUrl. Values stay empty until a select
	/// changes, and empty values add no condition.
	/// </summary>
	public Dictionary<string, string> urlChoices = new Dictionary<string, string>{
		{ "worldCharacter" , string.Empty},
		{ "worldTheme" , string.Empty},
		{ "worldSheetCount", string.Empty}
	};

	public bool searched;
	public string searchOriginalValue;
	string browseUrl;
	public AppStateManager appStateManager;	
	
	void Awake(){
			// Needs an object named AppStateManager in the scene, or GetComponent is called on
			// null.
			appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
			searched = false;
			UIEventListener.Get(exitButton).onClick += Close;
			// Each select gets two handlers: one stores its value in urlChoices, and
			// UpdatedChoice, which has an empty body.
			if(heroChoice != null){
				EventDelegate.Add (heroChoice.onChange, heroChanged);
			}
			if(heroChoice != null){
				EventDelegate.Add (heroChoice.onChange, UpdatedChoice);
			}
			if(pagesChoice != null){
				EventDelegate.Add (pagesChoice.onChange, pageChanged);
			}
			if(pagesChoice != null){
				EventDelegate.Add (pagesChoice.onChange, UpdatedChoice);
			}
			if(themeChoice != null){
				EventDelegate.Add (themeChoice.onChange, themeChanged);
			}
			if(themeChoice != null){
				EventDelegate.Add (themeChoice.onChange, UpdatedChoice);
			}
			if(submitButton != null){
				EventDelegate.Add (submitButton.onClick, submitBrowse);
			}
 	}
    
    void hideError(){
        TweenAlpha.Begin(errorMessage, .2f, 0);
    }
    
    void showError(){
        TweenAlpha.Begin(errorMessage, .2f, 1);
    }
	
	void submitBrowse(){
        // Fades out any earlier error before the new count request, so the message reflects only
        // this search.
        hideError();
		browseUrl = Arcade.buildBrowseUrl (urlChoices);
		Debug.Log (browseUrl);
        StartCoroutine(ArcadeWorld.getCount(browseUrl, (int found) => {
            if(found > 0){
                // Stored before the scene change on the manager instance found in Awake.
                appStateManager.searchUrl = browseUrl;
                AppStateManager.LoadingToScene ("Browse", false);
            } else {
                showError();
            }
        }));
	}
	
	void UpdatedChoice(){
	}
	
	void themeChanged(){
		urlChoices["worldTheme"] = themeChoice.current;
		Debug.Log (themeChoice.current);
	}
	
	void heroChanged(){
		urlChoices["worldCharacter"] = heroChoice.current;
		Debug.Log (heroChoice.current);
	}
	
	void pageChanged(){
		urlChoices["worldSheetCount"] = pagesChoice.current;
		Debug.Log (pagesChoice.current);
	}


    /// <summary>
    /// sender is ignored; Update passes this panel's own object.
    /// </summary>
    public void Close(GameObject sender) {
        
        Destroy(this.gameObject);
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Close(this.gameObject);
        }
    }
}
