/*
 * Runs the title screen as an animated book. Update polls the book Animator's state and normalized
 * time to switch on page content, voice lines and the tutorial loading hand-off, while public
 * handlers move between the start page, settings, credits, shop select and the two shops. Most
 * transitions are built from DelayAnimation components added to this object, which activate, play
 * or deactivate objects after given frame counts, and from coroutines that wait seconds before
 * re-enabling colliders. Mode and dirty flags record where the book is and which one-shot steps
 * are still pending. Static flags set before the screen is enabled are consumed once, and gameplay
 * loads through the persistent LoadingScreen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Awake stores the instance in the static manager field, which EnableHowToPlay and
/// exitHeroShopToLoading read back.
/// </summary>
public class TitleScreenBook : MonoBehaviour
{
  // Menu States.
  public static bool HideOverLayOnStart = false;
  /// <summary>
  /// Consumed once by Start, which clears it and plays the outro movie.
  /// </summary>
  public static bool showGameEndingDirty = false;
  /// <summary>
  /// Assigned in Awake; if more than one instance wakes, the last one to wake is kept.
  /// </summary>
  public static TitleScreenBook manager = null;

  /// <summary>
  /// Book Animator. AnimatorInState and AnimatorNormalizedTime read its layer 0, and every timed
  /// step in Update keys off its current state.
  /// </summary>
  public Animator animator;
  public Animator cameraAnimator;
  public Animator randomPageAnimator;
  public GameObject gameStartPage;
  public GameObject heroShopPage;
  public GameObject createShopPage;
  public Animation storyButtonAnimator;
  public Animation createButtonAnimator;
  public Animation arcadeButtonAnimator;
  public Animation createShopAnimator;
  public Animation heroShopAnimator;
  public Animation featuredShopAnimator;
  public GameObject createShopButtonObject;
  public GameObject heroShopButtonObject;
  public GameObject featuredShopButtonObject;
  public BoxCollider storyCollider;
  public BoxCollider createCollider;
  public BoxCollider arcadeCollider;
  public BoxCollider heroShopCollider;
  public BoxCollider createShopCollider;
  public GameObject storyText;
  public GameObject createText;
  public GameObject arcadeText;
  public GameObject moreButton;
  public BoxCollider shopCollider;
  public BoxCollider settingsCollider;
  public BoxCollider creditsCollider;
  public BoxCollider moreGamesCollider;
  public BoxCollider howToPlayCollider;
  public BoxCollider settingsButtonCollider;
  public BoxCollider achievementsCollider;
  public BoxCollider languagesCollider;
  public BoxCollider creditsButtonCollider;
  public BoxCollider resetDataCollider;
  /// <summary>
  /// Carries the LoadingScreen component used for scene loads. Start marks it DontDestroyOnLoad so
  /// it outlives this scene while the next one loads.
  /// </summary>
  public GameObject doNotDestroyGroup;
  public GameObject loadingAnim;
  public AEAnimationControllerTk2dNew loadingAnimController;
  public AEAnimationControllerTk2dNew loadingAnimControllerText;
  public GameObject paxInfo;
  public GameObject blackOverlay;
  public GameObject privacyPolicy;
  public GameObject coinAmount;
  public GameObject rockSettings;
  /// <summary>
  /// Page-flip overlays. Every loop over them gives index 0 a different start delay from the rest,
  /// and exitHeroShopToLoading flips only index 0.
  /// </summary>
  public Animator[] pageFlipAnimators;
  /// <summary>
  /// Indexed by currentHeroShopPage. The page after the current one is kept active underneath, so a
  /// turn reveals it.
  /// </summary>
  public GameObject[] heroShopPages;
  /// <summary>
  /// GoToCreateShop and ExitShop index up to element 2, so at least three pages are required.
  /// </summary>
  public GameObject[] createShopPages;
  /// <summary>
  /// Shown only while the hero shop sits on its final page.
  /// </summary>
  public GameObject lastHeroShopPage;
  public GameObject lastCreateShopPage;
  public GameObject pageNicks;
  public GameObject webViewBacking;
  public GameObject creditsBackButton;

  void Awake ()
  {
    manager = this;
    // The logo is built here at wake and rebuilt on every LanguageChanged event through
    // HandleLanguageChanged.
    UpdateLogo();
  }

  /// <summary>
  /// Hides every logo slot, then instantiates the current language's logo prefab from Resources
  /// under its slot. EN uses slot 0 and FR through TR use slots 1 to 6, so logoPositions needs
  /// seven entries. An unlisted language loads nothing and falls back to showing slot 0 with
  /// whatever it already holds. Each call adds a new instance under the slot.
  /// </summary>
  void UpdateLogo ()
  {
    // Stays false for EN and for unlisted languages; both cases end with only slot 0 visible.
    bool otherLanguages = false;
    for(int i = 0; i < logoPositions.Length; i++)
    {
      logoPositions[i].gameObject.SetActive(false);
    }


    switch (Language.CurrentLanguage ())
    {
    case LanguageCode.EN:
      Debug.Log("here load prefab");
      GameObject loadedLogo = (GameObject) Instantiate( Resources.Load("Prefabs/Logo_Localization/logo_en") );
      logoPositions[0].gameObject.SetActive(true);
      // Assigning transform.parent keeps the world transform. The local position, scale and
      // rotation are therefore reset afterwards so the logo sits exactly on its slot; every case
      // below repeats this.
      loadedLogo.transform.parent = logoPositions[0];
      loadedLogo.transform.localPosition = Vector3.zero;
      loadedLogo.transform.localScale = new Vector3(1f,1f,1f);
      loadedLogo.transform.localRotation = Quaternion.identity; 
      otherLanguages = false;
      break;
    case LanguageCode.FR:
      GameObject loadedLogo1 = (GameObject) Instantiate( Resources.Load("Prefabs/Logo_Localization/logo_fr") );
      logoPositions[1].gameObject.SetActive(true);
      loadedLogo1.transform.parent = logoPositions[1];
      loadedLogo1.transform.localPosition = Vector3.zero;
      loadedLogo1.transform.localScale = new Vector3(1f,1f,1f);
      loadedLogo1.transform.localRotation = Quaternion.identity;       
      otherLanguages = true;
      break;
    case LanguageCode.ES:
      GameObject loadedLogo2 = (GameObject) Instantiate( Resources.Load("Prefabs/Logo_Localization/logo_es") );
      logoPositions[2].gameObject.SetActive(true);
      loadedLogo2.transform.parent = logoPositions[2];
      loadedLogo2.transform.localPosition = Vector3.zero;
      loadedLogo2.transform.localScale = new Vector3(1f,1f,1f);
      loadedLogo2.transform.localRotation = Quaternion.identity;       
      otherLanguages = true;
      break;
    case LanguageCode.PT:
      GameObject loadedLogo3 = (GameObject) Instantiate( Resources.Load("Prefabs/Logo_Localization/logo_pt") );
      logoPositions[3].gameObject.SetActive(true);
      loadedLogo3.transform.parent = logoPositions[3];
      loadedLogo3.transform.localPosition = Vector3.zero;
      loadedLogo3.transform.localScale = new Vector3(1f,1f,1f);
      loadedLogo3.transform.localRotation = Quaternion.identity;       
      otherLanguages = true;
      break;
    case LanguageCode.RU:
      GameObject loadedLogo4 = (GameObject) Instantiate( Resources.Load("Prefabs/Logo_Localization/logo_ru") );
      logoPositions[4].gameObject.SetActive(true);
      loadedLogo4.transform.parent = logoPositions[4];
      loadedLogo4.transform.localPosition = Vector3.zero;
      loadedLogo4.transform.localScale = new Vector3(1f,1f,1f);
      loadedLogo4.transform.localRotation = Quaternion.identity;       
      otherLanguages = true;
      break;
    case LanguageCode.AR:
      GameObject loadedLogo5 = (GameObject) Instantiate( Resources.Load("Prefabs/Logo_Localization/logo_ar") );
      logoPositions[5].gameObject.SetActive(true);
      loadedLogo5.transform.parent = logoPositions[5];
      loadedLogo5.transform.localPosition = Vector3.zero;
      loadedLogo5.transform.localScale = new Vector3(1f,1f,1f);
      loadedLogo5.transform.localRotation = Quaternion.identity;       
      otherLanguages = true;
      break;
    case LanguageCode.TR:
      GameObject loadedLogo6 = (GameObject) Instantiate( Resources.Load("Prefabs/Logo_Localization/logo_tr") );
      logoPositions[6].gameObject.SetActive(true);
      loadedLogo6.transform.parent = logoPositions[6];
      loadedLogo6.transform.localPosition = Vector3.zero;
      loadedLogo6.transform.localScale = new Vector3(1f,1f,1f);
      loadedLogo6.transform.localRotation = Quaternion.identity;       
      otherLanguages = true;
      break;
    default:
      break;
    }

    // For a localized logo, only its own slot (activated in the switch) stays on. Otherwise slots
    // 1 and up are hidden and slot 0 is shown.
    if(otherLanguages)
    {
      logoPositions[0].gameObject.SetActive(false);
    }
    else
    {
      //enable first logo
      for(int i = 1; i < logoPositions.Length; i++)
      {
        logoPositions[i].gameObject.SetActive(false);
      }
      logoPositions[0].gameObject.SetActive(true);
    }
    
  }

  /// <summary>
  /// GoToSettings plays one of these two at random 1.6 s after entering settings. Random.Range on
  /// ints excludes the upper bound, so the index is 0 or 1.
  /// </summary>
  private string[] settingsExtraClips = new string[]{"sfx_menu_extraspage1", "sfx_menu_extraspage2"};
  /// <summary>
  /// Runs each time the title screen is enabled. It clears gameplay pause and create-room flags,
  /// consumes the overlay flag, hides the settings rock, starts the music and subscribes to
  /// language changes, which OnDisable undoes.
  /// </summary>
  void OnEnable()
  {
    //fix problem where player switches to limited mode in shop
    Game.inCreateRoom = false;
    PlayerMove.pauseMovement = false;
    Pause.isPaused = false;

    //check if we need to hide the dialog overlay
    if(HideOverLayOnStart)
    {
      HideOverLayOnStart = false;
      blackOverlay.SetActive(false);
    }

    // The rock and its collider stay off until DelayEnableColliders plays "appear" and re-enables
    // settingsCollider, so it cannot be tapped while hidden.
    rockSettings.GetComponent<Animator>().Play("disappear");
    settingsCollider.enabled = false;
    // The music starts 0.3 s after enable.
    StartCoroutine ("StartTitleScreenMusic");

    // HowToPlay sets this flag to 1. The book then plays the tutorial intro instead of the normal
    // one, and the introToTutorial checks in Update show the loading animation and load StoryMode.
    if (PlayerPrefs.GetInt ("Game_Tutorial_Dirty") == 1)
    {
      animator.Play ("introToTutorial");
      cameraAnimator.Play ("introToTutorial");
      moreGamesCollider.gameObject.SetActive (false);
    }

    doNotDestroyGroup.GetComponent<LoadingScreen> ().UpdateManager ();
    // Paired with the removal in OnDisable, so a disabled screen stops redrawing the logo.
    LanguageScreen.LanguageChanged += HandleLanguageChanged;
    
    // The static requests are copied into instance fields and cleared at once, so re-enabling the
    // screen later does not jump to the shop again. ExitShop reads the copies to choose which
    // scene to go back to.
    if(goToHeroShopDirtyFromStoryMode || goToHeroShopDirtyFromArcade || goToHeroShopDirtyFromMyProjects)
    {
      heroShopShortcutFromArcade = goToHeroShopDirtyFromArcade;
      heroShopShortcutFromMyProjects = goToHeroShopDirtyFromMyProjects;
      heroShopShortcutFromStoryMode = goToHeroShopDirtyFromStoryMode;

      goToHeroShopDirtyFromMyProjects = false;
      goToHeroShopDirtyFromArcade = false;
      goToHeroShopDirtyFromStoryMode = false;
      
      moreButton.SetActive(false);
      animator.Play("toShopSelect");
      cameraAnimator.Play("heroShopBreatheLoop");
      // Passing true skips the button and page-turn sounds a normal tap plays.
      GoToHeroShop(true);
    }
  }

  void HandleLanguageChanged (LanguageCode langCode)
  {
    UpdateLogo();
  }

  IEnumerator StartTitleScreenMusic ()
  {
    yield return new WaitForSeconds (0.3f);
    SoundManager.PlayConnection ("TitleScreenMusic", false, 0);
    yield return new WaitForSeconds (1);
  }

  /// <summary>
  /// Removes the handlers added in OnEnable and Start. The OnComplete removal is guarded because
  /// loadingAnimController may be unassigned.
  /// </summary>
  void OnDisable ()
  {
    LanguageScreen.LanguageChanged -= HandleLanguageChanged;

    if (loadingAnimController)
    {
      loadingAnimController.GetClipByName ("Intro").anim.OnComplete -= LoadingIntroOnComplete;
    }


  }

  void Start ()
  {
    // The flag is cleared before the movie starts, so the ending plays only once per request.
    if (showGameEndingDirty)
    {
      showGameEndingDirty = false;
      StartCoroutine ("PlayOutroVideo");
    }

    // Arms the two one-shot checks in Update: the intro voice line and TurnOnGameStartObjects.
    introSoundDirty = true;
    gameStartDirty = true;


    if (loadingAnimController)
    {
      // When the Intro clip completes, LoadingIntroOnComplete switches both loading controllers to
      // their looping clip.
      loadingAnimController.GetClipByName ("Intro").anim.OnComplete += LoadingIntroOnComplete;
    }

    // The loading animation starts hidden; Update or EnableHowToPlay shows it when a load begins.
    loadingAnim.SetActive (false);
    // Keeps the LoadingScreen alive through the load it starts, because this scene is unloaded by
    // that load.
    DontDestroyOnLoad (doNotDestroyGroup);
  }

  IEnumerator PlayOutroVideo ()
  {
    // CancelOnInput lets a tap end the movie early; AspectFill fills the screen and crops to keep
    // the aspect ratio.
    Handheld.PlayFullScreenMovie ("Videos/outroCinematicVideo.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
    yield return null;
  }

  void LoadingIntroOnComplete (AfterEffectAnimation ae)
  {
    // Both controllers switch to "Loop" together; the text controller is optional and is skipped
    // when unassigned.
    loadingAnimController.Play ("Loop", true, false, false);

    if (loadingAnimControllerText)
    {
      loadingAnimControllerText.Play ("Loop", true, false, false);
    }
  }

  bool AnimatorInState (string name)
  {
    // Compares full path hashes, so name must be a state on the base layer. For example,
    // "introToGameStart" is matched against the hash of "Base Layer.introToGameStart".
    return animator.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer." + name);
  }

  float AnimatorNormalizedTime ()
  {
    // The integer part counts completed loops. 0.5 is halfway through the first play, and a value
    // above 1 means the state has finished once and is still current.
    return animator.GetCurrentAnimatorStateInfo (0).normalizedTime;
  }

  /// <summary>
  /// Cleared once the intro voice line plays, so it fires once per Start.
  /// </summary>
  bool introSoundDirty;
  /// <summary>
  /// While true, Update may call TurnOnGameStartObjects or TurnOnLoadingScreen. Both clear it, so
  /// each runs once per arming; GoToSettings and EnableHowToPlay re-arm it.
  /// </summary>
  bool gameStartDirty;
  /// <summary>
  /// Set by GoToSettings. Update hides the start page content once toSettingsPage passes 20%, then
  /// clears it.
  /// </summary>
  bool toSettingsDirty;
  /// <summary>
  /// Reveals the start page when the intro or return-from-settings transition is far enough along.
  /// The button objects appear at once, but their colliders only become tappable after the 0.3 s
  /// wait in DelayEnableColliders.
  /// </summary>
  void TurnOnGameStartObjects ()
  {
    gameStartPage.SetActive (true);
    gameStartDirty = false;
    storyCollider.gameObject.SetActive (true);
    createCollider.gameObject.SetActive (true);
    arcadeCollider.gameObject.SetActive (true);
    Audio.PlaySoundEffect ("sfx_menus_bookopen");
    StartCoroutine ("DelayEnableColliders");
    privacyPolicy.SetActive (true);
    privacyPolicy.GetComponent<Animator> ().Play ("Enable");
  }

  public void AcceptedTerms (string msg)
  {
    Debug.Log ("accepted terms");
    // Acceptance is recorded in PlayerPrefs, and the startup flag is cleared only if it was set to
    // 1.
    PlayerPrefs.SetInt ("AcceptedTerms", 1);

    if (PlayerPrefs.GetInt ("Game_Start_Up_Dirty") == 1)
    {
      PlayerPrefs.SetInt ("Game_Start_Up_Dirty", 0);
    }
  }

  /// <summary>
  /// Re-enables the three start buttons plus the shop, settings and more-games colliders together,
  /// and brings the settings rock back into view.
  /// </summary>
  IEnumerator DelayEnableColliders ()
  {
    yield return new WaitForSeconds (0.3f);

    storyCollider.enabled = true;
    createCollider.enabled = true;
    arcadeCollider.enabled = true;
    shopCollider.enabled = true;
    settingsCollider.enabled = true;
    moreGamesCollider.enabled = true;
    rockSettings.GetComponent<Animator> ().Play ("appear");

    yield return new WaitForSeconds (0.8f);
  }

  IEnumerator DelayEnableSettingsCollider ()
  {
    // Locks the settings button for 1.8 s so a second tap cannot interrupt the page turn in
    // progress.
    settingsCollider.enabled = false;
    yield return new WaitForSeconds (1.8f);
    settingsCollider.enabled = true;
  }

  void TurnOnLoadingScreen ()
  {
    // Cleared first because Update would see introToTutorial still past 1.1 on the next frame and
    // start the load again.
    gameStartDirty = false;
    LoadingScreen.waitToFinish = true;
    LoadingScreen.manager.StartLoadScene ("StoryMode", false);
  }
  
  public void OpenPrivacyPolicy() {
    SocialSystem.OpenPrivacyPolicy();
  }

  public void OpenAchievements ()
  {

  }

  public void OpenLanguages ()
  {
    // The spawned prefab is not kept, so this class holds no handle to close it; OpenSettings
    // works the same way.
    GameObject languageConfirmationMessage = (GameObject)Instantiate (Resources.Load ("Prefabs/GUI/Language_Title"));
  }
  
  public void OpenSettings ()
  {
    GameObject pauseScreen = (GameObject)Instantiate (Resources.Load ("Prefabs/GUI/Pause_Screen_Title"));
  }

  public void OpenResetDataConfrim ()
  {
    GameObject resetDataMessage = (GameObject)Instantiate(Resources.Load("Prefabs/GUI/MessagePopUp"));
    // Both texts come from Language.Get under the same key group. Confirming runs Game.ResetData,
    // and cancelling only logs.
    resetDataMessage.GetComponent<MessagePopUp> ().Pop (Language.Get ("RESET_DATA", "TITLE, STORY, GAMEPLAY"), Language.Get ("ARE_YOU_SURE_RESET", "TITLE, STORY, GAMEPLAY"), (confirmed) => {
      
      if (confirmed) {
        Game.ResetData ();
      } else {
        Debug.Log ("Cancel Reset Data");
      }
      
    });


  }
  /// <summary>
  /// True from opening the exit popup until one second after it is cancelled; confirming quits
  /// instead.
  /// </summary>
  public bool showingExitGame;
  public void OpenExitGame ()
  {
    showingExitGame = true;
    // Stops a pending timer from an earlier cancel, so it cannot clear the flag while this new
    // popup is showing.
    StopCoroutine ("NotShowingGameDelay");
    GameObject exitGameConfirmationMessage = (GameObject)Instantiate (Resources.Load ("Prefabs/GUI/MessagePopUp"));
    exitGameConfirmationMessage.GetComponent<MessagePopUp> ().Pop (Language.Get ("EXIT", "TITLE, STORY, GAMEPLAY").ToUpper (), Language.Get ("EXIT_CONFIRMATION", "TITLE, STORY, GAMEPLAY"), (confirmed) => {

      if (confirmed) {
        Application.Quit();
      } else {
        StartCoroutine("NotShowingGameDelay");
        Debug.Log ("Cancel Exit Game");
      }

    });
  }

  IEnumerator NotShowingGameDelay ()
  {
    yield return new WaitForSeconds (1f);
    showingExitGame = false;
  }

  /// <summary>
  /// Tutorial path started from the settings page. It turns back to the start page, disables the
  /// start buttons, flips the start page and overlay pages left, then shows the loading animation
  /// and loads StoryMode. The waits add up to 1.3 + 0.2 + 3 = 4.5 s before the load.
  /// </summary>
  IEnumerator EnableHowToPlay ()
  {
    // Arming gameStartDirty lets Update run TurnOnGameStartObjects once settingsToGameStart passes
    // 40% on the way through.
    gameStartDirty = true;
    inSettings = false;
    animator.Play ("Base Layer.settingsToGameStart");
    cameraAnimator.Play ("Base Layer.settingsToGameStartPage");

    yield return new WaitForSeconds (1.3f);
    EnableButtonPageAnimators ();
    storyButtonAnimator.Play ("PLAY_Button_disable");
    createButtonAnimator.Play ("CREATE_button_disable");
    arcadeButtonAnimator.Play ("ARCADE_button_disable");
    cameraAnimator.Play ("gameStart");
    pageNicks.SetActive(true);
    yield return new WaitForSeconds (0.2f);

    FlipStartPageLeft ();

    int index = 0;
    foreach (Animator pfAnim in manager.pageFlipAnimators)
    {
      // Here index 1 starts immediately and the others after 3 frames. Index 0 activates at 3,
      // flips at 3 and hides at 28. Index 1 activates at 0, flips at 1*5+0=5 and hides at 30.
      int initialDelay = index == 1 ? 0 : 3;
      
      DelayAnimation dapfActivate = this.gameObject.AddComponent<DelayAnimation> ();
      dapfActivate.ActivateGameObjectWithFrameDelay (pfAnim.gameObject, initialDelay);
      
      int frameDelay = (index * 5) + initialDelay;
      DelayAnimation dapf = this.gameObject.AddComponent<DelayAnimation> ();
      dapf.DelayAnimationWithFrameDelayAndDeActivate (pfAnim, "Base Layer.pageFlipLeft", frameDelay, frameDelay + 25);
      
      index++;
    }
    
    LoadingScreen.manager.loadingPageAnimator.gameObject.SetActive (true);
    yield return new WaitForSeconds (3);
    
    if (manager.loadingAnim)
    {
      manager.loadingAnim.SetActive (true);
    }

    // waitToFinish is set before StartLoadScene, the same order TurnOnLoadingScreen uses.
    LoadingScreen.waitToFinish = true;
    LoadingScreen.manager.StartLoadScene ("StoryMode", false);
  }

  /// <summary>
  /// Sets the tutorial flag that OnEnable reads, locks the settings buttons and starts
  /// EnableHowToPlay.
  /// </summary>
  public void HowToPlay ()
  {
    DisableSettingsButtonColliders ();
    PlayerPrefs.SetInt ("Game_Tutorial_Dirty", 1);
    LoadingScreen.waitToFinish = true;
    Audio.PlaySoundEffect ("sfx_menus_titlescreenbuttons");
    DisableSettingsButtonColliders ();
    StartCoroutine ("EnableHowToPlay");
  }

  public void OpenMoreGames ()
  {
    // Hands a store search URI to Application.OpenURL, which passes it to the operating system.
    Application.OpenURL ("market://search?q=pub:Sample+Studio");
  }

  /// <summary>
  /// Polled state machine driven by the book animator. Each branch is guarded by a flag or an
  /// active check, so its action happens once per arming rather than every frame.
  /// </summary>
  void Update ()
  {
    // At 36% through introToGameStart, one of six voice clips is picked at random and played from
    // the VO/ folder.
    if (introSoundDirty && AnimatorInState ("introToGameStart") && AnimatorNormalizedTime () > 0.36f)
    {
      string[] titleScreenIntro = new string[]{"sfx_titlescreen_finn1", "sfx_titlescreen_finn2", "sfx_titlescreen_iceking1", "sfx_titlescreen_jake1", "sfx_titlescreen_jake2", "sfx_titlescreen_pb1"};

      Audio.PlaySoundEffect ("VO/" + titleScreenIntro [UnityEngine.Random.Range (0, titleScreenIntro.Length)]);
      introSoundDirty = false;
    }

    if (gameStartDirty)
    {
      // The start page appears at 82% of the intro, but already at 40% of the return from
      // settings.
      if (AnimatorInState ("introToGameStart") && AnimatorNormalizedTime () > 0.82f)
      {
        TurnOnGameStartObjects ();
      }

      if (AnimatorInState ("settingsToGameStart") && AnimatorNormalizedTime () > 0.40f)
      {
        TurnOnGameStartObjects ();
      }

      // Past 1.0 the tutorial intro has played through once. The activeSelf check shows the
      // loading animation a single time, and past 1.1 the load itself starts.
      if (AnimatorInState ("introToTutorial") && AnimatorNormalizedTime () > 1f && !loadingAnim.activeSelf)
      {
        loadingAnim.SetActive (true);
        doNotDestroyGroup.GetComponent<LoadingScreen> ().loadingPageAnimator.gameObject.SetActive (true);
      }
      if (AnimatorInState ("introToTutorial") && AnimatorNormalizedTime () > 1.1f)
      {
        TurnOnLoadingScreen ();
      }
    }

    // At 20% into toSettingsPage, the start page, its buttons, the privacy text and the shop and
    // more-games colliders are put away behind the turning page.
    if (toSettingsDirty && AnimatorInState ("toSettingsPage") && AnimatorNormalizedTime () > 0.2f)
    {
      toSettingsDirty = false;
      gameStartPage.SetActive (false);
      storyCollider.gameObject.SetActive (false);
      createCollider.gameObject.SetActive (false);
      arcadeCollider.gameObject.SetActive (false);
      privacyPolicy.GetComponent<Animator> ().Play ("Disable");
      moreGamesCollider.enabled = false;
      shopCollider.enabled = false;
    }
  }

  public void EnableButtonPageAnimators ()
  {
  }

  public void HideStartPageText ()
  {
    StartCoroutine ("StartHidePageText");
  }

  /// <summary>
  /// After 1.6 s, re-enables the six settings-page buttons and the settings toggle. GoToSettings
  /// also plays its extra clip at 1.6 s.
  /// </summary>
  IEnumerator EnableSettingsButtonColliders ()
  {
    yield return new WaitForSeconds (1.6f);
    howToPlayCollider.enabled = true;
    settingsButtonCollider.enabled = true;
    achievementsCollider.enabled = true;
    languagesCollider.enabled = true;
    creditsButtonCollider.enabled = true;
    resetDataCollider.enabled = true;
    settingsCollider.enabled = true;
  }

  /// <summary>
  /// Leaves settingsCollider alone; callers handle that collider separately.
  /// </summary>
  public void DisableSettingsButtonColliders ()
  {
    howToPlayCollider.enabled = false;
    settingsButtonCollider.enabled = false;
    achievementsCollider.enabled = false;
    languagesCollider.enabled = false;
    creditsButtonCollider.enabled = false;
    resetDataCollider.enabled = false;
  }

  /// <summary>
  /// Mode flags, public but hidden in the Inspector. GoToSettings, GoToCredits and the shop methods
  /// each toggle one, and ExitShop checks create shop, then hero shop, then shop select in that
  /// order.
  /// </summary>
  [HideInInspector]
  public bool inSettings;
  [HideInInspector]
  public bool inCredits;
  [HideInInspector]
  public bool inShop;
  [HideInInspector]
  public bool inHeroShop;
  [HideInInspector]
  public bool inCreateShop;
  /// <summary>
  /// Toggles between the start page and the settings page. The flip sound plays in both directions,
  /// and the settings toggle is locked for 1.8 s either way.
  /// </summary>
  public void GoToSettings ()
  {
    Audio.PlaySoundEffect ("sfx_menus_bookfliptoextraspage");

    if (!inSettings)
    {
      StartCoroutine ("DelayEnableSettingsCollider");
      StartCoroutine ("EnableSettingsButtonColliders");
      // The random extra clip plays at 1.6 s, when the settings buttons become tappable again.
      StartCoroutine (DelayNextSoundEffect (1.6f, settingsExtraClips[UnityEngine.Random.Range(0,settingsExtraClips.Length)]));
      inSettings = true;
      toSettingsDirty = true;
      animator.Play ("Base Layer.toSettingsPage");
      cameraAnimator.Play ("Base Layer.toSettingsPage");

    }
    else
    {
      StartCoroutine ("DelayEnableSettingsCollider");
      DisableSettingsButtonColliders ();
      // Re-arms Update to rebuild the start page at 40% of settingsToGameStart.
      gameStartDirty = true;
      inSettings = false;
      animator.Play ("Base Layer.settingsToGameStart");
      cameraAnimator.Play ("Base Layer.settingsToGameStartPage");
    }
  }

  /// <summary>
  /// Enabled only while the credits page is open.
  /// </summary>
  public BoxCollider creditsBackCollider;
  /// <summary>
  /// Toggles between settings and credits. Entering disables the settings buttons and toggle at
  /// once; leaving re-enables them after 1.6 s.
  /// </summary>
  public void GoToCredits ()
  {
    Audio.PlaySoundEffect ("sfx_menus_singlepageturn");

    if (!inCredits)
    {
      inCredits = true;
      animator.Play ("Base Layer.toCreditsPage");
      cameraAnimator.Play ("Base Layer.settingsPageToCredits");
      creditsBackCollider.enabled = true;
      settingsCollider.enabled = false;
      DisableSettingsButtonColliders ();
    }
    else
    {
      Audio.PlaySoundEffect ("sfx_menus_exit");
      StartCoroutine ("EnableSettingsButtonColliders");
      creditsBackCollider.enabled = false;
      inCredits = false;
      animator.Play ("Base Layer.creditsToSettingsPage");
      cameraAnimator.Play ("Base Layer.creditsToSettingsPage");
    }
  }

  public void FlipStartPageLeft ()
  {
    privacyPolicy.GetComponent<Animator> ().Play ("Disable");
    gameStartPage.GetComponent<Animator> ().Play ("Base Layer.turnPageLeft");
  }

  /// <summary>
  /// Puts a 0.1 s gap between disabling the privacy text and the page turn; GoToShop uses this
  /// version.
  /// </summary>
  IEnumerator FlipStartPageLeftDelay ()
  {
    privacyPolicy.GetComponent<Animator> ().Play ("Disable");
    yield return new WaitForSeconds (0.1f);
    gameStartPage.GetComponent<Animator> ().Play ("Base Layer.turnPageLeft");
  }

  /// <summary>
  /// Reverses FlipStartPageLeft by restoring the start page and button objects. Their colliders
  /// return 0.3 s later.
  /// </summary>
  public void FlipStartPageRight ()
  {
    gameStartPage.SetActive (true);
    gameStartPage.GetComponent<Animator> ().Play ("Base Layer.turnPageRight");
    storyCollider.gameObject.SetActive (true);
    createCollider.gameObject.SetActive (true);
    arcadeCollider.gameObject.SetActive (true);
    StartCoroutine("DelayEnableColliders");
  }

  void DisplayNextHeroShopPage ()
  {
    heroShopPages [currentHeroShopPage].SetActive (true);
    heroShopPages [currentHeroShopPage].GetComponent<Animator> ().Play ("Base Layer.turnPageLeft");
  }

  /// <summary>
  /// Turns the current hero page back right and hands frame 14 as the point to deactivate it.
  /// </summary>
  void DisplayPreviousHeroShopPage ()
  {
    heroShopPages [currentHeroShopPage].SetActive (true);
    DelayAnimation deactiveAnim = this.gameObject.AddComponent<DelayAnimation> ();
    deactiveAnim.DelayAnimationWithFrameDelayAndDeActivate (heroShopPages [currentHeroShopPage].GetComponent<Animator> (), "Base Layer.turnPageRight", 0, 14);
  }

  /// <summary>
  /// The page reference is taken when called, so the caller can change currentHeroShopPage
  /// afterwards. GoToHeroShop passes 24 and 2, which activates the page at frame 24 and starts
  /// turnPageLeft at 26.
  /// </summary>
  void DisplayNextHeroShopPageDelay (int frameDelay, int extraStartAnimationDelay = 0)
  {
    DelayAnimation delayAnim = this.gameObject.AddComponent<DelayAnimation> ();
    delayAnim.ActivateGameObjectWithFrameDelay (heroShopPages [currentHeroShopPage], frameDelay);

    DelayAnimation delayAnim2 = this.gameObject.AddComponent<DelayAnimation> ();
    delayAnim2.DelayAnimationWithFrameDelay (heroShopPages [currentHeroShopPage].GetComponent<Animator> (), "Base Layer.turnPageLeft", frameDelay + extraStartAnimationDelay);
  }

  void DisplayNextCreateShopPage ()
  {
    createShopPages [currentCreateShopPage].SetActive (true);
    createShopPages [currentCreateShopPage].GetComponent<Animator> ().Play ("Base Layer.turnPageLeft");
  }

  /// <summary>
  /// Same as the hero version but with no extra start delay; GoToCreateShop passes 26 for both
  /// activation and turn.
  /// </summary>
  void DisplayNextCreateShopPageDelay (int frameDelay)
  {
    DelayAnimation delayAnim = this.gameObject.AddComponent<DelayAnimation> ();
    delayAnim.ActivateGameObjectWithFrameDelay (createShopPages [currentCreateShopPage], frameDelay);

    DelayAnimation delayAnim2 = this.gameObject.AddComponent<DelayAnimation> ();
    delayAnim2.DelayAnimationWithFrameDelay (createShopPages [currentCreateShopPage].GetComponent<Animator> (), "Base Layer.turnPageLeft", frameDelay);
  }

  void DisplayPreviousCreateShopPage ()
  {
    createShopPages [currentCreateShopPage].SetActive (true);
    DelayAnimation deactiveAnim = this.gameObject.AddComponent<DelayAnimation> ();
    // Create pages are deactivated at frame 10, against 14 for hero pages.
    deactiveAnim.DelayAnimationWithFrameDelayAndDeActivate (createShopPages [currentCreateShopPage].GetComponent<Animator> (), "Base Layer.turnPageRight", 0, 10);
  }

  /// <summary>
  /// Moves from the start page to the shop select page. Start colliders go off at once, and the
  /// start page and button objects are deactivated at frame 13 after the page turns away. The hero
  /// shop card appears at 24 and turns at 25; the create shop card appears at 28.
  /// </summary>
  public void GoToShop ()
  {
    if (!inShop)
    {
      // This sound is not perfect but needs to be here because it was here
      // For now the setting for this sound is set to require at least 2 frames between two instances of that sound
      Audio.PlaySoundEffect ("sfx_menus_createmode_glyphbutton");
      // The page-turn sound follows the button sound by 0.485 s.
      StartCoroutine (DelayNextSoundEffect (0.485f, "sfx_menus_multipageturn"));

      shopCollider.enabled = false;
      storyCollider.enabled = false;
      createCollider.enabled = false;
      arcadeCollider.enabled = false;
      rockSettings.GetComponent<Animator>().Play("disappear");
      settingsCollider.enabled = false;
      DelayAnimation deactiveAnim1 = this.gameObject.AddComponent<DelayAnimation> ();
      deactiveAnim1.DeActivateGameObjectWithFrameDelay (gameStartPage, 13);
      DelayAnimation deactiveAnim2 = this.gameObject.AddComponent<DelayAnimation> ();
      deactiveAnim2.DeActivateGameObjectWithFrameDelay (storyCollider.gameObject, 13);
      DelayAnimation deactiveAnim3 = this.gameObject.AddComponent<DelayAnimation> ();
      deactiveAnim3.DeActivateGameObjectWithFrameDelay (createCollider.gameObject, 13);
      DelayAnimation deactiveAnim4 = this.gameObject.AddComponent<DelayAnimation> ();
      deactiveAnim4.DeActivateGameObjectWithFrameDelay (arcadeCollider.gameObject, 13);
      inShop = true;
      animator.Play ("toShopSelect");
      StartCoroutine ("FlipStartPageLeftDelay");
      cameraAnimator.Play ("gameStartPageToShopSelect");

      int ind = 0;
      foreach (Animator pfAnimator in pageFlipAnimators)
      {
        // Overlay timings in this loop: index 0 activates at 3, flips at 0*9+1+3=4 and hides at
        // 30. Index 1 activates at 5, flips at 9+1+5=15 and hides at 41.
        int initialDelay = ind == 0 ? 3 : 5; // There are 2 sounds, one that happens 3 frames later while the others happens 5 frames later because that's the timing set in the fla file

        DelayAnimation dapfActivate = this.gameObject.AddComponent<DelayAnimation> ();
        dapfActivate.ActivateGameObjectWithFrameDelay (pfAnimator.gameObject, initialDelay);

        int frameDelay = (ind * 9) + 1 + initialDelay;
        DelayAnimation dapf = this.gameObject.AddComponent<DelayAnimation> ();
        dapf.DelayAnimationWithFrameDelayAndDeActivate (pfAnimator, "Base Layer.pageFlipLeft", frameDelay, frameDelay + 26);

        ind++;
      }

      DelayAnimation dapfActivateCreateShopPage = this.gameObject.AddComponent<DelayAnimation> ();
      dapfActivateCreateShopPage.ActivateGameObjectWithFrameDelay (createShopPage, 28);
      // The create shop card is placed at y 0.2, the lower of the two heights
      // MoveCreateShopPageLowToHigh uses.
      createShopPage.transform.localPosition = new Vector3 (createShopPage.transform.localPosition.x, 0.2f, createShopPage.transform.localPosition.z);

      DelayAnimation dapfActivateHeroShopPage = this.gameObject.AddComponent<DelayAnimation> ();
      dapfActivateHeroShopPage.ActivateGameObjectWithFrameDelay (heroShopPage, 24);
      DelayAnimation dapfActivateHsp = this.gameObject.AddComponent<DelayAnimation> ();
      dapfActivateHsp.DelayAnimationWithFrameDelay (heroShopPage.GetComponent<Animator> (), "Base Layer.pageTurnLeft", 25);

      // The more button disappears after 0.35 s and returns in ExitShop after 0.30 s.
      StartCoroutine (HideGameObject (moreButton, 0.35f));
      
      storyButtonAnimator.Play ("PLAY_Button_disable");
      createButtonAnimator.Play ("CREATE_button_disable");
      arcadeButtonAnimator.Play ("ARCADE_button_disable");
      // Shop icons play their disable animation at once and enable after 1.4 s.
      StartCoroutine ("EnableHeroShopButton");
    }
    else
    {
      // Clearing the flag plays no animation; returning to the start page goes through ExitShop.
      inShop = false;
    }
  }

  IEnumerator EnableHeroShopButton ()
  {
    heroShopAnimator.Play ("heroShopIcon_button_disable");
    createShopAnimator.Play ("createShopIcon_button_disable");
    featuredShopAnimator.Play ("creatorPackIcon_button_disable");

    yield return new WaitForSeconds (1.4f);
    heroShopAnimator.Play ("heroShopIcon_button_enable");
    createShopAnimator.Play ("createShopIcon_button_enable");
    featuredShopAnimator.Play ("creatorPackIcon_button_enable");

  }

  /// <summary>
  /// The start buttons become usable 1.6 s after the call, and the privacy text returns at 1 s.
  /// </summary>
  IEnumerator EnableStartButtons ()
  {
    storyButtonAnimator.Play ("PLAY_Button_disable");
    createButtonAnimator.Play ("CREATE_button_disable");
    arcadeButtonAnimator.Play ("ARCADE_button_disable");

    yield return new WaitForSeconds (1f);
    privacyPolicy.GetComponent<Animator> ().Play ("Enable");
    yield return new WaitForSeconds (0.6f);

    storyButtonAnimator.Play ("PLAY_Button_enable");
    createButtonAnimator.Play ("CREATE_button_enable");
    arcadeButtonAnimator.Play ("ARCADE_button_enable");
  }

  public void PlayDisableAnimationForStartButtons ()
  {
    storyButtonAnimator.Play ("PLAY_Button_disable");
    createButtonAnimator.Play ("CREATE_button_disable");
    arcadeButtonAnimator.Play ("ARCADE_button_disable");
  }

  public void HideCoinAmount ()
  {
    coinAmount.GetComponent<Animator> ().Play ("Disable");
  }

  public void ShowCoinAmount ()
  {
    coinAmount.GetComponent<Animator> ().Play ("Enable");
  }

  /// <summary>
  /// Both shop buttons go off here. Only EnableShopColliders, started from ExitShop, turns them
  /// back on after 1.6 s.
  /// </summary>
  void DisableShopColliders ()
  {
    heroShopCollider.enabled = false;
    createShopCollider.enabled = false;
  }

  IEnumerator EnableShopColliders ()
  {
    yield return new WaitForSeconds (1.6f);
    heroShopCollider.enabled = true;
    createShopCollider.enabled = true;
  }

  /// <summary>
  /// Kept between visits to the hero shop; ExitShop resets only the create shop index to 0.
  /// </summary>
  int currentHeroShopPage;
  int currentCreateShopPage;
  /// <summary>
  /// Instance copies of the static shortcut requests, set in OnEnable and cleared when ExitShop
  /// leaves the hero shop.
  /// </summary>
  bool heroShopShortcutFromArcade;
  bool heroShopShortcutFromStoryMode;
  bool heroShopShortcutFromMyProjects;
  /// <summary>
  /// Requests to open straight into the hero shop the next time the title screen is enabled;
  /// OnEnable consumes and clears them.
  /// </summary>
  public static bool goToHeroShopDirtyFromArcade;
  public static bool goToHeroShopDirtyFromStoryMode;
  public static bool goToHeroShopDirtyFromMyProjects;
  /// <summary>
  /// Project id that ExitShop hands to HANProject.ProjectWithID before loading ArcadeGameplay on
  /// the arcade or my-projects shortcut.
  /// </summary>
  public static string shortcutLevelUUID;

  /// <summary>
  /// Opens the hero shop from shop select, or directly from a gameplay shortcut. A second call
  /// while it is open only clears inHeroShop.
  /// </summary>
  public void GoToHeroShop (bool fromCheckPointShortcut = false)
  {
    if (!inHeroShop)
    {
      // This sound is not perfect but needs to be here because it was here
      // For now the setting for this sound is set to require at least 2 frames between two instances of that sound
      if (!fromCheckPointShortcut)
      {
        Audio.PlaySoundEffect ("sfx_menus_createmode_glyphbutton");
        StartCoroutine (DelayNextSoundEffect (0.485f, "sfx_menus_multipageturn"));
      }
      
      // The shop buttons stay off here; they come back only through ExitShop.
      DisableShopColliders ();
      inHeroShop = true;
      cameraAnimator.Play ("shopSelectToHeroShop");
      
      DelayAnimation deactiveAnimCreateShopPage = this.gameObject.AddComponent<DelayAnimation> ();
      // The create shop card turns left and is deactivated at frame 16, and the hero shop card at
      // frame 11.
      deactiveAnimCreateShopPage.DelayAnimationWithFrameDelayAndDeActivate (createShopPage.GetComponent<Animator> (), "pageTurnLeft", 0, 16);
      createShopPage.transform.localPosition = new Vector3 (createShopPage.transform.localPosition.x, 0.2f, createShopPage.transform.localPosition.z);
      
      DelayAnimation deactiveAnimHeroShopPage = this.gameObject.AddComponent<DelayAnimation> ();
      deactiveAnimHeroShopPage.DeActivateGameObjectWithFrameDelay (heroShopPage, 11);

      int index = 0;
      foreach (Animator pfAnimator in pageFlipAnimators)
      {
        int initialDelay = index == 0 ? 3 : 5; // There are 2 sounds, one that happens 3 frames later while the others happens 5 frames later because that's the timing set in the fla file
        // Overlay timings: index 0 activates at 3, flips at 4 and hides at 4+20+2=26. Index 1
        // activates at 5, flips at 15 and hides at 15+20-2.5=32.5.
        float extraFrameDelay = (index == 0) ? 2 : -2.5F;
        //disable it so it doesn't render on the first frame
        pfAnimator.gameObject.SetActive (true);
        // The Animator is switched on first because an inactive one does not play. Playing layer 0
        // at normalized time 0 rewinds the clip before the object is hidden again.
        pfAnimator.Play ("pageFlipLeft", 0, 0);
        pfAnimator.StopPlayback ();
        pfAnimator.gameObject.SetActive (false);

        DelayAnimation dapfActivate = this.gameObject.AddComponent<DelayAnimation> ();
        dapfActivate.ActivateGameObjectWithFrameDelay (pfAnimator.gameObject, initialDelay);

        int frameDelay = (index * 9) + 1 + initialDelay;
        DelayAnimation dapf = this.gameObject.AddComponent<DelayAnimation> ();
        dapf.DelayAnimationWithFrameDelayAndDeActivate (pfAnimator, "Base Layer.pageFlipLeft", frameDelay, frameDelay + 20 + extraFrameDelay);

        index++;
      }

      // The current hero page activates at frame 24 and turns at 26. The character 0 upgrade clip
      // is queued for frame 24 whatever page is current.
      DisplayNextHeroShopPageDelay (24, 2);
      StartCoroutine(DelayNextSoundEffectFrames(24, GetUpgradeSoundEffectForCharacter(0)));
      //so we can begin on character portrait
      int heroShopPagesLength = heroShopPages.Length;
      DelayAnimation dapfa = this.gameObject.AddComponent<DelayAnimation> ();
      // The page underneath is activated at frame 29. With 4 pages on page 1, page 2 activates. On
      // page 3, min(3, 4)=3 reselects the current page, and lastHeroShopPage also activates at 30.
      int deactivatePageIndex = Mathf.Min (heroShopPagesLength - 1, currentHeroShopPage + 1);
      dapfa.ActivateGameObjectWithFrameDelay (heroShopPages [deactivatePageIndex], 29);

      if (currentHeroShopPage == heroShopPagesLength - 1)
      {
        DelayAnimation ehsp = this.gameObject.AddComponent<DelayAnimation> ();
        ehsp.ActivateGameObjectWithFrameDelay (lastHeroShopPage, 30);
      }

      heroShopAnimator.Play ("heroShopIcon_button_disable");
      createShopAnimator.Play ("createShopIcon_button_disable");
      featuredShopAnimator.Play ("creatorPackIcon_button_disable");
      // The coin amount fades in 1 s after the shop opens.
      StartCoroutine ("ShowCoinAmountDelayed");
    }
    else
    {
      inHeroShop = false;
    }
  }

  IEnumerator ShowCoinAmountDelayed ()
  {
    yield return new WaitForSeconds (1.0f);
    coinAmount.GetComponent<Animator> ().Play ("Enable");
  }

  /// <summary>
  /// Opens the create shop from shop select; a second call while it is open only clears
  /// inCreateShop.
  /// </summary>
  public void GoToCreateShop ()
  {
    if (!inCreateShop)
    {
      // This sound is not perfect but needs to be here because it was here
      // For now the setting for this sound is set to require at least 2 frames between two instances of that sound
      Audio.PlaySoundEffect ("sfx_menus_createmode_glyphbutton");
      StartCoroutine (DelayNextSoundEffect (0.485f, "sfx_menus_multipageturn"));
      

      DisableShopColliders ();
      inCreateShop = true;
      cameraAnimator.Play ("shopSelectToCreateShop");
      // The create shop card turns left at once and is deactivated at frame 15, while the hero
      // shop card goes at frame 10.
      createShopPage.GetComponent<Animator> ().Play ("Base Layer.pageTurnLeft");

      DelayAnimation deactiveAnimHeroShopPage = this.gameObject.AddComponent<DelayAnimation> ();
      deactiveAnimHeroShopPage.DeActivateGameObjectWithFrameDelay (heroShopPage, 10);
      DelayAnimation deactiveAnimCreateShopPage = this.gameObject.AddComponent<DelayAnimation> ();
      deactiveAnimCreateShopPage.DeActivateGameObjectWithFrameDelay (createShopPage, 15);

      int index = 0;
      foreach (Animator pfAnimator in pageFlipAnimators)
      {
        int initialDelay = index == 0 ? 3 : 5; // There are 2 sounds, one that happens 3 frames later while the others happens 5 frames later because that's the timing set in the fla file
        // Overlay timings: index 0 activates at 3, flips at 4 and hides at 24. Index 1 activates
        // at 5, flips at 15 and hides at 32.5.
        float extraFrameDelay = (index == 0) ? 0 : -2.5F;
        //disable it so it doesn't render on the first frame
        pfAnimator.gameObject.SetActive (true);
        pfAnimator.Play ("Base Layer.pageFlipLeft", 0, 0);
        pfAnimator.StopPlayback ();
        pfAnimator.gameObject.SetActive (false);

        DelayAnimation dapfActivate = this.gameObject.AddComponent<DelayAnimation> ();
        dapfActivate.ActivateGameObjectWithFrameDelay (pfAnimator.gameObject, initialDelay);

        int frameDelay = (index * 9) + 1 + initialDelay;
        DelayAnimation dapf = this.gameObject.AddComponent<DelayAnimation> ();
        dapf.DelayAnimationWithFrameDelayAndDeActivate (pfAnimator, "Base Layer.pageFlipLeft", frameDelay, frameDelay + 20 + extraFrameDelay);

        index++;
      }

      // The current create page activates and turns left at frame 26.
      DisplayNextCreateShopPageDelay (26);

      // The page under the current one is activated at frame 28: page 1 when on page 0, page 2
      // when on page 1.
      if (currentCreateShopPage == 0)
      {
        DelayAnimation ecsp = this.gameObject.AddComponent<DelayAnimation> ();
        ecsp.ActivateGameObjectWithFrameDelay (createShopPages [1], 28);
      }
      if (currentCreateShopPage == 1)
      {
        DelayAnimation ecsp = this.gameObject.AddComponent<DelayAnimation> ();
        ecsp.ActivateGameObjectWithFrameDelay (createShopPages [2], 28);
      }

      heroShopAnimator.Play ("heroShopIcon_button_disable");
      createShopAnimator.Play ("createShopIcon_button_disable");
      featuredShopAnimator.Play ("creatorPackIcon_button_disable");

      StartCoroutine ("ShowCoinAmountDelayed");
    }
    else
    {
      inCreateShop = false;
    }
  }

  IEnumerator HideGameObject (GameObject item, float delay)
  {
    yield return new WaitForSeconds (delay);
    item.SetActive (false);
  }

  IEnumerator ShowGameObject (GameObject item, float delay)
  {
    yield return new WaitForSeconds (delay);
    item.SetActive (true);
  }

  IEnumerator EnableShopCollider ()
  {
    // The shop button becomes tappable 2 s after ExitShop returns to the start page.
    yield return new WaitForSeconds (2f);
    shopCollider.enabled = true;
  }

  IEnumerator EnableShopButtonAnimations ()
  {
    heroShopAnimator.Play ("heroShopIcon_button_disable");
    createShopAnimator.Play ("createShopIcon_button_disable");
    featuredShopAnimator.Play ("creatorPackIcon_button_disable");

    yield return new WaitForSeconds (1);

    heroShopAnimator.Play ("heroShopIcon_button_enable");
    createShopAnimator.Play ("createShopIcon_button_enable");
    featuredShopAnimator.Play ("creatorPackIcon_button_enable");
  }

  /// <summary>
  /// Shortcut exit from the hero shop. It closes the shop pages, flips one overlay page back and
  /// loads sceneName about 3 s later through the persistent LoadingScreen.
  /// </summary>
  IEnumerator exitHeroShopToLoading (string sceneName)
  {
    Debug.Log ("Exit to hero shop");
    int index = 0;
    foreach (Animator pfAnim in pageFlipAnimators)
    {
      // Only the first overlay page flips right, activating and starting the flip at frame 3.
      if (index == 0)
      {
        int initialDelay = index == 0 ? 3 : 4;

        DelayAnimation dapfActivate = this.gameObject.AddComponent<DelayAnimation> ();
        dapfActivate.ActivateGameObjectWithFrameDelay (pfAnim.gameObject, initialDelay);

        int frameDelay = (index * 4) + initialDelay;
        DelayAnimation dapf = this.gameObject.AddComponent<DelayAnimation> ();
        dapf.DelayAnimationWithFrameDelay (pfAnim, "Base Layer.pageFlipRight", frameDelay);
      }

      index++;
    }

    DisplayPreviousHeroShopPage ();
    int maxHeroPages = heroShopPages.Length;

    DelayAnimation delayEnableFinisherPage = this.gameObject.AddComponent<DelayAnimation> ();
    // Hides the page kept underneath, the same index GoToHeroShop activated.
    int deactivatePageIndex = Mathf.Min (maxHeroPages - 1, currentHeroShopPage + 1);
    delayEnableFinisherPage.DeActivateGameObjectWithFrameDelay (heroShopPages [deactivatePageIndex], 10);

    if (currentHeroShopPage == maxHeroPages - 1)
    {
      DelayAnimation delayEnableLastHeroPage = this.gameObject.AddComponent<DelayAnimation> ();
      delayEnableLastHeroPage.DeActivateGameObjectWithFrameDelay (lastHeroShopPage, 8);
    }

    coinAmount.GetComponent<Animator> ().Play ("Disable");

    manager.pageNicks.SetActive(true);
    // One second after closing, a page flips left and the camera returns to gameStart. Loading
    // starts 2 s after that.
    yield return new WaitForSeconds (1); 

    DelayAnimation flipRandomPagesLeft = this.gameObject.AddComponent<DelayAnimation> ();
    flipRandomPagesLeft.DelayAnimationWithFrameDelay(pageFlipAnimators[0], "Base Layer.pageFlipLeft", 0);

    cameraAnimator.Play ("gameStart");

    yield return new WaitForSeconds (2);

    LoadingScreen.manager.loadingPageAnimator.gameObject.SetActive (true);
    Debug.Log ("Should load");
    //load scene
    doNotDestroyGroup.GetComponent<LoadingScreen> ().StartLoadScene (sceneName, false);
  }

  /// <summary>
  /// Steps back one level. Create shop is checked first, then hero shop, then shop select, so each
  /// call closes only the deepest open level.
  /// </summary>
  public void ExitShop ()
  {
    if (inCreateShop)
    {
      //title screen sound
      Audio.PlaySoundEffect ("sfx_menus_exit");

      // This sound is not perfect but needs to be here because it was here
      // For now the setting for this sound is set to require at least 2 frames between two instances of that sound
      StartCoroutine (DelayNextSoundEffect (0.198f, "sfx_menus_multipageturn"));
      cameraAnimator.Play ("createShopToShopSelect");

      // The create shop card returns at frame 16 and turns right at 17; the hero shop card returns
      // at 20.
      DelayAnimation movePageToTop = this.gameObject.AddComponent<DelayAnimation> ();
      movePageToTop.ActivateGameObjectWithFrameDelay (createShopPage, 16);
      DelayAnimation moveCreateShopPageLowToHigh = this.gameObject.AddComponent<DelayAnimation> ();
      moveCreateShopPageLowToHigh.DelayAnimationWithFrameDelay (createShopPage.GetComponent<Animator> (), "Base Layer.pageTurnRight", 17);
      DelayAnimation activateHeroShopPageAnimation = this.gameObject.AddComponent<DelayAnimation> ();
      activateHeroShopPageAnimation.ActivateGameObjectWithFrameDelay (heroShopPage, 20);

      StartCoroutine ("EnableShopButtonAnimations");
      StartCoroutine ("EnableShopColliders");

      int index = 0;
      foreach (Animator pfAnim in pageFlipAnimators)
      {
        int initialDelay = index == 0 ? 3 : 4;// There are 2 sounds, one that happens 1 or 3 frames later while the others happens 4 frames later because that's the timing set in the fla file
        // Overlay timings: index 0 activates and flips at 3 and hides at 3+25-2=26. Index 1
        // activates at 4, flips at 8 and hides at 33.
        int xTratoDelay = (index == 0) ? -2 : 0;

        DelayAnimation delay1 = this.gameObject.AddComponent<DelayAnimation> ();
        delay1.ActivateGameObjectWithFrameDelayAndPlay (pfAnim, pfAnim.gameObject, initialDelay, "Base Layer.pageFlipRightStart");

        int frameDelay = (index * 4) + initialDelay;
        DelayAnimation delay2 = this.gameObject.AddComponent<DelayAnimation> ();
        delay2.DelayAnimationWithFrameDelayAndDeActivate (pfAnim, "Base Layer.pageFlipRight", frameDelay, frameDelay + 25 + xTratoDelay);

        index++;
      }

      DisplayPreviousCreateShopPage ();

      // Deactivates the page kept underneath at frame 10 before the index is reset to 0 below.
      if (currentCreateShopPage == 0)
      {
        DelayAnimation delay3 = this.gameObject.AddComponent<DelayAnimation> ();
        delay3.DeActivateGameObjectWithFrameDelay (createShopPages [1], 10);
      }
      if (currentCreateShopPage == 1)
      {
        DelayAnimation delay4 = this.gameObject.AddComponent<DelayAnimation> ();
        delay4.DeActivateGameObjectWithFrameDelay (createShopPages [2], 10);
      }

      inCreateShop = false;

      coinAmount.GetComponent<Animator> ().Play ("Disable");
      currentCreateShopPage = 0;
    }
    else if (inHeroShop)
    {
      inHeroShop = false;
      //hax
      if (heroShopShortcutFromStoryMode || heroShopShortcutFromArcade || heroShopShortcutFromMyProjects)
      {
        if (heroShopShortcutFromArcade || heroShopShortcutFromMyProjects)
        {
          // GameObject.Find returns only an active object with exactly that name.
          AppStateManager appStateManager = GameObject.Find ("AppStateManager").GetComponent<AppStateManager> ();
          if (appStateManager != null)
          {
            // The shortcut's project is reopened before ArcadeGameplay loads.
            appStateManager.setCurrentProject (HANProject.ProjectWithID (shortcutLevelUUID));
          }
          StartCoroutine (exitHeroShopToLoading ("ArcadeGameplay"));
        }
        if (heroShopShortcutFromStoryMode)
        {
          // A story shortcut sets waitToFinish like the other StoryMode loads.
          LoadingScreen.waitToFinish = true;
          StartCoroutine (exitHeroShopToLoading ("StoryMode"));
        }
        // All three are cleared, so the next ExitShop from the hero shop takes the normal route.
        heroShopShortcutFromStoryMode = false;
        heroShopShortcutFromArcade = false;
        heroShopShortcutFromMyProjects = false;
      }
      else
      {
        Audio.PlaySoundEffect ("sfx_menus_exit");
        // This sound is not perfect but needs to be here because it was here
        // For now the setting for this sound is set to require at least 2 frames between two instances of that sound
        StartCoroutine (DelayNextSoundEffect (0.198f, "sfx_menus_multipageturn"));
        
	      cameraAnimator.Play ("heroShopToShopSelect");
	  
	      inHeroShop = false;
	      
	      DelayAnimation activateCreateShopPageAnimation2 = this.gameObject.AddComponent<DelayAnimation> ();
	      activateCreateShopPageAnimation2.ActivateGameObjectWithFrameDelay (createShopPage, 15);
	      // The create shop card drops to y 0.2 and rises to 0.48 after 0.7 s. Meanwhile it is
	      // activated at frame 15 and turned right at 17.
	      StartCoroutine ("MoveCreateShopPageLowToHigh");
	      DelayAnimation activateCreateShopPagePageTurnAnim = this.gameObject.AddComponent<DelayAnimation> ();
	      activateCreateShopPagePageTurnAnim.DelayAnimationWithFrameDelay (createShopPage.GetComponent<Animator> (),
	                                                                       "Base Layer.pageTurnRight", 17);
	  
	      DelayAnimation enableHeroShopPageAnimation = this.gameObject.AddComponent<DelayAnimation> ();
	      enableHeroShopPageAnimation.ActivateGameObjectWithFrameDelay (heroShopPage, 18);
	      StartCoroutine ("EnableShopButtonAnimations");
	      StartCoroutine ("EnableShopColliders");
	      
	      int ind = 0;
	      foreach (Animator pfAnim in pageFlipAnimators)
	      {
	        // Overlay timings: index 0 activates and flips at 3 and hides at 28. Index 1 activates
	        // at 4, flips at 8 and hides at 33.
	        int initialDelay = ind == 0 ? 3 : 4;// There are 2 sounds, one that happens 1 or 3 frames later while the others happens 4 frames later because that's the timing set in the fla file
	  
	        DelayAnimation activateFlipAnim = this.gameObject.AddComponent<DelayAnimation> ();
	        activateFlipAnim.ActivateGameObjectWithFrameDelayAndPlay (pfAnim, pfAnim.gameObject, initialDelay, "Base Layer.pageFlipRightStart");
	  
	        int frameDelay = (ind * 4) + initialDelay;
	        DelayAnimation delayedAnimation = this.gameObject.AddComponent<DelayAnimation> ();
	        delayedAnimation.DelayAnimationWithFrameDelayAndDeActivate (pfAnim, "Base Layer.pageFlipRight", frameDelay, frameDelay + 25);
	  
	        ind++;
	      }
	  
	      DisplayPreviousHeroShopPage ();
	      int maxHeroPages = heroShopPages.Length;
	      DelayAnimation delayEnableFinisherPage = this.gameObject.AddComponent<DelayAnimation> ();
	      int deactivatePageIndex = Mathf.Min (maxHeroPages - 1, currentHeroShopPage + 1);
	      delayEnableFinisherPage.DeActivateGameObjectWithFrameDelay (heroShopPages [deactivatePageIndex], 10);
	  
	      if (currentHeroShopPage == maxHeroPages - 1)
	      {
	        DelayAnimation delayEnableLastHeroPage = this.gameObject.AddComponent<DelayAnimation> ();
	        delayEnableLastHeroPage.DeActivateGameObjectWithFrameDelay (lastHeroShopPage, 8);
	      }
	  
	      // currentHeroShopPage is left as is, so the next visit reopens on the same page.
	      coinAmount.GetComponent<Animator> ().Play ("Disable");
      }
      
    }
    else if (inShop)
    {
      //title screen sound
      Audio.PlaySoundEffect ("sfx_menus_exit");

      // This sound is not perfect but needs to be here because it was here
      // For now the setting for this sound is set to require at least 2 frames between two instances of that sound
      StartCoroutine (DelayNextSoundEffect (0.198f, "sfx_menus_multipageturn"));
      // Leaving shop select for the start page. The settings toggle stays off until the start page
      // colliders return.
      cameraAnimator.Play ("shopSelectToGameStartPage");
      animator.Play ("Base Layer.shopSelectToGameStart");
      settingsCollider.enabled = false;

      // The start page flips back right after 1.1 s, and its colliders follow 0.3 s after that.
      StartCoroutine ("DelayStartPageFlipRight");
      int index = 0;
      foreach (Animator pfAnim in pageFlipAnimators)
      {
        // Overlay timings: index 0 activates and flips at 7 and hides at 32. Index 1 activates at
        // 11, flips at 16 and hides at 41.
        int initialDelay = index == 0 ? 7 : 11; // There are 2 sounds, one that happens 7 frames later while the other happens 11 frames later because that's the timing set in the fla file

        DelayAnimation delayAnim = this.gameObject.AddComponent <DelayAnimation> ();
        delayAnim.ActivateGameObjectWithFrameDelayAndPlay (pfAnim, pfAnim.gameObject, initialDelay, "Base Layer.pageFlipRightStart");

        int frameDelay = (index * 5) + initialDelay;
        DelayAnimation delayAnimNext = this.gameObject.AddComponent <DelayAnimation> ();
        delayAnimNext.DelayAnimationWithFrameDelayAndDeActivate (pfAnim, "Base Layer.pageFlipRight", frameDelay, frameDelay + 25);

        index++;
      }

      DelayAnimation delayAnim2 = this.gameObject.AddComponent <DelayAnimation> ();
      //landscape is from 3 to 19 frames
      delayAnim2.DelayAnimationWithFrameDelayAndDeActivate (heroShopPage.GetComponent<Animator> (), "Base Layer.pageTurnRight", 3, 19);

      DelayAnimation delayAnim3 = this.gameObject.AddComponent <DelayAnimation> ();
      delayAnim3.DeActivateGameObjectWithFrameDelay (createShopPage, 13);

      inShop = false;
      StartCoroutine ("EnableShopCollider");

      StartCoroutine (ShowGameObject (moreButton, 0.30f));

      // The start buttons return after 1.6 s, while the shop icons play their disable animation at
      // once.
      StartCoroutine ("EnableStartButtons");

      heroShopAnimator.Play ("heroShopIcon_button_disable");
      createShopAnimator.Play ("createShopIcon_button_disable");
      featuredShopAnimator.Play ("creatorPackIcon_button_disable");
    }
  }

  /// <summary>
  /// The card sits at y 0.2 while it turns, then moves to 0.48 after 0.7 s.
  /// </summary>
  IEnumerator MoveCreateShopPageLowToHigh ()
  {
    createShopPage.transform.localPosition = new Vector3 (createShopPage.transform.localPosition.x, 0.2f, createShopPage.transform.localPosition.z);
    yield return new WaitForSeconds (0.7f);
    createShopPage.transform.localPosition = new Vector3 (createShopPage.transform.localPosition.x, 0.48f, createShopPage.transform.localPosition.z);
  }

  /// <summary>
  /// Turns back one page in whichever shop is open. With 4 hero pages on page 3, lastHeroShopPage
  /// hides at frame 8 and page 3 turns right. Page 2 activates at frame 3, and clips for characters
  /// 3 and 2 are both queued at frame 8; the index becomes 2.
  /// </summary>
  public void PreviousPage ()
  {
    Audio.PlaySoundEffect ("sfx_menus_normalbutton2");
    Audio.PlaySoundEffect ("sfx_menus_singlepageturn");
    if (inHeroShop)
    {
      int heroShopPagesLength = heroShopPages.Length;
      if (currentHeroShopPage == heroShopPagesLength - 1)
      {
        DelayAnimation delayEnableLastHeroPage = this.gameObject.AddComponent<DelayAnimation> ();
        delayEnableLastHeroPage.DeActivateGameObjectWithFrameDelay (lastHeroShopPage, 8);

        //Play Upgrade audio clip
        StartCoroutine(DelayNextSoundEffectFrames(8, GetUpgradeSoundEffectForCharacter(heroShopPagesLength-1)));
      }

      if (currentHeroShopPage >= 0)
      {
        if (currentHeroShopPage < heroShopPagesLength - 1)
        {
          DelayAnimation delayDisable = this.gameObject.AddComponent<DelayAnimation> ();
          // The page that was lying underneath is hidden at frame 8, unless the current page is
          // the last.
          delayDisable.DeActivateGameObjectWithFrameDelay (heroShopPages [currentHeroShopPage + 1], 8);
        }
        heroShopPages [currentHeroShopPage].GetComponent<Animator> ().Play ("Base Layer.turnPageRight");
        DelayAnimation delayEnableNew = this.gameObject.AddComponent<DelayAnimation> ();
        delayEnableNew.ActivateGameObjectWithFrameDelay (heroShopPages [Mathf.Max (0, currentHeroShopPage - 1)], 3);

        //Play Upgrade audio clip
        StartCoroutine(DelayNextSoundEffectFrames(8, GetUpgradeSoundEffectForCharacter(currentHeroShopPage - 1)));

        currentHeroShopPage -= 1;
        if (currentHeroShopPage < 0)
        {
          // The index is clamped at 0, so repeated taps on the first page only replay the turn
          // animation.
          currentHeroShopPage = 0;
        }
      }
    }
    if (inCreateShop)
    {
      // The create shop page count is fixed at 2 here rather than read from the array.
      int createShopPagesLength = 2;
      if (currentCreateShopPage == createShopPagesLength - 1)
      {
        DelayAnimation delayEnableLastCreatePage = this.gameObject.AddComponent<DelayAnimation> ();
        delayEnableLastCreatePage.DeActivateGameObjectWithFrameDelay (lastCreateShopPage, 8);
      }

      // On page 0 nothing turns; only the two button sounds play. From page 1, lastCreateShopPage
      // hides at frame 8, page 1 turns right, page 0 activates at frame 4 and the index becomes 0.
      if (currentCreateShopPage > 0)
      {
        createShopPages [currentCreateShopPage].GetComponent<Animator> ().Play ("Base Layer.turnPageRight");
        DelayAnimation delayEnableNew = this.gameObject.AddComponent<DelayAnimation> ();
        delayEnableNew.ActivateGameObjectWithFrameDelay (createShopPages [Mathf.Max (0, currentCreateShopPage - 1)], 4);
        currentCreateShopPage -= 1;

        if (currentCreateShopPage < 0)
        {
          currentCreateShopPage = 0;
        }
      }
    }
  }

  /// <summary>
  /// Turns forward one page in whichever shop is open. The current page is hidden at frame 7 while
  /// the next one plays turnPageLeft over it.
  /// </summary>
  public void NextPage ()
  {
    Audio.PlaySoundEffect ("sfx_menus_normalbutton2");
    Audio.PlaySoundEffect ("sfx_menus_singlepageturn");
    if (inHeroShop)
    {
      int heroShopPagesLength = heroShopPages.Length;
      if (currentHeroShopPage < heroShopPagesLength - 1)
      {
        DelayAnimation delayAnim = this.gameObject.AddComponent<DelayAnimation> ();
        delayAnim.DeActivateGameObjectWithFrameDelay (heroShopPages [currentHeroShopPage], 7);
        heroShopPages [Mathf.Min (heroShopPagesLength - 1, currentHeroShopPage + 1)].GetComponent<Animator> ().Play ("Base Layer.turnPageLeft");

        // Preactivates the page two ahead so it lies under the turning page. With 4 pages on page
        // 0, page 1 turns, page 2 activates at frame 3.3 and the clip for character 1 is queued.
        if (currentHeroShopPage < heroShopPagesLength - 2)
        {
          DelayAnimation delayAnim2 = this.gameObject.AddComponent<DelayAnimation> ();
          delayAnim2.ActivateGameObjectWithFrameDelay (heroShopPages [Mathf.Min (heroShopPagesLength - 1, currentHeroShopPage + 2)], 3.3f);

          //Play Upgrade audio clip
          StartCoroutine(DelayNextSoundEffectFrames(8, GetUpgradeSoundEffectForCharacter(currentHeroShopPage + 1)));
        }

        currentHeroShopPage += 1;
        if (currentHeroShopPage > heroShopPagesLength)
        {
          currentHeroShopPage = heroShopPagesLength - 1;
        }
      }
      // Reaching the final page shows lastHeroShopPage at frame 3.5 and queues the last
      // character's clip. With 4 pages, moving on from page 2 sets the index to 3 and triggers
      // this.
      if (currentHeroShopPage == heroShopPagesLength - 1)
      {
        DelayAnimation delayAnim = this.gameObject.AddComponent<DelayAnimation> ();
        delayAnim.ActivateGameObjectWithFrameDelay (lastHeroShopPage, 3.5f);

        //Play Upgrade audio clip
        StartCoroutine(DelayNextSoundEffectFrames(8, GetUpgradeSoundEffectForCharacter(heroShopPagesLength-1)));
      }
    }
    if (inCreateShop)
    {
      // From page 0: page 0 hides at frame 7, page 1 turns and the index becomes 1. That equals
      // 2-1, so lastCreateShopPage appears at frame 4.
      int createShopPagesLength = 2;
      if (currentCreateShopPage < createShopPagesLength)
      {
        DelayAnimation delayAnim = this.gameObject.AddComponent<DelayAnimation> ();
        delayAnim.DeActivateGameObjectWithFrameDelay (createShopPages [currentCreateShopPage], 7);
        createShopPages [currentCreateShopPage + 1].GetComponent<Animator> ().Play ("Base Layer.turnPageLeft");
        currentCreateShopPage += 1;
        if (currentCreateShopPage > createShopPagesLength)
        {
          currentCreateShopPage = createShopPagesLength - 1;
        }
      }
      if (currentCreateShopPage == createShopPagesLength - 1)
      {
        DelayAnimation delayAnim = this.gameObject.AddComponent<DelayAnimation> ();
        delayAnim.ActivateGameObjectWithFrameDelay (lastCreateShopPage, 4);
      }
    }
  }


  IEnumerator DelayStartPageFlipRight ()
  {
    yield return new WaitForSeconds (1.1f);
    // Called from ExitShop 1.1 s into the return from shop select, once the book has turned back
    // far enough.
    FlipStartPageRight ();
  }

  /// <summary>
  /// Picks an upgrade clip for a hero shop page index. Random.Range(1, 3) on ints gives 1 or 2 as
  /// the suffix. Indexes 2 to 4 return an empty name while that character is locked. Indexes 5 and
  /// 6 return empty, and any other index logs and returns empty.
  /// </summary>
  string GetUpgradeSoundEffectForCharacter (int characterIndex)
  {
    int randomComponent = UnityEngine.Random.Range(1, 3);
    switch(characterIndex)
    {
    case 0:
      return "sfx_character_finn_openupgrades" + randomComponent;
    case 1:
      return "sfx_character_jake_openupgrades" + randomComponent;
    case 2:
      if(!Unlocks.HasUnlockedCharacter(CharacterName.IceKing))
      {
        return string.Empty;
      }
      return "sfx_character_iceking_openupgrades" + randomComponent;
    case 3:
      if(!Unlocks.HasUnlockedCharacter(CharacterName.BMO))
      {
        return string.Empty;
      }
      // Index 3 always uses the suffix-1 clip, whatever the random value.
      return "sfx_character_bmo_openupgrades1";
    case 4:
      if(!Unlocks.HasUnlockedCharacter(CharacterName.FlamePrincess))
      {
        return string.Empty;
      }

      // Index 4 maps the random values 1 and 2 to two differently named clips.
      if(randomComponent==1)
      {
        return "sfx_character_flameprincess_openupgrades";
      }else if(randomComponent == 2)
      {
        return "sfx_character_flameprincess_openupgrades1";
      }
      break;
    case 5:
      //marceline
      return string.Empty;
    case 6:
      //gunter
      return string.Empty;
    }

    Debug.Log("Upgrade Sound Effect did not play.");
    return string.Empty;
  }

  IEnumerator DelayNextSoundEffect (float secondsDelay, string sfxName)
  {
    // Waits in scaled seconds, so it stretches when Time.timeScale is lowered.
    yield return new WaitForSeconds (secondsDelay);
    Audio.PlaySoundEffect (sfxName);
  }

  IEnumerator DelayNextSoundEffectFrames (int frameDelay, string sfxName)
  {
    int framesPassed = 0;
    // Counts end-of-frame yields. A delay of 8 plays the clip at the end of the eighth frame after
    // the call, and 0 plays it during the call itself.
    while(framesPassed < frameDelay)
    {
      yield return new WaitForEndOfFrame ();
      framesPassed++;
    }
    // Empty names come from GetUpgradeSoundEffectForCharacter for locked characters, characters
    // without a clip, or out-of-range indexes.
    if(sfxName!=string.Empty)
    {
      Audio.PlaySoundEffect (sfxName);
    }
  }

  /// <summary>
  /// Logo slots in the order UpdateLogo uses: 0 EN, 1 FR, 2 ES, 3 PT, 4 RU, 5 AR, 6 TR.
  /// </summary>
  public Transform[] logoPositions;
}
