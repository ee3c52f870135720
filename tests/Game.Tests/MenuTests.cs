/*
 * The menus and scene flow: the loading screen's scene change (through EmptyScene and
 * TransitionScene to the target), AppStateManager's scene bookkeeping, the language picker and
 * PPLanguage's word lookups, the title screen's Create button, the settings buttons for the
 * control scheme, the pause flag, the home page's Play and Create buttons, a drop-down, and the
 * objects kept for iOS alone.
 */
using System.Reflection;
using Prime31.Localization;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	// The loading screen as DoNotDestroyLoadingScreenGroup holds it, kept through loads.
	static LoadingScreen BuildLoadingScreen()
	{
		// isLoading is a private static flag. It is reset by reflection, together with
		// waitToFinish, so each built screen starts idle.
		typeof(LoadingScreen).GetField("isLoading", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		LoadingScreen.waitToFinish = false;
		GameObject root = new GameObject("DoNotDestroyLoadingScreenGroup");
		root.SetActive(false);
		LoadingScreen screen = root.AddComponent<LoadingScreen>();
		screen.loadingPageAnimator = Child(root, "LoadingPage").AddComponent<Animator>();
		screen.titleScreenCameraAnimator = Child(root, "Camera").AddComponent<Animator>();
		screen.loadingHide = Child(root, "LoadingHide");
		// LoadingHide starts hidden; the scene-change test expects it shown by the end.
		screen.loadingHide.SetActive(false);
		screen.loadingAnimationGO = Child(root, "LoadingAnimation");
		screen.loadingAnimationGO.AddComponent<AEAnimationControllerTk2dNew>();
		screen.loadingAnimationGOText = Child(root, "LoadingText");
		screen.loadingAnimationGOText.AddComponent<AEAnimationControllerTk2dNew>();
		root.SetActive(true);
		// DontDestroyOnLoad keeps the group alive across the scene loads the tests trigger.
		Object.DontDestroyOnLoad(root);
		return screen;
	}

	[Fact]
	public void LoadingScreenGoesThroughTheTransitionSceneToTheTargetAndRemovesItself()
	{
		Program.RegisterScenes();
		LoadingScreen.lastSceneLoaded = null;
		LoadingScreen screen = BuildLoadingScreen();
		// lastSceneLoaded holds the target as soon as the call returns, before any frame runs.
		screen.StartLoadSceneDisable("MyProjects");
		Assert.Equal("MyProjects", LoadingScreen.lastSceneLoaded);
		bool sawTransition = false;
		// The loop runs up to 300 frames and stops once the MyProjects controller appears. Any
		// frame that shows a TransitionScene along the way is noted.
		for (int i = 0; i < 300 && Object.FindObjectOfType<MyProjectsController>() == null; i++)
		{
			Engine.RunFrame();
			sawTransition |= Object.FindObjectOfType<TransitionScene>() != null;
		}
		Assert.True(sawTransition);
		Assert.NotNull(Object.FindObjectOfType<MyProjectsController>());
		// By the end the transition scene is gone and LoadingHide is shown. After 200 more frames
		// the loading screen has removed itself, and the sound connection reports CreateMode.
		Assert.Null(Object.FindObjectOfType<TransitionScene>());
		Assert.True(screen.loadingHide.activeSelf);
		Engine.Run(200);
		Assert.Null(Object.FindObjectOfType<LoadingScreen>());
		Assert.Equal("CreateMode", SoundManager.GetCurrentSoundConnection().level);
	}

	[Fact]
	public void AppStateManagerKeepsOneInstanceAcrossLoadsAndOneStepOfSceneHistory()
	{
		Program.RegisterScenes();
		// One frame after loading GameInit, its name is stored under previousLevel in PlayerPrefs.
		Application.LoadLevel("GameInit");
		Engine.RunFrame();
		Assert.Equal("GameInit", PlayerPrefs.GetString("previousLevel"));
		AppStateManager state = Object.FindObjectOfType<AppStateManager>();
		// Only one step of history is kept: after Arcade then Browse, previous is Arcade and
		// current is Browse.
		state.setCurrentScene(SceneName.Arcade);
		state.setCurrentScene(SceneName.Browse);
		Assert.Equal(SceneName.Arcade, state.getPreviousScene());
		Assert.Equal(SceneName.Browse, state.getCurrentScene());
		// Reloading GameInit leaves exactly one AppStateManager, the same instance, which still
		// has Browse as its current scene.
		Application.LoadLevel("GameInit");
		Engine.Run(2);
		Assert.Same(state, Assert.Single(Object.FindObjectsOfType<AppStateManager>()));
		Assert.Equal(SceneName.Browse, state.getCurrentScene());
	}

	static LanguageScreen BuildLanguageScreen(params LanguageCode[] languages)
	{
		GameObject go = new GameObject("LanguageScreen");
		go.SetActive(false);
		LanguageScreen screen = go.AddComponent<LanguageScreen>();
		screen.languages.AddRange(languages);
		screen.languageName = Child(go, "Name").AddComponent<tk2dTextMesh>();
		screen.languageNameSprite = Child(go, "NameSprite").AddComponent<tk2dSprite>();
		screen.animator = go.AddComponent<Animator>();
		go.SetActive(true);
		return screen;
	}

	[Fact]
	public void LanguagePickerWrapsAroundAndApplySwitchesTheLanguageAndRefreshesTexts()
	{
		// The test starts and ends in English, so later tests see English.
		Language.SwitchLanguage(LanguageCode.EN);
		GameObject frenchFont = (GameObject)Resources.Load("Fonts/font_titletext_FR_IT_ES_PT data");
		// The French title font asset gets its tk2dFontData only once, for LocalizedText to swap
		// in on Apply.
		if (frenchFont.GetComponent<tk2dFontData>() == null)
			frenchFont.AddComponent<tk2dFontData>();
		GameObject title = new GameObject("Title");
		title.SetActive(false);
		tk2dTextMesh mesh = title.AddComponent<tk2dTextMesh>();
		LocalizedText text = title.AddComponent<LocalizedText>();
		// The French entry names the font collection and a spacing of 2; Apply is expected to put
		// both on the mesh.
		text.languages.Add(new LocalizedProperties { languageCode = LanguageCode.FR, fontCollection = FontCollections.font_titletext_FR_IT_ES_PT, spacing = 2f });
		title.SetActive(true);

		// The list is EN, FR, IT with EN shown first. Previous from index 0 wraps to IT, which is
		// shown as a sprite with the text hidden. Next wraps back to EN, shown as text, and Next
		// again gives FR.
		LanguageScreen screen = BuildLanguageScreen(LanguageCode.EN, LanguageCode.FR, LanguageCode.IT);
		Assert.Equal("ENGLISH", screen.languageName.text);
		screen.Previous();
		Assert.True(screen.languageNameSprite.gameObject.activeSelf);
		Assert.False(screen.languageName.gameObject.activeSelf);
		Assert.Equal("italian", screen.languageNameSprite.CurrentSprite.name);
		screen.Next();
		Assert.True(screen.languageName.gameObject.activeSelf);
		screen.Next();
		Assert.Equal("french", screen.languageNameSprite.CurrentSprite.name);
		// Apply makes FR current and refreshes LocalizedText, so the mesh takes the French font
		// and spacing 2.
		screen.Apply();
		Assert.Equal(LanguageCode.FR, Language.CurrentLanguage());
		Assert.Same(frenchFont.GetComponent<tk2dFontData>(), mesh.font);
		Assert.Equal(2f, mesh.Spacing);
		Language.SwitchLanguage(LanguageCode.EN);
	}

	[Fact]
	public void UserNameWordsTranslateToTextAndBackToKeys()
	{
		Language.SwitchLanguage(LanguageCode.EN);
		// Entries are written straight into the USERNAME BANKS sheet, so the lookups do not depend
		// on loaded data.
		PPLanguage.rLanguageSheets["USERNAME BANKS"]["BRAVE"] = "Brave";
		PPLanguage.rLanguageSheets["USERNAME BANKS"]["FOX"] = "Fox";
		// BRAVE FOX becomes Brave Fox word by word, and multiReverse maps Brave Fox back to the
		// keys.
		Assert.Equal("Brave Fox", PPLanguage.multiString("BRAVE FOX", "USERNAME BANKS"));
		Assert.Equal("BRAVE FOX", PPLanguage.multiReverse("Brave Fox", "USERNAME BANKS"));
		// A null key gives an empty string, and so does a sheet that does not exist.
		Assert.Equal("", PPLanguage.multiString(null, "USERNAME BANKS"));
		Assert.Equal("", PPLanguage.rGet("Brave", "NO SUCH SHEET"));
		// Switching Language also moves PPLanguage to FR. With no French entry written for BRAVE,
		// the key itself comes back.
		Language.SwitchLanguage(LanguageCode.FR);
		Assert.Equal(LanguageCode.FR, PPLanguage.currentLanguage);
		Assert.Equal("BRAVE", PPLanguage.multiString("BRAVE", "USERNAME BANKS"));
		Language.SwitchLanguage(LanguageCode.EN);
	}

	[Fact]
	public void FirstCreateOnTheTitleScreenLoadsTheEditor()
	{
		// Deleting the key makes this click count as the first Create.
		PlayerPrefs.DeleteKey("Game_First_Create");
		LoadingScreen loading = BuildLoadingScreen();
		GameObject bookObject = new GameObject("TitleScreenBook");
		bookObject.SetActive(false);
		TitleScreenBook book = bookObject.AddComponent<TitleScreenBook>();
		book.storyButtonAnimator = bookObject.AddComponent<Animation>();
		// One Animation stands in for all three button animators.
		book.createButtonAnimator = book.storyButtonAnimator;
		book.arcadeButtonAnimator = book.storyButtonAnimator;
		book.pageNicks = new GameObject("PageNicks");
		book.pageNicks.SetActive(false);
		book.privacyPolicy = new GameObject("PrivacyPolicy");
		book.privacyPolicy.AddComponent<Animator>();
		book.gameStartPage = new GameObject("GameStartPage");
		book.gameStartPage.AddComponent<Animator>();
		book.pageFlipAnimators = new Animator[0];
		// The book is set as the static manager before the button wakes.
		TitleScreenBook.manager = book;

		GameObject create = new GameObject("CreateButton");
		create.SetActive(false);
		create.AddComponent<tk2dUIItem>();
		create.AddComponent<Animator>();
		TitleScreenButton button = create.AddComponent<TitleScreenButton>();
		button.type = TitleScreenButton.Type.Create;
		button.cameraAnimator = create.AddComponent<Animator>();
		create.SetActive(true);
		Engine.RunFrame();
		// The first Create click shows PageNicks and sets Game_First_Create to 1. Within at most
		// 200 frames the loading screen reports CreateEditorMulti.
		create.GetComponent<tk2dUIItem>().SimulateClick();
		for (int i = 0; i < 200 && loading.lastLoadedScene == null; i++)
			Engine.RunFrame();
		Assert.True(book.pageNicks.activeSelf);
		Assert.Equal("CreateEditorMulti", loading.lastLoadedScene);
		Assert.Equal(1, PlayerPrefs.GetInt("Game_First_Create"));
	}

	static SettingsButton SettingsButtonOn(GameObject parent, SettingsButton.Type type)
	{
		// Each settings button is a child named after its type, with enabled and disabled
		// backgrounds.
		GameObject go = Child(parent, type.ToString());
		go.SetActive(false);
		go.AddComponent<tk2dUIItem>();
		SettingsButton button = go.AddComponent<SettingsButton>();
		button.type = type;
		button.enabledBG = Child(go, "Enabled");
		button.disabledBG = Child(go, "Disabled");
		go.SetActive(true);
		return button;
	}

	[Fact]
	public void ControlSchemeButtonsCycleTheLayoutAndKeepTheChoice()
	{
		// Static managers and mobile controls are nulled, so nothing from an earlier test is
		// reached through them.
		ArcadeGameStart.manager = null;
		CampaignGameStart.manager = null;
		StoryModeIntro.manager = null;
		Controls.mobileControls = null;
		// The test starts from option 1. Left wraps it to 4 and saves 4, right wraps 4 back to 1,
		// and each step activates the matching buttonOption object.
		PlayerPrefs.SetInt("Settings_Button_Option", 1);
		GameObject go = new GameObject("PauseScreen");
		go.SetActive(false);
		PauseScreen pause = go.AddComponent<PauseScreen>();
		pause.buttonOption1 = Child(go, "Option1");
		pause.buttonOption2 = Child(go, "Option2");
		pause.buttonOption3 = Child(go, "Option3");
		pause.buttonOption4 = Child(go, "Option4");
		pause.dpadSpriteOption1 = Child(go, "Sprite1").AddComponent<tk2dSprite>();
		pause.dpadSpriteOption2 = Child(go, "Sprite2").AddComponent<tk2dSprite>();
		pause.dpadSpriteOption3 = Child(go, "Sprite3").AddComponent<tk2dSprite>();
		pause.dpadSpriteOption4 = Child(go, "Sprite4").AddComponent<tk2dSprite>();
		pause.dPadButton = SettingsButtonOn(go, SettingsButton.Type.Dpad);
		pause.sliderButton = SettingsButtonOn(go, SettingsButton.Type.Slider);
		SettingsButton left = SettingsButtonOn(go, SettingsButton.Type.ChangeControlLeft);
		SettingsButton right = SettingsButtonOn(go, SettingsButton.Type.ChangeControlRight);
		go.SetActive(true);
		Engine.RunFrame();

		left.GetComponent<tk2dUIItem>().SimulateClick();
		Assert.Equal(4, Controls.buttonControlType);
		Assert.Equal(4, PlayerPrefs.GetInt("Settings_Button_Option"));
		Assert.True(pause.buttonOption4.activeSelf);
		Assert.False(pause.buttonOption1.activeSelf);
		right.GetComponent<tk2dUIItem>().SimulateClick();
		Assert.Equal(1, Controls.buttonControlType);
		Assert.True(pause.buttonOption1.activeSelf);

		// Choosing the slider sets dpadControlType to SLIDER and saves 2 under
		// Settings_Dpad_Option. It also moves the enabled background from the dpad button to the
		// slider button and gives option 3's sprite the slider arrow.
		pause.sliderButton.GetComponent<tk2dUIItem>().SimulateClick();
		Assert.Equal(Controls.SLIDER, Controls.dpadControlType);
		Assert.Equal(2, PlayerPrefs.GetInt("Settings_Dpad_Option"));
		Assert.True(pause.sliderButton.enabledBG.activeSelf);
		Assert.False(pause.dPadButton.enabledBG.activeSelf);
		Assert.Equal("menu_buttons_slider_arrow", pause.dpadSpriteOption3.CurrentSprite.name);
		pause.dPadButton.GetComponent<tk2dUIItem>().SimulateClick();
		Assert.Equal(Controls.DPAD, Controls.dpadControlType);
	}

	[Fact]
	public void ActionPausePausesForItsTimeAndThenResumes()
	{
		new GameObject("Game").AddComponent<Pause>();
		// A pause set by hand is cleared by the Pause component within one frame.
		Pause.isPaused = true;
		Engine.RunFrame();
		Assert.False(Pause.isPaused);
		bool? announced = null;
		System.Action<bool> listener = p => announced = p;
		Pause.OnPause += listener;
		try
		{
			// The pause is 0.5 seconds long: still on after 20 frames, over after 30. OnPause
			// hears true when it starts and false when it ends.
			Pause.ActionPause(0.5f);
			Assert.True(Pause.isPaused);
			Assert.True(announced);
			Engine.Run(20);
			Assert.True(Pause.isPaused);
			Engine.Run(10);
			Assert.False(Pause.isPaused);
			Assert.False(announced);
		}
		finally
		{
			// OnPause is a static event, so the listener is removed even when an assert fails.
			Pause.OnPause -= listener;
		}
	}

	static GameObject BuildHomePage()
	{
		GameObject page = new GameObject("PageController");
		page.SetActive(false);
		HomeController home = page.AddComponent<HomeController>();
		home.buttonPlay = Child(page, "Play");
		home.buttonCreate = Child(page, "Create");
		page.SetActive(true);
		return page;
	}

	[Fact]
	public void HomePagePlayOpensTheArcadeAndCreateOpensMyProjects()
	{
		Program.RegisterScenes();
		// Play loads Arcade on the next frame. A fresh home page is built for Create because
		// loading Arcade removed the first one.
		UICamera.Click(BuildHomePage().GetComponent<HomeController>().buttonPlay);
		Engine.RunFrame();
		Assert.Equal("Arcade", Application.loadedLevelName);
		Assert.NotNull(Object.FindObjectOfType<ArcadeController>());
		UICamera.Click(BuildHomePage().GetComponent<HomeController>().buttonCreate);
		Engine.RunFrame();
		Assert.Equal("MyProjects", Application.loadedLevelName);
		Assert.NotNull(Object.FindObjectOfType<MyProjectsController>());
	}

	// A drop-down (the project settings' theme choice): its list starts closed, the trigger opens
	// it, and picking a row shows that row on the trigger and closes the list.
	[Fact]
	public void ADropDownStartsClosedAndPickingARowShowsItAndClosesTheList()
	{
		// The row prefab gets its UILabel and UISelectItem only once. The select's rows are then
		// found under the trigger, one for each item.
		GameObject rowPrefab = (GameObject)Resources.Load("PP/Prefabs/UI/UISelectItem");
		if (rowPrefab.GetComponent<UISelectItem>() == null)
		{
			rowPrefab.AddComponent<UILabel>();
			rowPrefab.AddComponent<UISelectItem>();
		}
		GameObject go = new GameObject("ThemeSelect");
		go.SetActive(false);
		UISelect select = go.AddComponent<UISelect>();
		select.trigger = Child(go, "Trigger");
		Child(select.trigger, "ScrollView").AddComponent<UIScrollView>();
		select.triggerLabel = Child(select.trigger, "Label").AddComponent<UILabel>();
		select.popup = Child(go, "Popup");
		// Theme mode with two items, Grasslands and Dungeon; the popup is expected closed after
		// the first frame.
		select.mode = UISelect.selectMode.Theme;
		select.items.Add("Grasslands");
		select.items.Add("Dungeon");
		go.SetActive(true);
		Engine.RunFrame();
		Assert.False(select.popup.activeSelf);

		UICamera.Click(select.trigger);
		Assert.True(select.popup.activeSelf);
		// Clicking row 1 (Dungeon) sets current to the localized DUNGEON text and closes the
		// popup.
		UICamera.Click(select.trigger.GetComponentsInChildren<UISelectItem>()[1].gameObject);
		Assert.Equal(Language.Get("DUNGEON", "CREATE, ACCOUNTS, ARCADE"), select.current);
		Assert.False(select.popup.activeSelf);
	}

	// A menu object kept for iOS: switched off as its scene wakes on this Android build, left on on iOS.
	[Fact]
	public void AnIOSOnlyObjectIsSwitchedOffEverywhereButIOS()
	{
		// Application.platform is Android here, so iOSOnly switches its object off as soon as it
		// is added. With the platform set to iPhone, the next object stays on, and the finally
		// block restores Android for later tests.
		Assert.False(new GameObject("Android").AddComponent<iOSOnly>().gameObject.activeSelf);
		Application.platform = RuntimePlatform.IPhonePlayer;
		try
		{
			Assert.True(new GameObject("IOS").AddComponent<iOSOnly>().gameObject.activeSelf);
		}
		finally
		{
			Application.platform = RuntimePlatform.Android;
		}
	}
}
