/*
 * Shows who a user follows and who follows them as two scroll lists, one visible at a time. Awake
 * reads both id lists from userDetails and builds one row per id, filling each row's record when
 * ArcadeUser.findOne returns. OnEnable then shows whichever list pageController.followMode names.
 * Clicking a row hands its user to the app state and loads the User scene.
 */
using UnityEngine;
using SimpleJSON;

public class PPMenuFollow : MonoBehaviour {
    public UserDetails userDetails;
    public UIButtonDismiss dismissButtonFollows;
    public UIButtonDismiss dismissButtonFollowers;
    public Mode menuMode;

    public GameObject menuFollowing;
    public GameObject menuFollowers;
    public UIScrollView scrollViewFollowing;
    public UIScrollView scrollViewFollowers;

    public UserController pageController;
    public int followingCount;
    public int followersCount;
    private int groupHeight = 130;
    private int scrollViewOffset = 180;

    void Awake() {
        PPLanguage.updateParentFont(gameObject);
        // The counts come from the same follows and followers lists that SetupMenuData turns into
        // rows.
        followingCount = userDetails.userRecord.follows.Count;
        followersCount = userDetails.userRecord.followers.Count;

        if(dismissButtonFollows != null) {
            UIEventListener.Get(dismissButtonFollows.gameObject).onClick += goAway;
        }
        if(dismissButtonFollowers != null) {
            UIEventListener.Get(dismissButtonFollowers.gameObject).onClick += goAway;
        }

        // setup menu table
        SetupMenuData();
    }

    private void goAway(GameObject sender) {
        // Dismissing only deactivates the object, so the built rows remain and the next OnEnable
        // just picks a list again.
        gameObject.SetActive(false);
    }

    void OnEnable () {
        // The mode is read from pageController again each time the panel is enabled.
        menuMode = pageController.followMode;
        SwitchMenuMode(menuMode);
    }

    private void Reset() {
        menuFollowers.SetActive(false);
        menuFollowing.SetActive(false);
    }

    private void SetupMenuData() {
        LoadList(scrollViewFollowing, userDetails.userRecord.follows);
        LoadList(scrollViewFollowers, userDetails.userRecord.followers);
    }

    private void LoadList(UIScrollView view, JSONNode list) {
        for(int i = 0; i < list.Count; i++) {
            GameObject prefab = Resources.Load("PP/Prefabs/UI/FollowDetails") as GameObject;
            GameObject child = NGUITools.AddChild(view.gameObject, prefab);
            // Rows stack downward by groupHeight from scrollViewOffset: row 0 sits at y 180, row 1
            // at 50 and row 2 at -80.
            child.transform.localPosition = new Vector3(70, scrollViewOffset - (i*groupHeight), 0);
            child.transform.SetScale(1,1,1);
            FollowDetails detailsScript = child.GetComponent<FollowDetails>();

            // Each row's record is set later, when its user lookup completes, so rows appear
            // before their data.
            StartCoroutine(ArcadeUser.findOne((string)list[i], (user) => {
                detailsScript.record = user;
            }));
        }

    }

    //////////////////////////////////////////////
    // goToUser
    // - called when a follower/following graphic is clicked and will load that user
    //////////////////////////////////////////////
    public void goToUser(GameObject sender) {
        UserRecord user = sender.GetComponent<FollowDetails>().record;
        // The chosen user is stored on appStateManager before the scene loads, so the User scene
        // can read it.
        pageController.appStateManager.searchUser = user;
        Application.LoadLevel("User");
    }

    //////////////////////////////////////////////
    // Transitions Between Menus
    //////////////////////////////////////////////
    public void SwitchMenuMode(Mode mode) {
        // Both lists are hidden first so that exactly one shows after the switch, and a mode
        // outside these two cases leaves both hidden.
        Reset();
         switch (mode) {
            case Mode.Followers:
                menuFollowers.SetActive(true);
                menuMode = mode;
                break;
            case Mode.Following:
                menuFollowing.SetActive(true);
                menuMode = mode;
                break;
        }
    }

    public enum Mode : int {
      Following,
      Followers
    }
}
