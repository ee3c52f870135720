/*
 * Lets the player travel to a checkpoint sheet they have already visited. In campaign it reloads
 * the story scene behind a persistent loading screen; in arcade it moves the active character
 * there under a loading screen.
 */
using UnityEngine;
using System.Collections;

public class JumpToButton : MonoBehaviour 
{
	public string checkPointID;	//this is actually the sheet name
	bool pressed = false;
	public LocalizedText localizedTextScript;
	public GameObject scaleGroup;

	/// <summary>
	/// Shown and clickable only for visited checkpoints, or for all of them in arcade test mode,
	/// and never for the last visited checkpoint.
	/// </summary>
	void OnEnable()
	{
		bool unlockAll = false;
		if (ArcadeGameStart.manager != null && ArcadeGameStart.manager.isTestMode)
			unlockAll =  true;

		if (GameSaveData.HasVisitedCheckPoint(checkPointID) || unlockAll)
		{
			if (GameSaveData.GetLastCheckPointVisited() != checkPointID) 
			{
				GetComponent<BoxCollider>().enabled = true;
				scaleGroup.SetActive(true);
			}
			else
			{
				GetComponent<BoxCollider>().enabled = false;
				scaleGroup.SetActive(false);
			}
		}
		else
		{
			GetComponent<BoxCollider>().enabled = false;
			scaleGroup.SetActive(false);
		}

	}

	public void Pressed()
	{
		// pressed is never cleared in this class, so each instance triggers travel at most once.
		if (!pressed)
		{
			pressed = true;

			if (CampaignGameStart.manager != null)
			{
				//NOW THIS WILL TAKE YOU TO A FULL LVEL
				GameSaveData.AddToCheckPointVisits(checkPointID);

				GameObject loadScreen = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
				DontDestroyOnLoad(loadScreen);

				LoadingScreen.waitToFinish = true;	//this will make sure to wait for the loading screen to init before starting the loading process
				CheckPointWindow.isOpen = false;
				loadScreen.GetComponent<LoadingScreen>().StartLoadSceneDisable("StoryMode");
			}
			else if(ArcadeGameStart.manager != null)
			{
				GameSaveData.AddToCheckPointVisits(checkPointID);
				StartCoroutine("TransportFromArcade");
			}
		}
	}

	IEnumerator TransportFromArcade()
	{
		GameObject loadingPrefab = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
		loadingPrefab.GetComponent<LoadingScreen>().ShowLoadingScreen();
		// The character is moved only after the loading screen has been shown for one second; the
		// prefab is destroyed three seconds after HideLoadingScreen is called.
		yield return new WaitForSeconds(1.0f);
		
		Transform currentCharacterTrans = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform;
		
		currentCharacterTrans.position = GameSaveData.GetPositionForCheckPointArcade(checkPointID);
		
		MapWindow map = FindObjectOfType<MapWindow>();
		if(map)
		{
			map.Close();
		}
		
		loadingPrefab.GetComponent<LoadingScreen>().HideLoadingScreen(false);

		yield return new WaitForSeconds(3.0f);
		
		Destroy (loadingPrefab);
	}
}
