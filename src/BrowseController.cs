using UnityEngine;
using System.Collections.Generic;
using Ionic.Zlib;


public class BrowseController : PageController
{
	
	public int pageLength = 9;
	public int maxPages = 3;
	public int maxRows = 3;
	public GameObject browseMenu;
	public List<List<WorldRecord>> pages = new List<List<WorldRecord>>(); 
	public AppStateManager appStateManager;
	public string deviceModel;
	public GameObject mainWindow;
	public UIPanel mainPanel;
	public GameObject worldView;
	public GameObject uiButtonBack;
	public GameObject uiButtonCreate;
	public GameObject uiButtonArcade;
	private UIScrollView scroller;
	public GameObject projectDetails;
	public GameObject topToolbar;
	public GameObject backgroundHolder;
	public GameObject rootWindow;
	public GameObject loadingLabel;
	public string currentActiveID;
	private int pageNumber = 0;
	private int pageNumberReal = 0;
	private int levelCount = 0;
	public float pageHeight = 0;
	public List<WorldRecord> extraRecords = null;
	private int currentPage = 0;
	private int currentExtra = 0;
	public bool worldsRemaining;
	public float lastDownDiff = 0;
	public float dragDownDiff = 0;
	public float lastUpDiff = 0;
	public float dragUpDiff = 0;
	private int itemHeight = 179;
	private int itemWidth = 229;
	private int gutter = 24;
	public PPResolution resolutionSpecs;
	public bool backToTitle;
	private bool movedDown = false;
	private string firstWorldID;
	public float scrollYOffset = 0;
	public List<WorldRecord> oldData = new List<WorldRecord>();
	private bool blankPage = true;
	 
	void Awake()
	{
		backToTitle = true;
		worldsRemaining = true;
		scrollYOffset = mainPanel.clipOffset.y;
		scroller = mainWindow.GetComponent<UIScrollView>();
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
			if(appStateManager.getCurrentScene() != SceneName.User)
				appStateManager.setCurrentScene(SceneName.Browse);
			appStateManager.currentProject = null;
		}
		UIEventListener.Get(uiButtonBack).onClick += BackButtonPressed;
		
		Resources.UnloadUnusedAssets();
	}
	
	//handle esc escape
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log("escape");
			if(backToTitle)
			{
				BackButtonPressed(this.uiButtonBack);
			}
		}
	}
	
	
	void Start()
	{		
		PPLanguage.updateRootFont();
		if(loadingLabel != null && loadingLabel.active)
		{
			loadingLabel.active = false;
		}
		for(int i = 0; i < pageLength; i++)
		{
			UIArcadeThumbView ttv = mainWindow.GetComponentsInChildren<UIArcadeThumbView>()[i];
			ttv.GetComponent<UIWidget>().alpha = 1;
		}
		if(pageHeight == 0)
		{
			pageHeight = (maxRows * gutter) + (maxRows * itemHeight);
		}
		
		
		getSearchWorlds();
	}
	
	void OnDestroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	public void SetActiveID(string id) 
	{
		currentActiveID = id;
	}
	
	public void BackButtonPressed(GameObject sender)
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			GameObject noInternetPrefab = Resources.Load(@"PP/UI/MenuNoInternet") as GameObject;
			if(GameObject.Find("Window") != null)
			{
				GameObject windowHolder = GameObject.Find("Window");
				GameObject noInternetMenu = NGUITools.AddChild(windowHolder, noInternetPrefab);
				noInternetMenu.transform.SetLocalPosition(512, -384, 0);
			}
		}else{
			Arcade.Reachable( delegate(bool isReachable) {
				if(isReachable)
				{
					AppStateManager.LoadingToScene("Arcade", true);
				}else
				{
					GameObject noInternetPrefab = Resources.Load(@"PP/UI/MenuNoInternet") as GameObject;
					if(GameObject.Find("Window") != null)
					{
						GameObject windowHolder = GameObject.Find("Window");
						GameObject noInternetMenu = NGUITools.AddChild(windowHolder, noInternetPrefab);
						noInternetMenu.transform.SetLocalPosition(512, -384, 0);
					}
				}
			} );
		}
	}
	
	void dragStops()
	{
		bool down = true;
		RecordPage[] thePages = mainWindow.GetComponentsInChildren<RecordPage>();
		if(mainPanel.clipOffset.y > scrollYOffset)
		{
			down = false;
		}
		int page1 = 0;
		int page2 = 0;
		int page3 = 0;
		System.Array.Sort<RecordPage>(thePages);
		int ik = 0;
		foreach(RecordPage thePage in thePages)
		{
			if(ik == 0)
			{
				page1 = thePage.pageId;
			}
			else if(ik == 1)
			{
				page3 = thePage.pageId;
			}
			else if(ik == 2)
			{
				page2 = thePage.pageId;
			}
			ik++;
		}
		if(down)
		{
			pageNumber = page2;
			dragDownDiff = mainPanel.clipOffset.y - scrollYOffset;
			
			if(dragDownDiff < 0)
			{
				dragDownDiff = dragDownDiff * -1;
			}
			
			if(dragDownDiff > (pageHeight-gutter))
			{
				scrollYOffset = mainPanel.clipOffset.y;
				replacePage(down, ref extraRecords, ref oldData);
				lastDownDiff = 0;
			}else
			{
				if((lastDownDiff + dragDownDiff) > (pageHeight-gutter))
				{
					scrollYOffset = mainPanel.clipOffset.y;
					replacePage(down, ref extraRecords, ref oldData);
					lastDownDiff = 0;
				}else
				{
					lastDownDiff += dragDownDiff;
				}
			}
			movedDown = true;
		}else
		{
			pageNumber = page1;
			dragUpDiff = mainPanel.clipOffset.y - scrollYOffset;
			if(dragUpDiff < 0)
			{
				dragUpDiff = dragUpDiff * -1;
			}
			
			if(dragUpDiff > (pageHeight-gutter))
			{
				scrollYOffset = mainPanel.clipOffset.y;
				replacePage(down, ref oldData, ref extraRecords);
				lastUpDiff = 0;
			}else
			{
				if((lastUpDiff + dragUpDiff) > (pageHeight-gutter))
				{
					scrollYOffset = mainPanel.clipOffset.y;
					replacePage(down, ref oldData, ref extraRecords);
					lastUpDiff = 0;
				}else
				{
					lastUpDiff += dragUpDiff;
				}
			}
		}
		
	}
	
	private void createButtonAction()
	{
		Application.LoadLevel("CreateEditorMulti");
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
		PPUtility ppu = new PPUtility();
		StartCoroutine(ppu.tweenWait(sender, createButtonAction, 0.3f));
		StartCoroutine(ppu.tweenWait(sender, showLoadingLabel, 0.2f));
		StartCoroutine(ppu.tweenWait(sender, flickBackground, 0.1f));
		TweenPosition.Begin(topToolbar, 1.0f, new Vector3(0, 5000, 0));
	}
	
	private void ArcadeButtonPressed(GameObject sender)
	{
		Application.LoadLevel("Arcade");
	}
	
	
	
	
	
	
	
	private void replacePage(bool down, ref List<WorldRecord> theData, ref List<WorldRecord> theHolder)
	{
		if(!worldsRemaining)
		{
			return;
		}
		string dir = "down";
		if(!down)
		{
			dir = "up";
		}
		if(!down)
		{
			if(pageNumber < 0)
			{
				pageNumber = 0;
			}
		}
		Debug.LogError("moving page "+pageNumber + " "+dir);
		RecordPage[] thePages = mainWindow.GetComponentsInChildren<RecordPage>();
		RecordPage thePage = thePages[pageNumber];
		float newYCoord = thePage.gameObject.transform.localPosition.y - (pageHeight*maxPages);
		if(!down)
		{
			newYCoord = thePage.gameObject.transform.localPosition.y + (pageHeight*maxPages);
		}
		thePage.transform.localPosition = new Vector3( thePage.transform.localPosition.x, newYCoord, 0);
		//move the crap around
		
		Debug.LogError("moving old data");
		if(!blankPage)
		{
			foreach(UIArcadeThumbView oldTile in thePage.GetComponentsInChildren<UIArcadeThumbView>())
			{
				theHolder.Add(oldTile.record);
			}
		}
		
		Debug.LogError("moving extra data into old page");
		int left = pageLength;
		if(theData.Count < pageLength)
		{
			left = theData.Count;
			worldsRemaining = false;
		}
		
		Debug.LogError("left: "+left);
		//update the records
		//get 9 or whatever is left...
		int index = 0;
		List<WorldRecord> theNewTiles = theData.GetRange(0,left);
		theData.RemoveRange(0, left);
		foreach(WorldRecord thisRecord in theNewTiles)
		{
			UIArcadeThumbView tempTile =  thePage. GetComponentsInChildren<UIArcadeThumbView>()[index];
			try{
				tempTile.record = thisRecord;
			}catch(System.Exception)
			{
				Debug.LogError("couldn't get number "+index+" from extras");
				
			}
			tempTile.Reload();
			index++;
		}
		if(!worldsRemaining)
		{
			Debug.LogError("none remaining. done: "+index);
			for(int j = index; j < pageLength; j++)
			{
				UIArcadeThumbView tempTile =  thePage. GetComponentsInChildren<UIArcadeThumbView>()[j];
				tempTile.record = null;
				tempTile.Reload();
			}
		}
		//update the num
		pageNumber++;
		blankPage = false;
		if(pageNumber >= maxPages)
		{
			pageNumber = 0;
		}
		
	
		
	}

	
	private void getSearchWorlds()
	{
		int numColumns = 4;
		int aspectWidth = 1024;
		if(resolutionSpecs.aspectRatio == "4:3")
		{
			numColumns = 3;
			aspectWidth = 768;
		}
		int xStep = gutter + itemWidth;
		int yDelta = -220;
		int yStep = -199 ;

		if(appStateManager != null && !string.IsNullOrEmpty(appStateManager.searchUrl))
		{
			StartCoroutine(ArcadeWorld.find27Worlds(appStateManager.searchUrl, delegate(WorldRecord wr){
				// The pages' tiles take the worlds found in turn, each page's in rows of numColumns
				// centred across the screen; a tile with no world is cleared and hidden. The worlds
				// past the last tile wait in extraRecords for replacePage.
				int count = wr == null ? 0 : wr.Count;
				UIArcadeThumbView[] tiles = mainWindow.GetComponentsInChildren<UIArcadeThumbView>();
				for(int i = 0; i < tiles.Length; i++)
				{
					int column = (i % pageLength) % numColumns;
					int row = (i % pageLength) / numColumns;
					tiles[i].thumbID = i;
					tiles[i].thumbPosX = (aspectWidth / 2f) + ((column - ((numColumns - 1) / 2f)) * xStep);
					tiles[i].transform.localPosition = new Vector3(tiles[i].thumbPosX, yDelta + (row * yStep), 0);
					tiles[i].record = i < count ? (WorldRecord)wr[i] : null;
					tiles[i].GetComponent<UIWidget>().alpha = i < count ? 1 : 0;
					tiles[i].Reload();
				}
				extraRecords = new List<WorldRecord>();
				for(int i = tiles.Length; i < count; i++)
				{
					extraRecords.Add((WorldRecord)wr[i]);
				}
				worldsRemaining = extraRecords.Count > 0;
				blankPage = false;
			}));
		}
	}
	
	public void PlaySoundForObject(GameObject sender)
	{
		if(sender.GetComponent<AudioSource>() != null)
			sender.GetComponent<AudioSource>().Play();
	}
	
	public void BrowseButtonPressed(GameObject sender)
	{
		PlaySoundForObject(sender);
		launchBrowser();
	}
	
	public void launchBrowser()
	{
		backToTitle = false;
		GameObject gmo = Object.Instantiate(this.browseMenu) as GameObject;
		gmo.GetComponent<ArcadeBrowseMenu>().browseController = this;
		gmo.transform.parent = rootWindow.transform;
		gmo.transform.localPosition = new Vector3(0,0,0);
		gmo.transform.localScale = new Vector3(0,0,0);
		TweenScale.Begin(gmo, 0.2f, new Vector3(1,1,1));

	}
}
