/*
 * Builds a scaled map of the level once, on the first Update after Awake, then lets the player
 * drag it with one finger. If a campaign manager exists, areas come from levelData's canvas
 * groups; otherwise they come from the LevelBuilder project's world sheets. Each area becomes a
 * root object carrying a MiniMapGroup, with a "Group" child holding the fill tile, the outlines
 * and the icons. Chest, boss and collectable icons are kept in lists, so that UpdateMiniMap, run
 * on every later enable, can move the player head and hide opened, defeated or collected items.
 * Touch handlers set touchedDown, and Update turns finger movement into map movement.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMapCreator : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static MiniMapCreator manager;
	
	public LevelData levelData;
	
	public bool createJumpToButtons;
	
	public tk2dSpriteCollectionData spriteCollection;

	/// <summary>
	/// GetColorForTheme reads indexes 0 to 5, so this array needs at least six entries.
	/// themeOutlineColors is read the same way.
	/// </summary>
	public Color[] themeColors;
	public Color[] themeOutlineColors;
	
	/// <summary>
	/// Map units moved per screen pixel of drag at a screen height of 768; Update divides it by the
	/// screen-height factor.
	/// </summary>
	public float moveFactor = 0.1f;
	private bool campaignMode;
	
	Dictionary<string,bool> canvasVisited = new Dictionary<string,bool>();
	
	Dictionary<string,string> openedChests = new Dictionary<string, string>();
	
	/// <summary>
	/// One root object per area, added in build order.
	/// </summary>
	public List<GameObject> sheets = new List<GameObject>();
	
	/// <summary>
	/// These icon lists let UpdateMiniMap re-check save data without searching the hierarchy.
	/// </summary>
	List<GameObject> chestObjects = new List<GameObject>();

	List<GameObject> snailObjects = new List<GameObject>();

	List<GameObject> bossObjects = new List<GameObject>();

	List<GameObject> checkPointObjects = new List<GameObject>();
	
	private bool touchedDown;
	/// <summary>
	/// True from Awake until the first Update builds the map. While it is true, UpdateMiniMap does
	/// nothing, because miniMap and playerHead do not exist yet.
	/// </summary>
	private bool createMiniMap;
	private bool updateMiniMap;
	
	/// <summary>
	/// Multiplies area dimensions into sprite dimensions, so a 20 by 10 area gets a 600 by 300
	/// sprite.
	/// </summary>
	private float pixelPerMeter = 30f;
	/// <summary>
	/// Applied to the whole group only after every child is placed, and restored by UpdateMiniMap.
	/// </summary>
	private float mapScale = 0.12f;
	private float iconSizes = 6f;
	
	private Transform miniMapTrans;
	
	/// <summary>
	/// Finger position from the previous drag frame. Update overwrites it each frame, so movement
	/// is applied as per-frame deltas.
	/// </summary>
	private Vector3 startDownPosition;
	
	Vector3 previousGroupPosition;
	
	private GameObject playerHead;

	private GameObject miniMap;
	
	
	void Awake()
	{
		manager = this;

		createMiniMap = true;
	}
	
	/// <summary>
	/// On the first enable, UpdateMiniMap returns at once because the map is not built yet. Later
	/// enables refresh the player head and hide finished items.
	/// </summary>
	void OnEnable()
	{
		GetComponent<tk2dUIItem>().OnUp += HandleOnUp;
		GetComponent<tk2dUIItem>().OnDown += HandleOnDown;
		GetComponent<tk2dUIItem>().OnRelease += HandleOnRelease;		
		
		UpdateMiniMap();	
	}
	
	/// <summary>
	/// Removes exactly the handlers added in OnEnable, so repeated enable and disable never stack
	/// subscriptions.
	/// </summary>
	void OnDisable()
	{
		GetComponent<tk2dUIItem>().OnUp -= HandleOnUp;
		GetComponent<tk2dUIItem>().OnDown -= HandleOnDown;
		GetComponent<tk2dUIItem>().OnRelease -= HandleOnRelease;
	}
	
	void Update()
	{
		if(createMiniMap)
		{			
			createMiniMap = false;
			
			// Every area root is parented here, so one scale and one localPosition move the whole
			// map.
			miniMap = new GameObject();
			miniMapTrans = miniMap.transform;
			miniMap.name = "MiniMap Group";
			miniMapTrans.parent = gameObject.transform;
			miniMap.layer = LayerMask.NameToLayer("GUI");
				
			playerHead = new GameObject("PlayerHead");
			playerHead.layer = LayerMask.NameToLayer("GUI");
			tk2dSprite.AddComponent(playerHead, spriteCollection, "menu_icon_finnhead");
			playerHead.transform.parent = miniMap.transform;
			var playerPos = BadServiceLocator.GetHotSwapWheel().activeCharacter.transform.position;
			// World position divided by TILE_SIZE gives map units. A z of -0.12 puts the head in
			// front of icons at -0.1 and outlines at -0.05.
			playerHead.transform.position = new Vector3(playerPos.x / Game.TILE_SIZE, playerPos.y / Game.TILE_SIZE, -0.12f);
			playerHead.GetComponent<tk2dSprite>().scale = new Vector3(iconSizes, iconSizes, iconSizes);
			
			// The mode depends only on whether CampaignGameStart.manager is set.
			campaignMode = false;
			if(CampaignGameStart.manager != null)
			{
				campaignMode = true;
			}

			if(campaignMode)
			{			
							
				// MiniMapGroup on the area root toggles the root's direct children, which here is
				// only "Group". The root stays active, and so do its OnEnable and LateUpdate.
				foreach (CanvasGroup canvasGroup in levelData.canvasGroup) 
				{
					GameObject newMiniMapCanvas = new GameObject();
					newMiniMapCanvas.name = canvasGroup.name;
					newMiniMapCanvas.transform.parent = miniMap.transform;
					newMiniMapCanvas.layer = LayerMask.NameToLayer("GUI");
				
					sheets.Add(newMiniMapCanvas);
					
					GameObject newGroup = new GameObject();
					newGroup.name = "Group";
					newGroup.transform.parent = newMiniMapCanvas.transform;
					newGroup.layer = LayerMask.NameToLayer("GUI");
					
					MiniMapGroup mmg = newMiniMapCanvas.AddComponent<MiniMapGroup>() as MiniMapGroup;
					mmg.canvasName = newMiniMapCanvas.name;
					// Stored so that MiniMapGroup can centre the map on this area.
					mmg.size = new Vector2(canvasGroup.dimensions.x * pixelPerMeter, canvasGroup.dimensions.y * pixelPerMeter);
									
					// Translate the position of the sprite based on the canvas' grid position.
					newMiniMapCanvas.transform.position = new Vector3(canvasGroup.gridPosition.x, canvasGroup.gridPosition.y, 0f);
					// Upper-left anchoring makes gridPosition the tile's top-left corner.
					tk2dBaseSprite.AddComponent<tk2dSlicedSprite>(newGroup, spriteCollection, "WhiteSquare");
					
					var sprite = newGroup.GetComponent<tk2dSlicedSprite>();
					sprite.anchor = tk2dBaseSprite.Anchor.UpperLeft;
					sprite.dimensions = new Vector3(canvasGroup.dimensions.x * pixelPerMeter, canvasGroup.dimensions.y * pixelPerMeter);
					sprite.color = GetColorForTheme(canvasGroup.theme);
					
					// Add outline gameobject
					GameObject outline = new GameObject();
					outline.name = "Outline";
					outline.transform.parent = newGroup.transform;
					outline.layer = LayerMask.NameToLayer("GUI");
					outline.transform.position = new Vector3(canvasGroup.gridPosition.x, canvasGroup.gridPosition.y , - 0.05f);
					tk2dBaseSprite.AddComponent<tk2dSlicedSprite>(outline, spriteCollection, "Outline");
					sprite = outline.GetComponent<tk2dSlicedSprite>();
					sprite.anchor = tk2dBaseSprite.Anchor.UpperLeft;
					sprite.dimensions = new Vector3(canvasGroup.dimensions.x * pixelPerMeter, canvasGroup.dimensions.y * pixelPerMeter);
					sprite.color = GetOutlineColorForTheme(canvasGroup.theme);

					// Add selected outline gameobject
					GameObject outlineSelected = new GameObject();
					outlineSelected.name = "OutlineSelected";
					outlineSelected.transform.parent = newGroup.transform;
					outlineSelected.layer = LayerMask.NameToLayer("GUI");
					// Centred on the area: gridPosition (4, 10) with dimensions (20, 8) gives (14,
					// 6). It is 60 larger than the tile in each direction and stays hidden until
					// MiniMapGroup selects it.
					outlineSelected.transform.position = new Vector3(canvasGroup.gridPosition.x + (canvasGroup.dimensions.x / 2f), canvasGroup.gridPosition.y - (canvasGroup.dimensions.y / 2f) , - 0.08f);
					tk2dBaseSprite.AddComponent<tk2dSlicedSprite>(outlineSelected, spriteCollection, "Outline");
					sprite = outlineSelected.GetComponent<tk2dSlicedSprite>();
					sprite.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
					sprite.dimensions = new Vector3(canvasGroup.dimensions.x * pixelPerMeter + 60, canvasGroup.dimensions.y * pixelPerMeter + 60);
					sprite.color = Color.red;
					outlineSelected.SetActive(false);
					mmg.outlineSelected = outlineSelected;

					// Add CheckPoints
					GameObject prefabJumpToButton =Resources.Load("Prefabs/GUI/JumpToButton") as GameObject;
					
					 // Disable translations
					prefabJumpToButton.GetComponent<JumpToButton>().localizedTextScript.enabled = false;
						
					// Keys and objects are parallel lists read at the same index, and the loop
					// bound comes from the objects list.
					for (int i = 0; i < canvasGroup.checkPointTileObjects.Count; i++) 
					{
						string key = canvasGroup.checkPointTileObjectKeys[i];
						CheckPointTileObject cpto = canvasGroup.checkPointTileObjects[i];
					
						GameObject icon = new GameObject();
						icon.name = "CheckPoint - " + canvasGroup.name + " - " + cpto.WorldCoordinates;
						// The world position is set before parenting and before the group is
						// scaled at the end of the build, so it stays in unscaled map units.
						icon.transform.position = new Vector3(cpto.WorldCoordinates.x / Game.TILE_SIZE, cpto.WorldCoordinates.y / Game.TILE_SIZE , - 0.1f);

						tk2dSprite.AddComponent(icon, spriteCollection, "menu_icon_checkpoint");
						icon.transform.parent = newGroup.transform;
						var icons = icon.GetComponent<tk2dSprite>();
						icons.scale = new Vector3(iconSizes, iconSizes, iconSizes);
						icon.layer = LayerMask.NameToLayer("GUI");
						
						checkPointObjects.Add(icon);
						
						// The button sits 5 units above the icon at three times its scale. It
						// carries the checkpoint key used for jumping.
						if(createJumpToButtons)
						{							
							GameObject jumpToButton = Instantiate(prefabJumpToButton) as GameObject;
							jumpToButton.transform.parent = icon.transform;
							jumpToButton.transform.localPosition = new Vector3(0,5,0);
							jumpToButton.transform.localScale = new Vector3(3,3,3);
							jumpToButton.GetComponent<JumpToButton>().checkPointID = key;
							jumpToButton.SetActive(true);
						}
					}				
											
					// Add Chests
					for(int i = 0; i < canvasGroup.chestTileObjectKeys.Count; i++)
					{
						string location = canvasGroup.chestTileObjectKeys[i];
						ChestTileObject cto = canvasGroup.chestTileObjects[i];
						
						if(cto != null)
						{
							// Create the gameobject
							GameObject icon = new GameObject();
							icon.name = "Chest - " + location;
							icon.AddComponent<MiniMapData>().ID = location;
							icon.transform.position = new Vector3(cto.WorldCoordinates.x / Game.TILE_SIZE, cto.WorldCoordinates.y / Game.TILE_SIZE , - 0.1f);
							tk2dSprite.AddComponent(icon, spriteCollection, "menu_icon_treasure_chest");
							icon.transform.parent = newGroup.transform;
							var icons = icon.GetComponent<tk2dSprite>();
							icons.scale = new Vector3(iconSizes, iconSizes, iconSizes);
							icon.layer = LayerMask.NameToLayer("GUI");
							
							chestObjects.Add(icon);
						
							// Chests already opened start hidden. UpdateMiniMap repeats this check
							// on later enables.
							if(GameSaveData.HasOpenedChest(location))
								icon.SetActive(false);
						}
					}
					
					// Add Collectables
					for(int i = 0; i < canvasGroup.collectableTileObjectKeys.Count; i++)
					{
						var cto = canvasGroup.collectbleTileObjects[i];
						
						// Icons are created only for this one collectable type; all others are
						// skipped.
						if(cto.CollectableType == Collectables.WavingSnailHappy)
						{
							var key = canvasGroup.collectableTileObjectKeys[i];
												
							// Create the gameobject
							GameObject icon = new GameObject();
							icon.name = "Snail - " + canvasGroup.name + " - " + cto.WorldCoordinates;
							icon.AddComponent<MiniMapData>().ID = key;
							icon.transform.position = new Vector3(cto.WorldCoordinates.x / Game.TILE_SIZE, cto.WorldCoordinates.y / Game.TILE_SIZE , - 0.1f);
							tk2dSprite.AddComponent(icon, spriteCollection, "menu_icon_treasure_chest");
							icon.transform.parent = newGroup.transform;
							var icons = icon.GetComponent<tk2dSprite>();
							icons.scale = new Vector3(iconSizes, iconSizes, iconSizes);
							icon.layer = LayerMask.NameToLayer("GUI");
							
							snailObjects.Add(icon);
						
							if(GameSaveData.HasCollectedSnail(key))
								icon.SetActive(false);
						}
					}

					// Add Bosses
					for(int i = 0; i < canvasGroup.npcTileObjectKeys.Count; i++)
					{
						NPCTileObject npcto = canvasGroup.npcTileObjects[i];
						
						// Create the gameobject
						if(npcto.NPCType == EnemyNPC.OhDamnLemonGrab || npcto.NPCType == EnemyNPC.MagicManBoss || npcto.NPCType == EnemyNPC.GiantGunterBoss || npcto.NPCType == EnemyNPC.DoodleWizardBoss || npcto.NPCType == EnemyNPC.BossHudson) 
						{
							string key = canvasGroup.npcTileObjectKeys[i];
						
							GameObject icon = new GameObject();
							icon.name = "Boss - " + canvasGroup.name + " - " + npcto.WorldCoordinates;
							icon.AddComponent<MiniMapData>().ID = key;
							icon.transform.position = new Vector3(npcto.WorldCoordinates.x / Game.TILE_SIZE, npcto.WorldCoordinates.y / Game.TILE_SIZE , - 0.1f);
							tk2dSprite.AddComponent(icon, spriteCollection, "menu_icon_boss");
							icon.transform.parent = newGroup.transform;
							var icons = icon.GetComponent<tk2dSprite>();
							icons.scale = new Vector3(iconSizes, iconSizes, iconSizes);
							icon.layer = LayerMask.NameToLayer("GUI");
							
							bossObjects.Add(icon);
					
							if(GameSaveData.HasDefeatedBoss(key))
								icon.SetActive(false);
						}
					}
				}
			}
			else
			{				
				// Editor-project path: areas are the project's world sheets, and all keys are
				// built from sheet ids and tile coordinates.
				Debug.Log("Create arcade minimap");
				
				// Cache a reference to the levelbuilder 
				var levelBuilder = GameObject.Find("LevelBuilder").GetComponent<LevelBuilder>(); 
				
				// Enumerate through all the sheets for the project
				if(levelBuilder.project != null)
				{
					// The delegate runs once per sheet and builds the same root, "Group", fill and
					// outline structure as the campaign path.
					levelBuilder.project.EnumerateAllWorldSheets(
					delegate(ref HAN.Sheet sheet)
					{
						Debug.Log("Create sheet " + sheet.sheetID);
						
						// Theme.None falls back to Grasslands, so the tile takes themeColors[0]
						// instead of the white default.
						uint themeByte = sheet.themeChoices.landTheme.theme;
						Theme theme = (Theme)themeByte;
						if(theme == Theme.None)	
							theme = Theme.Grasslands;
						
						GameObject newMiniMapCanvas = new GameObject();
						newMiniMapCanvas.name = "Sheet " + sheet.sheetID + " - TileMap";
						newMiniMapCanvas.transform.parent = miniMap.transform;
						newMiniMapCanvas.layer = LayerMask.NameToLayer("GUI");
					
						MiniMapGroup mmg = newMiniMapCanvas.AddComponent<MiniMapGroup>() as MiniMapGroup;
						// This name differs from the GameObject name. MiniMapGroup compares it
						// with ArcadeGameStart.previousSheet and passes it to
						// GameSaveData.HasVisitedCanvas.
						mmg.canvasName = "Sheet-"+sheet.sheetID;
						
						sheets.Add(newMiniMapCanvas);
						
						GameObject newGroup = new GameObject();
						newGroup.name = "Group";
						newGroup.transform.parent = newMiniMapCanvas.transform;
						newGroup.layer = LayerMask.NameToLayer("GUI");

						// Sheet columns map to x and rows map to y.
						newMiniMapCanvas.transform.position = new Vector3((float)sheet.origin.column, (float)sheet.origin.row, 0f);
						tk2dBaseSprite.AddComponent<tk2dSlicedSprite>(newGroup, spriteCollection, "WhiteSquare");
						
						var sprite = newGroup.GetComponent<tk2dSlicedSprite>();
						sprite.anchor = tk2dBaseSprite.Anchor.UpperLeft;
						sprite.dimensions = new Vector3(sheet.size().columns * pixelPerMeter, sheet.size().rows * pixelPerMeter);
						sprite.color = GetColorForTheme(theme);
						
						// Add outline gameobject
						GameObject outline = new GameObject();
						outline.name = "Outline";
						outline.transform.parent = newGroup.transform;
						outline.layer = LayerMask.NameToLayer("GUI");
						outline.transform.position = new Vector3((float)sheet.origin.column, (float)sheet.origin.row, -0.05f);
						tk2dBaseSprite.AddComponent<tk2dSlicedSprite>(outline, spriteCollection, "Outline");
						sprite = outline.GetComponent<tk2dSlicedSprite>();
						sprite.anchor = tk2dBaseSprite.Anchor.UpperLeft;
						sprite.dimensions = new Vector3(sheet.size().columns * pixelPerMeter, sheet.size().rows * pixelPerMeter);
						sprite.color = GetOutlineColorForTheme(theme);

						// Add selected outline gameobject
						GameObject outlineSelected = new GameObject();
						outlineSelected.name = "OutlineSelected";
						outlineSelected.transform.parent = newGroup.transform;
						outlineSelected.layer = LayerMask.NameToLayer("GUI");
						// Centre is origin plus half the size: origin (0, 12) with size 16 by 8
						// gives (8, 8).
						outlineSelected.transform.position = new Vector3(sheet.origin.column + (sheet.size().columns / 2f), sheet.origin.row - (sheet.size().rows / 2f) , -0.05f);
						tk2dBaseSprite.AddComponent<tk2dSlicedSprite>(outlineSelected, spriteCollection, "Outline");
						sprite = outlineSelected.GetComponent<tk2dSlicedSprite>();
						sprite.anchor = tk2dBaseSprite.Anchor.MiddleCenter;
						sprite.dimensions = new Vector3(sheet.size().columns * pixelPerMeter + 60, sheet.size().rows * pixelPerMeter + 60);
						sprite.color = Color.red;
						outlineSelected.SetActive(false);
						mmg.outlineSelected = outlineSelected;

						if(theme == Theme.None)	
							theme = Theme.Grasslands;
						
						// Add Treasure Chests
						foreach(var chest in sheet.stillFeatures.treasureChests)
						{
							// For example, sheet 3 with a chest at column 5, row 7 gives "3-5-7",
							// the key checked by GameSaveData.HasOpenedChest.
							string location = "" + sheet.sheetID + "-" + chest.location.column + "-" + chest.location.row;
						
							// Create the gameobject
							GameObject icon = new GameObject();
							icon.name = "Chest - " + sheet.sheetID + " - " + location;
							icon.transform.parent = newGroup.transform;
							// Placed relative to the group, with the row negated so that larger
							// rows sit lower on the map.
							icon.transform.localPosition = new Vector3((float)chest.location.column, -(float)chest.location.row, -0.1f);
							tk2dSprite.AddComponent(icon, spriteCollection, "menu_icon_treasure_chest");
							var icons = icon.GetComponent<tk2dSprite>();
							icons.scale = new Vector3(iconSizes, iconSizes, iconSizes);
							icon.layer = LayerMask.NameToLayer("GUI");
							
							icon.AddComponent<MiniMapData>().ID = location;
							chestObjects.Add(icon);
						
							if(GameSaveData.HasOpenedChest(location))
								icon.SetActive(false);
						}
												
						// Add CheckPoints
						GameObject prefabJumpToButton =Resources.Load("Prefabs/GUI/JumpToButton") as GameObject;
						
						// Disable translations
						prefabJumpToButton.GetComponent<JumpToButton>().localizedTextScript.enabled = false;
						
						foreach(var checkPoint in sheet.stillFeatures.checkpoints)
						{	
							var checkPointColumn = checkPoint.column;
							var checkpointRow = checkPoint.row;
							
							// Not the starting point
							bool checkPointAdded = false;
							// The nested checks compare sheet id, column and row with the
							// project's start, then with its end. A match sets checkPointAdded,
							// and that checkpoint gets no icon.
							if(levelBuilder.project.StartingLocation().sheetID == sheet.sheetID)
								if(levelBuilder.project.StartingLocation().sheetLocation.column == checkPointColumn)
									if(levelBuilder.project.StartingLocation().sheetLocation.row == checkpointRow)
										checkPointAdded = true;
						
							// Not the ending point
							if(levelBuilder.project.EndingLocation().sheetID == sheet.sheetID)
								if(levelBuilder.project.EndingLocation().sheetLocation.column == checkPointColumn)
									if(levelBuilder.project.EndingLocation().sheetLocation.row == checkpointRow)
										checkPointAdded = true;
																						
							if(!checkPointAdded)
							{
								// Same key format as chests; the char '-' is appended as text,
								// giving for example "3-5-7".
								var key = "" + sheet.sheetID + "-" + checkPoint.column + '-' + checkPoint.row; 
								GameObject icon = new GameObject();
								icon.name = "CheckPoint-" + key;
								icon.transform.parent = newGroup.transform;
								icon.transform.localPosition = new Vector3((float)checkPoint.column, -(float)checkPoint.row, -0.1f);
								tk2dSprite.AddComponent(icon, spriteCollection, "menu_icon_checkpoint");
								var icons = icon.GetComponent<tk2dSprite>();
								icons.scale = new Vector3(iconSizes, iconSizes, iconSizes);
								icon.layer = LayerMask.NameToLayer("GUI");
								
								checkPointObjects.Add(icon);
						
								if(createJumpToButtons)
								{									
									GameObject jumpToButton = Instantiate(prefabJumpToButton) as GameObject;
									jumpToButton.transform.parent = icon.transform;
									jumpToButton.transform.localPosition = new Vector3(0,5,0);
									jumpToButton.transform.localScale = new Vector3(3,3,3);
									jumpToButton.GetComponent<JumpToButton>().checkPointID = key;
									jumpToButton.SetActive(true);
								}
							}
						}					
					}
					);
				}
				
			} 
		
			// Scaling the group last shrinks all the world positions set above together.
			miniMap.transform.localScale = new Vector3(mapScale, mapScale, mapScale);
			
			
			// Starts the group at its parent's origin; MiniMapGroup may then shift it to centre
			// the current area.
			miniMap.transform.localPosition = Vector3.zero;
			
		} // Create Minimap
		
		// Each frame, the finger's movement since the last frame is scaled and added to the group
		// position.
		if(touchedDown)
		{
			// Move the minimap groups around
			var moveFinger = Vector3.zero;
			var finger = Input.GetTouch(0);
			moveFinger = new Vector3(finger.position.x, finger.position.y, 0f );

			// Make sure the drag speed is relative to the screensize
			var screenFactor = Screen.height / 768f; 
			
			var move = startDownPosition - moveFinger;
			move = new Vector3(-move.x * (moveFactor / screenFactor), -move.y * (moveFactor / screenFactor), 0);
			
			miniMapTrans.localPosition += move;
	
			// Save the finger position
			startDownPosition =  moveFinger;
		}
	}
	
	private void UpdateMiniMap()
	{
		if(!createMiniMap)
		{			
			var activeCharacter = BadServiceLocator.GetHotSwapWheel().activeCharacter;
			
			if(activeCharacter)
			{
				var playerPos = activeCharacter.transform.position;
				
				// Resetting the scale fixes a problem with the translation of the position
				miniMap.transform.localScale = new Vector3(1f, 1f, 1f);
				
				// The drag offset is saved and restored, so a refresh keeps the player's scroll
				// position.
				var savedPosition = miniMap.transform.localPosition;
				miniMap.transform.position = Vector3.zero; // Fix
				
				playerHead.transform.localPosition = new Vector3(playerPos.x / Game.TILE_SIZE, playerPos.y / Game.TILE_SIZE, -0.12f);
			
				miniMap.transform.localScale = new Vector3(mapScale, mapScale, mapScale);
				
				miniMap.transform.localPosition = savedPosition;
			}
			
			// Items are only hidden here, never shown again. Objects without MiniMapData are
			// ignored.
			foreach (GameObject chest in chestObjects) 
			{
				if(chest.GetComponent<MiniMapData>() != null)
					if(GameSaveData.HasOpenedChest(chest.GetComponent<MiniMapData>().ID))
						chest.SetActive(false);
			}
			
			foreach (GameObject boss in bossObjects) 
			{			
				if(boss.GetComponent<MiniMapData>() != null)
					if(GameSaveData.HasDefeatedBoss(boss.GetComponent<MiniMapData>().ID))
						boss.SetActive(false);
			}
			
			foreach (GameObject snail in snailObjects) 
			{
				if(snail.GetComponent<MiniMapData>() != null)
					if(GameSaveData.HasCollectedSnail(snail.GetComponent<MiniMapData>().ID))
						snail.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Themes not listed, including None, get opaque white.
	/// </summary>
	private Color GetColorForTheme(Theme theme)
	{
		switch(theme){
		case Theme.Grasslands:
			return themeColors[0];
		
		case Theme.IceKingdom:
			return themeColors[1];
			
		case Theme.CandyKingdom:
			return themeColors[2];
		
		case Theme.Dungeon:
			return themeColors[3];
		
		case Theme.Nightosphere:
			return themeColors[4];
		
		case Theme.DoodleKingdom:
			return themeColors[5];
		
		default:
			return new Color(1,1,1,1);		
		}
	}
	
	private Color GetOutlineColorForTheme(Theme theme)
	{
		switch(theme){
		case Theme.Grasslands:
			return themeOutlineColors[0];
		
		case Theme.IceKingdom:
			return themeOutlineColors[1];
			
		case Theme.CandyKingdom:
			return themeOutlineColors[2];
		
		case Theme.Dungeon:
			return themeOutlineColors[3];
		
		case Theme.Nightosphere:
			return themeOutlineColors[4];
		
		case Theme.DoodleKingdom:
			return themeOutlineColors[5];
		
		default:
			return new Color(1,1,1,1);		
		}
	}
	
	#region Control mouse/touch input
	/// <summary>
	/// Handles the on down.
	/// </summary>
	void HandleOnDown()
	{		
		// Starts a drag from touch 0's current position. Update reads the same touch each frame
		// until an up or release event.
		touchedDown = true;
		var finger = Input.GetTouch(0);
		startDownPosition = new Vector3(finger.position.x, finger.position.y, 0f );
	}
	
	/// <summary>
	/// Handles the on release.
	/// </summary>
	void HandleOnRelease()
	{
		// Release and up both end the drag.
		touchedDown = false;
	}
	
	/// <summary>
	/// Handles the on up.
	/// </summary>
	void HandleOnUp()
	{
		touchedDown = false;
	}
	#endregion Control mouse/touch input	
}
