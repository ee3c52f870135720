using UnityEngine;
using System.Collections.Generic;

public class MyProjectsController : PageController
{
	public AppStateManager appStateManager;
	public string deviceModel;
	public GameObject mainWindow;
	public GameObject projectView;
	public GameObject uiButtonBack;
	public GameObject uiButtonCreate;
	public GameObject uiButtonArcade;
	public GameObject uiButtonPrint;
	public GameObject uiButtonSettings;
	public GameObject uiButtonResetTutNo;
	public GameObject uiButtonResetTutYes;
	public GameObject projectDetails;
	public GameObject menuPrint;
	public GameObject menuPrintIndex;
	public GameObject menuSettings;
	public GameObject menuSettingsIndex;
	public GameObject uiButtonPrintDismiss;
	public GameObject uiButtonSheet40x40;
	public GameObject uiButtonSheet40x20;
	public GameObject uiButtonSheet20x20;
	public GameObject printBody1;
	public GameObject printBody2;
	public GameObject topToolbar;
	public GameObject backgroundHolder;
	public GameObject rootWindow;
	public GameObject loadingLabel;
	public string currentActiveID;
	public PPResolution resolutionSpecs;
	public bool isLowRes;
	public UIAtlas arcadeAtlas;
	public UIAtlas arcadeAtlas2;
	public UserBar userBar;
	public bool backToTitle;
	
	void Awake()
	{	
		
		resolutionSpecs = GameObject.Find("UI Root").GetComponent<PPResolution>();
		if(ResolutionAdjust.GetScale() < 4)
		{
			isLowRes = true;
		}
		else{
			isLowRes = false;
		}
		Debug.Log("Aspect Ratio = "+resolutionSpecs.aspectRatio);
		if(isLowRes)
		{
			Debug.Log("LOW resolution!");
			arcadeAtlas.replacement = Resources.Load("PP/Atlases/arcade_atlas", typeof(UIAtlas)) as UIAtlas;
			arcadeAtlas2.replacement = Resources.Load("PP/Atlases/arcade2/arcade2", typeof(UIAtlas)) as UIAtlas;
		}
		else{
			Debug.Log("HIGH resolution!");
			arcadeAtlas.replacement = Resources.Load("PP/Atlases/arcade_atlas@2x", typeof(UIAtlas)) as UIAtlas;
			arcadeAtlas2.replacement = Resources.Load("PP/Atlases/arcade2/arcade2@2x", typeof(UIAtlas)) as UIAtlas;	
		}
		projectDetails.SetActive(false);
		
		#if UNITY_EDITOR
		deviceModel = "iPad4,5";			
		#else
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			deviceModel = "iPad4,5";
		}else
		{
			deviceModel = SystemInfo.deviceModel;
		}
		#endif
		
		if(appStateManager == null && GameObject.Find("AppStateManager"))
		{
			appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();			
			if(appStateManager.getCurrentScene() != SceneName.MyProjects)
				appStateManager.setCurrentScene(SceneName.MyProjects);
			appStateManager.currentProject = null;
		}

		if(backgroundHolder.GetComponentInChildren<UserBar>() != null)
		{
			userBar = backgroundHolder.GetComponentInChildren<UserBar>(); 
		}
		
		UIEventListener.Get(uiButtonBack).onClick += BackButtonPressed;
		UIEventListener.Get(uiButtonCreate).onClick += CreateButtonPressed;
		UIEventListener.Get(uiButtonArcade).onClick += ArcadeButtonPressed;
		UIEventListener.Get(uiButtonPrint).onClick += PrintButtonPressed;
		UIEventListener.Get(uiButtonSheet20x20).onClick += SheetButtonPressed;
		UIEventListener.Get(uiButtonSheet40x20).onClick += SheetButtonPressed;
		UIEventListener.Get(uiButtonSheet40x40).onClick += SheetButtonPressed;
		UIEventListener.Get(uiButtonPrintDismiss).onClick += PrintDismiss;
		UIEventListener.Get(uiButtonSettings).onClick += SettingsButtonPressed;
		UIEventListener.Get(uiButtonResetTutNo).onClick += DismissSettingsMenu;
		UIEventListener.Get(uiButtonResetTutYes).onClick += ResetTutorials;
		Resources.UnloadUnusedAssets();
		
		uiButtonSheet20x20.SetActive(false);
		uiButtonSheet40x20.SetActive(false);
		uiButtonSheet40x40.SetActive(false);

		printBody1.GetComponent<NGUILocalizeM2H>().key = "PRINT_BODY_ANDROID_01";
		printBody1.transform.SetLocalPosition(printBody1.transform.localPosition.x, 76, 0);
		printBody1.GetComponent<UILabel>().SetDimensions(516, 90);
		printBody2.GetComponent<NGUILocalizeM2H>().key = "PRINT_BODY_ANDROID_02";
		printBody2.transform.SetLocalPosition(printBody2.transform.localPosition.x, -70, 0);
		printBody2.GetComponent<UILabel>().SetDimensions(548, 90);
	}
	
	//handle esc escape
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log("escape");
			BackButtonPressed(this.uiButtonBack);
		}
	}
		
	void Start()
	{
		PPLanguage.updateRootFont();
		if(loadingLabel != null && loadingLabel.active)
		{
			loadingLabel.active = false;
		}
		menuPrint.SetActive(false);
		menuPrintIndex.transform.SetScale(0,0,0);
		getLocalProjects();
		
		if(appStateManager != null && appStateManager.isTransitionFromEditorPublish == true)
		{
			SetActiveID(appStateManager.transitionFromEditorID);
			GameObject newGMO = GameObject.Instantiate(projectDetails) as GameObject;
			newGMO.SetActive(true);
			if(appStateManager.loggedInUser.registeredUser())
			{
				newGMO.GetComponent<UIProjectDetails>().SwitchMenuMode(UIProjectDetails.Mode.publish);
			}else
			{
				newGMO.GetComponent<UIProjectDetails>().SwitchMenuMode(UIProjectDetails.Mode.notLoggedIn);
			}
			appStateManager.ResetTransitionDetails ();
		}

	}
	
	void OnDestroy()
	{
		arcadeAtlas = null;
		arcadeAtlas2 = null;
		projectView = null;
		uiButtonBack = null;
		uiButtonCreate = null;
		uiButtonArcade = null;
		uiButtonPrint = null;
		uiButtonSettings = null;
		uiButtonResetTutNo = null;
		uiButtonResetTutYes = null;
		projectDetails = null;
		menuPrint = null;
		menuPrintIndex = null;
		menuSettings = null;
		menuSettingsIndex = null;
		uiButtonPrintDismiss = null;
		uiButtonSheet40x40 = null;
		uiButtonSheet40x20 = null;
		uiButtonSheet20x20 = null;
		topToolbar = null;
		backgroundHolder = null;
	}
	
	public void SetActiveID(string id) 
	{
		currentActiveID = id;
	}
	
	void SettingsButtonPressed(GameObject sender)
	{	
		backToTitle = false;
		menuSettingsIndex.transform.SetScale(0,0,0);
		menuSettings.SetActive(true);
		TweenScale.Begin(this.menuSettingsIndex, 0.2f, new Vector3(1,1,1));
	}
	
	public void DismissSettingsMenu(GameObject sender)
	{	
		backToTitle = true;
		menuSettingsIndex.transform.SetScale(0,0,0);
		menuSettings.SetActive(false);
	}
	
	void ResetTutorials(GameObject sender)
	{
		PlayerPrefs.SetInt("firstTimeEditor", 1);
		PlayerPrefs.DeleteKey("isSecondTimeEditor");
		PlayerPrefs.SetInt("hasCaptured",0);
		PlayerPrefs.DeleteKey("didExplainAddButton");
		PlayerPrefs.DeleteKey("didExplainSheetZoom");
		AppStateManager.LoadingToScene("CreateEditorMulti", false);
	}
	
	public void BackButtonPressed(GameObject sender)
	{
		PlaySoundForObject(sender);
		AppStateManager.LoadingToScene("TitleScreen", false);
	}
	
	private void createButtonAction()
	{
		AppStateManager.LoadingToScene("CreateEditorMulti", false);
	}
	
	private void showLoadingLabel()
	{
		loadingLabel.active = true;
	}
	
	private void flickBackground()
	{
		TweenPosition.Begin(this.backgroundHolder, 1.0f, new Vector3(0, -5000, 0));
	}
	
	public void CreateButtonPressed(GameObject sender)
	{
		PlaySoundForObject(sender);
		
		PPUtility ppu = new PPUtility();
		StartCoroutine(ppu.tweenWait(sender, createButtonAction, 0.3f));
		StartCoroutine(ppu.tweenWait(sender, showLoadingLabel, 0.2f));
		StartCoroutine(ppu.tweenWait(sender, flickBackground, 0.1f));
		TweenPosition.Begin(topToolbar, 1.0f, new Vector3(0, 5000, 0));
	}
	
	private void ArcadeButtonPressed(GameObject sender)
	{
		PlaySoundForObject(sender);
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			GameObject infoPrefab = Resources.Load(@"PP/UI/MenuNoInternet") as GameObject;
			if(GameObject.Find("Window") != null)
			{
				this.backToTitle = false;
				GameObject browserHolder = GameObject.Find("Window");
				GameObject cheetSheet = NGUITools.AddChild(browserHolder, infoPrefab);
				cheetSheet.transform.SetLocalPosition(512, -384, 0);
			}
		}else{
			Arcade.Reachable( delegate(bool isReachable) {
				if(isReachable) 
				{		
					AppStateManager.LoadingToScene("Arcade", true);
				}else
				{
					GameObject infoPrefab = Resources.Load(@"PP/UI/MenuNoInternet") as GameObject;
					if(GameObject.Find("Window") != null)
					{
						GameObject browserHolder = GameObject.Find("Window");
						GameObject cheetSheet = NGUITools.AddChild(browserHolder, infoPrefab);
						cheetSheet.transform.SetLocalPosition(512, -384, 0);
					}
				}
			} );
		}
	}
	
	public void PlaySoundForObject(GameObject sender)
	{
		if(sender.GetComponent<AudioSource>() != null)
			sender.GetComponent<AudioSource>().Play();
	}
	
	
	private void PrintButtonPressed(GameObject sender)
	{
		this.backToTitle = false;
		this.menuPrint.SetActive(true);
		TweenScale.Begin(this.menuPrintIndex, 0.2f, new Vector3(1,1,1));
		
	}
	
	public void PrintDismiss(GameObject sender)
	{
		this.backToTitle = true;
		TweenScale.Begin(this.menuPrintIndex, 0.2f, new Vector3(0,0,0));
		this.menuPrint.SetActive(false);
	}
	
	private void SheetButtonPressed(GameObject sender)
	{
	}
	
	public List<HANProjectMetaData> getLocalProjects()
	{
		List<HANProjectMetaData> metaDatas = new List<HANProjectMetaData>();
		List<string> mine = HANProject.MyLocalProjectIDs();
		foreach (string id in mine)
		{
			metaDatas.Insert (0, HANProject.MetaDataForProjectID (id) );
		}
		
		int count = metaDatas.Count;
		int numColumns;
		if(resolutionSpecs.aspectRatio == "4:3")
		{
			numColumns = 3;
			if (count < 10)
				mainWindow.GetComponent<UIScrollView>().enabled = false;
		}
		else
		{
			mainWindow.transform.localPosition = new Vector3(-100, 0, 0);
			numColumns = 4;
			if (count < 13)
				mainWindow.GetComponent<UIScrollView>().enabled = false;
		}
		
		// Calculations needed for placing UIProject objects
		int gutterSpace = 20;
		int thumbWidth = 229;
		int thumbHeight = 199;
		int xStep = gutterSpace + thumbWidth;
		int yDelta = -220;
		int yStep = -199 ;
		for (int i = 0; i < count; i++)
		{
			int thisColumn = i % numColumns;
			int thisRow = (i - thisColumn) / numColumns;
			int x = (thisColumn * xStep) + xStep;
			int y = (yDelta + (thisRow * yStep));
			GameObject go = GameObject.Instantiate(projectView) as GameObject;
			UILabel thisLabel = go.GetComponentInChildren<UILabel>();
			UIProject thisProject = go.GetComponentInChildren<UIProject>();
			UISprite thisThumb = go.GetComponentsInChildren<UISprite>()[1];
			DownloadTexture useTexture = go.GetComponentInChildren<DownloadTexture>();
			string useUrl = "file://"+HANProject.GetWorldThumb(metaDatas[i].projectID);
			thisProject.projectID = metaDatas[i].projectID;
			thisProject.projectTitle = metaDatas[i].worldTitle;
			thisProject.pageController = this;
			thisProject.menuController = projectDetails.GetComponent<UIProjectDetails>();
			go.transform.parent = mainWindow.transform;
			go.transform.localScale = new Vector3(1, 1, 1);
			go.transform.localPosition = new Vector3(x, y, 0);
			thisLabel.text = metaDatas[i].worldTitle;
			HAN.HeroType toSet = (HAN.HeroType)metaDatas[i].worldCharacterChoice;
			thisProject.projectCharacter = toSet;
			useTexture.url = useUrl;
		}
		return metaDatas;
	}
}
