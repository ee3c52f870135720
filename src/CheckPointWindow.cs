/*
 * Drives the checkpoint menu. It animates in, hides the upper-left HUD, shows the story or arcade
 * button group, and closes itself once the active character moves more than 4 units away on either
 * axis. The static isOpen is shared with CheckPoint to block new windows and is cleared when
 * Remove destroys the window or when IAP leaves the scene. The pressed flag guards Exit and IAP
 * against repeat presses, and the walk-away close also sets it.
 */
using System.Collections;
using UnityEngine;

public class CheckPointWindow : MonoBehaviour {
	public Animator animator;
	public static bool isOpen = false;
	bool pressed = false;
	Vector3 startingPlayerPosition = Vector3.zero;
	float maxDiff = 4f;
	
	public GameObject storyModeGroup;
	public GameObject arcadeModeGroup;
	
	public GameObject warpButton;
	public GameObject upgradesButton;

	void Awake () {
		// Adds this window to the arcade manager's gameEndScreens list when an arcade game is
		// running.
		if( ArcadeGameStart.manager != null ) {
			ArcadeGameStart.manager.gameEndScreens.Add( gameObject );
		}
	}
	
	void OnEnable () {
		animator.Play("Enable");
		StartCoroutine( HideGUI() );
		isOpen = true;
		
		if( BadServiceLocator.GetHotSwapWheel().activeCharacter != null ) {
			startingPlayerPosition = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform.position;
			StartCoroutine( CheckPlayerExit() );
			
			if( CampaignGameStart.manager != null ) {
				if(storyModeGroup) {
					storyModeGroup.SetActive( true );
				}
				if(arcadeModeGroup) {
					arcadeModeGroup.SetActive( false );
				}
			}
			
			if (ArcadeGameStart.manager != null)
			{
				if(storyModeGroup) {
					storyModeGroup.SetActive( false );
				}

				if(arcadeModeGroup) {
					arcadeModeGroup.SetActive( true );
				}

				// In test mode the upgrades button is hidden and the warp button is moved to x
				// 0.5.
				if( ArcadeGameStart.manager.isTestMode ) {

					warpButton.transform.localPosition = new Vector3( 0.5f, warpButton.transform.localPosition.y, warpButton.transform.localPosition.z );
					upgradesButton.SetActive(false);
				}
			}
		}
	}

	IEnumerator CheckPlayerExit ()
	{
		// After a one-second grace period, the start position is checked against the current one
		// every frame while the window is open; moving from x 10 to 14.5 gives a diff of -4.5,
		// which closes the window.
		yield return new WaitForSeconds(1.0f);
		
		while(isOpen) {
			Vector3 currentPlayerPosition = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform.position;
			float diff = startingPlayerPosition.x - currentPlayerPosition.x;
			float diffY = startingPlayerPosition.y - currentPlayerPosition.y;
		
			if(diff > maxDiff || diff < -maxDiff || diffY > maxDiff  || diffY < -maxDiff ) { //player has moved farther away then this
				pressed = true;
				animator.Play("Disable");
				StartCoroutine( Remove() );
			}
			
			yield return null;
		}
	}

	//called when warp button is click		
	public void Map () {
		//turn pause on to disable 'esc' key getting GamePauseMenu and/or PPMenu from opening.
		Pause.TogglePause( true );
		//show the current world map, completion map
		GameObject map = Instantiate(Resources.Load("Prefabs/GUI/Map_Window")) as GameObject;
		map.transform.parent = GameHUD.manager.uiCameraCenter.transform;
		map.transform.localPosition = new Vector3(0.0f, 0.0f, -1);
		GameHUD.manager.HideAll();
	}

	//called when upgrades button is clicked
	public void IAP () {
		// The loading screen object survives the scene change. The static TitleScreenBook flags
		// tell the title screen to open the hero shop, and an arcade game also passes the level's
		// project ID.
		if (!pressed) {
			pressed = true;
			isOpen = false;
			
			GameObject loadingScreenGroup = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
			DontDestroyOnLoad(loadingScreenGroup);
			
			if( CampaignGameStart.manager != null ) {
				TitleScreenBook.goToHeroShopDirtyFromStoryMode = true;
			} else if ( ArcadeGameStart.manager != null ) {
				TitleScreenBook.goToHeroShopDirtyFromArcade = true;
				TitleScreenBook.shortcutLevelUUID = ArcadeGameStart.manager.levelBuilder.project.ProjectID();
			}
			
			loadingScreenGroup.GetComponent<LoadingScreen>().StartLoadSceneDisable("TitleScreen");						
		}
	}
	
	public void Exit () {
		if (!pressed) {
			pressed = true;
			animator.Play ("Disable");
			StartCoroutine (Remove ());
		}
	}

	IEnumerator HideGUI ()
	{
		yield return new WaitForSeconds(0.1f);
		GameHUD.manager.HideUpperLeft();
	}

	IEnumerator Remove ()
	{
		// The 0.33 s wait lets the Disable animation play before isOpen is cleared and the window
		// is destroyed.
		yield return new WaitForSeconds(0.33f);
		isOpen = false;
		GameHUD.manager.ShowUpperLeft();
		Destroy(this.gameObject);
	}
}
