/*
 * Fills in the end-of-level win screen each time it is enabled and handles its buttons. OnEnable
 * reads the level's reward maxima from the level builder's project and the collected counts from
 * GameSaveData, then clamps, colours and shows them. It then computes a completion percentage,
 * saves a PlayRecord and lays out the visible reward icons through AdjustIconToSpotOutOfTotal.
 * Arcade plays fill in creator, title and like data from the app state's current world, while
 * editor test plays mark the project as tested. The button handlers share the didPress flag so
 * that only one scene change starts.
 */
using UnityEngine;

public class ArcadeYouWon : MonoBehaviour
{

		public tk2dTextMesh levelDisplayName;
		public tk2dTextMesh coinsCollected;
		public tk2dTextMesh treasureChestsCollected;
		public tk2dTextMesh sheetsVisited;
		public tk2dTextMesh superCoinsCollected;
		public tk2dTextMesh percentComplete;
		public GameObject snailCheckmark;
		public GameObject bossCheckmark;
		public GameObject completedCheckmark;

	
		public GameObject stopButton;
		public GameObject fromCheckPoint;
		
		public tk2dTextMesh userName;
		public tk2dTextMesh totalLikes;
		public GameObject likeFill;
		public GameObject favoriteFill;

		public GameObject retryFromStart;
		public GameObject retryFromCheckpoint;
		public Animator animator;
		
		/// <summary>
		/// Set only on the arcade path of OnEnable; Share, Favorite and Like all read it.
		/// </summary>
		public WorldRecord record;
		
		/// <summary>
		/// Guards against double scene loads. It is never reset here, so after the first guarded
		/// button acts, every guarded button on this instance does nothing.
		/// </summary>
		private bool didPress = false;
		/// <summary>
		/// Green tint given to any stat that reached its maximum; stats below it get white.
		/// </summary>
		Color completedColor = new Color(0.1f, 1, 0.27f, 1); 
		
		

		/// <summary>
		/// Registers this screen with the shared manager's list of end screens. It is skipped when
		/// no manager exists, but OnEnable still dereferences ArcadeGameStart.manager without a
		/// check.
		/// </summary>
		private void Awake(){
				if(ArcadeGameStart.manager != null){
						ArcadeGameStart.manager.gameEndScreens.Add (gameObject);
				}
		}

		void OnEnable()
		{
		//if in arcade
				if(ArcadeGameStart.manager.inArcade)
				{
						GameSaveData.SetWorldCompleted();
						
						record = ArcadeGameStart.manager.appStateManager.currentWorld;
						// Strips surrounding double quotes from the stored creator name before
						// localising it and upper-casing it.
						userName.text = PPLanguage.multiString(record.worldCreatorName.Trim('\"'), "USERNAME BANKS").ToUpper();
						levelDisplayName.text = PPLanguage.multiString(record.worldTitle, "GAME TITLE BANKS").ToUpper();
					
						totalLikes.text = record.worldLikeCount.ToString();
					
						stopButton.SetActive(false);
						fromCheckPoint.SetActive(true);
				
				// The fills are only set for a logged-in user; otherwise they keep whatever state
				// they already have in the scene.
				if(AppStateManager.loggedInUserID != null){
						if(record.favedIt){
								favoriteFill.SetActive(true);
						}else{
								favoriteFill.SetActive(false);
						}
						
						if(record.likedIt){
								likeFill.SetActive(true);
						}else{
								likeFill.SetActive(false);
						}
				}
						
				}else{
					

				// The editor test-play path marks the project as fully tested, shows the project's
				// own title and unlocks an achievement.
				ArcadeGameStart.manager.levelBuilder.project.setUserHasCompletedTestingTheWorld();
				levelDisplayName.text = ArcadeGameStart.manager.levelBuilder.project.worldTitle().ToUpper();
				Game.UnlockAchievementId("ATGW_thecreativityinmahbrain");
						
				}
		

				
				// With no checkpoints visited, retry-from-checkpoint is hidden and
				// retry-from-start is moved to x = -0.66, keeping its y and z.
				if(GameSaveData.SaveData.checkPointsVisited.Count <= 0){
						retryFromCheckpoint.SetActive(false);
				retryFromStart.transform.localPosition = new Vector3(-0.66f, retryFromStart.transform.localPosition.y, retryFromStart.transform.localPosition.z);
				}


				completedCheckmark.SetActive(true);
		//count all your stats
		int bossCount = 0;
		int chestsMaxCount = ArcadeGameStart.manager.levelBuilder.project.numberOfTreasureChests();
		int coinsMaxCount = ArcadeGameStart.manager.levelBuilder.project.numberOfCoins();
		int superCoinsMaxCount = ArcadeGameStart.manager.levelBuilder.project.numberOfSuperCoins();
		
		// Each super coin counts as ten coins toward the coin maximum. For example, 20 coins plus
		// 2 super coins gives a maximum of 40.
		coinsMaxCount = coinsMaxCount + (superCoinsMaxCount*10);
		
		int sheetsMaxCount = ArcadeGameStart.manager.levelBuilder.project.numberOfPositionedSheets();
		int snailMaxCount = ArcadeGameStart.manager.levelBuilder.project.numberOfWavingSnails();
		
		int checkPointsMaxCount = ArcadeGameStart.manager.levelBuilder.project.numberOfCheckpoints();
		
		// Each collected count is clamped to the level's maximum, so a display never reads above
		// its total, such as 45/40.
		int chestsCount = Mathf.Min(chestsMaxCount, GameSaveData.GetOpenedChestCount());
		int sheetsCount = Mathf.Min (sheetsMaxCount, GameSaveData.GetTotalSheetsVisitedCount());
		int superCoinsCount = Mathf.Min (superCoinsMaxCount, GameSaveData.GetDoodleCoinCount());
		int coinsCount = Mathf.Min (coinsMaxCount, GameSaveData.GetAllCoinCount());
		int snailsCount = Mathf.Min (snailMaxCount, GameSaveData.GetSnailsCollectedCount());
		
		
		coinsCollected.text = coinsCount.ToString() + "/" + coinsMaxCount.ToString();
		treasureChestsCollected.text = chestsCount.ToString() + "/" + chestsMaxCount.ToString();
		sheetsVisited.text = sheetsCount.ToString() + "/" + sheetsMaxCount.ToString();
		superCoinsCollected.text = superCoinsCount.ToString() + "/" + superCoinsMaxCount.ToString();
		
		//store our stats into data record
		string projID = ArcadeGameStart.manager.levelBuilder.project.ProjectID();
		string userID = AppStateManager.loggedInUserID;
		// Only the clamped coin count is stored; the other numeric fields are zero. The save is
		// asynchronous, and the callback only logs on success.
		PlayRecord pr = PlayRecord.Create(0, coinsCount, 0, 0, 0, 0, 0, projID, userID, true);
		pr.Save(saved => {
				if (saved) {
						Debug.Log("Saved PlayRecord Won");
				}
		}
		);
		
		
		// This achievement is given only outside the arcade, when at least 10 sheets have been
		// visited.
		if(sheetsCount >= 10 && ArcadeGameStart.manager.inArcade == false){
				Game.UnlockAchievementId("ATGW_totalgamewiz");
		}
		
		
		
		// A stat whose maximum is 0 also shows green here, because 0 >= 0.
		if(chestsCount >= chestsMaxCount){
				treasureChestsCollected.color = completedColor;
		}else{
				treasureChestsCollected.color = Color.white;
		}
		
		if(sheetsCount >= sheetsMaxCount){
				sheetsVisited.color = completedColor;	
		}else{
				sheetsVisited.color = Color.white;
		}
		
		if(superCoinsCount >= superCoinsMaxCount){
				superCoinsCollected.color = completedColor;
		}else{
				superCoinsCollected.color = Color.white;
		}
		
		if(coinsCount >= coinsMaxCount){
				coinsCollected.color = completedColor;
		}else{
				coinsCollected.color = Color.white;
		}
		
		//calculate our percentages
		int divide = 2;
		// count becomes 1 if any snail was collected. Snails therefore add at most 1 to the
		// percentage numerator, matched by maxBossCount in the denominator.
		int count = 0;
		
		int maxBossCount = 0;
		
		if(chestsMaxCount > 0){
				divide++;
		}else{
				// When the level has no chests or super coins, the whole parent group of that stat
				// is hidden rather than showing 0/0.
				treasureChestsCollected.transform.parent.gameObject.SetActive(false);
		}
		
		if(superCoinsMaxCount > 0){
				divide++;
		}else{
				superCoinsCollected.transform.parent.gameObject.SetActive(false);
		}
		if(snailMaxCount <= 0){
				snailCheckmark.transform.parent.gameObject.SetActive(false);
		}else{
				divide++;
				maxBossCount++;
		}
		
		// Re-enables the snail group, which could otherwise stay hidden only when snailMaxCount is
		// 0. In that case snailsCount was clamped to 0, so this branch does not run.
		if(snailsCount > 0){
				count++;
				snailCheckmark.SetActive(true);
				snailCheckmark.transform.parent.gameObject.SetActive(true);				
		}
		
		if(bossCount > 0){
				divide++;
				maxBossCount++;
		}else{
				bossCheckmark.transform.parent.gameObject.SetActive(false);	
		}
		
		
		// Plain coins are left out of the percentage. Example: chests 2/3, sheets 4/5, super coins
		// 1/2 and a snail found (1/1) give 8/11 = 0.727, so 72%. The int cast truncates rather
		// than rounds.
		int getPercent = (int) ((float)(chestsCount + sheetsCount + superCoinsCount + count) / (float)(chestsMaxCount + sheetsMaxCount + superCoinsMaxCount + maxBossCount) * 100);
		
		percentComplete.text = getPercent.ToString() + "%";
		
		if(getPercent >= 100){
				percentComplete.color = completedColor;
				
			// Arcade plays that reach 100% increment and submit the 100%-completion total. This
			// runs again on every enable that reaches 100%.
			if(ArcadeGameStart.manager.inArcade){
					GameSaveData.AddToGames100d();
					GameSaveData.SendTotalArcade100d();
			}
		}else{
				percentComplete.color = Color.white;
		}

				
		//start positioning our icons based on number of rewards
		
		Transform sheets 	= sheetsVisited.transform.parent.gameObject.transform;
		Transform bossWin 	= completedCheckmark.transform.parent.gameObject.transform;
		Transform chest 	= treasureChestsCollected.transform.parent.gameObject.transform;
		Transform coins 	= superCoinsCollected.transform.parent.gameObject.transform;
		Transform snails 	= snailCheckmark.transform.parent.gameObject.transform;
		Transform boss		= bossCheckmark.transform.parent.gameObject.transform;
		
		// With only sheets and completion showing, they sit at x = -1.6 and 1.6.
		if(divide == 2){
			sheets.localPosition 	= AdjustIconToSpotOutOfTotal(sheetsVisited.transform.parent.gameObject, 1, divide);
			bossWin.localPosition 	= AdjustIconToSpotOutOfTotal(completedCheckmark.transform.parent.gameObject, 2, divide);
		}
		
		// With three slots, exactly one optional stat exists. Chest takes slot 1 if present,
		// sheets takes the next slot, and a super coin, snail or boss icon reuses the current spot
		// without advancing it. Example: super coins only puts sheets at x = -3, coins at 0 and
		// completion at 3.
		if(divide == 3){
			
			int spot = 1;
			
			if(chestsMaxCount > 0){
				chest.localPosition 	= AdjustIconToSpotOutOfTotal(treasureChestsCollected.transform.parent.gameObject, spot, divide);
				spot++;
			}
			
			sheets.localPosition 	= AdjustIconToSpotOutOfTotal(sheetsVisited.transform.parent.gameObject,spot, divide);
			spot++;
			
			if(superCoinsMaxCount > 0){
				coins.localPosition 	= AdjustIconToSpotOutOfTotal(superCoinsCollected.transform.parent.gameObject, spot, divide);
				
			}
			
			if(snailMaxCount > 0){
				snails.localPosition 	= AdjustIconToSpotOutOfTotal(snailCheckmark.transform.parent.gameObject, spot, divide);
			}
			
			if(bossCount > 0){
				boss.localPosition 		= AdjustIconToSpotOutOfTotal(bossCheckmark.transform.parent.gameObject, spot, divide);
			}
			
			// Completion is always the last of the three slots, x = 3.
			bossWin.localPosition 	= AdjustIconToSpotOutOfTotal(completedCheckmark.transform.parent.gameObject,3, divide);
			
		}	
		
		// With four slots, two optional stats exist and each placed icon advances spot, so
		// completion lands on the fourth slot.
		if(divide == 4){
			
			
			int spot = 1;
			
			if(chestsMaxCount > 0){
				chest.localPosition 	= AdjustIconToSpotOutOfTotal(treasureChestsCollected.transform.parent.gameObject, spot, divide);
				spot++;
			}
			
			sheets.localPosition 	= AdjustIconToSpotOutOfTotal(sheetsVisited.transform.parent.gameObject,spot, divide);
			spot++;
			
			if(superCoinsMaxCount > 0){
				coins.localPosition 	= AdjustIconToSpotOutOfTotal(superCoinsCollected.transform.parent.gameObject, spot, divide);
				// Super coins land on spot 3 only when chests are present. Then the group's
				// grandparent is moved to x = 0.45 and the percent text is shifted 0.45 to the
				// left.
				if(spot == 3){
						superCoinsCollected.transform.parent.parent.gameObject.transform.localPosition = new Vector3(0.45f, 0,0);
						percentComplete.gameObject.transform.localPosition = new Vector3(percentComplete.gameObject.transform.localPosition.x - 0.45f, percentComplete.gameObject.transform.localPosition.y, percentComplete.gameObject.transform.localPosition.z);
				}
				spot++;
			}
			
			if(snailMaxCount > 0){
				snails.localPosition 	= AdjustIconToSpotOutOfTotal(snailCheckmark.transform.parent.gameObject, spot, divide);
				spot++;
			}	
			
			if(bossCount > 0){
				boss.localPosition 		= AdjustIconToSpotOutOfTotal(bossCheckmark.transform.parent.gameObject, spot, divide);
				spot++;
			}		
			
			bossWin.localPosition 	= AdjustIconToSpotOutOfTotal(completedCheckmark.transform.parent.gameObject,spot, divide);
			
		}	
		
		// With five slots, chests, super coins and snails are all present, and they fill slots 1
		// to 4 in order with sheets second.
		if(divide == 5){
			
			int spot = 1;
			
			if(chestsMaxCount > 0){
				chest.localPosition 	= AdjustIconToSpotOutOfTotal(treasureChestsCollected.transform.parent.gameObject, spot, divide);
				spot++;
			}
			
			sheets.localPosition 	= AdjustIconToSpotOutOfTotal(sheetsVisited.transform.parent.gameObject,spot, divide);
			spot++;
			
			if(superCoinsMaxCount > 0){
				coins.localPosition 	= AdjustIconToSpotOutOfTotal(superCoinsCollected.transform.parent.gameObject, spot, divide);
				spot++;
			}
			
			if(snailMaxCount > 0){
				snails.localPosition 	= AdjustIconToSpotOutOfTotal(snailCheckmark.transform.parent.gameObject, spot, divide);
				spot++;
			}	
			
			if(bossCount > 0){
				boss.localPosition 		= AdjustIconToSpotOutOfTotal(bossCheckmark.transform.parent.gameObject, spot, divide);
				spot++;
			}		
			
			bossWin.localPosition 	= AdjustIconToSpotOutOfTotal(completedCheckmark.transform.parent.gameObject,spot, divide);
			
		}	
		

	}
	

	/// <summary>
	/// Returns a local position for the icon that keeps its current y and z and takes x from a
	/// fixed table for the given slot count and slot number.
	/// </summary>
	Vector3 AdjustIconToSpotOutOfTotal (GameObject icon, int spot, int total){

		if(total == 2){
		
			if(spot == 1){
				return new Vector3(-1.6f, 			icon.transform.localPosition.y, icon.transform.localPosition.z);
			}else if(spot == 2){
				return new Vector3(1.6f, 			icon.transform.localPosition.y, icon.transform.localPosition.z);
			}			
		}		
		
		if(total == 3){
			if(spot == 1){
				return new Vector3(-3, 				icon.transform.localPosition.y, icon.transform.localPosition.z);
			}else if(spot == 2){
				return new Vector3(0, 				icon.transform.localPosition.y, icon.transform.localPosition.z);
			}else if(spot == 3){
				return new Vector3(3, 				icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
		}
		
		if(total == 4){
			if(spot == 1){
				return new Vector3(-4.1f, 			icon.transform.localPosition.y, icon.transform.localPosition.z);
			}else if(spot == 2){
				return new Vector3(-1.5f, 			icon.transform.localPosition.y, icon.transform.localPosition.z);
			}else if(spot == 3){
				return new Vector3(1.5f, 			icon.transform.localPosition.y, icon.transform.localPosition.z);
			}else if(spot == 4){
				return new Vector3(4.1f, 			icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
		}

		if(total == 5){
			if(spot == 1){
				return new Vector3(-4.7f, 			icon.transform.localPosition.y, icon.transform.localPosition.z);
			}else if(spot == 2){
				return new Vector3(-2.22f, 			icon.transform.localPosition.y, icon.transform.localPosition.z);
			}else if(spot == 3){
				return new Vector3(0.5f, 			icon.transform.localPosition.y, icon.transform.localPosition.z);
			}else if(spot == 4){
				return new Vector3(2.6f, 			icon.transform.localPosition.y, icon.transform.localPosition.z);
			}else if(spot == 5){
				return new Vector3(5.2f, 			icon.transform.localPosition.y, icon.transform.localPosition.z);
			}
		}
		
		//if it's outside the bounds, then return this value
		return Vector3.zero;
	}
	
	/// <summary>
	/// Leaves test mode when testing in the editor. When the player's own project was played
	/// outside the arcade and not in test mode, it loads MyProjects once. Otherwise it plays the
	/// share panel's expand animation.
	/// </summary>
	public void Next()
		{
				if(GameObject.Find("PageController")&& ArcadeGameStart.manager.isTestMode)
				{  
						PPEditorController pageController = GameObject.Find("PageController").GetComponent<PPEditorController>();
						if(pageController)
						{
								pageController.ToggleTestMode();
						}
				}else if(ArcadeGameStart.manager.isMyProject == true && ArcadeGameStart.manager.isTestMode ==  false && ArcadeGameStart.manager.inArcade == false){
						if(didPress == false){
								didPress = true;
								// The loading screen group is kept across the scene change so that
								// it can drive the load of the next scene.
								GameObject go = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
								DontDestroyOnLoad(go);

								LoadingScreen loadingScreen = go.GetComponent<LoadingScreen>();
								loadingScreen.StartLoadSceneDisable("MyProjects");
						}
				}else{
						//show share screen
						animator.Play("YouWon_expand_enable");
				}
		}
		
		
	/// <summary>
	/// Close and Exit behave the same. In editor test mode they toggle test mode off, unless the
	/// editor is in guided mode; in that case nothing happens, but didPress stays set. Otherwise
	/// they reload the last scene.
	/// </summary>
	public void Close()
		{
				if(didPress == false){
						didPress = true;
						if(GameObject.Find("PageController")&& ArcadeGameStart.manager.isTestMode)
						{  
								PPEditorController pageController = GameObject.Find("PageController").GetComponent<PPEditorController>();
								if(pageController.isGuidedMode == false){
										pageController.ToggleTestMode();
								}
						}else
						{
								GameObject go = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
								DontDestroyOnLoad(go);
								
								// An empty last-scene name falls back to TitleScreen before
								// loading.
								if(LoadingScreen.lastSceneLoaded == string.Empty){
										LoadingScreen.lastSceneLoaded =  "TitleScreen";
								}
								
								LoadingScreen loadingScreen = go.GetComponent<LoadingScreen>();
								loadingScreen.StartLoadSceneDisable(LoadingScreen.lastSceneLoaded);
						} 
				}
		}	
		
		
	/// <summary>
	/// Hands the current world record to the app state as a game-end transition, then loads the
	/// Arcade scene. record is only assigned on the arcade path of OnEnable.
	/// </summary>
	public void Share()
		{

				ArcadeGameStart.manager.appStateManager.isTransitionFromGameEnd = true;
				ArcadeGameStart.manager.appStateManager.transitionFromGameRecord = record;
				AppStateManager.LoadingToScene("Arcade", true);
			
		}
		
		/// <summary>
		/// A logged-out user gets a login prompt instead of the action.
		/// </summary>
		public void Favorite()
		{
		if(AppStateManager.loggedInUserID == null){
				
		 GameObject messagePopUpRef = Instantiate(Resources.Load("Prefabs/GUI/MessagePopUp")) as GameObject;
				// The popup is parented to the HUD's UI camera centre and placed at z = -1, in
				// front of the screen's content.
				messagePopUpRef.transform.parent = GameHUD.manager.uiCameraCenter.transform;
				messagePopUpRef.transform.localPosition = new Vector3(0,0,-1f);
		 
	  
				messagePopUpRef.GetComponent<MessagePopUp>().PopOK(Language.Get("WHOA_THERE", "CREATE, ACCOUNTS, ARCADE").ToUpper(),
						  Language.Get("GO_LOG_IN_MAN", "CREATE, ACCOUNTS, ARCADE"), (confirmed) => {
						if (confirmed) {
								Debug.Log("Confirmed");
						} else {
								Debug.Log("Canceled");
				}
        });

			}else{
				
		// The favourite request is asynchronous. The fill is updated from record.favedIt only when
		// the call reports success, so a failed request leaves the icon unchanged.
		record.Favorite(didFavorite => {
			if(didFavorite){
				Debug.Log("World Fav'd");
						if(record.favedIt){
								favoriteFill.SetActive(true);
						}else{
								favoriteFill.SetActive(false);
						}
			}
		});
			
			}
		
		}
		
		/// <summary>
		/// Same login gate as Favorite; on success it also refreshes the like count from the
		/// record.
		/// </summary>
		public void Like()
		{
				
			if(AppStateManager.loggedInUserID == null){
				
		 GameObject messagePopUpRef = Instantiate(Resources.Load("Prefabs/GUI/MessagePopUp")) as GameObject;
				messagePopUpRef.transform.parent = GameHUD.manager.uiCameraCenter.transform;
				messagePopUpRef.transform.localPosition = new Vector3(0,0,-1f);
		 
	  
				messagePopUpRef.GetComponent<MessagePopUp>().PopOK(Language.Get("WHOA_THERE", "CREATE, ACCOUNTS, ARCADE").ToUpper(),
						  Language.Get("GO_LOG_IN_MAN", "CREATE, ACCOUNTS, ARCADE"), (confirmed) => {
						if (confirmed) {
								Debug.Log("Confirmed");
						} else {
								Debug.Log("Canceled");
				}
        });

			}else{
				
				record.Like(didLike => {
					if(didLike){
							Debug.Log("World Liked");
								if(record.likedIt){
										likeFill.SetActive(true);
								}else{
										likeFill.SetActive(false);
								}
					
								totalLikes.text = record.worldLikeCount.ToString();
					}
		 });
		}
				
		}
		
		
		public void Exit()
		{
		        if(didPress == false){
				didPress = true;
						if(GameObject.Find("PageController")&& ArcadeGameStart.manager.isTestMode)
						{  
								PPEditorController pageController = GameObject.Find("PageController").GetComponent<PPEditorController>();
								if(pageController.isGuidedMode == false){
										pageController.ToggleTestMode();
								}
						}else
						{
								GameObject go = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
								DontDestroyOnLoad(go);
								
								if(LoadingScreen.lastSceneLoaded == string.Empty){
										LoadingScreen.lastSceneLoaded =  "TitleScreen";
								}
								
								LoadingScreen loadingScreen = go.GetComponent<LoadingScreen>();
								loadingScreen.StartLoadSceneDisable(LoadingScreen.lastSceneLoaded);
						} 
				}
		}	
		
	public void Arcade()
		{
				if(didPress == false){
				
						didPress = true;
				
						GameObject go = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
						DontDestroyOnLoad(go);
						
						// waitToFinish is set before the load starts so the loading screen picks
						// it up for the Arcade scene.
						LoadingScreen.waitToFinish = true;
						
						LoadingScreen loadingScreen = go.GetComponent<LoadingScreen>();
						loadingScreen.StartLoadSceneDisable("Arcade");
				
				}
		}	
		
	/// <summary>
	/// Editor test mode just toggles test mode unless in guided mode. In the arcade, it points the
	/// app state's current project at this level and reloads ArcadeGameplay. Outside both cases,
	/// nothing happens apart from setting didPress.
	/// </summary>
	public void ReplayFromCheckPoint()
		{
				if(didPress == false){
						didPress =  true;
						if(GameObject.Find("PageController") && ArcadeGameStart.manager.isTestMode){  
								PPEditorController pageController = GameObject.Find("PageController").GetComponent<PPEditorController>();
								if(pageController.isGuidedMode == false){
										pageController.ToggleTestMode();
								}
						}else if(ArcadeGameStart.manager.inArcade){
								GameObject go = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
								DontDestroyOnLoad(go);
						
								AppStateManager appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
						
								if(appStateManager != null){
										appStateManager.currentProject = ArcadeGameStart.manager.levelBuilder.project;
								}
						
								LoadingScreen loadingScreen = go.GetComponent<LoadingScreen>();
								loadingScreen.StartLoadSceneDisable("ArcadeGameplay");
						}
				}
		}	
	
	public void ReplayFromStart()
		{
				if(didPress == false ){
						didPress =  true;
				if(ArcadeGameStart.manager != null && GameObject.Find("PageController")&& ArcadeGameStart.manager.isTestMode)
						{  
								PPEditorController pageController = GameObject.Find("PageController").GetComponent<PPEditorController>();
								// Toggling twice leaves test mode and enters it again, restarting
								// the test from the beginning. This screen is then destroyed.
								pageController.ToggleTestMode();
								pageController.ToggleTestMode();
								Destroy(this.gameObject);			
						}
						// This is not an else branch, so a play that is both in test mode and in
						// the arcade runs both blocks.
						if(ArcadeGameStart.manager.inArcade){
								GameObject go = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
								DontDestroyOnLoad(go);
						
								AppStateManager appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
						
								if(appStateManager != null){
										appStateManager.currentProject = ArcadeGameStart.manager.levelBuilder.project;
								}
						
								LoadingScreen loadingScreen = go.GetComponent<LoadingScreen>();
								loadingScreen.StartLoadSceneDisable("ArcadeGameplay");
						}
				}
		}	
}
