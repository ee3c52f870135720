/*
 * Loads and shows the world lists behind one set of tabs. PPTabController first sets tabGroupID
 * and then calls SetupTabs, which picks the starting tab and scroll view, sends one server query
 * per list, hides every list's panel by alpha and shows only the starting one. Each query runs as
 * a coroutine whose callback passes its results to BuildWorldGrid for that list's own scroll view,
 * so the lists fill in independently and in no fixed order. When a PPTab is clicked it calls
 * SwitchTabs, which hides the tabs and views of the current mode and enables the chosen view.
 */
using UnityEngine;

public partial class PPTabGroup : MonoBehaviour {

	[HideInInspector]
	public int tabCount;
	[HideInInspector]
	public GameObject thumbView;
	public GameObject groupTabs;

	private WorldRecord myFriends;
	private WorldRecord gamesInProgress;
	private WorldRecord myFavorites;
	private WorldRecord mostPopular;

	public GameObject scrollViewMyFriends;
	public GameObject scrollViewInProgress;
	public GameObject scrollViewMyFavorites;
	public GameObject scrollViewMostPopular;
	public GameObject scrollViewMyWorlds;
	public GameObject scrollViewUserWorlds;
	public GameObject scrollViewRecentlyPlayed;
	public GameObject scrollViewPlayerFavorites;
	public GameObject scrollViewMostRecent;

	public GameObject placeHolderWorlds;

	public PPTabController tabController;

	[HideInInspector]
	public PPTabController.TabMode tabGroupID;

	[HideInInspector]
	public PPTab.TabID currentTab;
	[HideInInspector]
	public PPTab.TabID previousTab;

	public GameObject currentScrollView;
	public GameObject previousScrollView;

	private string[] projects;
	private string localWorldsURL;
	private string tabLimit;

	void Awake () {


		// This limit goes into every capped query: a scale below 4 asks for 10 worlds, anything
		// else asks for 24.
		if(ResolutionAdjust.GetScale() < 4){
			tabLimit = "10";
		}else{
			tabLimit = "24";
		}


		projects = HANProject.DownloadedWorldIDs();
			
		// Builds a MongoDB-style $in filter over the downloaded world IDs. Example: IDs a and b
		// give ?conditions={"_id": {"$in":["a","b"]}}. With no IDs the loop adds nothing, TrimEnd
		// finds no comma, and the filter becomes an empty [] list.
		localWorldsURL = "?conditions={\"_id\": {\"$in\":[";

		for(int i=0;i<projects.Length;i++){
			// Each ID is quoted and followed by a comma, and TrimEnd below removes the last comma.
			localWorldsURL+= "\"" + projects[i] + "\",";
		}
		
		localWorldsURL=localWorldsURL.TrimEnd(',');
		localWorldsURL+="]}}";
	}

	public void SetupTabs () {
		// tabCount counts the PPTab components under groupTabs, not under this object.
		tabCount = groupTabs.GetComponentsInChildren<PPTab>().Length;
		
		// Each mode has a fixed starting tab and view: MyFriends, MostPopular, UserWorlds or
		// MyArcadeWorlds.
		if(tabGroupID == PPTabController.TabMode.ArcadeHomeLoggedIn)
		{
			currentTab = PPTab.TabID.MyFriends;
			currentScrollView = scrollViewMyFriends;
			SetupArcadeHomeLoggedIn();
		}
		else if(tabGroupID == PPTabController.TabMode.ArcadeHomeNotLoggedIn)
		{
			currentTab = PPTab.TabID.MostPopular;
			currentScrollView = scrollViewMostPopular;
			SetupArcadeHomeNotLoggedIn();
		}
		else if(tabGroupID == PPTabController.TabMode.UserProfile)
		{
			currentTab = PPTab.TabID.UserWorlds;
			currentScrollView = scrollViewUserWorlds;
			SetupUserProfile();
		}
		else if(tabGroupID == PPTabController.TabMode.UserDashboard)
		{
			currentTab = PPTab.TabID.MyArcadeWorlds;
			currentScrollView = scrollViewMyWorlds;
			SetupUserDashboard();
		}
		// previousTab and previousScrollView start equal to the current ones, so they are set
		// before the first SwitchTabs.
		previousTab = currentTab;
		previousScrollView = currentScrollView;
	}
	
	void SetupArcadeHomeLoggedIn() {
		// follows is inserted through ToString as the $in operand, so its text must be a JSON
		// array of creator IDs.
		GetMyFriends("?limit=" + tabLimit + "&conditions={\"_creator\": {\"$in\": " + AppStateManager.loggedInUserRecord.follows.ToString() + "}}&comment=GETMYFRIENDS");


		GetRecentlyPlayed("?limit=" + tabLimit + "&conditions={\"_id\": {\"$in\": " + AppStateManager.loggedInUserRecord.recentlyPlayed.ToString() + "}}&cache=false&comment=RECENT");
		GetMostRecent("?limit=" + tabLimit + "&sort=-createdAt");
		GetMostPopular();
		// All panels of this mode are set to alpha 0 and then only the starting view is set back
		// to 1, so the other lists fill while they are invisible.
		DropAlphaScrollViews();
		RaiseAlphaScrollView(currentScrollView);
	}
	
	void SetupArcadeHomeNotLoggedIn () {
		GetMostPopular();
		GetMostRecent("?limit=" + tabLimit + "&sort=-createdAt");
		
		DropAlphaScrollViews();
		RaiseAlphaScrollView(currentScrollView);
	}
	
	void SetupUserProfile () {
		string searchUserId = string.Empty;
		// A null id falls back to an empty string, so the query asks for _creator "".
		if(tabController.appStateManager.searchUser._id != null){
			searchUserId = tabController.appStateManager.searchUser._id;
		}
		GetUserWorlds("?conditions={\"_creator\":\"" + searchUserId + "\"}&sort=-createdAt&cache=false&comment=GETUSERWORLDS");

		UserRecord searchUser = tabController.appStateManager.searchUser;
		GetRecentlyPlayed("?limit=" + tabLimit + "&conditions={\"_id\": {\"$in\": " + searchUser.recentlyPlayed.ToString() + "}}&cache=false&comment=PLAYERRECENT");
		GetPlayerFavorites("?limit=" + tabLimit + "&conditions={\"_id\": {\"$in\": " + searchUser.favorites.ToString() + "}}&cache=false&comment=PLAYERFAVORITES");
		DropAlphaScrollViews();
		RaiseAlphaScrollView(currentScrollView);
	}
	
	void SetupUserDashboard () {
		// The user's own worlds are filtered with $ne to exclude worldStatus "inactive" and are
		// not capped by tabLimit. This is the only loader that passes false as findWorlds's second
		// argument.
		GetMyWorlds("?conditions={\"_creator\":\"" + AppStateManager.loggedInUserRecord._id + "\", \"worldStatus\": {\"$ne\": \"inactive\"}}&sort=-createdAt&comment=GETMYWORLDS");
		
		GetRecentlyPlayed("?limit=" + tabLimit + "&conditions={\"_id\": {\"$in\": " + AppStateManager.loggedInUserRecord.recentlyPlayed.ToString() + "}}&cache=false&comment=RECENT");
		GetMyFavorites("?limit=" + tabLimit + "&conditions={\"_id\": {\"$in\": " + AppStateManager.loggedInUserRecord.favorites.ToString() + "}}&comment=GETMYFAVORITES");
		DropAlphaScrollViews();
		RaiseAlphaScrollView(currentScrollView);
	}



	public void SwitchTabs(PPTab.TabID tab){
		// Every TabID has a case below. The tab highlight is reapplied by the clicked PPTab after
		// this method returns.
		DeactivateTabs();
		// This disables only the views that belong to the current mode.
		DeactivateScrollViews();
		previousTab = currentTab;
		previousScrollView = currentScrollView;
		
		switch(tab){
		case PPTab.TabID.MyFriends:
			currentTab = PPTab.TabID.MyFriends;
			currentScrollView = scrollViewMyFriends;
			break;
		case PPTab.TabID.GamesInProgress:
			currentTab = PPTab.TabID.GamesInProgress;
			currentScrollView = scrollViewInProgress;
			break;
		case PPTab.TabID.MostPopular:
			currentTab = PPTab.TabID.MostPopular;
			currentScrollView = scrollViewMostPopular;
			break;
		case PPTab.TabID.MostRecent:
			currentTab = PPTab.TabID.MostRecent;
			currentScrollView = scrollViewMostRecent;
			break;
		case PPTab.TabID.MyFavorites:
			currentTab = PPTab.TabID.MyFavorites;
			currentScrollView = scrollViewMyFavorites;
			break;
		case PPTab.TabID.MyArcadeWorlds:
			currentTab = PPTab.TabID.MyArcadeWorlds;
			currentScrollView = scrollViewMyWorlds;
			break;
		case PPTab.TabID.UserWorlds:
			currentTab = PPTab.TabID.UserWorlds;
			currentScrollView = scrollViewUserWorlds;
			break;
		case PPTab.TabID.PlayerFavorites:
			currentTab = PPTab.TabID.PlayerFavorites;
			currentScrollView = scrollViewPlayerFavorites;
			break;
		case PPTab.TabID.RecentlyPlayed:
			currentTab = PPTab.TabID.RecentlyPlayed;
			currentScrollView = scrollViewRecentlyPlayed;
			break;
		}
		// ActivateScrollView also sets alpha to 1, because SetupTabs left every non-starting view
		// at alpha 0.
		ActivateScrollView(currentScrollView);
	}

	public void ActivateScrollView(GameObject scrollView){
		scrollView.SetActive(true);
		RaiseAlphaScrollView(scrollView);
	}

	public void DeactivateTabs(){
		// Resets each tab to its inactive color and resting depth, with the label two above the
		// sprite. The first tab is pushed lower: in guest mode the sprite goes 6 below rest and 2
		// below rest otherwise, and the label sits at rest. Example: a resting depth of 4 in guest
		// mode gives sprite -2 and label 4.
		PPTab[] tabs = GetComponentsInChildren<PPTab>();
		foreach(PPTab tab in tabs){
			
			UISprite tabSprite = tab.gameObject.GetComponent<UISprite>();
			UILabel tabText = tab.gameObject.GetComponentInChildren<UILabel>();
			tabSprite.color = tab.tabInactiveColor;
			tabText.color = tab.tabInactiveColor;
			tabSprite.depth = tab.tabPositionZ;
			tabText.depth =  tab.tabPositionZ+2;

			if(tabGroupID == PPTabController.TabMode.ArcadeHomeNotLoggedIn  && tab.isFirstTab){
				tabSprite.depth = tab.tabPositionZ - 6;
				tabText.depth = tab.tabPositionZ;
			} else if(tab.isFirstTab) {
				tabSprite.depth = tab.tabPositionZ-2;
				tabText.depth = tab.tabPositionZ;
			}
		}
	}



	/// <summary>
	/// The views toggled depend on tabGroupID. The logged-in home also includes the in-progress
	/// view.
	/// </summary>
	public void DeactivateScrollViews(){
		if(tabGroupID == PPTabController.TabMode.ArcadeHomeLoggedIn)
		{
			scrollViewMyFriends.SetActive(false);
			scrollViewInProgress.SetActive(false);
			scrollViewRecentlyPlayed.SetActive(false);
			scrollViewMostRecent.SetActive(false);
			scrollViewMostPopular.SetActive(false);
		}
		else if(tabGroupID == PPTabController.TabMode.ArcadeHomeNotLoggedIn)
		{
			scrollViewMostPopular.SetActive(false);
			scrollViewMostRecent.SetActive(false);
		}
		else if(tabGroupID == PPTabController.TabMode.UserProfile)
		{
			scrollViewUserWorlds.SetActive(false);
			scrollViewRecentlyPlayed.SetActive(false);
			scrollViewPlayerFavorites.SetActive(false);
		}
		else if(tabGroupID == PPTabController.TabMode.UserDashboard)
		{
			scrollViewMyWorlds.SetActive(false);
			scrollViewRecentlyPlayed.SetActive(false);
			scrollViewMyFavorites.SetActive(false);
		}
	}

	/// <summary>
	/// Views are hidden by alpha only, and their active state is left as it is.
	/// </summary>
	public void DropAlphaScrollViews(){
		if(tabGroupID == PPTabController.TabMode.ArcadeHomeLoggedIn)
		{
			scrollViewMyFriends.GetComponent<UIPanel>().alpha = 0f;
			scrollViewInProgress.GetComponent<UIPanel>().alpha = 0f;
			scrollViewRecentlyPlayed.GetComponent<UIPanel>().alpha = 0f;
			scrollViewMostRecent.GetComponent<UIPanel>().alpha = 0f;
			scrollViewMostPopular.GetComponent<UIPanel>().alpha = 0f;
		}
		else if(tabGroupID == PPTabController.TabMode.ArcadeHomeNotLoggedIn)
		{
			scrollViewMostPopular.GetComponent<UIPanel>().alpha = 0f;
			scrollViewMostRecent.GetComponent<UIPanel>().alpha = 0f;
		}
		else if(tabGroupID == PPTabController.TabMode.UserProfile)
		{
			scrollViewUserWorlds.GetComponent<UIPanel>().alpha = 0f;
			scrollViewRecentlyPlayed.GetComponent<UIPanel>().alpha = 0f;
			scrollViewPlayerFavorites.GetComponent<UIPanel>().alpha = 0f;
		}
		else if(tabGroupID == PPTabController.TabMode.UserDashboard)
		{
			scrollViewMyWorlds.GetComponent<UIPanel>().alpha = 0f;
			scrollViewRecentlyPlayed.GetComponent<UIPanel>().alpha = 0f;
			scrollViewMyFavorites.GetComponent<UIPanel>().alpha = 0f;
		}
	}

	public void RaiseAlphaScrollView(GameObject scrollView){
		scrollView.GetComponent<UIPanel>().alpha = 1f;
	}

	private void GetMyFriends(string queryString){
		// The callback passes findWorlds's result straight to BuildWorldGrid for this view. Only
		// GetUserWorlds skips the grid when the result is null.
		StartCoroutine(ArcadeWorld.findWorlds(queryString, true, delegate(WorldRecord worlds){	
			StartCoroutine(BuildWorldGrid(worlds, scrollViewMyFriends));
		}));
	}
	
	private void GetGamesInProgress (string queryString) {
		StartCoroutine(ArcadeWorld.findWorlds(queryString, true, delegate(WorldRecord worlds){	
			StartCoroutine(BuildWorldGrid(worlds, scrollViewInProgress));
		}));
	}
	
	private void GetMyFavorites (string queryString) {
		StartCoroutine(ArcadeWorld.findWorlds(queryString, true, delegate(WorldRecord worlds){	
			StartCoroutine(BuildWorldGrid(worlds, scrollViewMyFavorites));
		}));
	}
	
	private void GetMostPopular () {
		// This loader builds its own query from tabLimit, while the other loaders take a prebuilt
		// query string from their caller.
		string queryString = "?sort=-_plays_count&limit=" + tabLimit;
		StartCoroutine(ArcadeWorld.findWorlds(queryString, true, delegate(WorldRecord worlds){
			StartCoroutine(BuildWorldGrid(worlds, scrollViewMostPopular));
		}));
	}
	
	private void GetUserWorlds (string queryString) {
		StartCoroutine(ArcadeWorld.findWorlds(queryString, true, delegate(WorldRecord worlds){	
			if(worlds != null){
				StartCoroutine(BuildWorldGrid(worlds, scrollViewUserWorlds));
			}
		}));
	}
	
	private void GetMyWorlds (string queryString) {
		StartCoroutine(ArcadeWorld.findWorlds(queryString, false, delegate(WorldRecord worlds){	
			StartCoroutine(BuildWorldGrid(worlds, scrollViewMyWorlds));
		}));
	}
	
	private void GetRecentlyPlayed (string queryString) {
		StartCoroutine(ArcadeWorld.findWorlds(queryString, true, delegate(WorldRecord worlds){	
			StartCoroutine(BuildWorldGrid(worlds, scrollViewRecentlyPlayed));
		}));
	}
	
	private void GetMostRecent (string queryString) {
		StartCoroutine(ArcadeWorld.findWorlds(queryString, true, delegate(WorldRecord worlds){	
			StartCoroutine(BuildWorldGrid(worlds, scrollViewMostRecent));
		}));
	}
	
	private void GetPlayerFavorites (string queryString) {
		StartCoroutine(ArcadeWorld.findWorlds(queryString, true, delegate(WorldRecord worlds){	
			StartCoroutine(BuildWorldGrid(worlds, scrollViewPlayerFavorites));
		}));
	}

	void killPlaceholder () {
		// The placeholder is destroyed, and a loading screen is finished only when
		// LoadingScreen.manager exists.
		Destroy(placeHolderWorlds);
		if (LoadingScreen.manager) {
			LoadingScreen.manager.FinishLoading();
		}
	}
	
	
	void tweenIntoPosition (GameObject thumb, float thumbPosX) {
		// Tweens the thumb over 0.2 seconds to the given x, with y and z set to 0.
		TweenPosition.Begin(thumb, 0.2f, new Vector3(thumbPosX, 0, 0));
	}
}
