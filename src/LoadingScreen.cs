/*
 * Runs the animated cover for scene changes. StartLoadSceneDisable plays the page's disable
 * animation, and Update notices when it ends and calls StartLoadScene. StartLoadScene shows the
 * loading animation and loads, by way of EmptyScene, either TransitionScene or the real target.
 * When the transition scene is used, ContinueLoading later unloads unused assets and loads the
 * real scene, and FinishedLoading then plays the outro unless waitToFinish holds it back. When the
 * outro completes, the page plays its enable animation, and Update destroys the object once that
 * is nearly done. The static isLoading lets only one screen run at a time.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{
    public Animator loadingPageAnimator;
    public Animator titleScreenCameraAnimator;
    public GameObject loadingHide;

    public GameObject loadingAnimationGO;
    public GameObject loadingAnimationGOText;

    private bool checkEnabledFinished;
    private bool checkDisabledFinished;
    public string lastLoadedScene;
    private bool transitionScene;
    private bool isTitleScreen;
    private bool destoryOnOutro;
    /// <summary>
    /// While true, FinishedLoading leaves the screen up until FinishLoading is called directly. A
    /// TitleScreen load or a duplicate Arcade request clears it.
    /// </summary>
    public static bool waitToFinish;

    public static string lastSceneLoaded;
    /// <summary>
    /// Shared by all instances. It is set when a load starts and cleared when a screen removes
    /// itself at the end.
    /// </summary>
    private static bool isLoading;

    public static LoadingScreen manager = null;
    void Awake()
    {
        // A screen created while another is loading does not take over manager.
        if (isLoading)
        {
            return;
        }
        manager = this;
    }

    public void UpdateManager()
    {
        manager = this;
    }

    private void SetLastSceneLoaded(string sceneName)
    {
        // Only these three hub scenes are recorded. Any other name leaves lastSceneLoaded
        // unchanged.
        if (sceneName == "StoryMode" || sceneName == "MyProjects" || sceneName == "Arcade")
        {
            lastSceneLoaded = sceneName;
        }
    }

    public void StartLoadSceneDisable(string sceneName)
    {
        // A second request during a running load destroys the new screen. An Arcade request also
        // releases waitToFinish, so the running load can finish by itself.
        if (isLoading)
        {
            if (sceneName == "Arcade")
            {
                waitToFinish = false;
            }
            Destroy(gameObject);
            return;
        }
        isLoading = true;
        SetLastSceneLoaded(sceneName);

        loadingAnimationGO.SetActive(true);
        // With no English text object, the animation is moved to y = -1.2. The new position is
        // kept for the later StartLoadScene.
        if (Language.CurrentLanguage() == LanguageCode.EN)
        {
            loadingAnimationGOText.SetActive(true);
        }
        else
        {
            loadingAnimationGO.transform.localPosition = new Vector3(loadingAnimationGO.transform.localPosition.x, -1.2f, loadingAnimationGO.transform.localPosition.z);
        }

        // Clean Up Messenger
        Messenger.Clear();

        // Both objects stay hidden until StartLoadScene switches them on after the page animation.
        loadingAnimationGO.SetActive(false);
        loadingAnimationGOText.SetActive(false);

        loadingPageAnimator.gameObject.SetActive(true);
        loadingPageAnimator.Play("Base Layer.disable");
        // Normalized time 1.0 jumps the camera animation straight to its end.
        titleScreenCameraAnimator.Play("Base Layer.gameStart", 0, 1.0f);

        lastLoadedScene = sceneName;

        // Update polls this flag and starts the load once the disable state is over 99% done.
        checkDisabledFinished = true;

        if (sceneName == "TitleScreen")
        {
            waitToFinish = false;
            isTitleScreen = true;
        }
    }

    void OnDisable()
    {
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().GetClipByName("Intro").anim.OnComplete -= LoadingIntroOnComplete;
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().GetClipByName("Outro").anim.OnComplete -= LoadingOutroOnComplete;        
    }

    void LoadingIntroOnComplete(AfterEffectAnimation ae)
    {
        // After the intro, both animations loop until an outro is played.
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().Play("Loop", true, false, true);
        if (Language.CurrentLanguage() == LanguageCode.EN)
        {
            loadingAnimationGOText.GetComponent<AEAnimationControllerTk2dNew>().Play("Loop", true, false, true);
        }
    }

    void LoadingOutroOnComplete(AfterEffectAnimation ae)
    {
		// For the title screen, the object is removed at once instead of playing the page enable
		// animation.
		if (isTitleScreen)
        {
            loadingAnimationGO.SetActive(false);
            loadingAnimationGOText.SetActive(false);
            isLoading = false;
            Destroy(gameObject);
            return;
        }
        loadingAnimationGO.SetActive(false);
        loadingAnimationGOText.SetActive(false);
        // Update watches the enable state and destroys the screen once it is over 90% done.
        checkEnabledFinished = true;

        loadingPageAnimator.Play("Base Layer.enable");
    }

    void DestroySelf(AfterEffectAnimation ae)
    {
        loadingPageAnimator.Play("Base Layer.enable");
        isLoading = false;
        // The page plays enable, and the object is removed 3 s later. isLoading is cleared
        // immediately.
        Destroy(gameObject, 3f);
    }

    void DestroySelfImmediate(AfterEffectAnimation ae)
    {
        loadingPageAnimator.Play("Base Layer.enable");
        isLoading = false;
        Destroy(gameObject, 1.5f);
    }

    public void ShowLoadingScreen()
    {
        StartCoroutine(ShowLoadingScreenImpl());
    }

    IEnumerator ShowLoadingScreenImpl()
    {
        loadingAnimationGO.SetActive(true);
        loadingAnimationGO.SetActive(false);
        if(Language.CurrentLanguage() == LanguageCode.EN)
        {
            loadingAnimationGOText.SetActive(true);
        } 
        else
        {
            loadingAnimationGO.transform.localPosition = new Vector3(loadingAnimationGO.transform.localPosition.x, -1.2f, loadingAnimationGO.transform.localPosition.z);
        }
        loadingAnimationGOText.SetActive(false);

        loadingPageAnimator.gameObject.SetActive(true);
        loadingPageAnimator.Play("Base Layer.disable");
        titleScreenCameraAnimator.Play("Base Layer.gameStart", 0, 1.0f);

        // The loading animation appears 0.3 s after the page starts its disable animation.
        yield return new WaitForSeconds(0.3f);

        loadingHide.SetActive(true);

        loadingAnimationGO.SetActive(true);
        if (Language.CurrentLanguage() == LanguageCode.EN)
        {
            loadingAnimationGOText.SetActive(true);
        }

        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().GetClipByName("Intro").anim.OnComplete += LoadingIntroOnComplete;
        // Playing the outro on this overlay destroys it through DestroySelf.
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().GetClipByName("Outro").anim.OnComplete += DestroySelf;
    }

    /// <summary>
    /// Plays the Outro clip backwards from its last frame. A destroy request hooks
    /// DestroySelfImmediate, which removes the screen 1.5 s later, and it does so only inside the
    /// English branch.
    /// </summary>
    public void HideLoadingScreen(bool destroy = false)
    {
        destoryOnOutro = destroy;
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().Play("Outro", true, false, true);
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.PlayBackwards = true;
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.currentFrame = loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.lastFrame;
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.GoToCurrentFrameForced();
        if (Language.CurrentLanguage() == LanguageCode.EN)
        {
            loadingAnimationGOText.GetComponent<AEAnimationControllerTk2dNew>().Play("Outro", true, false, true);
            loadingAnimationGOText.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.PlayBackwards = true;
            loadingAnimationGOText.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.currentFrame = loadingAnimationGOText.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.lastFrame;
            loadingAnimationGOText.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.GoToCurrentFrameForced();
            if (destoryOnOutro)
            {
                loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().GetClipByName("Outro").anim.OnComplete += DestroySelfImmediate;
            }
        }
    }

    public void StartLoadScene(string sceneName, bool loadRealScene = false)
    {
        // Low priority spends less main-thread time per frame on async loading, which makes the
        // load take longer.
        Application.backgroundLoadingPriority = ThreadPriority.Low;

        SetLastSceneLoaded(sceneName);

        // Clean Up Messenger
        Messenger.Clear();

        loadingHide.SetActive(true);
        loadingAnimationGO.SetActive(true);
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().GetClipByName("Intro").anim.OnComplete += LoadingIntroOnComplete;
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().GetClipByName("Outro").anim.OnComplete += LoadingOutroOnComplete;
        if(Language.CurrentLanguage() == LanguageCode.EN)
        {
            loadingAnimationGOText.SetActive(true);
        }
        else
        {
            loadingAnimationGO.transform.localPosition = new Vector3(loadingAnimationGO.transform.localPosition.x, -1.2f, loadingAnimationGO.transform.localPosition.z);
        }

        lastLoadedScene = sceneName;
        // transitionScene stays true until Cleanup, so FinishedLoading ignores the completion of
        // this first load.
        transitionScene = true;

        // The target is loaded directly, but transitionScene is still set, so the outro only
        // starts after ContinueLoading.
        if (loadRealScene)
        {
           StartCoroutine(LoadScene(lastLoadedScene));
           return;
        }

        StartCoroutine(LoadScene("TransitionScene"));
    }

    /// <summary>
    /// Loading EmptyScene first replaces the current scene. The target is then added on top of it.
    /// </summary>
    public IEnumerator LoadScene(string sceneName)
    {
        yield return Application.LoadLevelAsync("EmptyScene");
        AsyncOperation asyncOp = Application.LoadLevelAdditiveAsync(sceneName);
        // For the real scene, activation is held until progress reaches 0.9 and then released. The
        // transition scene activates as soon as it is ready.
        if (!transitionScene)
        {
            asyncOp.allowSceneActivation = false;
        }
        
        while (asyncOp.progress < 0.9f)
        {
            if (asyncOp.progress >= 0.9f)
            {
                break;
            }
            yield return null;
        }
        
        asyncOp.allowSceneActivation = true;
        
        FinishedLoading();

        // Title-screen loads remove the screen as soon as the real scene is loading, instead of
        // waiting for an outro.
        if (isTitleScreen && sceneName != "TransitionScene")
        {
            yield return new WaitForSeconds(0.01f);
            isLoading = false;
            Destroy(gameObject);
        }
    }

    public void FinishLoading()
    {
        waitToFinish = false;
        // The Outro clip starts at its last frame and runs backwards, and that frame is forced so
        // it shows at once. Its completion then triggers the subscribed handler.
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().Play("Outro", true, false, true);
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.PlayBackwards = true;
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.currentFrame = loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.lastFrame;
        loadingAnimationGO.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.GoToCurrentFrameForced();
        if(Language.CurrentLanguage() == LanguageCode.EN)
        {
            loadingAnimationGOText.GetComponent<AEAnimationControllerTk2dNew>().Play("Outro", true, false, true);
            loadingAnimationGOText.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.PlayBackwards = true;
            loadingAnimationGOText.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.currentFrame = loadingAnimationGOText.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.lastFrame;
            loadingAnimationGOText.GetComponent<AEAnimationControllerTk2dNew>().currentAnim.GoToCurrentFrameForced();
        }
        PlaySceneMusic();
    }

    public void ContinueLoading()
    {
        StartCoroutine("Cleanup");
    }

    public void FinishedLoading()
    {
        if (!transitionScene && !waitToFinish)
        {
            FinishLoading();
        }
    }

    #region Cleanup
    /// <summary>
    /// Unused assets are released before the real scene loads. transitionScene is cleared so that
    /// this load's completion runs FinishLoading.
    /// </summary>
    IEnumerator Cleanup()
    {
        yield return Resources.UnloadUnusedAssets();
        Messenger.Clear();
        transitionScene = false;
        StartCoroutine(LoadScene(lastLoadedScene));
    }
    #endregion

    void PlaySceneMusic()
    {
        // Only the hub scenes start the create-mode music.
        if (lastLoadedScene == "MyProjects" || lastLoadedScene == "Arcade")
        {
            SoundManager.PlayConnection("CreateMode", false, 0);
        }
    }

    void Update()
    {
        if (checkEnabledFinished)
        {
            // The current state of layer 0 is compared by name hash, and a normalized time above
            // 0.9 counts as finished.
            if (loadingPageAnimator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.enable"))
            {
                if (loadingPageAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
                {
                    checkEnabledFinished = false;
                    isLoading = false;
                    Destroy(gameObject);
                }
            }
        }

        if (checkDisabledFinished)
        {
            if (loadingPageAnimator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.disable"))
            {
                if (loadingPageAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f)
                {
                    checkDisabledFinished = false;
                    StartLoadScene(lastLoadedScene, false);
                }
            }
        }
    }
}
