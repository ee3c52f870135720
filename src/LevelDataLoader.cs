/*
 * Streams level sheets in and out around the sheet the active character is in. Start builds
 * connections, mapping each sheet to the sheets linked to it by warp portals or lying within five
 * units of its edges. Update polls every half second for the sheet holding the character and
 * queues that sheet's unloaded connections. CheckLoadQueue then loads one sheet additively, and
 * LevelLoader.LoadingFinished calls back into HandleLoadingFinished to chain the next pass. Every
 * three seconds, unconnected sheets and duplicate loads are destroyed. Without a level asset set
 * in the scene, Awake takes the story's from Resources, as GameSaveData does.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelDataLoader : MonoBehaviour 
{
	public static LevelDataLoader manager;
	
	public LevelData levelData;
	
	/// <summary>
	/// Sheets with no warp link and no nearby sheet get no entry, so TryGetValue leaves the list
	/// null and callers skip their work.
	/// </summary>
	public Dictionary<string, List<string>> connections = new Dictionary<string, List<string>>();
	
	/// <summary>
	/// First-in, first-out; each CheckLoadQueue pass takes only the front entry.
	/// </summary>
	public List<string> queuedSheets = new List<string>();
	/// <summary>
	/// The only record of which sheets count as loaded, in the order they reported finishing.
	/// </summary>
	public List<LevelLoader> loaded = new List<LevelLoader>();
	
	/// <summary>
	/// Empty unless an async load is in flight; AddToLoadQueue uses it so that sheet is never
	/// queued again.
	/// </summary>
	private string currentlyLoadingSheet = string.Empty;
	/// <summary>
	/// Sheet whose connections were queued last; CheckSheetsToUnload also spares the loader with
	/// this name.
	/// </summary>
	private string lastCurrentSheet;
	private string lastSheetChecked = string.Empty;
	
	private bool didLoad = false;
	//used to control how often Update checks the current sheet and CheckSheetsToUnload() runs
	private float lastLoad;
	private float lastCheck = 0;
	private float lastUnloadCheck = 0;
	
	/// <summary>
	/// Set by HandleLoadingFinished and consumed by the next Update, which chains loads one after
	/// another.
	/// </summary>
	private bool checkLoadQueue;
	private bool isLoading;
	
	void Awake()
	{
		manager = this;
		if (levelData == null)
		{
			levelData = Resources.Load("Levels/StoryMode_LevelAsset") as LevelData;
		}
	}
	
	void OnEnable() 
	{
		LevelLoader.LoadingFinished += HandleLoadingFinished;
	}
	
	void OnDisable() 
	{
		LevelLoader.LoadingFinished -= HandleLoadingFinished;
	}
	
	void HandleLoadingFinished (LevelLoader levelLoaded)
	{
		if (!loaded.Contains(levelLoaded)) loaded.Add(levelLoaded);
		CheckNextToLoad(levelLoaded.levelName);
		
		checkLoadQueue = true;	//check to see if we can load any more things
	}
	
	/// <summary>
	/// True when every connection of the current sheet has a loader in loaded, and also when the
	/// current sheet has no connections entry; returns false at the first missing one.
	/// </summary>
	public bool CheckAllConnectionsLoadedForCurrentSheet()
	{
		//get connections for current sheet
		List<string> levelNames = null;
		List<string> loadedNames = new List<string>();
		
		foreach(var levelLoaded in loaded)
		{
			loadedNames.Add(levelLoaded.levelName);
		}
		
		connections.TryGetValue(CampaignGameStart.manager.currentSheetName, out levelNames);
		
		bool areAllLoaded = true;
		if (levelNames != null)
		{
			for (int i = 0; i < levelNames.Count; i++) 
			{
				if(!loadedNames.Contains(levelNames[i]))
				{
					//connection is not loaded yet
					return areAllLoaded = false;
				}
			}
		}
		
		return areAllLoaded;
	}
	
	void CheckNextToLoad(string lastLoaded)
	{
		// Acts once per sheet change. For example, on moving from A to B it drops A's pending
		// neighbours, queues B's unloaded ones and sets lastCurrentSheet to B, so later calls for
		// B do nothing.
		if(CampaignGameStart.manager.currentSheetName == lastLoaded)
		{
			if (lastCurrentSheet != CampaignGameStart.manager.currentSheetName)
			{	
				//clear the current loading pipeline since camera has probably moved...
				ClearLoadQueue();
				
				//get my connections
				List<string> canvases;
				//get a list of already loaded canvases
				List<string> alreadyLoaded = new List<string>();
				foreach (var levelLoader in loaded) 
				{
					alreadyLoaded.Add(levelLoader.levelName);
				}
				
				connections.TryGetValue(CampaignGameStart.manager.currentSheetName, out canvases);
				
				if (canvases != null)
				{
					for (int i = 0; i < canvases.Count; i++) 
					{
						if(!alreadyLoaded.Contains(canvases[i]))
						{
							//connection is not loaded yet and we are not already loading this so add to queue
							AddToLoadQueue(canvases[i]);
						}
					}
				}
				
				lastCurrentSheet = lastLoaded;
			}
		}
	}
	
	void Update()
	{
		//don't do shit till the intial level finished loading
		if (!CampaignGameStart.manager.finishedInitialLoading) 
		{
			return;
		}
		
		
		if (Time.time - lastCheck > 0.5f)
		{
			lastCheck = Time.time;
			//get position of current character
			Vector3 charPos = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform.position;
			
			//go through loaded levels to see which sheet we are in
			string currentSheetName = string.Empty;
			//we have an active level loaded currently...
			foreach(var levelLoader in loaded)
			{
				
				// The portal position shifted by (-w/2, +h/2), with w and h the full
				// rectSizeScaled, is the top-left corner. A portal at (10, 0) with size (20, 10)
				// gives a corner at (0, 5), so inside means 0 < x < 20 and -5 < y < 5. If several
				// sheets match, the last one wins.
				if(levelLoader != null && levelLoader.parallaxPortal != null && levelLoader.parallaxPortal.GetComponent<ParallaxPortal>() != null)
				{
					//get position
					Vector2 halfRect = levelLoader.parallaxPortal.GetComponent<ParallaxPortal>().rectSizeScaled;
					//assume this is the 'mid point'
					Vector3 parallaxPortalPosition = levelLoader.parallaxPortal.transform.position + new Vector3(-halfRect.x / 2.0f, halfRect.y / 2.0f, 0.0f);
					
					//check that the character is within both x and y of the sheet
					if ((charPos.x > parallaxPortalPosition.x && charPos.x < parallaxPortalPosition.x + halfRect.x)
					    && (charPos.y > parallaxPortalPosition.y - halfRect.y && charPos.y < parallaxPortalPosition.y))
					{
						//get level name
						currentSheetName = levelLoader.levelName;
						//get theme
						CampaignGameStart.manager.currentTheme = levelLoader.parallaxPortal.GetComponent<ParallaxPortal>().theme;
					}
				}
			}
			
			// Compared with lastCurrentSheet, not the manager's currentSheetName; when the
			// character is in no loaded sheet the name stays empty and nothing changes.
			if (lastCurrentSheet != currentSheetName && currentSheetName != string.Empty)	//if the sheet has changed
			{
				CampaignGameStart.manager.currentSheetName = currentSheetName;
				
				//save step of discovered sheet...
				GameSaveData.AddToCanvasVisits(currentSheetName);
				
				CheckNextToLoad(currentSheetName);
				
				// While a load is running, the next pass comes from HandleLoadingFinished through
				// checkLoadQueue instead.
				if (!isLoading) 
				{
					StartCoroutine("CheckLoadQueue");
				}
			}
		}
		
		if (Time.time - lastUnloadCheck > 3.0f) 
		{
			//set last execution time
			lastUnloadCheck = Time.time;
			//execute checks
			CheckSheetsToUnload();
		}
		
		if (checkLoadQueue) 
		{
			checkLoadQueue = false;
			StartCoroutine("CheckLoadQueue");
		}
	}
	
	void CheckSheetsToUnload()
	{
		//only check when the current sheet has changed since the last check
		if (lastSheetChecked != CampaignGameStart.manager.currentSheetName) 
		{
			//update last checked sheet
			lastSheetChecked = CampaignGameStart.manager.currentSheetName;
			
			//get stuff connecting to the current sheet...
			List<string> levelNames;
			
			// Without an entry for the current sheet, the first removal pass removes nothing.
			connections.TryGetValue(CampaignGameStart.manager.currentSheetName, out levelNames);
			
			//ditch all the levels that are not connected to the current sheet
			if (levelNames != null) 
			{
				for (int i = 0; i < loaded.Count; i++) 
				{
					LevelLoader levelLoader = loaded[i];
					
					// Keeps connected sheets and the sheet named lastCurrentSheet, since no sheet
					// is in its own list. i-- makes up for Remove shifting the next element into
					// slot i.
					if (levelNames != null && !levelNames.Contains(levelLoader.levelName) && levelLoader.levelName != lastCurrentSheet)
					{
						levelLoader.DestroyTiles();
						loaded.Remove(levelLoader);
						i--;
					}
				}
			}
			
			//go through loaded guy mark the one that is currently loading as dupe
			for (int i = 0; i < loaded.Count; i++) 
			{
				// The first finished, unmarked entry for a name marks every other entry with that
				// name, so only one loader per sheet survives the removal below.
				if (!loaded[i].markAsDupe && loaded[i].finishedLoading)
				{
					string levelname = loaded[i].levelName;
					
					for (int j = 0; j < loaded.Count; j++) 
					{
						string levelNameTwo = loaded[j].levelName;
						
						if(j != i && levelNameTwo == levelname)
						{
							loaded[j].markAsDupe = true;
						}
					}
				}
			}
			
			for (int i = 0; i < loaded.Count; i++) 
			{
				if (loaded[i].markAsDupe)
				{
					loaded[i].DestroyTiles();
					loaded.RemoveAt(i);
					i--;
				}
			}
			
			// Frees list capacity, then asks Unity to release assets no longer referenced after
			// the tiles were destroyed.
			loaded.TrimExcess();
			StartCoroutine(UnloadAssets());
		}
	}
	
	IEnumerator UnloadAssets()
	{
		yield return Resources.UnloadUnusedAssets();
	}
	
	IEnumerator CheckLoadQueue()
	{
		// Handles one queued sheet per call; with an empty queue the pass ends at once.
		if (queuedSheets.Count > 0) 
		{
			
			string loadLevelName = queuedSheets[0];
			//remove him from queue...
			queuedSheets.RemoveAt(0);
			
			//now check an see if he's loaded...
			//if he isn't loaded then check to see if he's currently loading...
			if (!CheckLoadedContainsSheetName(loadLevelName))
			{
				isLoading = true;
				currentlyLoadingSheet = loadLevelName;
				// While activation is held back, Unity stops progress at 0.9, so the loop waits
				// just under that mark, then allows activation and waits for it to complete.
				AsyncOperation asyncOp = Application.LoadLevelAdditiveAsync(loadLevelName);
				asyncOp.allowSceneActivation = false;
				while(asyncOp.progress < 0.89)
				{
					yield return null;
				}
				asyncOp.allowSceneActivation = true;
				yield return asyncOp;
				isLoading = false;
				currentlyLoadingSheet = string.Empty;
			}
			else
			{
				//get the loaded level and call heandle loading finished...
				LevelLoader levelLoaded = GetLevelLoadedForSheetName(loadLevelName);
				// A sheet that is already loaded is not loaded again; its loader goes straight to
				// HandleLoadingFinished, which still sets checkLoadQueue so the queue keeps
				// draining.
				HandleLoadingFinished(levelLoaded);
			}
		}
	}
	
	void ClearLoadQueue()
	{
		queuedSheets.Clear();
	}
	
	bool CheckLoadedContainsSheetName(string sheetName)
	{
		foreach (LevelLoader loader in loaded) 
		{
			if (loader.levelName == sheetName) 
			{
				return true;
			}
		}
		
		return false;
	}
	
	LevelLoader GetLevelLoadedForSheetName(string sheetName)
	{
		foreach (LevelLoader loader in loaded) 
		{
			if (loader.levelName == sheetName) 
			{
				return loader;
			}
		}
		return null;
	}
	
	void AddToLoadQueue(string sheetName)
	{
		//make sure it does not  already contain the sheet name and that we don't only have the name of the sheet we currently loading in the queue
		//Been a bunch time that the currently loading sheet is attempted to be loaded en check that and add it's name to the front then
		//when the process is running to load it it complains that it's already been loaded...
		if (!queuedSheets.Contains(sheetName) && !CheckLoadedContainsSheetName(sheetName) && currentlyLoadingSheet != sheetName)
		{
			queuedSheets.Add(sheetName);
		}
	}
	
	void Start () 
	{
		FindConnectingSheets();
	}
	
	void FindConnectingSheets()
	{
		// Tolerance in grid units: sheets whose edges lie up to 5 apart still count as neighbours.
		float offset = 5.0f;
		for (int levelCount = levelData.canvasGroup.Count, i = 0; i < levelCount; i++)
		{
			List<string> sheets = new List<string>();
			
			// Each canvas spans x from gridPosition.x to gridPosition.x + dimensions.x and y from
			// gridPosition.y - dimensions.y up to gridPosition.y, so gridPosition is its top-left
			// corner.
			float growHorizontalNeg = levelData.canvasGroup[i].gridPosition.x;
			float growHorizontalPos = levelData.canvasGroup[i].gridPosition.x + levelData.canvasGroup[i].dimensions.x;
			float growVerticalNeg = levelData.canvasGroup[i].gridPosition.y - levelData.canvasGroup[i].dimensions.y;
			float growVerticalPos = levelData.canvasGroup[i].gridPosition.y;
			
			
			//add stuff connected via warpy thingy first
			List<int> portalIDsToLookFor = new List<int>();
			
			// Another canvas is linked when it holds a portal whose PortalID equals one of this
			// canvas's ExitPortalIDs; the link is recorded only in this direction.
			foreach (WarpPortalTileObject warp in levelData.canvasGroup[i].warpPortalTileObjects) 
			{
				if (!portalIDsToLookFor.Contains (warp.ExitPortalID)) 
				{
					portalIDsToLookFor.Add(warp.ExitPortalID);
				}
			}
			
			//loop to check for warp...
			foreach (var level in levelData.canvasGroup) 
			{
				if (level.name != levelData.canvasGroup[i].name) 
				{
					foreach (WarpPortalTileObject warp in level.warpPortalTileObjects) 
					{
						if (portalIDsToLookFor.Contains(warp.PortalID)) 
						{
							if (!sheets.Contains(level.name)) 
							{
								sheets.Add(level.name);
							}
							
							// Remove then Add stores the same growing sheets list again; a canvas
							// gets an entry only once something is added.
							if(connections.ContainsKey(levelData.canvasGroup[i].name))
							{
								connections.Remove(levelData.canvasGroup[i].name);
							}
							
							connections.Add(levelData.canvasGroup[i].name, sheets);
						}
					}
				}
			}
			
			//then add sheets that border or overlap this one
			for (int levelCount2 = levelData.canvasGroup.Count, j = 0; j < levelCount2; j++) 
			{
				//don't check myself...
				if (i != j) 
				{
					float otherClampHorizontalNeg = levelData.canvasGroup[j].gridPosition.x;
					float otherClampHorizontalPos = levelData.canvasGroup[j].gridPosition.x + levelData.canvasGroup[j].dimensions.x;
					float otherClampVerticalNeg = levelData.canvasGroup[j].gridPosition.y - levelData.canvasGroup[j].dimensions.y;
					float otherClampVerticalPos = levelData.canvasGroup[j].gridPosition.y;
					
					
					//right
					bool checkForAddition = false;
					// j's right edge lies on, or up to 5 units left of, this canvas's left edge.
					// For example, with this canvas spanning x 100 to 140 and j ending at 97: 95
					// <= 97 and 100 >= 97, so the test passes.
					if (growHorizontalNeg - offset <= otherClampHorizontalPos && growHorizontalNeg >= otherClampHorizontalPos) 
					{
						//check to see if there is an y within our borders of the loaded d level
						if ((otherClampVerticalNeg >= growVerticalNeg - offset && otherClampVerticalNeg <= growVerticalPos + offset) || (otherClampVerticalPos >= growVerticalNeg - offset && otherClampVerticalPos <= growVerticalPos + offset) || (growVerticalPos <= otherClampVerticalPos + offset && growVerticalNeg >= otherClampVerticalNeg - offset))
						{
							checkForAddition = true;
							sheets.Add(levelData.canvasGroup[j].name);
							
							if(connections.ContainsKey(levelData.canvasGroup[i].name))
							{
								connections.Remove(levelData.canvasGroup[i].name);
							}
							
							connections.Add(levelData.canvasGroup[i].name, sheets);
						}
					}
					
					//left
					if (growHorizontalPos + offset >= otherClampHorizontalNeg && growHorizontalPos <= otherClampHorizontalNeg) 
					{
						// Reached when j's left edge lies on, or up to 5 units right of, this
						// canvas's right edge; the vertical test is the same as above.
						if ((otherClampVerticalNeg >= growVerticalNeg - offset && otherClampVerticalNeg <= growVerticalPos + offset) || (otherClampVerticalPos >= growVerticalNeg - offset && otherClampVerticalPos <= growVerticalPos + offset) || (growVerticalPos <= otherClampVerticalPos + offset && growVerticalNeg >= otherClampVerticalNeg - offset))
						{
							if(!checkForAddition)
							{
								checkForAddition = true;
								sheets.Add(levelData.canvasGroup[j].name);
								
								if(connections.ContainsKey(levelData.canvasGroup[i].name))
								{
									connections.Remove(levelData.canvasGroup[i].name);
								}
								
								connections.Add(levelData.canvasGroup[i].name, sheets);
							}
						}
					}
					   
					//bottom 
					if (growVerticalNeg - offset <= otherClampVerticalPos && growVerticalNeg >= otherClampVerticalNeg) 
					{
						// Reached when j's top is no more than 5 below this canvas's bottom and
						// j's bottom is not above it. With a bottom at 50 and j spanning 20 to 47:
						// 45 <= 47 and 50 >= 20.
						if ((otherClampHorizontalNeg >= growHorizontalNeg - offset && otherClampHorizontalNeg <= growHorizontalPos + offset) || (otherClampHorizontalPos >= growHorizontalNeg - offset && otherClampHorizontalPos <= growHorizontalPos + offset) || (growHorizontalPos <= otherClampHorizontalPos + offset && growHorizontalNeg >= otherClampHorizontalNeg - offset))
						{
							if(!checkForAddition)
							{
								checkForAddition = true;
								sheets.Add(levelData.canvasGroup[j].name);
								
								if(connections.ContainsKey(levelData.canvasGroup[i].name))
								{
									connections.Remove(levelData.canvasGroup[i].name);
								}
								
								connections.Add(levelData.canvasGroup[i].name, sheets);
							}
						}
					}
					
					//top
					if (growVerticalPos + offset >= otherClampVerticalNeg && growVerticalPos <= otherClampVerticalNeg) 
					{
						// Reached when j's bottom lies on, or up to 5 units above, this canvas's
						// top edge.
						if ((otherClampHorizontalNeg >= growHorizontalNeg - offset && otherClampHorizontalNeg <= growHorizontalPos + offset) || (otherClampHorizontalPos >= growHorizontalNeg - offset && otherClampHorizontalPos <= growHorizontalPos + offset) || (growHorizontalPos <= otherClampHorizontalPos + offset && growHorizontalNeg >= otherClampHorizontalNeg - offset))
						{
							if(!checkForAddition)
							{
								checkForAddition = true;
								sheets.Add(levelData.canvasGroup[j].name);
								
								if(connections.ContainsKey(levelData.canvasGroup[i].name))
								{
									connections.Remove(levelData.canvasGroup[i].name);
								}
								
								connections.Add(levelData.canvasGroup[i].name, sheets);
							}
						}
					}
				}
			}
		}
	}
}
