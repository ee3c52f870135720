/*
 * The level's exit. Once the game start has called Activate, the player walking into its trigger
 * ends the level: the camera stops following, the HUD hides, the player disappears into the
 * portal with its swap-out clip, and the win screen opens under the HUD's camera centre. In the
 * story (campaign set) it ends the game instead: the title screen comes back and plays the ending.
 * Subclasses (CreateRoomPortal) reuse the prepared swap animator and the campaign reference for
 * their own exits. It registers with ObjectLookup only while enabled, and only when that manager
 * exists.
 */
using UnityEngine;
using System.Collections;

public class EndGamePortal : MonoBehaviour
{
	/// <summary>
	/// Set by Activate; null outside the campaign.
	/// </summary>
	protected CampaignGameStart campaignGameStart;

	/// <summary>
	/// The character-swap effect, created by Activate as a hidden child of the portal.
	/// </summary>
	protected tk2dSpriteAnimator swapAnimator;

	bool activated;
	bool ending;

	void OnEnable()
	{
		if (ObjectLookup.manager)
		{
			ObjectLookup.manager.RegisterObject(this);
		}
	}

	void OnDisable()
	{
		if (ObjectLookup.manager)
		{
			ObjectLookup.manager.UnRegisterObject(this);
		}
	}

	public void Activate()
	{
		campaignGameStart = CampaignGameStart.manager;
		if (swapAnimator == null)
		{
			GameObject swapObject = Instantiate(Resources.Load("Prefabs/Characters/PC/CharacterSwapper")) as GameObject;
			swapAnimator = swapObject.GetComponent<tk2dSpriteAnimator>();
			swapAnimator.transform.parent = transform;
			swapAnimator.gameObject.SetActive(false);
		}
		activated = true;
	}

	void OnTriggerEnter2D(Collider2D collider2D)
	{
		if (activated && !ending && collider2D.gameObject.tag == "Player")
		{
			ending = true;
			GameObject cameraGUI = GameObject.Find("tk2dCamera");
			if (cameraGUI)
			{
				cameraGUI.GetComponent<CameraController>().enabled = false;
			}
			GameHUD.manager.HideAll();
			PlayerMove.pauseMovement = true;
			collider2D.gameObject.SetActive(false);
			collider2D.gameObject.transform.localPosition = transform.localPosition;
			StartCoroutine(SketchoutAndShowWinScreen(collider2D.gameObject.name, collider2D.gameObject));
		}
	}

	/// <summary>
	/// The clip is named after the player object without "(Clone)", e.g. "Finn_SwapOut".
	/// </summary>
	IEnumerator SketchoutAndShowWinScreen(string name, GameObject player)
	{
		string clip = name.Replace("(Clone)", string.Empty) + "_SwapOut";
		swapAnimator.gameObject.transform.position = player.transform.position;
		swapAnimator.gameObject.SetActive(true);
		swapAnimator.Play(clip);
		while (swapAnimator.IsPlaying(clip))
		{
			yield return null;
		}
		swapAnimator.gameObject.SetActive(false);

		// The story's end portal ends the game: the title screen comes back and plays the ending.
		if (campaignGameStart != null)
		{
			TitleScreenBook.showGameEndingDirty = true;
			GameObject loadingPrefab = Instantiate(Resources.Load("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
			DontDestroyOnLoad(loadingPrefab);
			loadingPrefab.GetComponent<LoadingScreen>().StartLoadSceneDisable("TitleScreen");
			yield break;
		}

		GameObject winWindow = Instantiate(Resources.Load("Prefabs/GUI/YouWon_Window")) as GameObject;
		winWindow.transform.parent = GameHUD.manager.uiCameraCenter.transform;
		winWindow.transform.localPosition = new Vector3(0, 0, 10);
	}
}
