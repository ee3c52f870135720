/*
 * One component serves every title-screen book button, and its Type value picks the behaviour. A
 * click on Story, Create or Arcade sets pressed and flipPages. Update then counts down
 * startFlipPageDelay and starts FlipStartPages, which plays the camera and page-flip animations
 * and sets loadScene. Update loads the scene once the camera state has run past 1.3 of its length.
 * Page and shop-back buttons share two static fields, so one press blocks them all until
 * previousNextButtonDelay passes. Handlers are hooked to the tk2dUIItem on the same object in
 * OnEnable and removed in OnDisable.
 */
using System;
using System.Collections;
using UnityEngine;

public class TitleScreenButton : MonoBehaviour
{
	public enum Type
	{
		None,
		Story,
		Create,
		Arcade,
		Settings,
		Shop,
		HeroShop,
		CreateShop,
		BackFromShop,
		NextPage,
		PreviousPage,
		Credits,
		HowToPlay,
		ResetData,
		FeaturedIAP,
		ExitCredits
	}

	public Type type;

	public float selectedOffsetX;

	public float selectedOffsetY;

	public Renderer buttonRenderer;

	public Animator cameraAnimator;

	private bool pressed;

	private bool loadScene;

	private bool flipPages;

	private bool startPageButton;

	/// <summary>
	/// Seconds counted down in Update before FlipStartPages starts; it is never reset, so the flip
	/// runs at most once per instance.
	/// </summary>
	private float startFlipPageDelay = 0.4f;

	/// <summary>
	/// Static, so every button instance shares it; only Next and Previous presses set it, and
	/// Update on any Next, Previous or BackFromShop button reopens the gate.
	/// </summary>
	private static float lastPreviousNextButtonPress;

	private static bool buttonPressAvailable = true;

	private float previousNextButtonDelay = 0.7f;

	/// <summary>
	/// Stays false until the Arcade.Reachable callback reports true, so an Arcade click before then
	/// shows the error popup.
	/// </summary>
	private bool arcadeReachable;

	private void OnEnable()
	{
		GetComponent<tk2dUIItem>().OnClick += OnClick;
		GetComponent<tk2dUIItem>().OnDown += OnDown;
		GetComponent<tk2dUIItem>().OnRelease += OnRelease;
		// A disabled GameObject stops its coroutines, so a TempDisable cut off mid-wait would
		// leave the collider off; enabling it here undoes that.
		if (type == Type.NextPage || type == Type.PreviousPage)
		{
			if (GetComponent<BoxCollider>() != null)
			{
				GetComponent<Collider>().enabled = true;
			}
		}
	}

	private void OnDisable()
	{
		GetComponent<tk2dUIItem>().OnClick -= OnClick;
		GetComponent<tk2dUIItem>().OnDown -= OnDown;
		GetComponent<tk2dUIItem>().OnRelease -= OnRelease;
	}

	private void Start()
	{
		if (type == Type.Story || type == Type.Create || type == Type.Arcade)
		{
			startPageButton = true;
		}
		if (type == Type.Arcade)
		{
			Arcade.Reachable(delegate(bool isReachable)
			{
				if (isReachable)
				{
					arcadeReachable = true;
				}
				else
				{
					arcadeReachable = false;
				}
			});
		}
	}

	private void Update()
	{
		// Only these types reopen the shared gate, so one of them must be active and updating for
		// page presses to work again.
		if (type == Type.NextPage || type == Type.PreviousPage || type == Type.BackFromShop)
		{
			if (Time.time - lastPreviousNextButtonPress > previousNextButtonDelay)
			{
				buttonPressAvailable = true;
			}
		}
		// The Animator's normalizedTime keeps growing past 1 on a non-looping state, so 1.3 waits
		// until 30% past the length of the state that FlipStartPages started with gameStart.
		if (loadScene && cameraAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.3f)
		{
			if (TitleScreenBook.manager.loadingAnim)
			{
				TitleScreenBook.manager.loadingAnim.SetActive(true);
			}
			switch (type)
			{
			case Type.Story:
				GameSaveData.ResetAndLoadStoryModeSaveData();
				LoadingScreen.waitToFinish = true;
				LoadingScreen.manager.StartLoadScene("StoryMode");
				break;
			case Type.Create:
				// GetInt returns 0 for a missing key, so the first Create opens the editor and
				// later ones open MyProjects; ResetData sets it back to 0.
				if (PlayerPrefs.GetInt("Game_First_Create") == 0)
				{
					PlayerPrefs.SetInt("Game_First_Create", 1);
					LoadingScreen.manager.StartLoadScene("CreateEditorMulti");
				}
				else
				{
					LoadingScreen.manager.StartLoadScene("MyProjects");
				}
				break;
			case Type.Arcade:
				LoadingScreen.waitToFinish = true;
				LoadingScreen.manager.StartLoadScene("Arcade");
				break;
			}
			// Cleared so the load call runs only once.
			loadScene = false;
		}
		if (flipPages)
		{
			startFlipPageDelay -= Time.deltaTime;
			if (startFlipPageDelay <= 0f)
			{
				flipPages = false;
				StartCoroutine("FlipStartPages");
			}
		}
	}

	/// <summary>
	/// Type never changes at runtime, so at most one of the separate checks below matches a click.
	/// </summary>
	private void OnClick()
	{
		if (type == Type.Story && !pressed)
		{
			pressed = true;
			flipPages = true;
			Audio.PlaySoundEffect("sfx_menus_titlescreenbuttons");
		}
		if (type == Type.Create && !pressed)
		{
			pressed = true;
			flipPages = true;
			Audio.PlaySoundEffect("sfx_menus_titlescreenbuttons");
		}
		if (type == Type.Arcade)
		{
			// Both the device network and the result from Arcade.Reachable must allow access;
			// otherwise only a popup appears and pressed stays false.
			if (Application.internetReachability == NetworkReachability.NotReachable || !arcadeReachable)
			{
				GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/MessagePopUp")) as GameObject;
				obj.GetComponent<MessagePopUp>().PopOK(Language.Get("OH_NO", "CREATE, ACCOUNTS, ARCADE").ToUpper(), Language.Get("EITHER_YOU_AREN", "CREATE, ACCOUNTS, ARCADE"), delegate(bool confirmed)
				{
					if (confirmed)
					{
						Debug.Log("Confirmed");
					}
					else
					{
						Debug.Log("Canceled");
					}
				});
			}
			else if (!pressed)
			{
				pressed = true;
				flipPages = true;
				Audio.PlaySoundEffect("sfx_menus_titlescreenbuttons");
			}
		}
		if (type == Type.Settings)
		{
			TitleScreenBook.manager.GoToSettings();
			// inSettings is read after GoToSettings, so the animation matches the new state:
			// settings now open gives the back-button look.
			if (TitleScreenBook.manager.inSettings)
			{
				base.GetComponent<Animator>().Play("Base Layer.switchToBackButton");
			}
			else
			{
				base.GetComponent<Animator>().Play("Base Layer.switchToSettingsButton");
			}
		}
		if (type == Type.Shop)
		{
			TitleScreenBook.manager.GoToShop();
		}
		if (type == Type.HeroShop)
		{
			TitleScreenBook.manager.GoToHeroShop(fromCheckPointShortcut: false);
		}
		if (type == Type.CreateShop)
		{
			TitleScreenBook.manager.GoToCreateShop();
		}
		// BackFromShop obeys the shared gate but does not close it.
		if (type == Type.BackFromShop && buttonPressAvailable)
		{
			TitleScreenBook.manager.ExitShop();
		}
		if (type == Type.PreviousPage && buttonPressAvailable)
		{
			lastPreviousNextButtonPress = Time.time;
			buttonPressAvailable = false;
			TitleScreenBook.manager.PreviousPage();
			// The collider stays off for 1 s, longer than the 0.7 s gate, so this button can't be
			// pressed again before its own delay ends.
			StartCoroutine("TempDisable");
		}
		if (type == Type.NextPage && buttonPressAvailable)
		{
			lastPreviousNextButtonPress = Time.time;
			buttonPressAvailable = false;
			TitleScreenBook.manager.NextPage();
			StartCoroutine("TempDisable");
		}
		if (type == Type.Credits)
		{
			TitleScreenBook.manager.GoToCredits();
		}
		// GoToCredits is used here only while the credits are already open.
		if (type == Type.ExitCredits && TitleScreenBook.manager.inCredits)
		{
			TitleScreenBook.manager.GoToCredits();
		}
		// pressed is never cleared, so the tutorial can start only once per instance.
		if (type == Type.HowToPlay && !pressed)
		{
			pressed = true;
			TitleScreenBook.manager.DisableSettingsButtonColliders();
			PlayerPrefs.SetInt("Game_Tutorial_Dirty", 1);
			LoadingScreen.waitToFinish = true;
			Audio.PlaySoundEffect("sfx_menus_titlescreenbuttons");
			TitleScreenBook.manager.HowToPlay();
		}
		// This has no pressed guard, so every click runs the reset again.
		if (type == Type.ResetData)
		{
			PlayerPrefs.SetInt("firstTimeEditor", 1);
			PlayerPrefs.SetInt("Game_Tutorial_Played", 0);
			PlayerPrefs.SetInt("Game_First_Create", 0);
			GameSaveData.ResetData();
			Audio.PlaySoundEffect("sfx_menus_titlescreenbuttons");
		}
		if (type == Type.FeaturedIAP)
		{
			GameObject featuredWindow = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/GUI/IAP_Featured_Window")) as GameObject;
			GameObject uiCamera = GameObject.FindGameObjectWithTag("UICamera");
			featuredWindow.transform.parent = uiCamera.transform;
			tk2dCameraAnchor tk2dCameraAnchor = featuredWindow.AddComponent<tk2dCameraAnchor>();
			tk2dCameraAnchor.AnchorCamera = uiCamera.GetComponent<Camera>();
			tk2dCameraAnchor.AnchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;
			// Keeps the anchored x and y and sets only the depth.
			featuredWindow.transform.localPosition = new Vector3(featuredWindow.transform.localPosition.x, featuredWindow.transform.localPosition.y, 4f);
		}
	}

	private IEnumerator TempDisable()
	{
		if (GetComponent<BoxCollider>() != null)
		{
			GetComponent<Collider>().enabled = false;
		}
		yield return new WaitForSeconds(1f);
		if (GetComponent<BoxCollider>() != null)
		{
			GetComponent<Collider>().enabled = true;
		}
	}

	private IEnumerator FlipStartPages()
	{
		TitleScreenBook.manager.PlayDisableAnimationForStartButtons();
		cameraAnimator.Play("gameStart");
		yield return new WaitForSeconds(0.2f);
		// Set after gameStart has begun playing, so Update's normalizedTime check reads the new
		// state.
		loadScene = true;
		TitleScreenBook.manager.pageNicks.SetActive(value: true);
		Audio.PlaySoundEffect("sfx_menus_multipageturn");
		TitleScreenBook.manager.FlipStartPageLeft();
		yield return new WaitForSeconds(0.1f);
		int i = 0;
		foreach (Animator pfAnim in TitleScreenBook.manager.pageFlipAnimators)
		{
			// Worked frames: page 0 activates at frame 1, flips at 1 and deactivates at 26; page 1
			// activates at 3, flips at 8 and ends at 33; page 2 uses 3, 13 and 38.
			int initialDelay = ((i == 0) ? 1 : 3);
			// Each page adds two new DelayAnimation components to this object.
			DelayAnimation delayAnimation = base.gameObject.AddComponent<DelayAnimation>();
			delayAnimation.ActivateGameObjectWithFrameDelay(pfAnim.gameObject, initialDelay);
			int frameDelay = i * 5 + initialDelay;
			DelayAnimation delayAnimation2 = base.gameObject.AddComponent<DelayAnimation>();
			delayAnimation2.DelayAnimationWithFrameDelayAndDeActivate(pfAnim, "Base Layer.pageFlipLeft", frameDelay, frameDelay + 25);
			i++;
		}
		LoadingScreen.manager.loadingPageAnimator.gameObject.SetActive(value: true);
	}

	/// <summary>
	/// Plays the pressed look: the settings button picks its state from inSettings, and start-page
	/// buttons play buttonEnable.
	/// </summary>
	private void OnDown()
	{
		if (type == Type.Settings)
		{
			if (TitleScreenBook.manager.inSettings)
			{
				base.GetComponent<Animator>().Play("Base Layer.backDownState");
			}
			else
			{
				base.GetComponent<Animator>().Play("Base Layer.settingsDownState");
			}
		}
		else if (startPageButton)
		{
			base.GetComponent<Animator>().Play("Base Layer.buttonEnable");
		}
	}

	private void OnRelease()
	{
		// Returns a start button to idle only when the press did not become a click that set
		// pressed.
		if (!pressed && startPageButton)
		{
			base.GetComponent<Animator>().Play("Base Layer.None");
		}
	}
}
