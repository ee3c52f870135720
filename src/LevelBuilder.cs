/*
 * Turns a HAN project's sheets into scene objects for play and for the editor's tile views.
 * initForGameplay rebuilds every sheet, then places the player and activates the ArcadeGameStart.
 * Each sheet goes through initSheet: LoadLandMass builds the still features, and then each moving
 * land mass gets its own build, so a sheet owns one or more tilemap roots recorded in tileMaps
 * under its sheet ID. LoadLandMass walks the grid and every feature list and asks ATBuilder, or
 * tileForType for terrain, for an object. It places each one at column * tileWidth, row *
 * -tileWidth under the holder it just made. Theme and variant edits write into the project's sheet
 * data and then rebuild only the touched sheets, while config overlays and tile highlights are
 * found through the first root in each sheet's tileMaps list.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class LevelBuilder : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to whichever LevelBuilder woke last, so with several in a scene only one is
	/// reachable through it.
	/// </summary>
	public static LevelBuilder instance;
	/// <summary>
	/// Source of every sheet, location and theme read in this class; only the config toggles check
	/// it for null, so it must be assigned before any build or reload.
	/// </summary>
	public HANProject project;
	public GameObject pageController; // Our PageController object
	/// <summary>
	/// Fetched once in Awake; stays null when pageController is unassigned.
	/// </summary>
	PPEditorController pageControllerComponent; // Our PageController object reference
	/// <summary>
	/// When unassigned, each tilemap root stays at the scene root with its default scale instead of
	/// being reparented here.
	/// </summary>
	public GameObject targetParent; // Our TileMap's parent object...which should be in the scene
	/// <summary>
	/// Reassigned on every LoadLandMass call, so after a sheet loads it holds the root built last,
	/// which is a moving land mass's root whenever the sheet has any.
	/// </summary>
	public GameObject TileMap; // Our root GameObject for the tile map
	public GameObject Player; // Our player GameObject
	/// <summary>
	/// Optional for building, but initGameplay only places the player and starts play when this is
	/// assigned.
	/// </summary>
	public ArcadeGameStart gameStarterArcade;
	public GameObject indicatorPrefab; // The prefab for our over-the-tile indicator
	/// <summary>
	/// Fetched in Awake; AddIndicatorSpriteToBatch copies its name, scale, sprite ID and collection
	/// into each batched copy, so indicatorPrefab needs a tk2dSprite.
	/// </summary>
	tk2dSprite indicatorSprite; // The sprite used to create the indicators
	/// <summary>
	/// Non-null only while initSheet runs: it is recreated at the start of each sheet and set back
	/// to null at the end.
	/// </summary>
	List<tk2dBatchedSprite> indicatorSpritesForBatching; // A list of our indicator sprites
	
	GameObject configContainer; // The game object that holds our little config overlay object

	// The activeSheet's tiles are held in a parent holder named sheetPlatformTiles
	public HAN.Sheet activeSheet;
	/// <summary>
	/// Replaced on every LoadLandMass call with that call's own "Static Tiles Holder".
	/// </summary>
	GameObject sheetPlatformTiles; // Static tiles which belong to the current sheet
	GameObject sheetPlatformOverlays;
	/// <summary>
	/// Created fresh by initWorld and null before it, so reloads and the config toggles need
	/// initWorld to have run. Index 0 of each list is the still-features root, because initSheet
	/// loads those before any moving land mass.
	/// </summary>
	public Dictionary<int,  List<GameObject>> tileMaps; // A dictionary of the sheets and their tilemaps (gameobjects)
	public Dictionary<int, bool> sheetsToUpdate; // A dictionary to use for tracking sheets marked as "dirty"
	/// <summary>
	/// Every object LoadLandMass places is parented here, and LoadMovingLandMass also depends on it
	/// still pointing at the holder its own LoadLandMass call just made.
	/// </summary>
	Transform currentSheetStaticTilesHolder;
	
	// Checkpoints, warps and barriers are in a flattened (level-wide) structure for quick info lookups
	public List<PPEditorTileCheckpoint> levelCheckpoints;
	public List<PPEditorTilePortalInfo> levelPortals;
	public List<PPEditorTileBarrier> levelBarriers;
	/// <summary>
	/// Instantiated by HighlightTile under a root's "Overlay Tiles Holder"; UnhighlightTiles
	/// destroys those copies.
	/// </summary>
	public GameObject prefabTileHighlight; // Highlights the current tile being hovered over

	/// <summary>
	/// World-unit size of one grid cell: column c sits at x = c * tileWidth and row r at y = -r *
	/// tileWidth inside a holder, so cell (3, 2) lands at about (8.0, -5.33).
	/// </summary>
	public float tileWidth = Game.TILE_SIZE;
	
	/// <summary>
	/// Runs before any build call can be made on this component, so the singleton, cached
	/// components and level lists exist first; tileMaps is left null here and only initWorld
	/// creates it.
	/// </summary>
	void Awake()  
	{
		instance = this;
		
		// Get our page controller component so we don't have to do it every time we move
		if (pageController != null)
		{
			// Cached so later lookups don't repeat GetComponent.
			pageControllerComponent = pageController.GetComponent<PPEditorController>();
		}
		
		// Get our indicator sprite
		if (indicatorPrefab != null)
		{
			// Left null when the prefab has no tk2dSprite.
			indicatorSprite = indicatorPrefab.GetComponent<tk2dSprite>();
		}
		
		// Create our  flattened data structures for checkpoints, warps and barriers
		levelCheckpoints = new List<PPEditorTileCheckpoint>();
		levelPortals = new List<PPEditorTilePortalInfo>();
		levelBarriers = new List<PPEditorTileBarrier>();
		sheetsToUpdate = new Dictionary<int, bool>() as Dictionary<int, bool>;

	}

	// Use this for initialization
	void Start ()  
	{

	}
	
	/// <summary>
	/// Destroys every tilemap root recorded for the sheet, empties its list, then rebuilds the
	/// sheet from the project's current data, which is where theme and variant edits have already
	/// been written. tileMaps must exist, meaning initWorld has run, or the ContainsKey call throws
	/// on null.
	/// </summary>
	private void ReloadSheetWithID(int sheetID)  
	{
		// Destroy old tilemaps for this sheet
		if (tileMaps.ContainsKey(sheetID))
		{
			List<GameObject> holders = tileMaps[sheetID];
			
			foreach (GameObject holder in holders)
			{
				// Each root is the parent of its holders and placed objects, so destroying the
				// root removes all of them; Unity defers the destroy to the end of the frame, so
				// the old objects stay visible until then.
				GameObject.Destroy(holder);
			}
			
			// A fresh list drops the destroyed roots, so index 0 becomes the still-features root
			// of the rebuild once LoadLandMass appends it.
			tileMaps[sheetID] = new List<GameObject>();
		}
		
		// Reload this sheet with its original theme choices (those are stored in the sheet data)
		initSheet(project.SheetWithID(sheetID));
	}
	
	/// <summary>
	/// Enables the MeshRenderer on the "Config Object Container" child of each sheet's first
	/// tilemap root. Sheets with no entry, an empty list or a destroyed first root are skipped
	/// silently, while a root without that child logs an error. When project is set, tileMaps must
	/// already be built.
	/// </summary>
	public void ShowConfigIndicators()  
	{
		if (project != null)
		{
			// EnumerateAllSheets hands each sheet by ref; the body only reads its sheetID.
			project.EnumerateAllSheets(delegate(ref HAN.Sheet sheet) {

				// Make any config indicators visible for this sheet, if they already exist
				if (tileMaps.ContainsKey(sheet.sheetID) && (tileMaps[sheet.sheetID].Count > 0) && (tileMaps[sheet.sheetID][0] != null))
				{
					Transform configObjectTransform = null;
					
					if ((tileMaps[sheet.sheetID].Count() > 0) && (tileMaps[sheet.sheetID][0] != null))
					{
						// Transform.FindChild looks only among the root's direct children for this
						// exact name.
						configObjectTransform = tileMaps[sheet.sheetID][0].transform.FindChild("Config Object Container");
					}
					
					GameObject configContainer = null;
					
					if (configObjectTransform != null)
					{
						configContainer = configObjectTransform.gameObject;
					}
					
					// Allow updating the config "opacity" of a sheet
					if (configContainer != null)
					{
						MeshRenderer renderer = configContainer.GetComponent<MeshRenderer>();
						if (renderer != null)
						{
							// Only the renderer is switched; the container object and its children
							// stay active either way.
							renderer.enabled = true;
						}
					}
					else
					{
						Debug.LogError("No Config container for sheet with id " + sheet.sheetID);
					}
				}
			});
		}
	}
	
	/// <summary>
	/// Disables the same renderer that ShowConfigIndicators enables, with the same skip rules and
	/// the same error for a root that lacks the container.
	/// </summary>
	public void HideConfigIndicators()  
	{
		if (project != null)
		{
			project.EnumerateAllSheets(delegate(ref HAN.Sheet sheet) {
				
				// Hide any config indicators for this sheet, if they already exist
				if (tileMaps.ContainsKey(sheet.sheetID) && (tileMaps[sheet.sheetID].Count > 0) && (tileMaps[sheet.sheetID][0] != null))
				{
					Transform configObjectTransform = tileMaps[sheet.sheetID][0].transform.FindChild("Config Object Container");
					GameObject configContainer = null;
					
					if (configObjectTransform != null)
					{
						configContainer = configObjectTransform.gameObject;
					}
					
					// Allow updating the config "opacity" of a sheet
					if (configContainer != null)
					{
						MeshRenderer renderer = configContainer.GetComponent<MeshRenderer>();
						if (renderer != null)
						{
							renderer.enabled = false;
						}
					}
					else
					{
						Debug.LogError("No Config container for sheet with id " + sheet.sheetID);
					}
				}
			});
		}
	}
	
	/// <summary>
	/// Order matters: every sheet is built first, so positions and tileMaps exist before the player
	/// is placed and play starts.
	/// </summary>
	public void initForGameplay()  
	{
		// Init our world
		initWorld();
		
		// Init our gameplay
		initGameplay();
	}

	/// <summary>
	/// Only deactivates the starter; the built sheets stay in the scene and in tileMaps. There is
	/// no null check here, so gameStarterArcade must be assigned.
	/// </summary>
	public void deinitFromGameplay()  
	{
		gameStarterArcade.Deactivate();
	}
	
	/// <summary>
	/// Without an assigned starter nothing happens, leaving the level built but not started.
	/// </summary>
	void initGameplay()  
	{
		if (gameStarterArcade != null)
		{
			// initPlayer runs first so SpawnPosition and StartingCharacter are in place before
			// Activate is called.
			initPlayer(gameStarterArcade);
			gameStarterArcade.Activate();
		}
	}
	
	/// <summary>
	/// Converts the project's gameplay start, a sheet ID plus a grid cell, into a spawn position
	/// using the same cell size as LoadLandMass.
	/// </summary>
	void initPlayer(ArcadeGameStart gameStarter)  
	{
		HAN.WorldLocation hanStartingLocation = project.StartingLocationForGameplay();
		// Origin is stored in grid cells on the sheet found by the start's sheet ID.
		HAN.Sheet sheetWithStartingLocation = project.SheetWithID(hanStartingLocation.sheetID);
		// Rows here count upward as positive, matching how LoadLandMass places each tilemap root
		// at the sheet origin.
		Vector2 sheetOrigin = new Vector2(sheetWithStartingLocation.origin.column * tileWidth, sheetWithStartingLocation.origin.row * tileWidth);
		// Example: origin column 10, row 4 and start cell column 2, row 3 give x = 12 * tileWidth
		// ≈ 32.0 and y = (4 - 2) * tileWidth ≈ 5.33. The row - 1 puts the spawn one cell higher
		// than LoadLandMass places a tile in that row.
		Vector3 playersStartingLocation = new Vector3(sheetOrigin.x + (hanStartingLocation.sheetLocation.column * tileWidth), sheetOrigin.y - ((hanStartingLocation.sheetLocation.row - 1) * tileWidth), 0);
		// Written to the static field on ArcadeGameStart, not to the gameStarter instance passed
		// in.
		ArcadeGameStart.SpawnPosition = playersStartingLocation;
		// Get our starting character
		HAN.HeroType hanCharacter = project.GetStartingCharacter();
		// HeroCharacterHANToMireNix turns UNSET or any unlisted hero into CharacterName.Finn.
		gameStarter.StartingCharacter = HeroCharacterHANToMireNix(hanCharacter);
	}
	
	/// <summary>
	/// Casts the stored number to Theme and returns its member name; a number with no matching
	/// member comes back as its digits, which is how enum ToString behaves.
	/// </summary>
	string StyleThemeToString(uint theme)  
	{
		return ((Theme)theme).ToString();
	}
	
	/// <summary>
	/// Same rule as StyleThemeToString, applied to Variant.
	/// </summary>
	string StyleChoiceToString(uint choice)  
	{
		return ((Variant)choice).ToString();
	}
	
	/// <summary>
	/// Any sheetIDOverride other than -1 rebuilds only that sheet and ignores sheetIds, which may
	/// then be null; otherwise each listed ID is rebuilt in list order. Example: ([2, 5], 7)
	/// rebuilds only sheet 7, while ([2, 5]) rebuilds sheet 2 and then sheet 5.
	/// </summary>
	public void UpdateSheetsWithIds(List<int> sheetIds, int sheetIDOverride = -1)  
	{
		if (sheetIDOverride != -1)  
		{
			ReloadSheetWithID(sheetIDOverride);
		}  
		else
		{
			foreach(int id in sheetIds)  
			{
				ReloadSheetWithID(id);
			}
		}
	}

	/// <summary>
	/// Writes the land theme into each listed sheet's saved data first and rebuilds afterward, so
	/// ReloadSheetWithID reads the new theme.
	/// </summary>
	public void updateSheets_WithTheme(List<int> sheetIds, uint themeChoice)  
	{
		foreach(int id in sheetIds)  
		{
			// Writes go through the delegate's ref parameter to the sheet the project hands in.
			project.ModifySheetWithID(id, delegate(ref HAN.Sheet theSheet)  
			{
				theSheet.themeChoices.landTheme.theme = themeChoice;

				// A variant of 0 is raised to 1, so a theme change always leaves a nonzero choice;
				// an existing nonzero choice is kept.
				if (theSheet.themeChoices.landTheme.choice == 0u)
				{
					theSheet.themeChoices.landTheme.choice = 1u;
				}
			}, true);
		}
		
		// A single rebuild pass runs after all writes, so each sheet reloads once with its final
		// values.
		UpdateSheetsWithIds(sheetIds);
	}
	
	/// <summary>
	/// Same two steps as updateSheets_WithTheme, but only the variant is written and a value of 0
	/// is stored as given.
	/// </summary>
	public void updateSheets_WithChoice(List<int> sheetIds, uint themeChoice)  
	{
		foreach(int id in sheetIds)  
		{
			project.ModifySheetWithID(id, delegate(ref HAN.Sheet theSheet)  
			{
				theSheet.themeChoices.landTheme.choice = themeChoice;
			}, true);
		}
		
		UpdateSheetsWithIds(sheetIds);
	}
	
	/// <summary>
	/// Builds Resources folder paths from the sheet's theme name and picks a folder for each key in
	/// tiles. The terrain folder is the default, and a key listed in one of the name arrays is sent
	/// to that category's folder instead. With theme 0 the dictionary's own object is used rather
	/// than loading one.
	/// </summary>
	void initTheme(HAN.Sheet sheet)  
	{
		Dictionary<string, GameObject> tiles = new Dictionary<string, GameObject>();

		// For a terrain key k the path reads Prefabs/Environments/<Theme name>/Terrain/0/k, since
		// an enum member's ToString is its name.
		string newTilesFolder = "Prefabs/Environments/" + StyleThemeToString(sheet.themeChoices.landTheme.theme) + "/" + TileType.Terrain.ToString() + "/" + "0" + "/";
		string hazardTilesFolder = "Prefabs/Environments/" + StyleThemeToString(sheet.themeChoices.landTheme.theme) + "/" + TileType.Hazard.ToString() + "/";
		string charactersFolder = "Prefabs/Characters/";
		string interactablesFolder = "Prefabs/Interactables/";
		string pickupsFolder = "Prefabs/Interactables/Pickups/";

		// These arrays steer a key out of the terrain folder; of the four, only the interactables
		// list has an entry.
		string[] hazardTileNames = new string[]{};
		string[] characterTileNames = new string[]{};
		string[] interactablesTileNames = new string[]{TileClassification.barrier_locked_dinky.ToString()};
		string[] pickupsTileNames = new string[]{};

		GameObject tile = null;

		foreach(KeyValuePair<string, GameObject> kvp in tiles)  
		{
			if (sheet.themeChoices.landTheme.theme == 0u)  
			{
				tile = kvp.Value;
			}  
			else
			{
				// The checks run in hazard, character, interactable, pickup order, so the first
				// list that holds the key decides the folder.
				string loadFolderPath = newTilesFolder + kvp.Key;

				if (hazardTileNames.Contains(kvp.Key))
				{
					loadFolderPath = hazardTilesFolder + kvp.Key;
				}
				else if (characterTileNames.Contains(kvp.Key))
				{
					loadFolderPath = charactersFolder + kvp.Key;
				}
				else if (interactablesTileNames.Contains(kvp.Key))
				{
					loadFolderPath = interactablesFolder + kvp.Key;
				}
				else if (pickupsTileNames.Contains(kvp.Key))
				{
					loadFolderPath = pickupsFolder + kvp.Key;
				}

				try  
				{
					// Any exception from loading is caught and ignored; when one occurs, tile
					// keeps its previous value.
					tile = Resources.Load<GameObject>(loadFolderPath);
				}
				catch {}
			}
		}
	}
	
	/// <summary>
	/// Does the same reset and full rebuild as initWorld.
	/// </summary>
	void initWorldWithAllSheets()  
	{
		tileMaps = new Dictionary<int, List<GameObject>>(); // Make sure our map lookup isn't null
		// The level-wide lists are emptied so a rebuild does not carry entries over from an
		// earlier build.
		levelCheckpoints.Clear();
		levelPortals.Clear();
		levelBarriers.Clear();

		HAN.Sheet currentSheet = project.StartingSheet();
		// activeSheet starts as the project's starting sheet, whichever sheet is enumerated first.
		activeSheet = currentSheet;

		// Parse all of our sheets
		project.EnumerateAllSheets(delegate(ref HAN.Sheet sheet) {

			initSheet(sheet);

		});
	}
	
	/// <summary>
	/// Replaces tileMaps, empties the level-wide lists, records the starting sheet as activeSheet,
	/// then builds every sheet in the project's enumeration order.
	/// </summary>
	void initWorld()  
	{
		tileMaps = new Dictionary<int, List<GameObject>>(); // Make sure our map lookup isn't null
		levelCheckpoints.Clear();
		levelPortals.Clear();
		levelBarriers.Clear();
		
		HAN.Sheet currentSheet = project.StartingSheet();
		activeSheet = currentSheet;
		
		// Parse all of our sheets
		project.EnumerateAllSheets(delegate(ref HAN.Sheet sheet) {
			
			initSheet(sheet);

		}
		);
	}
	
	/// <summary>
	/// Builds one sheet: the still features first, then each moving land mass, so the first root
	/// LoadLandMass adds to tileMaps for this sheet is always the still-features root. The
	/// indicator batch list exists only for the duration of this call.
	/// </summary>
	void initSheet(HAN.Sheet sheet)  
	{
		// Theme resolution runs before any object is created for the sheet.
		initTheme(sheet);
		
		indicatorSpritesForBatching = new List<tk2dBatchedSprite>();
		
		// The returned list isn't kept; the objects stay reachable through the sheet's tilemap
		// root.
		List<GameObject> landMasses = LoadLandMass(sheet);

		// Parse and add moving land masses
		if (sheet.movingLandMasses != null)
		{
			// Each moving land mass gets its own tilemap root and moving platform; a null list
			// means the sheet has none.
			foreach (HAN.MovingLandMass movingLandMass in sheet.movingLandMasses)
			{
				LoadMovingLandMass(movingLandMass, sheet);
			}
		}
		
		indicatorSpritesForBatching = null;
	}
	
	// This just loads the sheet at its root level...whole sheet...
	List<GameObject> LoadLandMass(HAN.Sheet sheet)  
	{
		// Takes the overload's defaults: whole extent, index 0 and no offsets.
		return LoadLandMass(sheet.stillFeatures, sheet);
	}

	/// <summary>
	/// Passes the whole land mass, with left and top at 0 and width and height at -1 (no window),
	/// along with the given offsets.
	/// </summary>
	List<GameObject> LoadLandMassWithOffset(HAN.LandMass landMass, HAN.Sheet sheet, int columnOffset, int rowOffset)  
	{ return LoadLandMass(landMass, sheet, 0, 0, -1, -1, 0, columnOffset, rowOffset); }
	
	// Loads a subsection of the landmass...
	List<GameObject> LoadLandMass(HAN.LandMass landMass, HAN.Sheet sheet, int left = 0, int top = 0, int width = -1, int height = -1, int index = 0, int columnOffset = 0, int rowOffset = 0)  
	{
		// Builds one tilemap root at the sheet origin, with a "Static Tiles Holder" child that
		// receives every object. Only cells in the window from (left, top) up to the clamped end
		// are built; a width or height below 0 means to the edge. Grid tiles come first, then each
		// feature list with the same window test, and the objects collected in tilesCreated are
		// returned so LoadMovingLandMass can hand them to its platform.
		List<GameObject> tilesCreated = new List<GameObject>();
		// Create our tilemap object
		TileMap = new GameObject();
		Transform TileMapTransform = TileMap.transform;

		// The first call for a sheet creates its list; later calls for the same sheet, from moving
		// land masses, append to it.
		if (!tileMaps.ContainsKey(sheet.sheetID))  
		{
			tileMaps[sheet.sheetID] = new List<GameObject>();
		}
		
		// A just-created object can't already be in the list, so every call adds exactly one root.
		if (!tileMaps[sheet.sheetID].Contains(TileMap))  
		{
			tileMaps[sheet.sheetID].Add(TileMap);
		}

		// Unity's bool conversion on a GameObject is false when it is unassigned or destroyed.
		if (targetParent)  
		{
			TileMapTransform.parent = targetParent.transform;
			TileMapTransform.localScale = Vector3.one;
		}

		// Every root of a sheet gets this same name, moving land mass roots included.
		TileMap.name = "Sheet " + sheet.sheetID + " - TileMap";
		// Set the position of our tilemap...
		TileMapTransform.localPosition = new Vector3(sheet.origin.column * tileWidth, sheet.origin.row * tileWidth, 0);
		
		// Parse the platforms
		sheetPlatformTiles = new GameObject();
		sheetPlatformTiles.transform.parent = TileMapTransform;
		sheetPlatformTiles.transform.localScale = Vector3.one;
		sheetPlatformTiles.name = "Static Tiles Holder";
		// Every later placement in this method parents to this field, so it has to be set before
		// the first object is created.
		currentSheetStaticTilesHolder = sheetPlatformTiles.transform;
		currentSheetStaticTilesHolder.localPosition = Vector3.zero;
		
		
		// Limit our width and height...
		int tilesToParseWidth;
		if (width < 0)  
		{
			tilesToParseWidth = landMass.size().columns;
		}
		else
		{
			// The end column is exclusive and clamped to the land mass: left 2 and width 5 on a
			// 6-column mass give 6, so columns 2 to 5 are built.
			tilesToParseWidth = Mathf.Clamp(left + width, 0, landMass.size().columns);
		}

		int tilesToParseHeight;
		if (height < 0)  
		{
			tilesToParseHeight = landMass.size().rows;
		}
		else
		{
			// Same rule for rows: top 1 and height 10 on a 4-row mass give an end of 4, so rows 1
			// to 3 are built.
			tilesToParseHeight = Mathf.Clamp(top + height, 0, landMass.size().rows);
		}
		
		// This is to properly create the ground colliders...they do get deleted below...
		GameObject groundContainer = NGUITools.AddChild(sheetPlatformTiles);
		Transform groundContainerTransform = groundContainer.transform; 

		// Walks columns on the outside and rows on the inside, starting at the window's corner;
		// cells at or beyond the clamped end are never read.
		for (int i = left; i < tilesToParseWidth; i ++) 
		{
			for (int j = top; j < tilesToParseHeight; j ++)  
			{
				// Skip tiles that are empty
				if (landMass.TileAtColumnRow(i,  j) != HAN.Tile.Empty && landMass.TileAtColumnRow(i,  j) != HAN.Tile.TEMP1)
				{
					HAN.Tile type = landMass.TileAtColumnRow(i,  j);
					
					GameObject tileAT = null;

					
					// Spike tiles are built through the spike or wall-spike factories, and every
					// other tile falls through to tileForType. The HAN corner and edge names are
					// paired with classifications here exactly as tileForType pairs them
					// (Right_Top with topLeftCorner, Gap_Right with leftEdge), so the two tables
					// must be edited together.
					switch (type)  
					{
					case HAN.Tile.SpikedTip_Down: 
						// Wall spikes take a direction instead of a classification, and
						// tileForType has no case for these four tiles.
						tileAT = ATBuilder.CreateWallSpike((Theme)sheet.themeChoices.landTheme.theme, EmitDirection.Down);
						break;
					case HAN.Tile.SpikedTip_Up:
						tileAT = ATBuilder.CreateWallSpike((Theme)sheet.themeChoices.landTheme.theme, EmitDirection.Up);
						break;
					case HAN.Tile.SpikedTip_Right:
						tileAT = ATBuilder.CreateWallSpike((Theme)sheet.themeChoices.landTheme.theme, EmitDirection.Right);
						break;
					case HAN.Tile.SpikedTip_Left:
						tileAT = ATBuilder.CreateWallSpike((Theme)sheet.themeChoices.landTheme.theme, EmitDirection.Left);
						break;
						
					case HAN.Tile.Spikes_Corner_Right_Top: 
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_topLeftCorner);
						break;
					case HAN.Tile.Spikes_Gap_Top:
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_topEdge);
						break;
					case HAN.Tile.Spikes_Corner_Left_Top:
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_topRightCorner);
						break;
					case HAN.Tile.Spikes_Gap_Right:
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_leftEdge);
						break;
						
						
					case HAN.Tile.Spikes_Single: 
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_center);
						break;
						
						
					case HAN.Tile.Spikes_Gap_Left:
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_rightEdge);
						break;
						
						
					case HAN.Tile.Spikes_Corner_Right_Bottom:
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_bottomLeftCorner);
						break;
					case HAN.Tile.Spikes_Gap_Bottom:
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_bottomEdge);
						break;
					case HAN.Tile.Spikes_Corner_Left_Bottom:
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_bottomRightCorner);
						break;
						
						
					case HAN.Tile.Spikes_GrowDown_Tip:
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_topCap);
						break;
					case HAN.Tile.Spikes_GrowDown_Segment:
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_vertical);
						break;
						
						
						
					case HAN.Tile.Spikes_GrowUp_Tip:
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_bottomCap);
						break;
						
						
						
						
					case HAN.Tile.Spikes_GrowLeft_Tip:
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_leftCap);
						break;
					case HAN.Tile.Spikes_GrowLeft_Segment:
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_horizontal);
						break;
						
						
					case HAN.Tile.Spikes_GrowRight_Tip:
						
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.spike_hazard_rightCap);
						break;
					case HAN.Tile.Spikes:
						tileAT = ATBuilder.CreateSpike((Theme)sheet.themeChoices.landTheme.theme, TileClassification.hazard_standardSpike);
						break;
						
				default:  
						break;
					}
					
					// Null here means either a tile the switch didn't handle or a spike factory
					// that returned nothing; both get a second try as a terrain tile.
					if (tileAT == null)  
					{
						tileAT = tileForType(type, (Theme)sheet.themeChoices.landTheme.theme, (Variant)sheet.themeChoices.landTheme.choice);
					}
					
					if (tileAT != null)  
					{
						tilesCreated.Add(tileAT);
						tileAT.transform.parent = currentSheetStaticTilesHolder;
						tileAT.transform.localScale = Vector3.one;
						// Rows grow downward inside the holder: cell (3, 2) lands at about (8.0,
						// -5.33).
						tileAT.transform.localPosition = new Vector3(i * tileWidth, j * - tileWidth, 0);
					}
					
				}
			}
			
		}
		
		// Parse checkpoints
		if (landMass.checkpoints != null)
		{
			for (int i = 0; i < landMass.checkpoints.Count; i++)
			{
				HAN.GridLocation tileLocation = landMass.checkpoints[i];
				int tileColumn = tileLocation.column;
				int tileRow = tileLocation.row;
				
				// Feature locations pass from left and top up to and including the clamped end,
				// one step further than the grid loop above reaches; the same test repeats for
				// each feature list below.
				if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
				{
					continue;
				}
				
				// Check to see if this checkpoint matches up with the player starting location or ending
				bool skipIt = false;
				
				// Starting
				if (project.StartingLocation().sheetID == sheet.sheetID)
				{
					// The start and end checks use StartingLocation and EndingLocation, not the
					// gameplay start that initPlayer reads.
					HAN.WorldLocation startingLocation = project.StartingLocation();
					
					if (startingLocation.sheetLocation.column == tileColumn && startingLocation.sheetLocation.row == tileRow)
					{
						// The start cell gets no checkpoint object.
						skipIt = true;
					}
				}
				
				// Ending...
				if (project.EndingLocation().sheetID == sheet.sheetID)
				{
					HAN.WorldLocation endingLocation = project.EndingLocation();
					
					if (endingLocation.sheetLocation.column == tileColumn && endingLocation.sheetLocation.row == tileRow)
					{
						// The end cell gets the end point built below instead of a checkpoint.
						skipIt = true;
					}
				}
				
				if (!skipIt)
				{
					
					GameObject tileAT = ATBuilder.CreateCheckpoint((Theme)sheet.themeChoices.landTheme.theme);
					
					if (tileAT != null)  
					{
						tilesCreated.Add(tileAT);
						tileAT.transform.parent = currentSheetStaticTilesHolder;
						tileAT.transform.localScale = Vector3.one;
						tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * - tileWidth, 0);
						// The ID format is sheet-column-row, so sheet 3, column 5, row 2 gives
						// "3-5-2".
						tileAT.AddComponent<GUID>().ID = "" + sheet.sheetID + "-" + tileColumn + "-" + tileRow;
					}
				}
				
			}
		}
		
		// Parse player end point
		if (project.EndingLocation().sheetID == sheet.sheetID)
		{
			// Only the sheet whose ID matches the project's ending location builds the end point.
			HAN.GridLocation tileLocation = project.EndingLocation().sheetLocation;
			int tileColumn = tileLocation.column;
			int tileRow = tileLocation.row;
			
			if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
			{
				// The empty branch skips an end point outside the window.
				;
			}
			else
			{
				GameObject tileAT = ATBuilder.CreateEndPoint((Theme)sheet.themeChoices.landTheme.theme);
				
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * - tileWidth, 0);
				}

	}
		}
		
		// Parse waving snail
		if  (landMass.wavingSnail.present == HAN.Present.Present)  
		{
			
			// Only a snail marked Present is built, and each land mass holds at most one.
			HAN.OptionalItem snail = landMass.wavingSnail;
			
			int tileColumn = snail.location.column;
			int tileRow = snail.location.row;
			
			if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
			{
				;
			}
			else
			{
				GameObject tileAT = ATBuilder.CreateWavingSnail((Theme)sheet.themeChoices.landTheme.theme, 0);
				
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					// Removing the "(Clone)" suffix that Unity adds to instantiated objects leaves
					// the bare prefab name.
					tileAT.name = tileAT.name.Replace("(Clone)", string.Empty);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * - tileWidth, 0);
					tileAT.AddComponent<GUID>().ID = "" + sheet.sheetID + "-" + tileColumn + "-" + tileRow;
				}
			}
		}
		
		// Parse minor keys....
		if (landMass.minorKeys != null)
		{
			// Parse all the keys
			for (int i = 0; i < landMass.minorKeys.Count; i++)
			{
				HAN.GridLocation lockLocation = landMass.minorKeys[i];
				int keyColumn = lockLocation.column;
				int keyRow = lockLocation.row;
				
				if (keyColumn < left || keyColumn > tilesToParseWidth || keyRow < top || keyRow > tilesToParseHeight)
				{
					continue;
				}
				
				// Minor keys become KeyType.Silver and major keys KeyType.Gold, the same pairing
				// the locked blocks use further down.
				GameObject tileAT = ATBuilder.CreateKey((Theme)sheet.themeChoices.landTheme.theme, KeyType.Silver);
				
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					
					tileAT.name = tileAT.name.Replace("(Clone)", string.Empty);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(keyColumn * tileWidth, keyRow * -tileWidth, 0);
					tileAT.AddComponent<GUID>().ID = "" + sheet.sheetID + "-" + keyColumn + "-" + keyRow;
				}
			}
		}

		// Parse major keys....
		if (landMass.majorKeys != null)
		{
			// Parse all the keys
			for (int i = 0; i < landMass.majorKeys.Count; i ++) 
			{
				HAN.GridLocation lockLocation = landMass.majorKeys[i];
				int keyColumn = lockLocation.column;
				int keyRow = lockLocation.row;
				
				if (keyColumn < left || keyColumn > tilesToParseWidth || keyRow < top || keyRow > tilesToParseHeight)
				{
					continue;
				}

				GameObject tileAT = ATBuilder.CreateKey((Theme)sheet.themeChoices.landTheme.theme, KeyType.Gold);
				
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					
					tileAT.name = tileAT.name.Replace("(Clone)", string.Empty);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					// Here the GUID is added before positioning; the ID is built from grid values,
					// so the order doesn't change it.
					tileAT.AddComponent<GUID>().ID = "" + sheet.sheetID + "-" + keyColumn + "-" + keyRow;
					tileAT.transform.localPosition = new Vector3(keyColumn * tileWidth, keyRow * -tileWidth, 0);
				}
			}
		}
		
		// Parse coins
		if (landMass.coins != null)
		{
			
			// Parse all the coins
			for (int i = 0; i < landMass.coins.Count; i ++) 
			{
				HAN.GridLocation coin = landMass.coins[i];
				int tileColumn = coin.column;
				int tileRow = coin.row;
				
				if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
				{
					continue;
				}
				
				GameObject tileAT = ATBuilder.CreateCoin((Theme)sheet.themeChoices.landTheme.theme);

				// This guy's a prefab, don't mess with the name
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);					
					tileAT.AddComponent<GUID>().ID = "" + sheet.sheetID + "-" + tileColumn + "-" + tileRow;
				}
			}
		}

		if (landMass.powerups != null)
		{
			
			// Parse all the power-ups
			for (int i = 0; i < landMass.powerups.Count; i ++) 
			{
				HAN.PowerUp powerUpStruct = landMass.powerups[i];
				HAN.GridLocation coin = powerUpStruct.location;
				int tileColumn = coin.column;
				int tileRow = coin.row;
				
				if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
				{
					continue;
				}

				// Unset or unlisted power-up kinds become Collectables.ApplePie.
				Collectables collectableType = PowerUpHANToMireNix(powerUpStruct.power);
				
				GameObject tileAT = ATBuilder.CreatePowerUp((Theme)sheet.themeChoices.landTheme.theme, collectableType);
				
				// This guy's a prefab, don't mess with the name
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
				}
			}
		}
		
		// Parse fireball emitters
		if (landMass.fireballEmitters != null)
		{
			
			// Parse all the emitters
			for (int i = 0; i < landMass.fireballEmitters.Count; i ++) 
			{
				HAN.HazardEmitter emitterStruct = landMass.fireballEmitters[i];
				HAN.GridLocation emitter = emitterStruct.location;
				int tileColumn = emitter.column;
				int tileRow = emitter.row;
				
				if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
				{
					continue;
				}

				// HAN directions map one to one, and anything unlisted comes back as
				// EmitDirection.Up.
				EmitDirection emitDirection = EmitDirectionHANToMireNix(emitterStruct.emitDirection);
				
				// The hazard uses the sheet's theme with Variant.Color0 and takes its reach from
				// the saved emitDistance.
				GameObject tileAT = ATBuilder.CreateHazardBallEmitter((Theme)sheet.themeChoices.landTheme.theme, Variant.Color0, Vector3.one, emitterStruct.emitDistance, emitDirection);
				
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.name = tileAT.name.Replace("(Clone)", string.Empty);
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
				}
			}
		}
		
		// Parse fire spike emitters
		if (landMass.fireSpikeEmitters != null)
		{
			
			// Parse all the emitters
			for (int i = 0; i < landMass.fireSpikeEmitters.Count; i ++) 
			{
				HAN.HazardEmitter emitterStruct = landMass.fireSpikeEmitters[i];
				HAN.GridLocation emitter = emitterStruct.location;
				int tileColumn = emitter.column;
				int tileRow = emitter.row;
				
				if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
				{
					continue;
				}

				// Same direction mapping as the fireball emitters, and emitDistance is passed
				// through unchanged.
				EmitDirection emitDirection = EmitDirectionHANToMireNix(emitterStruct.emitDirection);
				
				GameObject tileAT = ATBuilder.CreateHazardPillar(emitterStruct.emitDistance, emitDirection, (Theme)sheet.themeChoices.landTheme.theme, Variant.Color0, 0.9f, 0.75f, 0.1f);
				
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
				}
			}
		}
		
		// Parse exploding blocks
		if (landMass.explodingBlocks != null)
		{
			// Each 'hit' of one of these blocks contains a list of tiles that should be removed...
			// Parse all the blocks
			foreach (List<HAN.GridLocation> blockGroup in landMass.explodingBlocks)
			{
				// Group membership isn't passed on: every location becomes its own destructible
				// barrier, whatever group it came from.
				foreach (HAN.GridLocation blockLocation in blockGroup)
				{
					int tileColumn = blockLocation.column;
					int tileRow = blockLocation.row;
					
					if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
					{
						continue;
					}
					
				
					GameObject tileAT = ATBuilder.CreateDestructableBarrier((Theme)sheet.themeChoices.landTheme.theme);

					if (tileAT != null)  
					{
						tilesCreated.Add(tileAT);
						tileAT.transform.parent = currentSheetStaticTilesHolder;
						tileAT.transform.localScale = Vector3.one;
						tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
					}
				}
			}
		}
		
		// Parse minorLockedBlocks...
		if (landMass.minorLockedBlocks != null)
		{
			// Parse all the locked blocks
			foreach (List<HAN.GridLocation> unlockGroup in landMass.minorLockedBlocks)
			{
				foreach (HAN.GridLocation unlockLocation in unlockGroup)
				{
					int tileColumn = unlockLocation.column;
					int tileRow = unlockLocation.row;
					
					if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
					{
						continue;
					}
					
					// Minor locked blocks take KeyType.Silver, matching the minor keys above.
					GameObject tileAT = ATBuilder.CreateLockableBarrier((Theme)sheet.themeChoices.landTheme.theme, KeyType.Silver);
					
					if (tileAT != null)  
					{
						tilesCreated.Add(tileAT);
						tileAT.transform.parent = currentSheetStaticTilesHolder;
						tileAT.transform.localScale = Vector3.one;
						tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
						tileAT.AddComponent<GUID>().ID = "" + sheet.sheetID + "-" + tileColumn + "-" + tileRow;
					}
				}
			}
		}
		
		// Parse majorLockedBlocks...
		if (landMass.majorLockedBlocks != null)
		{
			// Parse all the locked blocks
			foreach (List<HAN.GridLocation> unlockGroup in landMass.majorLockedBlocks)
			{
				foreach (HAN.GridLocation unlockLocation in unlockGroup)
				{
					int tileColumn = unlockLocation.column;
					int tileRow = unlockLocation.row;
					
					if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
					{
						continue;
					}
					
					// Major locked blocks take KeyType.Gold, matching the major keys above.
					GameObject tileAT = ATBuilder.CreateLockableBarrier((Theme)sheet.themeChoices.landTheme.theme, KeyType.Gold);
					
					if (tileAT != null)  
					{
						tilesCreated.Add(tileAT);
						tileAT.transform.parent = currentSheetStaticTilesHolder;
						tileAT.transform.localScale = Vector3.one;
						tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
						tileAT.AddComponent<GUID>().ID = "" + sheet.sheetID + "-" + tileColumn + "-" + tileRow;
					}
				}
			}
		}

		// Parse switchable blocks...
		if (landMass.switchableBlocks != null)
		{
			
			foreach (List<HAN.GridLocation> switchGroup in landMass.switchableBlocks)
			{
				foreach (HAN.GridLocation blockLocation in switchGroup)
				{
					int tileColumn = blockLocation.column;
					int tileRow = blockLocation.row;
					
					// Maybe the button part...
					int buttonId = -1;
					// Looks for a button that targets this block; if several do, the last one in
					// the list wins, and -1 is passed when none does. switchButtons is read here
					// without a null check, so it must exist whenever switchableBlocks does.
					for (int i = 0; i < landMass.switchButtons.Count; i++)
					{
						HAN.SwitchButton switchButton = landMass.switchButtons[i];
						
						if (switchButton.targetLocation.column == tileColumn && switchButton.targetLocation.row == tileRow)
						{
							// Same packing as the buttons below, so a block and its button agree:
							// a button at column 3, row 5 on sheet 7 gives 3 * 1000000 + 5 * 10000
							// + 7 = 3050007. IDs stay distinct only while the sheet ID is below
							// 10000 and the row below 100.
							buttonId = switchButton.location.column * 1000000 + switchButton.location.row * 10000 + sheet.sheetID;
						}
					}
					
					// The button search runs before this window test, so it happens even for
					// blocks that are then skipped.
					if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
					{
						continue;
					}
					
					
					GameObject switchBlockTileAT = ATBuilder.CreateSwitchBlock((Theme)sheet.themeChoices.landTheme.theme, buttonId);
					
					if (switchBlockTileAT != null)  
					{
						tilesCreated.Add(switchBlockTileAT);
						
						switchBlockTileAT.name = switchBlockTileAT.name.Replace("(Clone)", string.Empty);
						switchBlockTileAT.transform.parent = currentSheetStaticTilesHolder;
						switchBlockTileAT.transform.localScale = Vector3.one;
						switchBlockTileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
					}
				}
			}
		}
		
		// Parse switchable buttons
		if (landMass.switchButtons != null)
		{
			
			// Parse all the buttons
			for (int i = 0; i < landMass.switchButtons.Count; i ++) 
			{
				HAN.SwitchButton switchButton = landMass.switchButtons[i];
				
				int tileColumn = switchButton.location.column;
				int tileRow = switchButton.location.row;
				
				// Computed before the window test; it depends only on the button's own cell and
				// sheet, so it matches the value stored on its target blocks.
				int buttonId = tileColumn * 1000000 + tileRow * 10000 + sheet.sheetID;
				
				if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
				{
					continue;
				}
				
				GameObject switchButtonTileAT = ATBuilder.CreateSwitch((Theme)sheet.themeChoices.landTheme.theme, buttonId, false);
				
				if (switchButtonTileAT != null)  
				{
					tilesCreated.Add(switchButtonTileAT);
					
					switchButtonTileAT.name = switchButtonTileAT.name.Replace("(Clone)", string.Empty);
					switchButtonTileAT.transform.parent = currentSheetStaticTilesHolder;
					switchButtonTileAT.transform.localScale = Vector3.one;
					switchButtonTileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
					switchButtonTileAT.AddComponent<GUID>().ID = "" + sheet.sheetID + "-" + tileColumn + "-" + tileRow;
				}
			}
		}
		
		// Parse falling blocks...
		if (landMass.fallingBlocks != null)
		{
			
			// Parse all the blocks
			for (int i = 0; i < landMass.fallingBlocks.Count; i ++) 
			{
				HAN.GridLocation blockLocation = landMass.fallingBlocks[i];
				
				int tileColumn = blockLocation.column;
				int tileRow = blockLocation.row;
				
				if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
				{
					continue;
				}
				
				GameObject tileAT = ATBuilder.CreateFallingBlock((Theme)sheet.themeChoices.landTheme.theme);
				
				// Falling blocks get no GUID, unlike keys, locked blocks and chests.
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
				}
			}
		}
		
		// Parse hero pickup items...
		if (landMass.heroPickupItems != null)
		{
			
			// Parse all the pickups
			for (int i = 0; i < landMass.heroPickupItems.Count; i ++) 
			{
				HAN.HeroPickupItem heroPickupStruct = landMass.heroPickupItems[i];
				HAN.GridLocation blockLocation = heroPickupStruct.location;
				
				int tileColumn = blockLocation.column;
				int tileRow = blockLocation.row;
				
				if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
				{
					continue;
				}

				GameObject tileAT = null;
				
				// Any hero value without a case gets the default pickup.
				switch (heroPickupStruct.hero)  
				{
					case(HAN.HeroType.Finn):  
						tileAT = ATBuilder.CreateHeroPickup((Theme)sheet.themeChoices.landTheme.theme, CharacterName.Finn);
						break;
					case(HAN.HeroType.Jake):  
						tileAT = ATBuilder.CreateHeroPickup((Theme)sheet.themeChoices.landTheme.theme, CharacterName.Jake);
						break;
					case(HAN.HeroType.Ice_king):  
						tileAT = ATBuilder.CreateHeroPickup((Theme)sheet.themeChoices.landTheme.theme, CharacterName.IceKing);
						break;
					case(HAN.HeroType.Bmo):  
						tileAT = ATBuilder.CreateHeroPickup((Theme)sheet.themeChoices.landTheme.theme, CharacterName.BMO);
						break;
					case(HAN.HeroType.PrincessBubblegum):  
						tileAT = ATBuilder.CreateHeroPickup((Theme)sheet.themeChoices.landTheme.theme, CharacterName.FlamePrincess);
						break;
					case(HAN.HeroType.Marceline):  
						tileAT = ATBuilder.CreateHeroPickup((Theme)sheet.themeChoices.landTheme.theme, CharacterName.Marcelene); 
						break; 
					case(HAN.HeroType.Fionna):  
						tileAT = ATBuilder.CreateHeroPickup((Theme)sheet.themeChoices.landTheme.theme, CharacterName.FionaCake);
						break;
					default:
						tileAT = ATBuilder.CreateHeroPickup((Theme)sheet.themeChoices.landTheme.theme, CharacterName.Finn);
						break;
				}

				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
				}
			}
		}
		
		// Parse treasure chests...
		if (landMass.treasureChests != null)
		{
			
			// Parse all the chests
			for (int i = 0; i < landMass.treasureChests.Count; i ++) 
			{
				HAN.TreasureChest chestStruct = landMass.treasureChests[i];
				HAN.GridLocation blockLocation = chestStruct.location;
				
				int tileColumn = blockLocation.column;
				int tileRow = blockLocation.row;

				// Unlocked, minor and major locks map to 0, 1 and 2, and any other lock state
				// keeps 0.
				int chestLockState = 0;
				
				switch (chestStruct.locked)  
				{
					case(HAN.LockState.Unlocked):  
						chestLockState = 0;
						break;
					case(HAN.LockState.MinorLocked):  
						chestLockState = 1;
						break;
					case(HAN.LockState.MajorLocked):  
						chestLockState = 2;
						break;
				}
				
				if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
				{
					continue;
				}

				ChestItems[] chestItems = new ChestItems[1];
				int[] numItems = new int[1];

				// A chest holds one kind of item: one ChestItems.DinkyKey for a minor key prize,
				// one FancyKey for a major key prize, and otherwise 10 coins, the lightning bolt
				// prize included.
				switch (chestStruct.prize())
				{
					case HAN.TreasurePrizeType.Minor_Key:  
						chestItems[0] = ChestItems.DinkyKey;
						numItems[0] = 1;
					break;
					case HAN.TreasurePrizeType.Major_Key:  
						chestItems[0] = ChestItems.FancyKey;
						numItems[0] = 1;
						break;
					case HAN.TreasurePrizeType.Lightning_Bolt:  
						chestItems[0] = ChestItems.Coin;
					numItems[0] = 10;
					break;
					default:
						chestItems[0] = ChestItems.Coin;
						numItems[0] = 10;
						break;
				}

				// The lock state and both single-entry arrays go to ATBuilder together; index 0 of
				// each array describes the same item.
				GameObject tileAT = ATBuilder.CreateChest((Theme)sheet.themeChoices.landTheme.theme, chestLockState, chestItems, numItems);
				
				if (tileAT != null)  
				{
					tileAT.name = tileAT.name.Replace("(Clone)", string.Empty);

					tilesCreated.Add(tileAT);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
					tileAT.AddComponent<GUID>().ID = "" + sheet.sheetID + "-" + tileColumn + "-" + tileRow;
				}
			}
		}
		
		// Parse super coin...
		if (landMass.superCoin.present == HAN.Present.Present)  
		{
			
			// Only a super coin marked Present is built, at most one per land mass.
			HAN.OptionalItem superCoinStruct = landMass.superCoin;
			
			int tileColumn = superCoinStruct.location.column;
			int tileRow = superCoinStruct.location.row;
			
			if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
			{
			}
			else
			{
				// The super coin is made by the power-up factory, using Collectables.SuperCoin.
				GameObject tileAT = ATBuilder.CreatePowerUp((Theme)sheet.themeChoices.landTheme.theme, Collectables.SuperCoin);
				
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					tileAT.name = tileAT.name.Replace("(Clone)", string.Empty);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
					tileAT.AddComponent<GUID>().ID = "" + sheet.sheetID + "-" + tileColumn + "-" + tileRow;
				}
			}
		}

		// Parse treadmills...
		if (landMass.treadmills != null)
		{
			
			// Parse all the treadmills
			for (int i = 0; i < landMass.treadmills.Count; i ++) 
			{
				HAN.Treadmill treadmillStruct = landMass.treadmills[i];
				HAN.GridLocation blockLocation = treadmillStruct.location;
				
				int tileColumn = blockLocation.column;
				int tileRow = blockLocation.row;
				
				// The left test uses the treadmill's right end, so a treadmill that starts left of
				// the window still passes when column + width reaches left.
				if (tileColumn + treadmillStruct.width < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
				{
					continue;
				}

				// Right, Up and Down all run as +1; only Left gives -1.
				int direction = 1;
				if (treadmillStruct.direction == HAN.Direction.Left)
				{
					direction = -1;
				}

				GameObject tileAT = ATBuilder.CreateTreadmill((Theme)sheet.themeChoices.landTheme.theme, direction, treadmillStruct.width, 3f);
				
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					tileAT.name = tileAT.name.Replace("(Clone)", string.Empty);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					// Centres the object over its span: width 3 at column 4 gives x = 4 *
					// tileWidth + tileWidth, the middle of columns 4 to 6. The z of -0.5 separates
					// it from the tiles at z 0.
					tileAT.transform.localPosition = new Vector3((tileColumn * tileWidth) + ((treadmillStruct.width - 1) * (tileWidth / 2)), tileRow * -tileWidth, -0.5f);

					// Called only once the treadmill is parented and placed, so its early setup
					// runs with the final transform.
					tileAT.GetComponent<TreadmillAT>().EarlyStart();
				}
			}
		}
		
		// Parse spring launchers...
		if (landMass.springLaunchers != null)
		{
			
			// Parse all the launchers
			for (int i = 0; i < landMass.springLaunchers.Count; i ++) 
			{
				HAN.SpringLauncher launcherStruct = landMass.springLaunchers[i];
				HAN.GridLocation blockLocation = launcherStruct.location;
				
				int tileColumn = blockLocation.column;
				int tileRow = blockLocation.row;
				
				if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight)
				{
					continue;
				}

				// Same direction mapping as the hazard emitters, with the saved distance passed on
				// as given.
				EmitDirection direction = EmitDirectionHANToMireNix(launcherStruct.direction);

				GameObject tileAT = ATBuilder.CreateSpringboard((Theme)sheet.themeChoices.landTheme.theme, launcherStruct.distance, direction);
				
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					tileAT.name = tileAT.name.Replace("(Clone)", string.Empty);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);

					// Up keeps the prefab's rotation; Down, Right and Left turn it 180, -90 and 90
					// degrees about z.
					if (launcherStruct.direction == HAN.Direction.Down)
					{
						tileAT.transform.localRotation = Quaternion.Euler(tileAT.transform.localRotation.x, tileAT.transform.localRotation.y, 180);
					}
					else if (launcherStruct.direction == HAN.Direction.Right)
					{
						tileAT.transform.localRotation = Quaternion.Euler(tileAT.transform.localRotation.x, tileAT.transform.localRotation.y, -90);
					}
					else if (launcherStruct.direction == HAN.Direction.Left)
					{
						tileAT.transform.localRotation = Quaternion.Euler(tileAT.transform.localRotation.x, tileAT.transform.localRotation.y, 90);
					}
				}
			}
		}
		
		// Parse land spikes...
		if (landMass.landSpikes != null)
		{
			
			// Parse all the land spikes
			for (int i = 0; i < landMass.landSpikes.Count; i ++) 
			{
				// Land spikes skip the window test. Both corners go to the factory as (column,
				// row) vectors, and the object is placed at the top-left cell.
				HAN.LandSpike spikeStruct = landMass.landSpikes[i];
				
				int tileColumn = spikeStruct.topLeft.column;
				int tileRow = spikeStruct.topLeft.row;

				Vector2 col1Row1 = new Vector2(spikeStruct.topLeft.column, spikeStruct.topLeft.row);
				Vector2 col2Row2 = new Vector2(spikeStruct.bottomRight.column, spikeStruct.bottomRight.row);

				// The direction becomes a unit vector, and the sheet's theme and variant are
				// passed along with the corners.
				GameObject tileAT = ATBuilder.CreateExpandingPlatform(spikeStruct.emitMaxDistance, EmitDirectionHANToVector2(spikeStruct.emitDirection), col1Row1, col2Row2, (Theme)sheet.themeChoices.landTheme.theme, (Variant)sheet.themeChoices.landTheme.choice, 2f, 1f, 1f);

				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					tileAT.name = tileAT.name.Replace("(Clone)", string.Empty);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
				}
			}
		}
		
		// Parse enemies...
		if (landMass.enemies != null)
		{
			// Enemies that are placed on top of treasure chests or solid tiles should be removed from the project at this stage
			// Loop through the list, getting rid of any invalid enemies...
			for (int i = 0; i < landMass.enemies.Count; i ++) 
			{
				// The first pass prunes enemies from the land mass's own list in place; the second
				// pass below builds whatever is left.
				HAN.Enemy enemyStruct = landMass.enemies[i];

				int enemyColumn = enemyStruct.location.column;
				int enemyRow = enemyStruct.location.row;

				bool keepEnemy = true;

				// Doesn't work on land masses
				HAN.Tile enemyTile = sheet.TileAtColumnRow(enemyColumn, enemyRow);

				// An enemy on an empty cell is kept. On any other tile it survives only if the
				// tile's enum value lies in one of the two ranges tested next, which depends on
				// the declaration order of HAN.Tile.
				if (enemyTile != HAN.Tile.Empty)
				{
					// May want to change these ranges later...
					if ((enemyTile < HAN.Tile.VineH_Top || enemyTile > HAN.Tile.GreenPlatform_TwoSided_Right_Spiked) && (enemyTile < HAN.Tile.VineV_TopLeftRight || enemyTile > HAN.Tile.VineV_TopRightBottom))
					{
						// Logs the tile that caused each removal.
						Debug.LogError("Deleting enemy..." + "\n\n" + enemyTile);
						// Don't include this enemy...
						keepEnemy = false;
					}
				}

				if (!keepEnemy)
				{
					// Remove the enemy from the list...
					landMass.enemies.RemoveAt(i);
					// Stepping back after RemoveAt re-examines the entry that shifted into index
					// i: removing index 2 of 5 moves the old index 3 down to 2, which the next
					// iteration then checks.
					i--;
				}
				else
				{
					// Check player chests
					for (int j = 0; sheet.stillFeatures.treasureChests != null && j < sheet.stillFeatures.treasureChests.Count; j++)
					{
						// Enemies sharing a cell with any chest in the sheet's still features are
						// dropped as well, whichever land mass they belong to.
						if (enemyColumn == sheet.stillFeatures.treasureChests[j].location.column && enemyRow == sheet.stillFeatures.treasureChests[j].location.row)
						{
							keepEnemy = false;
							break;
						}
					}

					if (!keepEnemy)
					{
						// Remove the enemy from the list...
						landMass.enemies.RemoveAt(i);
						// Same step back as above, so the shifted entry isn't skipped.
						i--;
					}
				}
			}
		}

		// Parse enemies...
		if (landMass.enemies != null)
		{
			// Enemies are built without the window test, so even a partial load places every
			// remaining enemy. Enemy types without a case leave tileAT null and are skipped.
			for (int i = 0; i < landMass.enemies.Count; i ++) 
			{
				HAN.Enemy enemyStruct = landMass.enemies[i];
				
				int tileColumn = enemyStruct.location.column;
				int tileRow = enemyStruct.location.row;
				
				GameObject tileAT = null;
				
				switch (enemyStruct.enemyType)  
				{
				case(HAN.EnemyType.Skeleton):  
					tileAT = ATBuilder.CreateNPC(0, EnemyNPC.Skeleton);
					break;
				case(HAN.EnemyType.Snail):  
					tileAT = ATBuilder.CreateNPC(0, EnemyNPC.Worm);
					break;
				case(HAN.EnemyType.BananaGuard):  
					tileAT = ATBuilder.CreateNPC(0, EnemyNPC.BananaGuard);
					break;
				case(HAN.EnemyType.Bat):  
					tileAT = ATBuilder.CreateNPC(0, EnemyNPC.CandyCornBat);
					break;
				case(HAN.EnemyType.Gunter):  
					tileAT = ATBuilder.CreateNPC(0, EnemyNPC.Gunter);
					break;
				case(HAN.EnemyType.Cupcake):  
					tileAT = ATBuilder.CreateNPC(0, EnemyNPC.CupCake);
					break;
				case(HAN.EnemyType.Barnacle_BWEE):  
					tileAT = ATBuilder.CreateNPC(0, EnemyNPC.Hive);
					break;
				case(HAN.EnemyType.Giant_Skeleton):  
					tileAT = ATBuilder.CreateNPC(0, EnemyNPC.BigSkeleton);
					break;
				case(HAN.EnemyType.Bat_Blue):  
					tileAT = ATBuilder.CreateNPC(0, EnemyNPC.SnowballBat);
					break;
				case(HAN.EnemyType.Bat_Black):  
					tileAT = ATBuilder.CreateNPC(0, EnemyNPC.BugBat);
					break;
				case(HAN.EnemyType.Cat_Doodle):  
					tileAT = ATBuilder.CreateNPC(0, EnemyNPC.DoodleCat);
					break;
				case(HAN.EnemyType.Man_Doodle):  
					tileAT = ATBuilder.CreateNPC(0, EnemyNPC.DoodleDude);
					break;
				}
				
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
				}

			}
		}
		
		// Parse portals...
		if (landMass.portals != null)
		{
			
			// Parse all the portals
			for (int i = 0; i < landMass.portals.Count; i ++) 
			{
				HAN.Portal portal = landMass.portals[i];
				
				int tileColumn = portal.location.column;
				int tileRow = portal.location.row;
				
				// Portal IDs pack portal and sheet: portal 2 on sheet 5 gives 2 * 10000 + 5 =
				// 20005. The destination uses the same rule, or stays -1 when the project returns
				// a negative sheet or portal ID.
				int localPortalID = portal.portalID * 10000 + sheet.sheetID;
				int destinationPortalID = -1;

				// Asks the project where this sheet's portal leads, keyed by sheet ID and portal
				// ID together.
				HAN.WorldPortalID destinationPortal = project.destinationForPortalWithID(new HAN.WorldPortalID(sheet.sheetID, portal.portalID));

				if (destinationPortal.sheetID > -1 && destinationPortal.portalID > -1)
				{
					destinationPortalID = destinationPortal.portalID * 10000 + destinationPortal.sheetID;
				}

				// Portals allow one row beyond the bound the other features use.
				if (tileColumn < left || tileColumn > tilesToParseWidth || tileRow < top || tileRow > tilesToParseHeight + 1)
				{
					continue;
				}
				
				GameObject tileAT = ATBuilder.CreateWarpPortal((Theme)sheet.themeChoices.landTheme.theme, localPortalID, destinationPortalID, 0);
				
				if (tileAT != null)  
				{
					tilesCreated.Add(tileAT);
					tileAT.transform.parent = currentSheetStaticTilesHolder;
					tileAT.transform.localScale = Vector3.one;
					tileAT.transform.localPosition = new Vector3(tileColumn * tileWidth, tileRow * -tileWidth, 0);
				}
			}
		}
		
		// This should be the end of our land group...get rid of our temp emtpy
		GameObject.Destroy(groundContainer);

		return tilesCreated;
	}

	/// <summary>
	/// Adds one batched copy of the indicator sprite at the given transform's local position raised
	/// one unit on y, taking its rotation and scale from the same transform. It depends on
	/// indicatorSprite from Awake, so indicatorPrefab must carry a tk2dSprite.
	/// </summary>
	void AddIndicatorSpriteToBatch(ref List<tk2dBatchedSprite> batchedSprites, Transform spriteTransform)  
	{
		Vector3 spritePosition = spriteTransform.localPosition + new Vector3(0, 1, 0);

		tk2dBatchedSprite newSprite = new tk2dBatchedSprite();
		
		newSprite.name = indicatorSprite.name;
		newSprite.position = spritePosition;
		newSprite.rotation = spriteTransform.localRotation;
		newSprite.localScale = spriteTransform.localScale;
		newSprite.baseScale = indicatorSprite.scale;
		// The relative matrix is built from the same raised position, rotation and scale, so it
		// agrees with the separate fields above.
		newSprite.relativeMatrix.SetTRS(spritePosition, spriteTransform.localRotation, spriteTransform.localScale);
		newSprite.spriteId = indicatorSprite.spriteId;
		newSprite.spriteCollection = indicatorSprite.Collection;
		
		batchedSprites.Add(newSprite);
	}
	
	/// <summary>
	/// Adds a component of the original's runtime type to destination and copies each public field
	/// by reflection. Properties and non-public fields aren't copied, and reference-typed field
	/// values end up shared by both components rather than cloned.
	/// </summary>
	T CopyComponent<T>(T original, GameObject destination) where T : Component
	{
		// Get the type
		System.Type type = original.GetType();
		// Add a component of that type to our destination
		Component destComponent = destination.AddComponent(type);
		
		// Copy all of the fields...
		System.Reflection.FieldInfo[] fields = type.GetFields();
		foreach (System.Reflection.FieldInfo field in fields)
		{
			
			field.SetValue(destComponent, field.GetValue(original));
		}
		
		
		// The as cast returns the typed component, which was created from the original's own type.
		return destComponent as T;
	}
	
	/// <summary>
	/// Builds the mass's tiles through LoadLandMass, which gives the mass its own tilemap root and
	/// holder, then wraps the returned tiles in a moving platform. That call also repoints
	/// currentSheetStaticTilesHolder, so the platform is parented under the new holder, and its
	/// column and row place it relative to a root at the sheet origin.
	/// </summary>
	private void LoadMovingLandMass(HAN.MovingLandMass movingLandMass, HAN.Sheet sheet)  
	{
		// Load the moving land mass tiles
		GameObject[] movingLandMassTiles = LoadLandMass(movingLandMass.landMass, sheet).ToArray();
		
		// Up is also the result for a direction with no case below.
		Vector2 movementDirection = new Vector2(0, 1);
		
		switch (movingLandMass.movementDirection)  
		{
		case (HAN.Direction.Up):  
			movementDirection = new Vector2(0, 1);
			break;
		case (HAN.Direction.Down):  
			movementDirection = new Vector2(0, -1);
			break;
		case (HAN.Direction.Left):  
			movementDirection = new Vector2(-1, 0);
			break;
		case (HAN.Direction.Right):  
			movementDirection = new Vector2(1, 0);
			break;
		}
		
		// Size is given in cells from the mass's own grid, and the tiles LoadLandMass returned are
		// handed over as an array.
		GameObject movingLandMassAT = ATBuilder.CreateMovingPlatform(movingLandMass.movementDistance, movementDirection, movingLandMass.landMass.size().columns, movingLandMass.landMass.size().rows, 2f, 1f, 1f, movingLandMassTiles);
		
		// Scoot it over to its x/y home
		if (movingLandMassAT != null)  
		{
			movingLandMassAT.transform.parent = currentSheetStaticTilesHolder;
			movingLandMassAT.transform.localScale = Vector3.one;
			// Same cell rule as every other object, using the moving mass's own column and row.
			movingLandMassAT.transform.localPosition = new Vector3(movingLandMass.column * tileWidth, movingLandMass.row * -tileWidth, 0);
		}
	}

	/// <summary>
	/// Maps a HAN tile to a TileClassification and asks ATBuilder for a terrain tile in that theme
	/// and variant. The Green tiles map to the _hidden classifications, and horizontal and vertical
	/// vine tiles share most of their classifications. Tiles with no case return null.
	/// </summary>
	public GameObject tileForType(HAN.Tile type, Theme theme, Variant variant) 
	{
		GameObject tileAT = null;

		TileClassification tileType = TileClassification.terrain_ground;
		// tileType starts as plain ground, but isClassifiedType keeps it from being used for tiles
		// that match no case.
		bool isClassifiedType = true;
		
		switch (type)  
		{
			case (HAN.Tile.Ground_Full): tileType = TileClassification.terrain_ground; break;
			case (HAN.Tile.Ground_Left):  tileType = TileClassification.terrain_ground_leftCap; break;
			case (HAN.Tile.Ground_Right):  tileType = TileClassification.terrain_ground_rightCap; break;
			
			case (HAN.Tile.Wall_Full):  tileType = TileClassification.terrain_wall; break;
			case (HAN.Tile.Wall_Right):  tileType = TileClassification.terrain_wall_rightEdge; break;
			case (HAN.Tile.Wall_Left):  tileType = TileClassification.terrain_wall_leftEdge; break;
			case (HAN.Tile.Wall_Bottom):  tileType = TileClassification.terrain_wall_bottomEdge; break;
			case (HAN.Tile.Wall_Top_Cap): tileType = TileClassification.terrain_tower_cap; break;
			case (HAN.Tile.Wall_Center): tileType = TileClassification.terrain_tower_middle; break;
			case (HAN.Tile.Wall_Bottom_Cap):  tileType = TileClassification.terrain_tower_base; break;

			case (HAN.Tile.Platform_TwoSided_Left): tileType = TileClassification.terrain_ground_twoSided_leftCap; break;
			case (HAN.Tile.Platform_TwoSided_Center):  tileType = TileClassification.terrain_ground_twoSided_middle; break;
			case (HAN.Tile.Platform_TwoSided_Right):  tileType = TileClassification.terrain_ground_twoSided_rightCap; break;
			case (HAN.Tile.Platform_TwoSided_Single):  tileType = TileClassification.terrain_ground_twoSided_single; break;


			case (HAN.Tile.Platform_OneSided_Left): tileType = TileClassification.terrain_ground_oneSided_leftCap; break;
			case (HAN.Tile.Platform_OneSided_Center):  tileType = TileClassification.terrain_ground_oneSided_middle; break;
			case (HAN.Tile.Platform_OneSided_Right):  tileType = TileClassification.terrain_ground_oneSided_rightCap; break;
			case (HAN.Tile.Platform_OneSided_Single):  tileType = TileClassification.terrain_ground_oneSided_single; break;


			case (HAN.Tile.Wall_Left_Corner):  tileType = TileClassification.terrain_wall_leftCorner; break;
			case (HAN.Tile.Wall_Right_Corner):  tileType = TileClassification.terrain_wall_rightCorner; break;
			
			case (HAN.Tile.GroundWall_Right):  tileType = TileClassification.terrain_groundWall_rightCap; break;
			case (HAN.Tile.GroundWall_Left):  tileType = TileClassification.terrain_groundWall_leftCap; break;
			case (HAN.Tile.Ground_Middle_Left):  tileType = TileClassification.terrain_ground_middle_leftCap; break;
			case (HAN.Tile.Ground_Middle_Right):  tileType = TileClassification.terrain_ground_middle_rightCap; break;
			case (HAN.Tile.Platform_TwoSided_TransitionLeft): tileType = TileClassification.terrain_twoSided_middle_leftCap; break;
			case (HAN.Tile.Platform_TwoSided_TransitionRight): tileType = TileClassification.terrain_twoSided_middle_rightCap; break;
			case (HAN.Tile.Ground_Middle):  tileType = TileClassification.terrain_ground_middle; break;
			case (HAN.Tile.GroundWall_Middle): tileType = TileClassification.terrain_twoSided_middle; break;

			case (HAN.Tile.Platform_TwoSided_Left_Spiked): tileType = TileClassification.terrain_twoSided_leftCap; break;
			case (HAN.Tile.Platform_TwoSided_Right_Spiked): tileType = TileClassification.terrain_twoSided_rightCap; break;
				
			case (HAN.Tile.Platform_OneSided_Left_Spiked): tileType = TileClassification.terrain_oneSided_leftCap_spiked; break;
			case (HAN.Tile.Platform_OneSided_Center_Spiked):  tileType = TileClassification.terrain_oneSided_middle_spiked; break;
			case (HAN.Tile.Platform_OneSided_Right_Spiked):  tileType = TileClassification.terrain_oneSided_rightCap_spiked; break;
			case (HAN.Tile.Platform_OneSided_Single_Spiked): tileType = TileClassification.terrain_oneSided_single_spiked; break;

			case (HAN.Tile.Pit_Corner_Left_Top):  tileType = TileClassification.hazardPit_topLeft; break;
			case (HAN.Tile.Pit_Gap_Top):  tileType = TileClassification.hazardPit_topCenter; break;
			case (HAN.Tile.Pit_Corner_Right_Top):  tileType = TileClassification.hazardPit_topRight; break;
				
			case (HAN.Tile.Pit_Gap_Right):  tileType = TileClassification.hazardPit_leftEdge; break;
			case (HAN.Tile.Pit_Single):  tileType = TileClassification.hazardPit_center; break;
			case (HAN.Tile.Pit_Gap_Left): tileType = TileClassification.hazardPit_rightEdge; break;
				
			case (HAN.Tile.Pit_Corner_Left_Bottom):  tileType = TileClassification.hazardPit_bottomLeft; break;
			case (HAN.Tile.Pit_Gap_Bottom):  tileType = TileClassification.hazardPit_bottomCenter; break;
			case (HAN.Tile.Pit_Corner_Right_Bottom):  tileType = TileClassification.hazardPit_bottomRight; break;
				
			// pit object
			case (HAN.Tile.PitPlatform_Single):  tileType = TileClassification.hazardPit_twoSided_single; break;

			case (HAN.Tile.PitPlatform_TwoSided_Left):  tileType = TileClassification.hazardPit_twoSided_topLeft; break;
			case (HAN.Tile.PitPlatform_TwoSided_Center):  tileType = TileClassification.hazardPit_twoSided_topCenter; break;
			case (HAN.Tile.PitPlatform_TwoSided_Right):  tileType = TileClassification.hazardPit_twoSided_topRight; break;
				
			case (HAN.Tile.Pit_Wall_Top): tileType = TileClassification.hazardPit_towerCap; break;
			case (HAN.Tile.Pit_Wall_Center): tileType = TileClassification.hazardPit_towerCenter; break;
			case (HAN.Tile.Pit_Wall_Bottom): tileType = TileClassification.hazardPit_towerBottom; break;

			case (HAN.Tile.Spikes):  tileType = TileClassification.hazard_standardSpike; break;

			// Spike sheets...
		case (HAN.Tile.Spikes_Gap_Top): tileType = TileClassification.spike_hazard_topEdge; break; 
		// These spike pairings repeat the ones in LoadLandMass's switch and have to stay the same
		// as them.
		case (HAN.Tile.Spikes_Corner_Right_Top): tileType = TileClassification.spike_hazard_topLeftCorner; break; 
		case (HAN.Tile.Spikes_Corner_Left_Top): tileType = TileClassification.spike_hazard_topRightCorner; break;

		case (HAN.Tile.Spikes_Single): tileType = TileClassification.spike_hazard_center; break; 
		case (HAN.Tile.Spikes_Gap_Left): tileType = TileClassification.spike_hazard_rightEdge; break; 
		case (HAN.Tile.Spikes_Gap_Right): tileType = TileClassification.spike_hazard_leftEdge; break;

		case (HAN.Tile.Spikes_Corner_Right_Bottom): tileType = TileClassification.spike_hazard_bottomLeftCorner; break; 
		case (HAN.Tile.Spikes_Gap_Bottom): tileType = TileClassification.spike_hazard_bottomEdge; break; 
		case (HAN.Tile.Spikes_Corner_Left_Bottom): tileType = TileClassification.spike_hazard_bottomRightCorner; break;

		case (HAN.Tile.Spikes_GrowDown_Tip): tileType = TileClassification.spike_hazard_topCap; break;
		case (HAN.Tile.Spikes_GrowDown_Segment): tileType = TileClassification.spike_hazard_vertical; break;

		case (HAN.Tile.Spikes_GrowUp_Tip): tileType = TileClassification.spike_hazard_bottomCap; break;

		case (HAN.Tile.Spikes_GrowLeft_Tip): tileType = TileClassification.spike_hazard_leftCap; break;
		case (HAN.Tile.Spikes_GrowLeft_Segment): tileType = TileClassification.spike_hazard_horizontal; break;
		case (HAN.Tile.Spikes_GrowRight_Tip): tileType = TileClassification.spike_hazard_rightCap; break;

			// Vines...
		case (HAN.Tile.VineH_Top): tileType = TileClassification.vines_topCenter; break;
		case (HAN.Tile.VineH_TopLeft): tileType = TileClassification.vines_topLeft; break;
		case (HAN.Tile.VineH_TopRight): tileType = TileClassification.vines_topRight; break;
		case (HAN.Tile.VineH_Center): tileType = TileClassification.vines_center; break;
		case (HAN.Tile.VineH_Right): tileType = TileClassification.vines_rightEdge; break;
		case (HAN.Tile.VineH_Left): tileType = TileClassification.vines_leftEdge; break;
		case (HAN.Tile.VineH_Bottom): tileType = TileClassification.vines_bottom; break;
		case (HAN.Tile.VineH_TopLeftRight): tileType = TileClassification.vines_leftTopRightEdge; break;
		case (HAN.Tile.VineH_LeftRight): tileType = TileClassification.vines_leftRightEdge; break;
		case (HAN.Tile.VineH_LeftBottomRight): tileType = TileClassification.vines_leftBottomRightEdge; break;
		case (HAN.Tile.VineH_TopLeftBottom): tileType = TileClassification.vines_topLeftBottomEdge; break;
		case (HAN.Tile.VineH_TopBottom): tileType = TileClassification.vines_topBottomEdge; break;
		case (HAN.Tile.VineH_TopRightBottom): tileType = TileClassification.vines_topRightBottomEdge; break;
		case (HAN.Tile.VineH_BottomLeft): tileType = TileClassification.vines_bottomLeft; break;
		case (HAN.Tile.VineH_BottomRight): tileType = TileClassification.vines_bottomRight; break;
			
		case (HAN.Tile.VineV_TopLeftRight): tileType = TileClassification.vines_leftTopRightEdge; break;
		case (HAN.Tile.VineV_LeftRight): tileType = TileClassification.vines_leftRightEdge; break;			
		case (HAN.Tile.VineV_LeftBottomRight): tileType = TileClassification.vines_leftBottomRightEdge; break;
		case (HAN.Tile.VineV_Single): tileType = TileClassification.vines_single; break;
		case (HAN.Tile.VineV_TopLeftBottom): tileType = TileClassification.vines_topLeftBottomEdge; break;
		case (HAN.Tile.VineV_TopBottom): tileType = TileClassification.vines_topBottomEdge; break;
		case (HAN.Tile.VineV_TopRightBottom): tileType = TileClassification.vines_topRightBottomEdge; break;

		// Green...
			case (HAN.Tile.GreenGround_Full): tileType = TileClassification.terrain_ground_hidden; break;
			case (HAN.Tile.GreenGround_Left):  tileType = TileClassification.terrain_ground_leftCap_hidden; break;
			case (HAN.Tile.GreenGround_Right):  tileType = TileClassification.terrain_ground_rightCap_hidden; break;
				
			case (HAN.Tile.GreenWall_Full):  tileType = TileClassification.terrain_wall_hidden; break;
			case (HAN.Tile.GreenWall_Right):  tileType = TileClassification.terrain_wall_rightEdge_hidden; break;
			case (HAN.Tile.GreenWall_Left):  tileType = TileClassification.terrain_wall_leftEdge_hidden; break;
			case (HAN.Tile.GreenWall_Bottom):  tileType = TileClassification.terrain_wall_bottomEdge_hidden; break;
			case (HAN.Tile.GreenWall_Top_Cap): tileType = TileClassification.terrain_tower_cap_hidden; break;
			case (HAN.Tile.GreenWall_Center): tileType = TileClassification.terrain_tower_middle_hidden; break;
			case (HAN.Tile.GreenWall_Bottom_Cap):  tileType = TileClassification.terrain_tower_base_hidden; break;
				
			case (HAN.Tile.GreenPlatform_TwoSided_Left): tileType = TileClassification.terrain_ground_twoSided_leftCap_hidden; break;
			case (HAN.Tile.GreenPlatform_TwoSided_Center):  tileType = TileClassification.terrain_ground_twoSided_middle_hidden; break;
			case (HAN.Tile.GreenPlatform_TwoSided_Right):  tileType = TileClassification.terrain_ground_twoSided_rightCap_hidden; break;
			case (HAN.Tile.GreenPlatform_TwoSided_Single):  tileType = TileClassification.terrain_ground_twoSided_single_hidden; break;

			case (HAN.Tile.GreenWall_Left_Corner):  tileType = TileClassification.terrain_wall_leftCorner_hidden; break;
			case (HAN.Tile.GreenWall_Right_Corner):  tileType = TileClassification.terrain_wall_rightCorner_hidden; break;
				
			case (HAN.Tile.GreenGroundWall_Right):  tileType = TileClassification.terrain_groundWall_rightCap_hidden; break;
			case (HAN.Tile.GreenGroundWall_Left):  tileType = TileClassification.terrain_groundWall_leftCap_hidden; break;
			case (HAN.Tile.GreenGround_Middle_Left):  tileType = TileClassification.terrain_ground_middle_leftCap_hidden; break;
			case (HAN.Tile.GreenGround_Middle_Right):  tileType = TileClassification.terrain_ground_middle_rightCap_hidden; break;

			case (HAN.Tile.GreenPlatform_TwoSided_TransitionLeft): tileType = TileClassification.terrain_twoSided_middle_leftCap_hidden; break;
			case (HAN.Tile.GreenPlatform_TwoSided_TransitionRight): tileType = TileClassification.terrain_twoSided_middle_rightCap_hidden; break;

			case (HAN.Tile.GreenGround_Middle):  tileType = TileClassification.terrain_ground_middle_hidden; break;
			case (HAN.Tile.GreenGroundWall_Middle): tileType = TileClassification.terrain_twoSided_middle_hidden; break;

			case (HAN.Tile.GreenPlatform_TwoSided_Left_Spiked): tileType = TileClassification.terrain_twoSided_leftCap_hidden; break;
			case (HAN.Tile.GreenPlatform_TwoSided_Right_Spiked): tileType = TileClassification.terrain_twoSided_rightCap_hidden; break;

		// Tunnel
			case (HAN.Tile.TunnelEnd_Left): tileType = TileClassification.terrain_tunnel_leftEdge; break;
			case (HAN.Tile.TunnelEnd_Center): tileType = TileClassification.terrain_tunnel_center; break;
			case (HAN.Tile.TunnelEnd_Right): tileType = TileClassification.terrain_tunnel_rightEdge; break;
			case (HAN.Tile.TunnelEnd_Single): tileType = TileClassification.terrain_tunnel_single; break;

			// Unclassified tiles get no terrain tile from ATBuilder.
			default:  isClassifiedType = false; break;
		}

		GameObject tileToClone = null;

		if (isClassifiedType)  
		{
			tileAT = ATBuilder.CreateTerrainTile(theme, tileType, variant);
		}  
		else if (tileToClone != null)  
		{
			tileAT = (GameObject)GameObject.Instantiate(tileToClone);
		}

		if (tileAT != null)  
		{
			// Strips Unity's clone suffix so the name matches the prefab's.
			tileAT.name = tileAT.name.Replace(@"(Clone)", string.Empty);
		}
		
		return tileAT;
	}

	/// <summary>
	/// Destroys every child of each root's "Overlay Tiles Holder" across all sheets. Looping by
	/// index works because Destroy is deferred to the end of the frame, so childCount and child
	/// order don't change during the loop. Nothing happens before tileMaps exists, and destroyed
	/// roots or roots without the holder are skipped.
	/// </summary>
	public void UnhighlightTiles()  
	{
		if (tileMaps != null)  
		{
			foreach (KeyValuePair<int, List<GameObject>> kvp in tileMaps)  
			{
				List<GameObject> tiles = tileMaps[kvp.Key];

				foreach (GameObject thisGO in tiles)  
				{
					if ((thisGO != null))  
					{
						// Only the root's direct children are searched for the holder name.
						Transform overlayHolder = thisGO.transform.FindChild("Overlay Tiles Holder");

						if (overlayHolder != null)  
						{
							for (int i = 0; i < overlayHolder.childCount; i ++) 
							{
								Destroy(overlayHolder.GetChild(i).gameObject);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears all highlights first, then places one highlight over the target's cell, under the
	/// first root of the target's sheet. Warp portals and objects without a PPEditorTile get no new
	/// highlight, though existing ones are still cleared. The sheet must already have a tileMaps
	/// entry, and its first root must have an "Overlay Tiles Holder" child.
	/// </summary>
	public void HighlightTile(GameObject targetTile)  
	{
		UnhighlightTiles();

		// Compared by exact name, so only a portal clone whose name was never changed matches.
		if (targetTile.name.Equals("WarpPortal(Clone)"))  
		{
			return;
		}

		int sheetID = -1;
		HAN.GridLocation location = new HAN.GridLocation();

		// What kind of object is this...
		PPEditorTile editorTile = targetTile.GetComponent<PPEditorTile>();

		// An object without a PPEditorTile leaves sheetID at -1, and the block below is skipped.
		if (editorTile != null)  
		{
			sheetID = editorTile.sheetID;
			location = editorTile.location;
		}

		if (sheetID > -1)  
		{
			// The indexer throws KeyNotFoundException when the sheet has no entry.
			List<GameObject> tiles = tileMaps[sheetID];

			if (tiles != null && tiles.Count > 0)  
			{
				GameObject firstTile = tiles[0];
				// NGUITools.AddChild instantiates the prefab under the holder; it is then
				// positioned with the tile rule, so cell (3, 2) lands at about (8.0, -5.33).
				GameObject tileToInstantiate = NGUITools.AddChild(firstTile.transform.FindChild("Overlay Tiles Holder").gameObject, prefabTileHighlight);
				
				if (tileToInstantiate != null)  
				{
					tileToInstantiate.transform.localPosition = new Vector3(location.column * tileWidth, location.row * -tileWidth, 0);
					tileToInstantiate.transform.localScale = new Vector3(6.75f, 6.75f, 1);
				}
			}
		}
	}

	// Various data type conversions of our enums...
	public EmitDirection EmitDirectionHANToMireNix(HAN.Direction hanDirection)  
	{
		// Up is returned for any direction without a case.
		EmitDirection emitDirectionToReturn = EmitDirection.Up;

		switch (hanDirection)  
		{
		case (HAN.Direction.Up):  
			emitDirectionToReturn = EmitDirection.Up;
			break;
		case (HAN.Direction.Down):  
			emitDirectionToReturn = EmitDirection.Down;
			break;
		case (HAN.Direction.Left):  
			emitDirectionToReturn = EmitDirection.Left;
			break;
		case (HAN.Direction.Right):  
			emitDirectionToReturn = EmitDirection.Right;
			break;
		}

		return emitDirectionToReturn;
	}
	
	public Vector2 EmitDirectionHANToVector2(HAN.Direction hanDirection)  
	{
		// Right is the fallback here, whereas LoadMovingLandMass falls back to Up.
		Vector2 vectorToReturn = new Vector2(1,0);
		
		switch (hanDirection)  
		{
			case (HAN.Direction.Up):  
				vectorToReturn = new Vector2(0,1);
				break;
			case (HAN.Direction.Down):  
				vectorToReturn = new Vector2(0,-1);
				break;
			case (HAN.Direction.Left):  
				vectorToReturn = new Vector2(-1,0);
				break;
			case (HAN.Direction.Right):  
				vectorToReturn = new Vector2(1,0);
				break;
		}
		
		return vectorToReturn;
	}

	/// <summary>
	/// Static, so callers can convert without an instance; UNSET and any unlisted hero both give
	/// CharacterName.Finn.
	/// </summary>
	public static CharacterName HeroCharacterHANToMireNix(HAN.HeroType heroType)  
	{
		switch (heroType)  
		{
		case (HAN.HeroType.Finn):  
			return CharacterName.Finn;
		case (HAN.HeroType.Jake):  
			return CharacterName.Jake;
		case (HAN.HeroType.Marceline):  
			return CharacterName.Marcelene;
		case (HAN.HeroType.Ice_king):  
			return CharacterName.IceKing;
		case (HAN.HeroType.PrincessBubblegum):  
			return CharacterName.FlamePrincess;
		case (HAN.HeroType.Bmo):  
			return CharacterName.BMO;
		case (HAN.HeroType.Fionna):  
			return CharacterName.FionaCake;
		case (HAN.HeroType.UNSET):  
			return CharacterName.Finn;
		default:  
			return CharacterName.Finn;
		}
	}

	/// <summary>
	/// UNSET, Apple_Pie and any unlisted power-up all give Collectables.ApplePie.
	/// </summary>
	public static Collectables PowerUpHANToMireNix(HAN.PowerUpType powerUpType)  
	{
		switch (powerUpType)  
		{
		case (HAN.PowerUpType.Lumpy_Potion):  
			return Collectables.LumpyPotion;
		case (HAN.PowerUpType.Peppermint_Butler):  
			return Collectables.PeppermintButler;
		case (HAN.PowerUpType.Candy_Armor):  
			return Collectables.CandyArmor;
		case (HAN.PowerUpType.Candy_Bomb):  
			return Collectables.CandyBomb;
		case (HAN.PowerUpType.Candy_Rocket):  
			return Collectables.CandyRocket;
		case (HAN.PowerUpType.UNSET):  
			return Collectables.ApplePie;
		case (HAN.PowerUpType.Apple_Pie):
			return Collectables.ApplePie;
		}
		
		return Collectables.ApplePie;
	}
}
