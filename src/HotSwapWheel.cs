/*
 * Runs the character-swap wheel as a ScriptableObject that borrows a scene CoroutineManager for
 * all its timed work, because a ScriptableObject has no StartCoroutine of its own. Init wires HUD
 * references, starts the asynchronous load of the portrait, wheel and swap-effect prefabs, and
 * subscribes handlers to Messenger events. Toggle opens the wheel by pausing, laying out portraits
 * for living unlocked characters and growing the anchor. Picking a portrait arrives through Swap,
 * which hides the wheel and chains SwapOut then SwapIn on the one shared swap-effect animator.
 * Death and forced swaps walk the player's character list for the first qualifying character and
 * end in LoadCharacter, or in the game-over screen when none qualify, while isSwapping and
 * animatingWheel keep Toggle from opening the wheel mid-swap or mid-animation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps its state on the asset instance, so Init can run again in later scenes; loadedThisInstance
/// limits the reference lookups and first load to one run.
/// </summary>
public class HotSwapWheel : ScriptableObject{
	
	/// <summary>
	/// Seven portrait slots; StartPortraitLoadSync replaces the whole array with instantiated
	/// prefabs, so any inspector assignment is overwritten once loading finishes.
	/// </summary>
	[SerializeField]
	private GameObject[] portraits = new GameObject[7];

	/// <summary>
	/// True while the wheel is open; Toggle reads it to choose between Hide and Show, and Init
	/// forces it back to closed.
	/// </summary>
	[SerializeField]
	private bool isActive;
	/// <summary>
	/// Wheel background, loaded only when null; Show and Hide skip all visible work while it is
	/// still null, which holds until loading reaches the wheel step.
	/// </summary>
	[SerializeField]
	private GameObject wheelSprite;
	/// <summary>
	/// Parent of the wheel and portraits; the open and close animations tween its local scale, and
	/// portrait positions are local to it.
	/// </summary>
	[SerializeField]
	private GameObject hswCenterAnchor;

	/// <summary>
	/// Maps a portrait count from 1 to 7 to local positions around the anchor;
	/// DisplayAndSetupPortraits looks up the entry for the full character-list count and fills
	/// slots in order.
	/// </summary>
	Dictionary<int, Vector3[]> portraitPositions = new Dictionary<int, Vector3[]>();
	/// <summary>
	/// HUD button portraits in slot order; one is kept active, and SwapButtonPortraitTo finds that
	/// active one to animate away. Slots 1, 5 and 6 all reference the same BMO button.
	/// </summary>
	GameObject[] hotSwapButtonPortaits = new GameObject[7];
	/// <summary>
	/// Key of activeCharacter in the player's character list, refreshed by SetActiveCharacter;
	/// SwapOut builds the swap-out clip name from it.
	/// </summary>
	CharacterName characterName;
	tk2dSprite hotSwapBackplate;
    /// <summary>
    /// One shared effect animator for every swap-out and swap-in, so only one swap effect shows at
    /// a time; the coroutines move it, play a clip and deactivate it when done.
    /// </summary>
    tk2dSpriteAnimator swapInAnimator;
    /// <summary>
    /// Scene object that runs all of this asset's coroutines; found or created once in Init.
    /// </summary>
    CoroutineManager coroutineManager;
    ArcadeGameStart arcadeGameStart;
    CampaignGameStart campaignGameStart;
    /// <summary>
    /// Set true at the start of each death or forced swap and cleared only when a replacement is
    /// loaded; still true after the search means game over.
    /// </summary>
    bool totallyDead = true;
    /// <summary>
    /// Same pattern for ForcedSwapIn, except that staying true leads to a LastPlayerAlive broadcast
    /// instead of game over.
    /// </summary>
    bool noCharacterToForceSwapTo = true;

    // so we can call someone back when they are loaded up
    public bool finishedLoadingPortraits = false;

    // public for testing
    public GameObject activeCharacter;

    /// <summary>
    /// Set for one second by AnimateWheel; Toggle ignores input while it is true.
    /// </summary>
    bool animatingWheel = false;
    /// <summary>
    /// Guards the one-time part of Init, so HUD lookups and portrait loading start once per asset
    /// instance.
    /// </summary>
    bool loadedThisInstance = false;
    /// <summary>
    /// HUD anchors copied from GameHUD in Init; uiCameraCenter becomes the parent of the game-over
    /// window.
    /// </summary>
    private GameObject uiHearts, anchorUpperLeft, anchorUpperRight, anchorLowerLeft, anchorLowerRight, uiCameraCenter;

    /// <summary>
    /// Voice lines per character; PlayTagInSoundForCharacter picks one at random, and a character
    /// missing from the map plays nothing. Static, so every instance shares it.
    /// </summary>
    static Dictionary<CharacterName, string[]> taggedInClipNames = new Dictionary<CharacterName, string[]>() {
        { CharacterName.Finn, new string[] { "sfx_character_finn_taggedin1", "sfx_character_finn_taggedin2", "sfx_character_finn_taggedin3", "sfx_character_finn_taggedin4" } },
        { CharacterName.Jake, new string[] { "sfx_character_jake_taggedin1", "sfx_character_jake_taggedin2", "sfx_character_jake_taggedin3", "sfx_character_jake_taggedin4", "sfx_character_jake_taggedin5" } },
        { CharacterName.IceKing, new string[] { "sfx_character_iceking_taggedin1", "sfx_character_iceking_taggedin2", "sfx_character_iceking_taggedin3", "sfx_character_iceking_taggedin4" } },
        { CharacterName.BMO, new string[] { "sfx_character_bmo_taggedin1" } },
        { CharacterName.FlamePrincess, new string[] { "sfx_character_flameprincess_taggedin1", "sfx_character_flameprincess_taggedin2" } }
    };
    /// <summary>
    /// True from the start of a swap until its swap-in clip ends; Toggle refuses to open the wheel
    /// while it is set.
    /// </summary>
    bool isSwapping = false;

	/// <summary>
	/// The first call caches manager and HUD references, finds or creates the CoroutineManager and
	/// starts loading; a later call only restarts loading if the first load never finished. Every
	/// call then subscribes the message handlers and closes a wheel left open.
	/// </summary>
	public void Init () {
		if (!loadedThisInstance) {
			loadedThisInstance = true;
			// Either manager may be null depending on game mode; ShowGameOverScreen checks this
			// cached campaign reference to choose the campaign path.
			arcadeGameStart = ArcadeGameStart.manager;
			campaignGameStart = CampaignGameStart.manager;

            uiHearts = GameHUD.manager.uiHearts;
            anchorUpperLeft = GameHUD.manager.uiUpperLeft;
            anchorUpperRight = GameHUD.manager.uiUpperRight;
            anchorLowerRight = GameHUD.manager.uiLowerRight;
            anchorLowerLeft = GameHUD.manager.uiLowerLeft;
            uiCameraCenter = GameHUD.manager.uiCameraCenter;

            // We should only create the coroutine manager ONCE
            if (coroutineManager == null) {
                // Reuses a CoroutineManager already in the scene, otherwise creates one with the
                // component attached.
                GameObject cmObj = GameObject.Find("CoroutineManager");
                if (cmObj == null) {
                    cmObj = new GameObject("CoroutineManager");
                    coroutineManager = cmObj.AddComponent<CoroutineManager>();
                } else
                    coroutineManager = cmObj.GetComponent<CoroutineManager>();
                // Get new parent and reparent to make it have ddol status from base scene
                cmObj.transform.parent = GameObject.Find("_DYNAMIC_GAMEPLAY_ELEMENTS").transform;
            }



            // Filled only once; the order is slot order, not enum order, and only slot 0 starts
            // visible so SwapButtonPortraitTo has an active button to animate from.
            if (hotSwapButtonPortaits[0] == null) {
                hotSwapButtonPortaits[0] = GameHUD.manager.buttonPortraitFinn;
                hotSwapButtonPortaits[1] = GameHUD.manager.buttonPortraitBMO;
                hotSwapButtonPortaits[2] = GameHUD.manager.buttonPortraitJake;
                hotSwapButtonPortaits[3] = GameHUD.manager.buttonPortraitIceKing;
                hotSwapButtonPortaits[4] = GameHUD.manager.buttonPortraitFlamePrincess;
                hotSwapButtonPortaits[5] = GameHUD.manager.buttonPortraitBMO;
                hotSwapButtonPortaits[6] = GameHUD.manager.buttonPortraitBMO;
                // Every button is hidden first, including the repeated BMO entries, before slot 0
                // is shown.
                foreach (GameObject button in hotSwapButtonPortaits)
                    button.SetActive(false);
                hotSwapButtonPortaits[0].SetActive(true); 
            }

            // tk2dSprite on the HUD backplate; LoadCharacter and ForceSwapButtonPortraitOn set its
            // sprite per character.
            if (hotSwapBackplate == null)
                hotSwapBackplate = GameHUD.manager.HotSwapBackplate.GetComponent<tk2dSprite>();


			if (hswCenterAnchor == null) 
                hswCenterAnchor = GameHUD.manager.HotSwapCenterAnchor;

			// Loading spans several frames; finishedLoadingPortraits turns true only at its end,
			// so callers can poll it.
			LoadPortraitsAsync();
		}
        else if (!finishedLoadingPortraits) 
            LoadPortraitsAsync(); 
		
		// Each Init call adds these subscriptions: wheel toggling, portrait picks,
		// active-character tracking, death swaps, scripted swaps and HUD button updates.
		Messenger.AddListener<object>("ToggleHotSwapWheel", Toggle);	
		Messenger.AddListener<object>("SwapInNew", Swap);	
		Messenger.AddListener<Transform>("SetActiveCharacter", SetActiveCharacter);
		Messenger.AddListener<GameObject>("PlayerKilled", SwapOnDeath);
        Messenger.AddListener<GameObject, bool, Vector3>("ForcedCharacterSwapIn", ForcedSwapWithoutSwapOut);
        Messenger.AddListener<CharacterName>("SetButtonPortrait", SwapButtonPortraitTo);

		// Clears any lock left by an unfinished AnimateWheel so Toggle responds at once.
		animatingWheel = false;
		// A wheel left open is closed instantly, without the hide animation: the overlay fades at
		// once and the wheel and portraits are deactivated.
		if (isActive) {
            GameHUD.manager.blackOverlay.FadeOutImmediate();
            isActive = false;

            if (wheelSprite != null) {
                wheelSprite.SetActive(false);
                
                for (int i = 0; i < portraits.Length; i++)
                    if (portraits[i] != null)
                        portraits[i].SetActive(false);
            }
        }
	}

    /// <summary>
    /// Runs the loader on the CoroutineManager, since this ScriptableObject cannot host coroutines
    /// itself.
    /// </summary>
    private void LoadPortraitsAsync() {
        coroutineManager.StopCoroutine(StartPortraitLoadSync());
        coroutineManager.StartCoroutine(StartPortraitLoadSync());
    }

    /// <summary>
    /// Loads in strict sequence with one yield per request: the swap animator on first use, seven
    /// portrait prefabs, then the wheel only if missing. Slots 0, 5 and 6 all load the BMO prefab.
    /// Positions are stored last, and only after that is finishedLoadingPortraits set.
    /// </summary>
    private IEnumerator StartPortraitLoadSync() {
        if (swapInAnimator == null) {
            // The swap-effect object is created once and reused for every later swap.
            ResourceRequest swapRequest = Resources.LoadAsync("Prefabs/Characters/PC/CharacterSwapper");
            yield return swapRequest;
            GameObject swapObject =
                GameObject.Instantiate(swapRequest.asset) as
                GameObject;
            swapInAnimator = swapObject.GetComponent<tk2dSpriteAnimator>();

            // Get new parent and reparent to make it have ddol status from base scene
            swapInAnimator.transform.parent = GameObject.Find("_DYNAMIC_GAMEPLAY_ELEMENTS").transform;

            // Kept hidden until a swap coroutine activates it.
            swapInAnimator.gameObject.SetActive(false);
        } 

        // Array index follows load order (BMO, Finn, Jake, IceKing, FlamePrincess, BMO, BMO), and
        // portraits[0] is the fallback DisplayAndSetupPortraits uses when no name matches.
        ResourceRequest request1 = Resources.LoadAsync("Prefabs/UI/HotSwap/BMO_Portrait");
        yield return request1;
        GameObject characterObject1 =
            GameObject.Instantiate(request1.asset) as
            GameObject;

        ResourceRequest request2 = Resources.LoadAsync("Prefabs/UI/HotSwap/Finn_Portrait");
        yield return request2;
        GameObject characterObject2 =
            GameObject.Instantiate(request2.asset) as
            GameObject;

        ResourceRequest request3 = Resources.LoadAsync("Prefabs/UI/HotSwap/Jake_Portrait");
        yield return request3;
        GameObject characterObject3 =
            GameObject.Instantiate(request3.asset) as
            GameObject;

        ResourceRequest request4 = Resources.LoadAsync("Prefabs/UI/HotSwap/IceKing_Portrait");
        yield return request4;
        GameObject characterObject4 =
            GameObject.Instantiate(request4.asset) as
            GameObject;

        ResourceRequest request5 = Resources.LoadAsync("Prefabs/UI/HotSwap/FlamePrincess_Portrait");
        yield return request5;
        GameObject characterObject5 =
            GameObject.Instantiate(request5.asset) as
            GameObject;

        ResourceRequest request6 = Resources.LoadAsync("Prefabs/UI/HotSwap/BMO_Portrait");
        yield return request6;
        GameObject characterObject6 =
            GameObject.Instantiate(request6.asset) as
            GameObject;

        ResourceRequest request7 = Resources.LoadAsync("Prefabs/UI/HotSwap/BMO_Portrait");
        yield return request7;
        GameObject characterObject7 =
            GameObject.Instantiate(request7.asset) as
            GameObject;

        // Replaces any inspector-assigned array, so earlier portrait objects are no longer
        // referenced here.
        portraits = new GameObject[] {
            characterObject1,
            characterObject2,
            characterObject3,
            characterObject4,
            characterObject5,
            characterObject6,
            characterObject7
        };

        // Null slots get the generic Portrait prefab. Every slot is parented to the anchor, hidden
        // and renamed without the Clone suffix, so a name like Finn_Portrait(Clone) becomes
        // Finn_Portrait and DisplayAndSetupPortraits can match it.
        for (int i = 0; i < portraits.Length; i++) {
            if (portraits[i] == null)
                portraits[i] = GameObject.Instantiate(Resources.Load("Prefabs/UI/HotSwap/Portrait")) as GameObject;
            portraits[i].transform.parent = hswCenterAnchor.transform;
            portraits[i].SetActive(false);
            portraits[i].name = portraits[i].name.Replace("(Clone)", "");
        }


        // The wheel is loaded only when none is set yet.
        if (wheelSprite == null) {
            ResourceRequest wheelrequest = Resources.LoadAsync("Prefabs/UI/HotSwap/Wheel");
            yield return wheelrequest;
            wheelSprite = GameObject.Instantiate(wheelrequest.asset) as GameObject;
            wheelSprite.transform.parent = hswCenterAnchor.transform;
            // Centred on the anchor so the scale tween grows it in place.
            wheelSprite.transform.localPosition = Vector3.zero;
            wheelSprite.SetActive(false);
        }

        // Positions are filled before the flag, so anything waiting on finishedLoadingPortraits
        // can open the wheel.
        StorePortraitPositions();
        finishedLoadingPortraits = true;
    }

	/// <summary>
	/// Fills each layout once; the ContainsKey guards make repeat calls add nothing. Every layout
	/// starts at the top point (0, 0.6) and spreads the rest around it at about 0.6 from the
	/// centre, with z 0.4 for all. For example, the four-portrait layout goes top, right, left,
	/// bottom.
	/// </summary>
	private void StorePortraitPositions(){
		if (!portraitPositions.ContainsKey(1)) {
			Vector3[] char1 = new Vector3[]{
				new Vector3(0, 0.6f, 0.4f)
			};
			portraitPositions.Add(1, char1);
		}
		
		if (!portraitPositions.ContainsKey(2)) {
			Vector3[] char2 = new Vector3[]{
				new Vector3(0, 0.6f, 0.4f),
				new Vector3(0, -0.6f, 0.4f)
			}; 	
			portraitPositions.Add(2, char2);
		}
		
		if (!portraitPositions.ContainsKey(3)) {
			Vector3[] char3 = new Vector3[]{
				new Vector3(0f, 0.6f, 0.4f),
				new Vector3(0.5f, -0.3f, 0.4f),
				new Vector3(-0.5f, -0.3f, 0.4f)
			};
			portraitPositions.Add(3, char3);
		}
		
		if (!portraitPositions.ContainsKey(4)) {
			Vector3[] char4 = new Vector3[]{
				new Vector3(0f, 0.6f, 0.4f),
				new Vector3(0.6f, 0f, 0.4f),
				new Vector3(-0.6f, 0f, 0.4f),
				new Vector3(0f, -0.6f, 0.4f)
			};
			portraitPositions.Add(4, char4);
		}
		
		if (!portraitPositions.ContainsKey(5)) {
			Vector3[] char5 = new Vector3[]{
				new Vector3(0f, 0.6f, 0.4f),
				new Vector3(0.58f, 0.19f, 0.4f),
				new Vector3(0.4f, -0.45f, 0.4f),		
				new Vector3(-0.58f, 0.19f, 0.4f),
				new Vector3(-0.4f, -0.45f, 0.4f)
			};
			portraitPositions.Add(5, char5);
		}
		
		if (!portraitPositions.ContainsKey(6)) {
			Vector3[] char6 = new Vector3[]{
				new Vector3(0f, 0.6f, 0.4f),
				new Vector3(0f, -0.6f, 0.4f),
				new Vector3(-0.52f, 0.28f, 0.4f),
				new Vector3(-0.52f, -0.28f, 0.4f),
				new Vector3(0.52f, 0.28f, 0.4f),
				new Vector3(0.52f, -0.28f, 0.4f)
			};
			portraitPositions.Add(6, char6);
		}
		
		// Keys stop at 7; DisplayAndSetupPortraits indexes by character-list count, so that count
		// must lie between 1 and 7.
		if (!portraitPositions.ContainsKey(7)) {
			Vector3[] char7 = new Vector3[]{
				new Vector3(0f, 0.6f, 0.4f),
				new Vector3(0.47f, 0.35f, 0.4f),
				new Vector3(0.57f, -0.14f, 0.4f),
				new Vector3(0.25f, -0.53f, 0.4f),		
				new Vector3(-0.47f, 0.35f, 0.4f),
				new Vector3(-0.57f, -0.14f, 0.4f),
				new Vector3(-0.25f, -0.53f, 0.4f)
			};
			portraitPositions.Add(7, char7);
		}
	}

	/// <summary>
	/// Handler for PlayerKilled: hides the dead character at once, moves the effect to its spot and
	/// starts the coroutine that plays the swap-out and then picks a replacement.
	/// </summary>
	public void SwapOnDeath(GameObject activeCharacter) {
        // Super important that we set this inactive
        // before starting the coroutine. All careful
        // effects simulatnoously occur within 1 frame
        // if we don't
        if (activeCharacter != null)
            activeCharacter.SetActive(false);

        // The effect is placed where the dead character stood so its swap-out clip plays there.
        if (swapInAnimator != null) {
            swapInAnimator.gameObject.SetActive(true);
            swapInAnimator.gameObject.transform.position = activeCharacter.transform.position;
        }

        if (coroutineManager != null)
	    	coroutineManager.StartCoroutine(SwapOnDeathCoroutine(activeCharacter));		
	}

	/// <summary>
	/// Moves the first other living unlocked character and the current one to validPosition, plays
	/// that character's swap-in clip there and loads it. The break keeps only the first match. With
	/// no match, totallyDead stays true and the game-over screen shows. Clip names are the enum key
	/// plus _SwapIn, for example Jake_SwapIn.
	/// </summary>
	public IEnumerator ForceSwapInAt(Vector3 validPosition) {
		totallyDead = true;
        tk2dSpriteAnimationClip clip = null;

        // Character-list iteration order decides who is chosen when several characters qualify.
        foreach (KeyValuePair<CharacterName, GameObject> character in BadServiceLocator.GetPlayerInfo().GetCharacterList())
        {
			if (character.Value != activeCharacter && 
                character.Value.GetComponent<Health>().CurrentHitPoints > 0f &&
                 character.Value.GetComponent<CharacterActor>().isUnlocked == true) {

				character.Value.transform.position = validPosition;
				activeCharacter.transform.position = validPosition;
				swapInAnimator.transform.position = validPosition;
				swapInAnimator.gameObject.SetActive(true);
				clip = swapInAnimator.GetClipByName(character.Key + "_SwapIn");
				swapInAnimator.Play(clip);
						
				// Waits frame by frame until the clip ends before the character appears.
				while (swapInAnimator.IsPlaying(clip))
					yield return null;

				isSwapping = false;
				swapInAnimator.gameObject.SetActive(false);
                LoadCharacter(character.Key, character.Value);     
				totallyDead = false;
				break;
			}
		}

		if (totallyDead == true) 
            ShowGameOverScreen();
	}

    /// <summary>
    /// Like ForceSwapInAt, but prefers the current activeCharacter while it is alive and unlocked;
    /// only when it is not does the second loop fall back to the first other qualifying character.
    /// Running after ForceSwapOut, it brings the swapped-out character back at the new spot when it
    /// can.
    /// </summary>
    public IEnumerator ForceSwapInAtSameCharacter(Vector3 validPosition) {
        totallyDead = true;
        tk2dSpriteAnimationClip clip = null;

        bool sameCharacterFound = false;
        foreach (KeyValuePair<CharacterName, GameObject> character in BadServiceLocator.GetPlayerInfo().GetCharacterList())
        {
            if (character.Value == activeCharacter &&
                 character.Value.GetComponent<Health>().CurrentHitPoints > 0f &&
                  character.Value.GetComponent<CharacterActor>().isUnlocked == true) {
                sameCharacterFound = true;
                character.Value.transform.position = validPosition;
                activeCharacter.transform.position = validPosition;
                swapInAnimator.transform.position = validPosition;
                swapInAnimator.gameObject.SetActive(true);
                clip = swapInAnimator.GetClipByName(character.Key + "_SwapIn");
                swapInAnimator.Play(clip);

                while (swapInAnimator.IsPlaying(clip))
                    yield return null;

                isSwapping = false;
                swapInAnimator.gameObject.SetActive(false);
                LoadCharacter(character.Key, character.Value);
                totallyDead = false;
                break;
            }
        }

        // try someone else if previous character is not there:
        if (sameCharacterFound == false) {
            // The fallback pass repeats ForceSwapInAt's search for another living unlocked
            // character.
            foreach (KeyValuePair<CharacterName, GameObject> character in BadServiceLocator.GetPlayerInfo().GetCharacterList())
            {
                if (character.Value != activeCharacter &&
                     character.Value.GetComponent<Health>().CurrentHitPoints > 0f &&
                      character.Value.GetComponent<CharacterActor>().isUnlocked == true) {
                    sameCharacterFound = true;
                    character.Value.transform.position = validPosition;
                    activeCharacter.transform.position = validPosition;
                    swapInAnimator.transform.position = validPosition;
                    swapInAnimator.gameObject.SetActive(true);
                    clip = swapInAnimator.GetClipByName(character.Key + "_SwapIn");
                    swapInAnimator.Play(clip);

                    while (swapInAnimator.IsPlaying(clip))
                        yield return null;

                    isSwapping = false;
                    swapInAnimator.gameObject.SetActive(false);
                    LoadCharacter(character.Key, character.Value);
                    totallyDead = false;
                    break;
                }
            }
        }

        // totallyDead stays true only when neither pass found a living unlocked character.
        if (totallyDead == true) {
            ShowGameOverScreen();
        }
    }

    /// <summary>
    /// Hides the HUD, then in campaign mode opens the game-over window under the UI camera centre.
    /// In arcade mode it opens the same window unless a guided editor session is in test mode, in
    /// which case it leaves test mode instead. The campaign check uses the reference cached in
    /// Init, while the arcade check reads ArcadeGameStart.manager live; with neither present, only
    /// the HUD is hidden.
    /// </summary>
    public void ShowGameOverScreen() {
        GameHUD.manager.HideAll();

        if (campaignGameStart != null) {
            GameObject uiGameOverWindow = GameObject.Instantiate(Resources.Load("Prefabs/GUI/GameOver_Window")) as GameObject;
            uiGameOverWindow.transform.parent = uiCameraCenter.transform;
            uiGameOverWindow.transform.localPosition = new Vector3(0, 0, 10);
        } else if (ArcadeGameStart.manager != null) {
            bool displayNormalGameOver = true;

            // Only a guided editor session in test mode suppresses the window; a missing
            // PageController or editor component falls through to the normal window.
            if(ArcadeGameStart.manager.isTestMode) {
                GameObject pageControllerObj = GameObject.Find("PageController");
                if(pageControllerObj) {

                    PPEditorController ed = pageControllerObj.GetComponent<PPEditorController>();

                    if(ed && ed.isGuidedMode) {
                        ed.ToggleTestMode();
                        displayNormalGameOver = false;
                    }
                }
            }

            if(displayNormalGameOver) {
                GameObject uiGameOverWindow = GameObject.Instantiate(Resources.Load("Prefabs/GUI/GameOver_Window")) as GameObject;
                uiGameOverWindow.transform.parent = uiCameraCenter.transform;
                uiGameOverWindow.transform.localPosition = new Vector3(0, 0, 10);
            }
        }
    }

    /// <summary>
    /// Hides the character and plays its swap-out clip where it stood, finishing when the clip
    /// ends. The clip comes from the object name minus Clone, so Finn(Clone) gives Finn_SwapOut and
    /// object names must match clip prefixes. It sets isSwapping and leaves the effect active for
    /// the swap-in that follows.
    /// </summary>
    public IEnumerator ForceSwapOut(GameObject activeCharacter) {
        tk2dSpriteAnimationClip clip = null;
        if (activeCharacter != null) {
            activeCharacter.SetActive(false);
            if (swapInAnimator != null) {
                isSwapping = true;
                swapInAnimator.gameObject.SetActive(true);
                swapInAnimator.gameObject.transform.position = activeCharacter.transform.position;
                string activeCharName = activeCharacter.name.Replace("(Clone)","");
                clip = swapInAnimator.GetClipByName(activeCharName + "_SwapOut");
                swapInAnimator.Play(clip);
            }
        }

        if (swapInAnimator != null)
            while (swapInAnimator.IsPlaying(clip))
                yield return null;
    }
      
    /// <summary>
    /// Plays the dead character's swap-out, hides the effect, then looks for the first other living
    /// unlocked character. The replacement appears where the dead one stood, except that when BMO
    /// dies inside a tunnel it appears at BMO's last valid position. ActiveCharacterName still
    /// names the dead character here because activeCharacter has not been replaced yet.
    /// </summary>
    private IEnumerator SwapOnDeathCoroutine(GameObject activeCharacter) {  
		totallyDead = true;
		tk2dSpriteAnimationClip clip = null;
        // The object name minus the Clone suffix gives the clip prefix, so Jake(Clone) leads to
        // Jake_SwapOut.
        string charName = activeCharacter.name.Replace("(Clone)", "");

        clip = swapInAnimator.GetClipByName(charName.Replace("(Clone)","") + "_SwapOut");
		if (swapInAnimator != null) {            
			swapInAnimator.Play(clip);
        }

        // Marks a swap in progress so Toggle cannot open the wheel while the replacement is
        // chosen.
        isSwapping = true;
        while (swapInAnimator.IsPlaying(clip))
			yield return null;

		if (swapInAnimator != null) {
            swapInAnimator.gameObject.SetActive(false);
        }

		foreach (KeyValuePair<CharacterName, GameObject> character in BadServiceLocator.GetPlayerInfo().GetCharacterList()) {
			if (character.Value != activeCharacter && 
                character.Value.GetComponent<Health>().CurrentHitPoints > 0f &&
                character.Value.GetComponent<CharacterActor>().isUnlocked == true) {    
				
				Vector3 spawnPosition = activeCharacter.transform.position;

				// do a special check just for BMO, because he may odtherwise respawn in the wall, causing life loss
				// if you swap while at the edge of peebles. if BMO is in the tunnel
				if (ActiveCharacterName == CharacterName.BMO) {
					Actor bmoActor = activeCharacter.GetComponent<Actor>(); // dont like GetComponet every SWAP	

					if (bmoActor.IsInTunnel) 
						spawnPosition = (Vector3)bmoActor.GetLastValidPosition;
				}

				// The replacement is moved first and the effect follows it; LoadCharacter
				// activates the replacement only after the clip ends.
				character.Value.transform.position = spawnPosition;
				swapInAnimator.gameObject.SetActive(true);
				clip = swapInAnimator.GetClipByName(character.Key + "_SwapIn");
				swapInAnimator.Play(clip);
				swapInAnimator.transform.position = spawnPosition;
				
				while (swapInAnimator.IsPlaying(clip))
					yield return null;				

				isSwapping = false;
				swapInAnimator.gameObject.SetActive(false);

                // ignoreHeartUpdate is false, so the hearts retarget to the new character, and the
                // explicit spawnPosition overrides LoadCharacter's fallback to activeCharacter's
                // spot.
                LoadCharacter(character.Key, character.Value, false, spawnPosition);

				totallyDead = false;	
				break;
			}
		}

		// Cleared again here so a failed search also releases Toggle before game over.
		isSwapping = false;
		if (totallyDead == true) { 
            ShowGameOverScreen();
        }
	}

    /// <summary>
    /// Entry point for a scripted swap-out then swap-in. default(Vector3) means no target was
    /// given, so the character's current position is used. A target exactly at the origin counts as
    /// not given and also falls back to the current position.
    /// </summary>
    public void ForceSwapInOut(GameObject currentCharacter, Vector3 newCharacterPosition = default(Vector3), float swapInDelay = 0) {
		if (newCharacterPosition != default(Vector3)) { 
			coroutineManager.CreateCoroutineNoStopping(ForceSwappingInOut(currentCharacter, newCharacterPosition, swapInDelay));
		} else {
			coroutineManager.CreateCoroutineNoStopping(ForceSwappingInOut(currentCharacter, currentCharacter.transform.position, swapInDelay));
		}
	}

    /// <summary>
    /// The steps run in order: the swap-out ends before the delay starts, and the swap-in search
    /// begins only after the delay.
    /// </summary>
    private IEnumerator ForceSwappingInOut(GameObject activeCharacter, Vector3 newCharacterPosition, float swapInDelay) {
        yield return coroutineManager.StartCoroutine(ForceSwapOut(activeCharacter));
        yield return new WaitForSeconds(swapInDelay);
        yield return coroutineManager.StartCoroutine(ForceSwapInAtSameCharacter(newCharacterPosition));
    }

	//------------------------------------------ Forced Swap In
	public void ForcedSwapWithoutSwapOut(GameObject activeCharacter, 
         bool allowSameCharSwap = false, Vector3 newCharacterPos = default(Vector3)) {
		// Handler for ForcedCharacterSwapIn: skips the swap-out clip, hides the current character,
		// moves it to newCharacterPos when one is given (the origin counts as not given) and parks
		// the effect there before ForcedSwapIn chooses who appears. isSwapping is set first so the
		// wheel cannot open meanwhile.
		isSwapping = true;
		activeCharacter.SetActive(false);

		if (newCharacterPos != default(Vector3))
			activeCharacter.transform.position = newCharacterPos;
		
		swapInAnimator.gameObject.SetActive(true);
		swapInAnimator.gameObject.transform.position = activeCharacter.transform.position;

        // Reset before each forced swap; ForcedSwapIn clears it only when it loads someone.
        noCharacterToForceSwapTo = true;

        // We need to do a swap to someone.
        // Choose via same logic as if you 
        // manually swapped in and with the 
        // chosen character pass that info
        // to the swap in code below!!!
        coroutineManager.CreateCoroutineNoStopping(ForcedSwapIn(activeCharacter, allowSameCharSwap));
    }

    /// <summary>
    /// Takes the first living unlocked character in list order; the current one qualifies only when
    /// allowSameCharSwap is true. The swap-in clip plays where the caller placed the effect. If
    /// nobody qualifies, the effect is hidden and LastPlayerAlive is broadcast.
    /// </summary>
    private IEnumerator ForcedSwapIn(GameObject activeCharacter, bool allowSameCharSwap = false) {
		tk2dSpriteAnimationClip clip = null;
        KeyValuePair<CharacterName, GameObject> chosenCharacter = new KeyValuePair<CharacterName, GameObject>(CharacterName.Finn, activeCharacter);

        // Iterate through each character and pick one that
        // a) is not the same as the one we are currently
        // b) is not dead
        foreach (KeyValuePair<CharacterName, GameObject> character in BadServiceLocator.GetPlayerInfo().GetCharacterList())
        {
            // checks 
            if (character.Value.GetComponent<Health>().CurrentHitPoints > 0f &&
                character.Value.GetComponent<CharacterActor>().isUnlocked == true) {
                if (character.Value != activeCharacter || allowSameCharSwap) {
                    clip = swapInAnimator.GetClipByName(character.Key + "_SwapIn");
                    swapInAnimator.Play(clip);
                    chosenCharacter = character;
                    while (swapInAnimator.IsPlaying(clip))
                        yield return null;

                    // LoadCharacter gets no position here, so the new character takes the tracked
                    // activeCharacter's position, which ForcedSwapWithoutSwapOut may have moved to
                    // newCharacterPos.
                    LoadCharacter(character.Key, character.Value);
                    swapInAnimator.gameObject.SetActive(false);
                    isSwapping = false;
                    noCharacterToForceSwapTo = false;
                    break;
                }
            }
        }

        // Means we don't have another character to swap to
        // or everyone is dead
        if (noCharacterToForceSwapTo == true) {
            swapInAnimator.gameObject.SetActive(false);
            Messenger.Broadcast("LastPlayerAlive");
        }
	}

	/// <summary>
	/// Handler for SwapInNew, sent with the chosen HotSwapPortrait as sender: hides the current
	/// character and the wheel, marks the swap and starts SwapOut, which in turn chains SwapIn. The
	/// cast throws if the sender is not a HotSwapPortrait.
	/// </summary>
	public void Swap (object sender) {
		activeCharacter.gameObject.SetActive(false);
		Hide();

		isSwapping = true;
		
		HotSwapPortrait hsp = (HotSwapPortrait)sender;

        if (coroutineManager != null) 
            coroutineManager.CreateCoroutineNoStopping(SwapOut(hsp));
	}


	/// <summary>
	/// Plays the current character's swap-out at its position along with the swap sound, then
	/// starts SwapIn for the picked portrait. The clip name comes from characterName, so
	/// SetActiveCharacter must already have run for the current character. The pause collider
	/// disabled here is turned back on by DelayPauseButtonEnable at the end of SwapIn.
	/// </summary>
	public IEnumerator SwapOut (HotSwapPortrait hsp) {
        // Disable the pause button collider for 1 frame to prevent player bug where they
        // can somehow pause the game even thoug the pause button fades out
        GameHUD.manager.pauseButton.GetComponent<BoxCollider>().enabled = false;

        swapInAnimator.gameObject.SetActive(true);

		tk2dSpriteAnimationClip clip = swapInAnimator.GetClipByName(characterName.ToString().Replace("(Clone)", "") + "_SwapOut");	
		swapInAnimator.gameObject.transform.position = activeCharacter.transform.position;
		swapInAnimator.Play(clip);

        Audio.PlaySoundEffect("sfx_gui_charswap_sketchswap");
        
		while (swapInAnimator.IsPlaying(clip)) yield return null;

        // The swap-in starts on its own coroutine only after the swap-out clip has finished.
        coroutineManager.CreateCoroutineNoStopping(SwapIn(hsp));
	}

	/// <summary>
	/// Drops the tracked character, so the next SetActiveCharacter has no previous object to hide.
	/// </summary>
	public void Clear () {
        activeCharacter = null;
	}

    /// <summary>
    /// Plays a named character's swap-in at position, then loads it there with ignoreHeartUpdate
    /// true and retargets the heart container directly, without its animation. It then optionally
    /// plays a voice line, unpauses and saves the character as last used. The effect object is not
    /// activated here, only deactivated at the end.
    /// </summary>
    public IEnumerator SwapInCharacter(CharacterName characterName, GameObject character, Vector3 position = default(Vector3), bool playTagInSound = true) {
        tk2dSpriteAnimationClip clip = swapInAnimator.GetClipByName(characterName.ToString().Replace("(Clone)","") + "_SwapIn");
        swapInAnimator.transform.position = position;
        swapInAnimator.Play(clip);

        while (swapInAnimator.IsPlaying(clip)) yield return null;
        LoadCharacter(characterName, character, true, position);
        if (playTagInSound)
            PlayTagInSoundForCharacter(characterName);

        GameHUD.manager.heartContainer.SetTargetNoAnimating(character.GetComponent<Health>());
        swapInAnimator.gameObject.SetActive(false);
        isSwapping = false;

        Pause.TogglePause(false);
        GameSaveData.SetLastCharacterUsed(characterName);
    }

	/// <summary>
	/// Second half of a wheel swap. The spawn point is the swapped-out character's position, or
	/// BMO's last valid position when BMO was in a tunnel. After the clip it loads the portrait's
	/// character there with hearts updated, plays a voice line, unpauses, records the last
	/// character and re-enables the pause button after one second.
	/// </summary>
	public IEnumerator SwapIn (HotSwapPortrait hsp) {		
		Vector3 spawnPosition = activeCharacter.transform.position;

		// do a special check just for BMO, because he may itherwise respawn in the wall, causing life loss
		// if you swap while at the edge of peebles. If BMO is in the tunnel, do this
		if (ActiveCharacterName == CharacterName.BMO) {
			Actor bmoActor = activeCharacter.GetComponent<Actor>(); // dont like GetComponet every SWAP	

			if (bmoActor.IsInTunnel) {
				spawnPosition = (Vector3)bmoActor.GetLastValidPosition;
            }
		}

        // The clip name comes from the portrait's character key, for example IceKing_SwapIn.
        tk2dSpriteAnimationClip clip = swapInAnimator.GetClipByName(hsp.characterName.ToString().Replace("(Clone)", "") + "_SwapIn");
		swapInAnimator.Play(clip);
		swapInAnimator.transform.position = spawnPosition;

		while (swapInAnimator.IsPlaying(clip))
			yield return null;

		LoadCharacter(hsp.characterName, hsp.character, false, spawnPosition);
        PlayTagInSoundForCharacter(hsp.characterName);
        
        swapInAnimator.gameObject.SetActive(false);
        isSwapping = false;

        // Undoes the pause that Show applied when the wheel opened.
        Pause.TogglePause(false);
        GameSaveData.SetLastCharacterUsed(hsp.characterName);
        coroutineManager.CreateCoroutineNoStopping(DelayPauseButtonEnable());
    }

    // delay the pause button from responding for 1 second after hot swapping
    public IEnumerator DelayPauseButtonEnable() {
        // The game was unpaused just before this coroutine starts, so the one-second wait counts
        // from the end of the swap.
        yield return new WaitForSeconds(1f);
        GameHUD.manager.pauseButton.GetComponent<BoxCollider>().enabled = true;
    }

    // Used for forced swap in
	public IEnumerator SwapIn (CharacterName character, bool playAudio = false) {		
		// Plays only the effect, the optional voice line and the bookkeeping; unlike the portrait
		// path it does not call LoadCharacter. The clip name uses the enum directly, for example
		// Finn_SwapIn.
		swapInAnimator.gameObject.SetActive(true);
		swapInAnimator.gameObject.transform.position = activeCharacter.transform.position;
		tk2dSpriteAnimationClip clip = swapInAnimator.GetClipByName(character.ToString() + "_SwapIn");
		swapInAnimator.Play(clip);
		
		while (swapInAnimator.IsPlaying(clip))
			yield return null;

        if (playAudio)
            PlayTagInSoundForCharacter(character);

        swapInAnimator.gameObject.SetActive(false);
        isSwapping = false;

        Pause.TogglePause(false);
        GameSaveData.SetLastCharacterUsed(character);
	}

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so Jake's five clips give an index
    /// from 0 to 4.
    /// </summary>
    private void PlayTagInSoundForCharacter(CharacterName name) {
        if (taggedInClipNames.ContainsKey(name)) {
            string[] tagInOptions = taggedInClipNames[name];
            Audio.PlaySoundEffect(tagInOptions[UnityEngine.Random.Range(0, tagInOptions.Length)]);
        }        
    }

    /// <summary>
    /// Shared end of every swap: activates the new character and places it at position or, when
    /// position is default, at the tracked activeCharacter. It then broadcasts SetActiveCharacter,
    /// which this class handles by hiding the old character and updating activeCharacter and
    /// characterName. The camera follows, the hearts retarget unless ignoreHeartUpdate is set, and
    /// the HUD button, backplate and GameHUD are updated. The position step must come before the
    /// broadcast because the fallback reads the old activeCharacter.
    /// </summary>
    public void LoadCharacter (CharacterName name, GameObject newCharacter, bool ignoreHeartUpdate = false, Vector3 position = default(Vector3)) {
		newCharacter.SetActive(true);
        if (position != default(Vector3))
            newCharacter.transform.position = position;
        else
            newCharacter.transform.position = activeCharacter.transform.position;

        Messenger.Broadcast<Transform>("SetActiveCharacter", newCharacter.transform); // done third to updatehearts and newcam
		CameraController.manager.SetTarget (newCharacter.transform);
        
        if (!ignoreHeartUpdate)
    		Messenger.Broadcast<Health>("SetHeartsTarget", newCharacter.GetComponent<Health>());

		SwapButtonPortraitTo(name.ToString());
		hotSwapBackplate.SetSprite("gui_healthbar_backing_" + name.ToString());
        GameHUD.manager.CallNewCharacterLoaded(newCharacter);
	}

    /// <summary>
    /// Enum overload; converts the value to the name string the button objects are matched against.
    /// </summary>
    public void SwapButtonPortraitTo(CharacterName newName) {
        SwapButtonPortraitTo(newName.ToString());
    }
    
    // Force the hsw portrait on even if we dont have the the character on us
    public void ForceSwapButtonPortraitOn(string characterName) {
        // Shows the button named characterName plus ButtonPortrait and hides all the others, with
        // no animation. The three BMO slots hold one object, so a BMO match sets it active each
        // time and a non-BMO name hides it.
        for (int i = 0; i < hotSwapButtonPortaits.Length; i++) {
            if (hotSwapButtonPortaits[i].name == characterName + "ButtonPortrait") {
                hotSwapButtonPortaits[i].SetActive(true);
                hotSwapBackplate.SetSprite("gui_healthbar_backing_" + characterName.ToLower());
            }
            else
                hotSwapButtonPortaits[i].SetActive(false);
        }
    }

	/// <summary>
	/// Two-pass scan. The first pass finds the active button, records it and restarts the loop. The
	/// second pass finds the button named newObjName plus ButtonPortrait, activates it and stops.
	/// If no button is active, nothing changes. If the target is already the active button, or no
	/// name matches, no animation runs.
	/// </summary>
	public void SwapButtonPortraitTo (string newObjName) {		
		Transform activeObj = null;
		Transform targetObj = null;
		bool deactivateNext = false;

		for (int i = 0; i < hotSwapButtonPortaits.Length; i++) {
			if (hotSwapButtonPortaits[i].name == newObjName + "ButtonPortrait" && deactivateNext) {
				targetObj = hotSwapButtonPortaits[i].transform;
				targetObj.gameObject.SetActive(true);
                break;
			} else if (hotSwapButtonPortaits[i].activeInHierarchy && !deactivateNext) {
				deactivateNext = true;
				activeObj = hotSwapButtonPortaits[i].transform;
				// i++ runs next, so the second pass starts again at index 0.
				i = -1;
			}
		}

		// The old button stays visible until the animation's end hides it.
		if (activeObj != null && targetObj != null && targetObj != activeObj) {
			coroutineManager.CreateCoroutineNoStopping(AnimateButtonPortraitSwap(activeObj, targetObj));
		}
	}

	/// <summary>
	/// Over 0.33 s of scaled time, shrinks the old button to zero with a Hermite ease while growing
	/// the new one from 0.01 with Berp. It then hides the old button and restores both original
	/// scales. At 0.165 s elapsed, t is 0.5. The clamp makes the last frame land exactly on t = 1
	/// so the loop ends.
	/// </summary>
	private IEnumerator AnimateButtonPortraitSwap(Transform activeObj, Transform targetObj) {
		float currentLerp = 0f;
		float lerpTime = 0.33f;
		float t = 0f;		

		Vector3 activeOriginalScale = activeObj.localScale;
		Vector3 targetOriginalScale = targetObj.localScale;
		
		while (t < 1f) {
			currentLerp += EnhancedTime.DeltaTimeScaled;
			if (currentLerp >= lerpTime) 
				currentLerp = lerpTime;
			t = currentLerp / lerpTime;
			
			activeObj.SetScale(Mathfx.Hermite(activeOriginalScale.x, 0, t), Mathfx.Hermite(activeOriginalScale.y, 0, t), Mathfx.Hermite(activeOriginalScale.z, 0, t));
			
			t = currentLerp / lerpTime;
			targetObj.SetScale(Mathfx.Berp(.01f, 
			                               targetOriginalScale.x, t), 
			                   			   Mathfx.Berp(.01f, targetOriginalScale.y, t),
			                   			   Mathfx.Berp(.01f, targetOriginalScale.z, t));
			yield return null;
		}

		// Both scales are restored after the old button is hidden, so the next swap starts from
		// full size.
		activeObj.gameObject.SetActive(false);
		activeObj.localScale = activeOriginalScale;
		targetObj.localScale = targetOriginalScale;
	}

	/// <summary>
	/// Handler for SetActiveCharacter: hides the previous character unless its name equals the new
	/// one, stores the new object and sets characterName to its key in the character list. If the
	/// object is not in the list, characterName keeps its old value.
	/// </summary>
	public void SetActiveCharacter (Transform character) {		
		if (activeCharacter != null && activeCharacter.name != character.name)
            activeCharacter.gameObject.SetActive(false);

        activeCharacter = character.gameObject;

		foreach (KeyValuePair<CharacterName, GameObject> c in BadServiceLocator.GetPlayerInfo().GetCharacterList()) {			
			if (activeCharacter == c.Value) {
                characterName = c.Key;
			}
		}
	}

	/// <summary>
	/// Picks the layout by the size of the full character list, not by how many portraits are
	/// shown, and fills it in order with each unlocked character other than the active one. With
	/// five listed characters, one active and one locked, three portraits take the first three of
	/// the five-slot positions. Colliders start disabled; AnimateWheelFinishSetUp enables them for
	/// living characters once the open animation ends.
	/// </summary>
	private void DisplayAndSetupPortraits () {
		Vector3[] positions = portraitPositions[BadServiceLocator.GetPlayerInfo().GetCharacterList().Count];
		int count = 0;

		foreach (KeyValuePair<CharacterName, GameObject> character in BadServiceLocator.GetPlayerInfo().GetCharacterList()) {
			if (activeCharacter == character.Value || character.Value.GetComponent<CharacterActor>().isUnlocked == false) // this won't be used in a portrait
				continue;

			CharacterActor portraitCharacterActor = character.Value.GetComponent<CharacterActor>();
			Health charHealth = character.Value.GetComponent<Health>();
			// portraits[0] is the fallback when no portrait is named after the character.
			GameObject activePortrait = portraits[0];

			for (int i = 0; i < portraits.Length; i++) {
				if (portraits[i].name == character.Key.ToString() + "_Portrait") {
					activePortrait = portraits[i];
					break;
				}
			}

			activePortrait.SetActive(true);
			activePortrait.GetComponentInChildren<PortraitHeartContainer>().ChangeHearts(charHealth);
			activePortrait.transform.localPosition = positions[count];
			
			activePortrait.GetComponentInChildren<HotSwapPortrait>().SetCharacter(character.Key, character.Value);
			activePortrait.GetComponentInChildren<SphereCollider>().enabled = false;

			// Each portrait needs a child named after the pattern Key_Portrait_AnimGRP and a
			// DeadSprite child.
			GameObject animGRP = activePortrait.transform.FindChild(character.Key.ToString() + "_Portrait_AnimGRP").gameObject;
			tk2dSprite deadsprite = activePortrait.transform.FindChild("DeadSprite").GetComponent<tk2dSprite>();
            
			// Exactly zero hit points shows the dead sprite, while the swap searches treat any
			// value above zero as alive.
			if (character.Value.GetComponent<Health>().CurrentHitPoints == 0) {
				animGRP.SetActive(false);
				deadsprite.gameObject.SetActive(true);
			}
			else {
                animGRP.SetActive(true);
				deadsprite.gameObject.SetActive(false);
			}

			count++;
		}
        coroutineManager.CreateCoroutineNoStopping(AnimateWheelFinishSetUp());
    }

	/// <summary>
	/// Starts the shrink animation; the wheel objects are deactivated when it ends.
	/// </summary>
	private void HideWheel () {
        coroutineManager.CreateCoroutineNoStopping(AnimateWheelHide());
	}

	/// <summary>
	/// Shrinks the anchor from its current scale to 0.01 over 0.2 s of scaled time, then hides the
	/// wheel and every portrait and resets the anchor to scale 1 for the next opening.
	/// </summary>
	private IEnumerator AnimateWheelHide () {
		float currentLerp = 0f;
		float lerpTime = 0.2f;
		float t = 0f;

		Vector3 startingWheelScale = hswCenterAnchor.transform.localScale;
		
		while (t < 1f) {
			currentLerp += EnhancedTime.DeltaTimeScaled;
			if (currentLerp >= lerpTime) 
				currentLerp = lerpTime;
			t = currentLerp / lerpTime;

			hswCenterAnchor.transform.SetScale(Mathfx.Hermite(startingWheelScale.x, 0.01f, t),
			                                 Mathfx.Hermite(startingWheelScale.y, 0.01f, t),
			                                 Mathfx.Hermite(startingWheelScale.z, 0.01f, t));
			yield return null;
		}

		wheelSprite.SetActive(false);
		for (int i = 0; i < portraits.Length; i++) {
			if (portraits[i] != null)
				portraits[i].SetActive(false);
		}
		hswCenterAnchor.transform.SetScale(1f, 1f, 1f);
	}

	/// <summary>
	/// Handler for ToggleHotSwapWheel. Input is ignored during a swap or within a second of the
	/// last open or close. Closing unpauses the game; opening first refreshes every Health so the
	/// portrait hearts are current, then Show pauses.
	/// </summary>
	public void Toggle (object sender) { 
		if (isSwapping) return;
		if (animatingWheel)	return;
		
		if (isActive) {
            Hide();
            Pause.TogglePause(false);
        } else {
            UpdateAllHearts();
            Show();

            // Records for the story intro that the wheel was opened.
            if(StoryModeIntro.manager != null) {
                StoryModeIntro.manager.pressedHotSwapWheel = true;
            }
        }
	}
    /// <summary>
    /// Calls ForceHealthChange on every character in the list, locked ones included.
    /// </summary>
    public void UpdateAllHearts () {	
        // Temp fix to make BMOs heart return when loading into a level.
        foreach (KeyValuePair<CharacterName, GameObject> character in BadServiceLocator.GetPlayerInfo().GetCharacterList()) {
            Health targetHealth = character.Value.GetComponent<Health>();
            targetHealth.ForceHealthChange();
        }
    }

	/// <summary>
	/// Closes without unpausing: Toggle unpauses on its own, while Swap leaves the game paused
	/// until SwapIn finishes. It plays the same sound as Show, starts the one-second toggle lock
	/// and restores the lower HUD corners.
	/// </summary>
	public void Hide () {
		isActive = false;

		if (wheelSprite != null) {
			HideWheel();
			Messenger.Broadcast("BlackOverlayFadeOut");
			Audio.PlaySoundEffect ("sfx_gui_charswap_open");
			
			coroutineManager.CreateCoroutineNoStopping(AnimateWheel());
			
			GameHUD.manager.uiLowerRight.SetActive(true);
			GameHUD.manager.uiLowerLeft.SetActive(true);	
		}	
	}
	
	/// <summary>
	/// Pauses first, then, once wheelSprite is loaded, lays out the portraits, fades in the
	/// overlay, starts the toggle lock and hides the lower HUD corners. Before the wheel has
	/// loaded, Show only pauses and marks the wheel open.
	/// </summary>
	public void Show () {
        Pause.TogglePause(true);
		isActive = true;
		
		if (wheelSprite != null) {
			wheelSprite.SetActive(true);
			DisplayAndSetupPortraits();
	        Messenger.Broadcast("BlackOverlayFadeIn");
	        Audio.PlaySoundEffect ("sfx_gui_charswap_open");
	        
	        coroutineManager.CreateCoroutineNoStopping(AnimateWheel());
	        
	        GameHUD.manager.uiLowerRight.SetActive(false);
	        GameHUD.manager.uiLowerLeft.SetActive(false);
		}		
	}
    
    /// <summary>
    /// Key of the tracked character as last set by SetActiveCharacter.
    /// </summary>
    public CharacterName ActiveCharacterName {
        get {
            return characterName;
        }
    }

	/// <summary>
	/// Grows the anchor from 0.01 to full size over 0.33 s with Berp, then enables the tap collider
	/// on each shown portrait whose character has hit points, so a portrait cannot be picked while
	/// the wheel grows or while its character is dead.
	/// </summary>
	private IEnumerator AnimateWheelFinishSetUp(){
		float currentLerp = 0f;
		float lerpTime = 0.33f;
		float t = 0f;

		hswCenterAnchor.transform.SetScale(0.01f, 0.01f, 0.01f);

		while (t < 1f) {
			currentLerp += EnhancedTime.DeltaTimeScaled;
			if (currentLerp >= lerpTime) 
				currentLerp = lerpTime;
			t = currentLerp / lerpTime;

			hswCenterAnchor.transform.SetScale(Mathfx.Berp(.01f, 1f, t),
			                                  Mathfx.Berp(.01f, 1f, t),
			                                  Mathfx.Berp(.01f, 1f, t));
			yield return null;
		}

		foreach (KeyValuePair<CharacterName, GameObject> character in BadServiceLocator.GetPlayerInfo().GetCharacterList()) {
			if (activeCharacter == character.Value || character.Value.GetComponent<CharacterActor>().isUnlocked == false) continue;
			
			Health charHealth = character.Value.GetComponent<Health>();
			GameObject activePortrait = portraits[0];
            
			for (int i = 0; i < portraits.Length; i++) {
				if (portraits[i].name == character.Key.ToString() + "_Portrait") {
					activePortrait = portraits[i];
					break;
				}
			}
			if (character.Value.GetComponent<Health>().CurrentHitPoints == 0) {
                activePortrait.GetComponentInChildren<SphereCollider>().enabled = false;
            } else {
                activePortrait.GetComponentInChildren<SphereCollider>().enabled = true;
            }
		}
	}

    // blocks toggling the wheel while it animates
    private IEnumerator AnimateWheel() {  
		// The lock lasts one second of scaled time, longer than both the 0.2 s close and the 0.33
		// s open tween.
		animatingWheel = true;
        yield return new WaitForSeconds(1f);
        animatingWheel = false;
	}
}
