/*
 * Drives the gameplay heads-up display from one scene object that other code reaches through the
 * static manager field. It toggles the corner panels and hearts, and it refreshes the key and coin
 * counters from the inventory. For tutorials it places the arrow over whichever button copy has an
 * active parent. It forwards character, boss-door and fade events to subscribers. It also plays
 * short GUI effects such as the hearts over the portraits and the snail pickup, swaps the slider
 * glow, drives the cinema bars, and binds each portrait heart container to the matching
 * character's Health.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Game HU.
/// This script handles showing and hiding the UI based
/// on certain events that happen in the game. Its pretty
/// messy right now, but it works for the alpha and watch
/// as a whole.
/// </summary>
public class GameHUD : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake to the most recent instance, so a scene should hold only one HUD;
	/// PlaySnailPickup reads the camera centre through this field rather than through this.
	/// </summary>
	public static GameHUD manager;
	
	public GameObject uiHearts;
	public GameObject uiUpperLeft;
	public GameObject uiUpperRight;
	public GameObject uiLowerLeft;
	public GameObject uiLowerRight;
	public GameObject uiCameraCenter; // added this to expose the center of the camera, to make it easier to fire off gui animations in the center of the camera.

	public GameObject HotSwapCenterAnchor;
	public GameObject HotSwapBackplate;
	
	public GameObject buttonPortraitFinn;
	public GameObject buttonPortraitJake;
	public GameObject buttonPortraitIceKing;
	public GameObject buttonPortraitBMO;
	public GameObject buttonPortraitMarcelene;
	public GameObject buttonPortraitFlamePrincess;
	public GameObject buttonPortraitFionaCake;
	
	/// <summary>
	/// Filled by UpdateCounters: the dinky counter shows the inventory's silver key count and the
	/// fancy counter shows its gold key count.
	/// </summary>
	public tk2dTextMesh counterDinkyKey;
	public tk2dTextMesh counterFancyKey;
	public tk2dTextMesh counterSuperCoin;
	public tk2dTextMesh counterCoin;
	
	public GameObject controlsUI;
	
	public GameObject controls1;
	public GameObject controls2;
	public GameObject controls3;
	public GameObject controls4;
	
	/// <summary>
	/// Each array holds alternative copies of one button; the copy whose parent object is active is
	/// treated as the one on screen.
	/// </summary>
	public GameObject[] AButtons;
	public GameObject[] BButtons;
	public GameObject[] CButtons;
	
	public GameObject tutorialArrow;
	public GameObject tutorialMoveArrow;
    public GameObject tutorialSkip;
    public GameObject tutorialHotSwapWheel;
    public tk2dTextMesh tutorialMoveArrowText;
	
	public event Action<GameObject> NewCharacterLoaded;
    public event Action OpenBossDoor;
	
	public Animator heartOverPortraits;
	
	public GameObject enrangeBar;
	public GameObject pauseButton;
	
	public tk2dSprite sliderSprite;

    public BlackOverlay blackOverlay;
	
	public CinemaBars cinemaBarsTop;
	public CinemaBars cinemaBarsBottom;
	
	public CircleCollider2D hotSwapCollider;
	public HeartContainer heartContainer;
	public List<PortraitHeartContainer> portraitHeartContainers = new List<PortraitHeartContainer>();

	/// <summary>
	/// Makes SkipTutorial act only once per HUD instance.
	/// </summary>
	private bool pressed;

	private void Awake()
	{
		manager = this;
	}
	
	private void Start()
	{
		// The inventory is expected to exist by now; unlike ShowUpperLeft, UpdateCounters does not
		// check for it, and the counters are refreshed again only when UpdateCounters is called.
		UpdateCounters();
	}
	
	private void Update ()
	{

	}
	
	public void UpdateCounters()
	{
		Inventory invent = BadServiceLocator.GetInventory();
		counterDinkyKey.text = invent.SilverKeyCount.ToString();
		counterFancyKey.text = invent.GoldKeyCount.ToString();
		
		counterSuperCoin.text = invent.SuperCoinCount.ToString();
		counterCoin.text = invent.RegularCoinCount.ToString();
	}

	public void HideUpperLeft()
	{
		uiUpperLeft.SetActive(false);
	}
	
	public void ShowUpperLeft()
	{
		uiUpperLeft.SetActive(true);
		// Rather than writing the text meshes directly, the counts are broadcast through Messenger
		// so any listener for these message names updates; the super coin count is not sent.
		Inventory invent = BadServiceLocator.GetInventory();
		if(invent)
		{
			Messenger.Broadcast<int>("UpdateFancyKeyCounter", invent.GoldKeyCount);
			Messenger.Broadcast<int>("UpdateDinkyKeyCounter", invent.SilverKeyCount);
			Messenger.Broadcast<int>("UpdateRegularCoinCounter", invent.RegularCoinCount);
		}
	}

	public void ShowUpperRight()
	{
		uiUpperRight.SetActive(true);
	}

	/// <summary>
	/// Only the four corner panels and the hearts are switched; the camera centre, hot swap and
	/// tutorial objects keep their state.
	/// </summary>
	public void HideAll()
	{
		uiUpperRight.SetActive(false);
		uiUpperLeft.SetActive(false);
		uiLowerLeft.SetActive(false);
		uiLowerRight.SetActive(false);
		uiHearts.SetActive(false);
	}
	
	public void ShowAll()
	{
		uiUpperRight.SetActive(true);
		uiUpperLeft.SetActive(true);
		uiLowerLeft.SetActive(true);
		uiLowerRight.SetActive(true);
		uiHearts.SetActive(true);
	}
    
    /// <summary>
    /// Static, so subscribers hear it from any HUD instance; the Call methods check for null
    /// because raising an event with no subscribers throws.
    /// </summary>
    public static event System.Action FadeOutAllUI;
    
	public void CallFadeOutAllUI()
	{
        if (FadeOutAllUI != null)
        {
            FadeOutAllUI();
        }
	}

    public static event System.Action FadeInAllUI;

    public void CallFadeInAllUI()
    {
        if (FadeInAllUI != null)
        {
            FadeInAllUI();
        }
    }

	public void CallNewCharacterLoaded(GameObject character)
	{
		if(NewCharacterLoaded != null)
		{
			NewCharacterLoaded(character);
		}
	}

    public void CallOpenBossDoor()
    {
        if (OpenBossDoor != null)
        {
            OpenBossDoor();
        }
    }
	
	public void ShowTutorialAttack()
	{
		uiLowerRight.SetActive(true);
		
		// Every B button is switched on, and the arrow moves to each one whose parent is active;
		// if several are active it ends on the last one, and if none are it stays where it was.
		foreach(GameObject BButton in BButtons)
		{
			BButton.SetActive(true);
			
			if(BButton.transform.parent.gameObject.activeSelf)
			{
				tutorialArrow.transform.position = BButton.transform.position;
			}
		}
	}

	public void ShowJumpOnly()
	{
		uiLowerRight.SetActive(true);
		
		foreach(GameObject AButton in AButtons)
		{
			AButton.SetActive(true);
			
			if(AButton.transform.parent.gameObject.activeSelf)
			{
				tutorialArrow.transform.position = AButton.transform.position;
			}
		}
		
		// The attack buttons are hidden after the jump buttons are shown, so only jump is offered.
		foreach(GameObject BButton in BButtons)
		{
			BButton.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the first A button whose parent is active, or null when none is; unlike the tutorial
	/// methods, this picks the first match rather than the last.
	/// </summary>
	public GameObject GetCurrentAButton()
	{
		foreach(GameObject AButton in AButtons)
		{
			if(AButton.transform.parent.gameObject.activeSelf)
			{
				return AButton;
			}
		}
		return null;
	}

	public GameObject GetCurrentBButton()
	{
		foreach(GameObject BButton in BButtons)
		{
			if(BButton.transform.parent.gameObject.activeSelf)
			{
				return BButton;
			}
		}
		return null;
	}

	public GameObject GetCurrentCButton()
	{
		foreach(GameObject CButton in CButtons)
		{
			if(CButton.transform.parent.gameObject.activeSelf)
			{
				return CButton;
			}
		}
		return null;
	}

	public void ShowMoveArrow()
	{
		tutorialMoveArrow.SetActive(true);
        // Control type 1 shows the press-to-move prompt and every other value shows the slide
        // prompt; the localized text is upper-cased before display.
        if (Controls.dpadControlType == 1)
        {
            tutorialMoveArrowText.text = Language.Get("PRESS_THESE_TO_MOVE", "TITLE, STORY, GAMEPLAY").ToUpper();
        }
        else
        {
            tutorialMoveArrowText.text = Language.Get("SLIDE_HERE_TO_MOVE", "TITLE, STORY, GAMEPLAY").ToUpper(); 
        }
    }

    public void PlayHeartsAnimation()
    {
        heartOverPortraits.gameObject.SetActive(true);
        heartOverPortraits.Play("Enable");
        // Started by name, so FinishHeartAnimation hides the overlay one second later; each call
        // starts its own timer.
        StartCoroutine("FinishHeartAnimation");
    }

    IEnumerator FinishHeartAnimation()
    {
        yield return new WaitForSeconds(1f);
        heartOverPortraits.gameObject.SetActive(false);
    }


	/// <summary>
	/// Plays the snail pickup animation.
	/// Loads the waving snail prefab and makes it a child of the center UI anchor at Z -1.
	/// </summary>
	/// <returns>The snail pickup.</returns>
    public IEnumerator PlaySnailPickup()
    {
		// Must be run with StartCoroutine; the prefab loads asynchronously and is then parented to
		// the camera centre at local z -1.
		ResourceRequest request = Resources.LoadAsync("Prefabs/GUI/wavingSnail");
		yield return request;
		GameObject snailCollect = Instantiate(request.asset) as GameObject;
		snailCollect.transform.parent = manager.uiCameraCenter.transform;
		snailCollect.transform.localPosition = new Vector3(0, 0, -1);
    }
	
	public void SkipTutorial()
	{
		if(!pressed)
		{
			pressed = true;
			// Records that the tutorial was played, then loads the title screen through a loading
			// screen marked DontDestroyOnLoad so that it survives the scene change.
			PlayerPrefs.SetInt ("Game_Tutorial_Played", 1);
			GameObject loading = Instantiate (Resources.Load ("Prefabs/GUI/DoNotDestroyLoadingScreenGroup")) as GameObject;
            DontDestroyOnLoad(loading);
			loading.GetComponent<LoadingScreen>().StartLoadSceneDisable ("TitleScreen");
		}
	}

	/// <summary>
	/// Toucheds the down slider.
	/// </summary>
	public void TouchedDownSlider()
	{
		// The slider sprite is optional; without it the touch feedback is skipped.
		if(sliderSprite)
		{
			sliderSprite.SetSprite("gui_arrows_bottom_glow");
		}
		
	}

	/// <summary>
	/// Releaseds the slider.
	/// </summary>
	public void ReleasedSlider()
	{
		if(sliderSprite)
		{
			sliderSprite.SetSprite("gui_arrows_bottom");
		}
	}

	/// <summary>
	/// Shows the cinema bars.
	/// </summary>
	/// <param name="t">T is the transition time</param>
	public void ShowCinemaBars(float t)
	{
		// Each bar is optional, and each receives the same transition time t.
		if(cinemaBarsTop)
		{
			cinemaBarsTop.ShowCinemaBars(t);
		}
		
		if(cinemaBarsBottom)
		{
			cinemaBarsBottom.ShowCinemaBars(t);
		}
	}

	/// <summary>
	/// Hides the cinema bars.
	/// </summary>
	/// <param name="t">T is the transition time.</param>
	public void HideCinemaBars(float t)
	{
		if(cinemaBarsTop)
		{
			cinemaBarsTop.HideCinemaBars(t);
		}
		
		if(cinemaBarsBottom)
		{
			cinemaBarsBottom.HideCinemaBars(t);
		}
	}
	
	public void DisableHotSwapCollider()
	{
		hotSwapCollider.enabled = false;
	}
	
	public void EnableHotSwapCollider()
	{
		hotSwapCollider.enabled = true;
	}

    public void UpdateAllHeartContainers()
    {
        // For each portrait container the whole character list is scanned, and the container
        // receives the Health of the character whose name matches its characterType; a container
        // with no match keeps its hearts. Every list entry is expected to carry a CharacterActor.
        foreach(PortraitHeartContainer heartContainer in portraitHeartContainers)
        {
            // iterate through all characters
            foreach (KeyValuePair<CharacterName, GameObject> entry in BadServiceLocator.GetPlayerInfo().GetCharacterList())
            {
                
                if (heartContainer.characterType == entry.Value.GetComponent<CharacterActor>().characterName)
                {
					Debug.Log("update hearts for: " + entry.Value.name);
                    Health h = entry.Value.GetComponent<Health>();
                    heartContainer.ChangeHearts(h);
                }
            }
        }
    }
}
