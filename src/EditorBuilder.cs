/*
 * Builds the editor's visual copy of a level project. For each sheet it creates a tile-map object,
 * fills a list of tk2d batched sprites for terrain and every placed feature, and bakes that list
 * into one static sprite batcher. An entry point (initForDesign, initForStamp,
 * initSheetForThumbnail or a reload call) sets the mode and tile width. initSheet then runs
 * PrepareToLoadLandMasses, LoadLandMass for the still and moving land masses, and
 * PostLoadLandMass, in that order, and these share outputSprites, indicatorSpritesForBatching,
 * sheetPlatformTiles and configContainer. In design mode each configurable feature is also
 * registered with a ConfigObjectManager and marked by an indicator sprite, baked into a separate
 * container that can be shown or hidden. Built tile maps are kept per sheet id so sheets can be
 * rebuilt after edits and overlay highlights can be placed on them.
 */
using UnityEngine;
using System.Collections.Generic;
using HAN;
using System.Linq;
using System.Xml.Serialization;
using System;

/// <summary>
/// Holds the builder state across calls. setEditorController must run before any init method,
/// because it creates the level lists and config manager that those methods clear and fill.
/// </summary>
public class EditorBuilder : ScriptableObject
{
	// own public vars
	public HANProject project;
	/// <summary>
	/// Assigned from the controller component in setEditorController and handed to each portal
	/// helper component created in initWorldPortalsForConfig.
	/// </summary>
	public GameObject pageController;
	public PPEditorController pageControllerComponent;
	public GameObject targetParent;
	/// <summary>
	/// The tile-map root most recently created; PrepareToLoadLandMasses replaces it and
	/// PostLoadLandMass adds the batcher child to it, so those two must run for the same sheet with
	/// no other sheet built in between.
	/// </summary>
	public GameObject TileMap;
	public GameObject Player;
	
	public ArcadeGameStart gameStarterArcade;
	/// <summary>
	/// Created in setEditorController; in design mode it receives records for checkpoints, keys,
	/// barriers, switches, power-ups, heroes, chests and portals.
	/// </summary>
	public ConfigObjectManager configManager;
	
	// private vars
	tk2dSprite indicatorSprite;
	/// <summary>
	/// Sprites for the sheet being built: allocated by PrepareToLoadLandMasses when null, appended
	/// to by LoadLandMass, then consumed and set back to null by PostLoadLandMass. LoadLandMass
	/// adds nothing while it is null.
	/// </summary>
	List<tk2dBatchedSprite> outputSprites;
	/// <summary>
	/// Indicator sprites for design-mode config markers; initSheet creates a fresh list at its
	/// start and sets it to null at its end, so it is valid only during one initSheet call.
	/// </summary>
	List<tk2dBatchedSprite> indicatorSpritesForBatching;
	
	/// <summary>
	/// The current sheet's "Config Object Container"; created only in design mode and otherwise
	/// null, which PostLoadLandMass checks before batching indicators.
	/// </summary>
	GameObject configContainer;
	
	// level loading vars
	public HAN.Sheet activeSheet;
	/// <summary>
	/// Cell size in tile-map local units; initForDesign and initForStamp overwrite it before
	/// building. Every position is (column * tileWidth, row * -tileWidth), so rows grow downward:
	/// column 3, row 2 with 2.6333332 gives (7.9, -5.2666664).
	/// </summary>
	public float tileWidth = Game.TILE_SIZE;
	/// <summary>
	/// Parent of LoadLandMass's temporary placement object; PostLoadLandMass destroys it and gives
	/// its name to the batched object that replaces it.
	/// </summary>
	GameObject sheetPlatformTiles;
	/// <summary>
	/// Exists only in design mode; highlight instances are added under it and removed from it, both
	/// found through its name.
	/// </summary>
	GameObject sheetPlatformOverlays;
	/// <summary>
	/// Maps a sheet id to the tile-map roots created for it. Later lookups use element 0 and find
	/// the child holders by name. initForStamp and both world init methods replace it with an empty
	/// dictionary.
	/// </summary>
	public Dictionary<int, List<GameObject>> tileMaps;
	public Dictionary<int, bool> sheetsToUpdate;
	private Transform currentSheetStaticTilesHolder;
	
	/// <summary>
	/// Chooses the design, stamp or thumbnail branch throughout building; set only by
	/// initForDesign, initForStamp and the two thumbnail methods.
	/// </summary>
	private EditorBuilderMode mode;
	
	/// <summary>
	/// These lists are cleared whenever the world or stamp view is reset; ReloadSheetWithID drops
	/// the checkpoint and barrier entries whose objects it destroys.
	/// </summary>
	public List<PPEditorTileCheckpoint> levelCheckpoints;
	public List<PPEditorTilePortalInfo> levelPortals;
	public List<PPEditorTileBarrier> levelBarriers;
	
	// highlight prefab for highlighting selected tiles
	private GameObject prefabTileHighlight;

	/// <summary>
	/// Copies the project from the controller and takes the indicator sprite and highlight prefab
	/// when present. Without an indicator prefab, indicatorSprite stays unset and
	/// AddIndicatorSpriteToBatch adds nothing.
	/// </summary>
	public void setEditorController(PPEditorController thePageController)
	{	
		pageControllerComponent = thePageController;
		project = thePageController.project;
		pageController = pageControllerComponent.gameObject;
		
		if (pageControllerComponent.indicatorPrefab!=null) {
			indicatorSprite = pageControllerComponent.indicatorPrefab.GetComponent<tk2dSprite>();
		}
		
		if (pageControllerComponent.highlightPrefab!=null) {
			prefabTileHighlight = pageControllerComponent.highlightPrefab;
		}
		
		// A new manager on every call, so records gathered for a previous controller are not
		// carried over.
		configManager = new ConfigObjectManager(pageControllerComponent);
		
		levelCheckpoints = new List<PPEditorTileCheckpoint>();
		levelPortals = new List<PPEditorTilePortalInfo>();
		levelBarriers = new List<PPEditorTileBarrier>();
		sheetsToUpdate = new Dictionary<int, bool>();
	}
	
	//need specific function to update only a sheet with the given id
	private void ReloadSheetWithID(int sheetID) {
		
		//for reloading a specific sheet
		if (tileMaps.ContainsKey(sheetID)) {
			// Every tile map stored for the sheet is destroyed and its list reset to empty;
			// initSheet below then builds the sheet again from the project's current data and adds
			// the new root through PrepareToLoadLandMasses.
			List<GameObject> sheetTiles = tileMaps[sheetID];
			
			foreach (GameObject tileHolder in sheetTiles) {
				
				//we need to delete the config items in here if we're in design mode!
				if (mode == EditorBuilderMode.Design) {
					// In design mode the barrier and checkpoint components under the holder are
					// removed from the level lists before the holder goes, so those lists hold
					// nothing from the destroyed sheet.
					PPEditorTileBarrier[] barriers = tileHolder.GetComponentsInChildren<PPEditorTileBarrier>();
					foreach (PPEditorTileBarrier barrier in barriers) {
						levelBarriers.Remove (barrier);
					}
					
					PPEditorTileCheckpoint[] checkpoints = tileHolder.GetComponentsInChildren<PPEditorTileCheckpoint>();
					foreach (PPEditorTileCheckpoint checkpoint in checkpoints) {
						levelCheckpoints.Remove (checkpoint);
					}
				}
				
				// Unity carries out Destroy at the end of the frame, so the components gathered
				// above are still valid while the lists are cleaned.
				Destroy (tileHolder);
			}
			
			tileMaps[sheetID] = new List<GameObject>();
		}
		
		// repace tiles with new ones
		initSheet(project.SheetWithID(sheetID));
	}
	
	//show/hide the config stuff
	public void ShowConfigIndicators() {
		
		// Enables the indicator renderer on each built sheet's config container, making
		// design-mode markers visible; sheets with no tile map, or whose first tile map was
		// destroyed, are skipped.
		if (project!=null) {
			project.EnumerateAllSheets(delegate(ref HAN.Sheet sheet) {
				
				if (tileMaps.ContainsKey(sheet.sheetID) && tileMaps[sheet.sheetID].Count > 0 && tileMaps[sheet.sheetID][0] != null) {
					
					//try to grab the config container
					Transform configContainerTransform = null;
					
					if (tileMaps[sheet.sheetID].Count() > 0 && tileMaps[sheet.sheetID][0] != null) {
						configContainerTransform = tileMaps[sheet.sheetID][0].transform.FindChild("Config Object Container");
					}
					
					GameObject configObjectContainer = null;
					if (configContainerTransform!=null) {
						
						configObjectContainer = configContainerTransform.gameObject;
					}
					if (configObjectContainer!=null) {
						
						// The renderer exists only if PostLoadLandMass added a batcher, which it
						// does only when the sheet had at least one indicator sprite, so sheets
						// without markers are left as they are.
						MeshRenderer config_sprite_mr = configObjectContainer.GetComponent<MeshRenderer>();
						
						if (config_sprite_mr!=null) {
							config_sprite_mr.enabled = true;
						}
					}
				}
			});
		}
	}
	
	//show/hide the config stuff
	public void HideConfigIndicators() {

		// The counterpart that disables those renderers; a first tile map with no config
		// container, as when the sheet was built outside design mode, gets an error logged.
		if (project!=null) {
			project.EnumerateAllSheets(delegate(ref HAN.Sheet sheet) {
				
				if (tileMaps.ContainsKey(sheet.sheetID) && tileMaps[sheet.sheetID].Count > 0 && tileMaps[sheet.sheetID][0] != null) {
					
					//try to grab the config container
					Transform configContainerTransform = tileMaps[sheet.sheetID][0].transform.FindChild("Config Object Container");
					
					GameObject configObjectContainer = null;
					if (configContainerTransform!=null) {
						configObjectContainer = configContainerTransform.gameObject;

					}
					if (configObjectContainer!=null) {
						
						MeshRenderer config_sprite_mr = configObjectContainer.GetComponent<MeshRenderer>();
						
						if (config_sprite_mr!=null) {
							config_sprite_mr.enabled = false;
						}
					} else {
						Debug.LogError("No Config container for sheet with id " + sheet.sheetID);
					}
				}
			});
		}
	}
	
	
	//update for stamp mode while lighting up ghost
	public void UpdateSheetForStampMode(int sheetID) {
		
		// The sheet comes from the project's glyph sheet rather than SheetWithID. The level lists
		// are left untouched because LoadLandMass registers config objects only in design mode.
		HAN.Sheet theSheet = project.sheetFromGlyphSheetWithID(sheetID);
		
		if (tileMaps.ContainsKey(sheetID)) {
			List<GameObject> sheetTiles = tileMaps[sheetID];
			
			foreach (GameObject tileHolder in sheetTiles) {

				Destroy (tileHolder);
			}
			
			tileMaps[sheetID] = new List<GameObject>();
		}
		
		// repace tiles with new ones
		initSheet(theSheet);
	}
	
	
	public void initForMode() {
		
	}
	
	/// <summary>
	/// The width must be set before building, because every position computed while the sheets are
	/// built reads it.
	/// </summary>
	public void initForDesign() {
		tileWidth = 2.6333332f;
		
		// initWorldWithAllSheets then resets tileMaps and the level lists and builds every sheet
		// in design mode.
		mode = EditorBuilderMode.Design;
		
		initWorldWithAllSheets();
	}
	
	/// <summary>
	/// Prepares stamp mode without building anything: it sets the width and mode and resets
	/// tileMaps and the level lists. Sheets are built afterwards one at a time by
	/// UpdateSheetForStampMode or the reload calls.
	/// </summary>
	public void initForStamp() {
		tileWidth = 2.6333332f;
		
		mode = EditorBuilderMode.Stamp;
		
		
		tileMaps = new Dictionary<int, List<GameObject>>();
		levelCheckpoints.Clear();
		levelPortals.Clear();
		levelBarriers.Clear();
	}
	
	/// <summary>
	/// Turns the stored numeric theme into its Theme enum name, which initTheme places in resource
	/// paths.
	/// </summary>
	string StyleThemeToString(uint theme) {
		return ((Theme)theme).ToString();
	}
	
	/// <summary>
	/// Turns the stored numeric choice into its Variant enum name.
	/// </summary>
	string StyleChoiceToString(uint choice) {
		return ((Variant)choice).ToString();
	}
	
	/// <summary>
	/// A non-negative sheetIDOverride rebuilds only that sheet and ignores sheetIds; otherwise each
	/// listed id is rebuilt in order, and a null list does nothing. For example, ({2, 5}, 7)
	/// rebuilds only sheet 7, and ({2, 5}) rebuilds 2 then 5.
	/// </summary>
	public void UpdateSheetsWithIds(List<int> sheetIds, int sheetIDOverride = -1) {
		
		if (sheetIDOverride >= 0) {
			//update the design for only this sheet
			ReloadSheetWithID (sheetIDOverride);
		} else {
			
			if (sheetIds!=null) {
				foreach (int sheetId in sheetIds) {
					ReloadSheetWithID (sheetId);
				}
			}
		}
	}
	
	public void updateSheets_WithTheme(List<int> sheetIds, uint themeChoice) {
		//set the new theme, but keep the current choice
		foreach (int sheetId in sheetIds) {
			// The by-ref delegate writes the new theme into the project's own sheet record, so the
			// rebuild below reads the changed value.
			project.ModifySheetWithID(sheetId, delegate(ref HAN.Sheet theSheet) {
				theSheet.themeChoices.landTheme.theme = themeChoice;
				
				// A choice of 0 is raised to 1 so the sheet has a non-zero variant after the theme
				// change; a non-zero choice is kept.
				if (theSheet.themeChoices.landTheme.choice == 0) {
					theSheet.themeChoices.landTheme.choice = 1;
				}
			});
		}

		//reload all sheets with these ids:
		UpdateSheetsWithIds(sheetIds);
	}
	
	/// <summary>
	/// Only the variant changes; the theme stays as stored, and the same rebuild follows.
	/// </summary>
	public void updateSheets_WithChoice(List<int> sheetIds, uint themeChoice) {
		//set the new choice, but keep the current theme
		foreach (int sheetId in sheetIds) {
			project.ModifySheetWithID(sheetId, delegate(ref HAN.Sheet theSheet) {
				theSheet.themeChoices.landTheme.choice = themeChoice;
			});
		}
		
		//reload all sheets with these ids:
		UpdateSheetsWithIds(sheetIds);
		
	}
	
	void initTheme(HAN.Sheet sheet) {
		Dictionary<string, GameObject> theResources = new Dictionary<string, GameObject>();

		string baseTilePath = "Prefabs/Environments/"+StyleThemeToString(sheet.themeChoices.landTheme.theme)+"/"+TileType.Terrain.ToString()+"/0/";
		string hazardPath = "Prefabs/Environments/"+StyleThemeToString(sheet.themeChoices.landTheme.theme)+"/"+TileType.Hazard.ToString()+"/";
		string enemyPath = "Prefabs/Characters/";
		string configPath = "Prefabs/Interactables/";
		
		string pickupItemPath = "Prefabs/Interactables/Pickups/";
		
		//list of hazard object names which need a different file path 
		string[] hazardsArray = new string[0];
		
		string[] enemiesArray = new string[0];
		
		string[] configArray = new string[]{
			
			TileClassification.barrier_locked_dinky.ToString()
		};
		
		string[] pickupItemsArray = new string[0];
		
		Dictionary<string, GameObject>.KeyCollection keyColl = theResources.Keys;
		GameObject res = null;
		foreach(string key in keyColl){
			
			if (mode == EditorBuilderMode.Stamp || sheet.themeChoices.landTheme.theme == 0) {
				res = theResources[key];
			} else {
				
				bool isValid = true;
				
				string path = baseTilePath + key;
				
				//check if should load hazard
				if (hazardsArray.Contains(key)) {
					path = hazardPath + key;
				} else if (enemiesArray.Contains(key)) {
					path = enemyPath + key;
				} else if (configArray.Contains(key)) {
					path = configPath + key;
				} else if (pickupItemsArray.Contains(key)) {
					path = pickupItemPath + key;
				}
				
				try {
					res = Resources.Load<GameObject>(path);
				} catch (Exception) {
				}
			}
		}
	}

	/// <summary>
	/// Resets the tile maps and level lists, records the starting sheet as activeSheet, then builds
	/// every sheet in the project's enumeration order.
	/// </summary>
	void initWorldWithAllSheets() {
		tileMaps = new Dictionary<int, List<GameObject>>();
		levelCheckpoints.Clear();
		levelPortals.Clear();
		levelBarriers.Clear();
		
		// Load the starting sheet first.
		HAN.Sheet sheet = project.StartingSheet();

		// Keep track of this for the output
		activeSheet = sheet;
		
		//init all sheets now
		project.EnumerateAllSheets(delegate(ref HAN.Sheet tempSheet) {
			initSheet(tempSheet);
		});
	}
	
	/// <summary>
	/// Same reset, but only the starting sheet and the sheets the project reports as its neighbours
	/// are built.
	/// </summary>
	void initWorld() {
		tileMaps = new Dictionary<int, List<GameObject>>();
		levelCheckpoints.Clear();
		levelPortals.Clear();
		levelBarriers.Clear();
		
		// Load the starting sheet first.
		HAN.Sheet sheet = project.StartingSheet();
		
		// Keep track of this for the output
		activeSheet = sheet;

		initSheet(sheet);
		
		// Load sheets around the starting sheet.
		project.EnumerateSheetsNeighboringSheet(sheet, 
			delegate(ref HAN.Sheet neighboringSheet) {
				initSheet(neighboringSheet);
			});
	}
	
	/// <summary>
	/// Rebuilds the config manager's portal records in two passes. The first registers each portal
	/// of every built sheet with its converted position and destination ids, using its own location
	/// and position as placeholders for the destination. The second fills destinationLocalPosition
	/// from the matching portal on the destination sheet; the passes are separate because a
	/// destination may be on a sheet enumerated later.
	/// </summary>
	public void setPortalDestinationsForConfig() {
		
		//for each sheet
		configManager.configPortalsForAllSheets.Clear();
		project.EnumerateAllSheets(delegate(ref HAN.Sheet sheet) {
			
			if (tileMaps.ContainsKey(sheet.sheetID) && tileMaps[sheet.sheetID].Count > 0 && tileMaps[sheet.sheetID][0] != null) {
				
				HAN.LandMass featuresLand = sheet.stillFeatures;
				//use a regular for loop over all portals. Makes it easier to access their indexes!
				//portal management
				for (int i = 0; i < featuresLand.portals.Count; i++)
				{
					Portal portal = featuresLand.portals[i];
					int c = portal.location.column;
					int r = portal.location.row;
					int p = ((portal.portalID)*10000 + sheet.sheetID);    // The level loader will use this to give the portal states and ids
					
					int destinationP = -1;
					
					WorldPortalID dest = project.destinationForPortalWithID(new WorldPortalID(sheet.sheetID, portal.portalID));
	            	
					if (dest.sheetID > -1 && dest.portalID > -1) {
	            		
						destinationP = ((dest.portalID)*10000 + dest.sheetID);
	            	}
					
					// The tile-map local position, using the same grid formula as LoadLandMass.
					Vector3 pos = new Vector3(c * tileWidth, r * -tileWidth, 0f);
					
					// Moves the origin to the grid centre and applies the 4.1765 scale the tile
					// map gets in PrepareToLoadLandMasses, giving a position in the sheet object's
					// frame. With 20 columns, column 0 and tileWidth 2.6333332, x = 4.1765 × (0 −
					// 25.0166654) ≈ −104.48.
					Vector3 prefabConvertedPortalPos = new Vector3(
						4.1765f * (pos.x - (tileWidth * (sheet.size().columns - 1) / 2)),
						4.1765f * (pos.y + (tileWidth * (sheet.size().rows - 1) / 2)),
						1f);
					
					configManager.AddPortalToSheet(
						sheet.sheetID,
						portal.portalID,
						portal.location,
						prefabConvertedPortalPos,
						dest.sheetID,
						dest.portalID,
						portal.location,
						prefabConvertedPortalPos);
				}
			}
		});
		
		//set the destination local position:
		
		//for each sheet
		foreach (Dictionary<int, ConfigObjectManager.ConfigPortal> configPortalsForSheet in configManager.configPortalsForAllSheets.Values) {
			//for each portal in this config
			foreach (ConfigObjectManager.ConfigPortal configPortal in configPortalsForSheet.Values) {
				
				// A portal with no destination, or whose destination sheet has no records, keeps
				// the placeholder position set in the first pass.
				if (configPortal.destinationSheetID > -1 && configPortal.destinationPortalID > -1) {

					if (configManager.configPortalsForAllSheets.ContainsKey(configPortal.destinationSheetID)) {
					
						foreach (ConfigObjectManager.ConfigPortal searchConfigPortal in configManager.configPortalsForAllSheets[configPortal.destinationSheetID].Values) {
							if (configPortal.destinationPortalID == searchConfigPortal.portalID) {
								
								configPortal.destinationLocalPosition = searchConfigPortal.localPosition;
								
								// The first portal on the destination sheet with the matching id
								// is used.
								break;
							}
						}
					}
				}
			}
		}
	}

	
	void initWorldPortalsForConfig() {
		
		// Portal helpers are created only in design mode, where the config container they are
		// parented to exists.
		if (mode!=EditorBuilderMode.Design) {
			return;
		}
		
		//destroy the portals first
		foreach (PPEditorTilePortalInfo portalInfo in levelPortals) {
			Destroy (portalInfo.gameObject);
		}
		levelPortals.Clear();
		
		//for each sheet
		project.EnumerateAllSheets(delegate(ref HAN.Sheet sheet) {
			
			if (tileMaps.ContainsKey(sheet.sheetID) && tileMaps[sheet.sheetID].Count > 0 && tileMaps[sheet.sheetID][0] != null) {

				//try to grab the config container
				GameObject configObjectContainer = tileMaps[sheet.sheetID][0].transform.FindChild("Config Object Container").gameObject;
				
				HAN.LandMass featuresLand = sheet.stillFeatures;
				if (featuresLand.portals != null) {
					//use a regular for loop over all portals. Makes it easier to access their indexes!
					//portal management
					for (int i = 0; i < featuresLand.portals.Count; i++)
					{
						Portal portal = featuresLand.portals[i];
						int c = portal.location.column;
						int r = portal.location.row;
						
						Vector3 pos = new Vector3(c * tileWidth, r * -tileWidth, 0f);
						
						//floating label display for scripting
						GameObject label = NGUITools.AddChild(configObjectContainer);
						label.name = "WarpPortal";
						
						label.transform.localScale = Vector3.one;
						label.transform.localPosition = pos;
						
						
						//WE NEED TO STORE THIS INFO TO FIND DESTINATION PORTALS
						PPEditorTilePortalInfo tempScriptPortalInfo = label.AddComponent<PPEditorTilePortalInfo>();
			        	
						if (tempScriptPortalInfo != null) {
							tempScriptPortalInfo.pageController = pageController;
							tempScriptPortalInfo.sheetID = sheet.sheetID;
							tempScriptPortalInfo.portalID = portal.portalID;
							tempScriptPortalInfo.location = portal.location;
							
							levelPortals.Add (tempScriptPortalInfo);
						}
			        	               
					  
						//add the normal warp portal component
						PPEditorTilePortal tempScriptPortal = label.AddComponent<PPEditorTilePortal>();
			        	
						if (tempScriptPortal != null) {
							tempScriptPortal.pageController = pageController;
							tempScriptPortal.sheetID = sheet.sheetID;
							tempScriptPortal.location = portal.location;
							// EarlyStart runs while the object is still active, before
							// SetActive(false) hides it.
							tempScriptPortal.EarlyStart();
						}
						
						label.SetActive (false);
			        	
						
					}
					
					//now that all portals are here, let's set the destination for each one for the stuff to work
		        	
					foreach (PPEditorTilePortalInfo scriptPortal in levelPortals) {
						//grab the destination
						WorldPortalID dest = project.destinationForPortalWithID(new WorldPortalID(scriptPortal.sheetID, scriptPortal.portalID));
		            	
						if (dest.sheetID > -1 && dest.portalID > -1) {
		            		
							//look for the best match:
							foreach (PPEditorTilePortalInfo scriptPortalDestCandidate in levelPortals) {
								if (scriptPortalDestCandidate.sheetID == dest.sheetID && scriptPortalDestCandidate.portalID == dest.portalID) {
									scriptPortal.destinationPortal = scriptPortalDestCandidate;
								}
							}
		            	}
					}
				}
			}
		});
	}
	
	//This function does not go over sheets that got activated. but maybe in a later game design it would make sense to change this
	public void initSheetForThumbnail(HAN.Sheet sheet, GameObject tempParent)
	{
		// The tile map is parented under tempParent with local scale one and is not moved to the
		// sheet origin, and no design holders, containers or config records are made. targetParent
		// is restored afterwards, but mode stays Thumbnail until another init call sets it.
		mode = EditorBuilderMode.Thumbnail;
		
		GameObject backupTargetParent = targetParent;
		
		targetParent = tempParent;
		initTheme(sheet);
		Transform TileMapTransform = PrepareToLoadLandMasses(sheet);
		// LoadLandMassForThumbnail sets the mode again and loads the still features with no
		// offset.
		LoadLandMassForThumbnail(sheet);
		if (sheet.movingLandMasses != null)
		{
			foreach (HAN.MovingLandMass movingPlatform in sheet.movingLandMasses)
				LoadMovingLandMass(movingPlatform, sheet);
		}
		// indicatorSpritesForBatching is not set on this path; PostLoadLandMass tests the mode
		// before reading it, so the list is never touched here.
		PostLoadLandMass(sheet, TileMapTransform);
		targetParent = backupTargetParent;
	}
	
	
	/// <summary>
	/// The shared build for one sheet. PrepareToLoadLandMasses creates the roots and the sprite
	/// list, LoadLandMass fills them for the still features and then for each moving land mass at
	/// its offset, and PostLoadLandMass bakes the batch.
	/// </summary>
	void initSheet(HAN.Sheet sheet)
	{
		if (mode == EditorBuilderMode.Stamp) {
			// In stamp mode the theme is forced to 0 before building, so every sprite below is
			// looked up with theme 0.
			sheet.themeChoices.landTheme.theme = 0;
		}
		
		initTheme(sheet);
		
		// A fresh indicator list, and outputSprites is cleared so PrepareToLoadLandMasses
		// allocates a new list instead of appending to leftovers.
		indicatorSpritesForBatching = new List<tk2dBatchedSprite>();
		outputSprites = null;
		
		Transform TileMapTransform = PrepareToLoadLandMasses(sheet);
		
		LoadLandMass(sheet.stillFeatures, sheet);
		
		if (sheet.movingLandMasses != null)
		{
			foreach (HAN.MovingLandMass movingPlatform in sheet.movingLandMasses)
				LoadMovingLandMass(movingPlatform, sheet);
		}
		PostLoadLandMass(sheet, TileMapTransform);
		
		
		// Cleared after baking so indicator sprites never carry over into the next sheet.
		indicatorSpritesForBatching = null;
	}

	/// <summary>
	/// Loads the sheet's still features with no offset, as a regular land mass.
	/// </summary>
	void LoadLandMass(HAN.Sheet sheet)
	{
		LoadLandMass(sheet.stillFeatures, sheet);
	}

	void LoadLandMassForThumbnail(HAN.Sheet sheet)
	{
		mode = EditorBuilderMode.Thumbnail;
		LoadLandMass(sheet.stillFeatures, sheet);
	}

	/// <summary>
	/// Creates the tile-map root for a sheet, records it in tileMaps, parents and positions it for
	/// the current mode, and creates the child holders that LoadLandMass and PostLoadLandMass use.
	/// tileMaps must already exist.
	/// </summary>
	Transform PrepareToLoadLandMasses(HAN.Sheet sheet)
	{		
		TileMap = new GameObject();
		
		Transform TileMapTransform = TileMap.transform;
		
		if(!tileMaps.ContainsKey(sheet.sheetID)){
			tileMaps[sheet.sheetID] = new List<GameObject>();
		}
		// Each call creates a new root; the Contains check only keeps the same root from being
		// listed twice, so rebuilding without first emptying the list leaves older roots in it
		// ahead of the new one.
		if (!tileMaps[sheet.sheetID].Contains(TileMap)) {
			tileMaps[sheet.sheetID].Add (TileMap);
		}
		
		if (targetParent)
		{
			TileMapTransform.parent = targetParent.transform;
			TileMapTransform.localScale = Vector3.one;
		}
		TileMap.name = "Sheet " + sheet.sheetID + " - TileMap";
		if (outputSprites == null)
		{
			// Space is reserved for 1600 sprites; the list still grows past that.
			outputSprites = new List<tk2dBatchedSprite>(10 * 160);
		}	

		if (mode != EditorBuilderMode.Thumbnail) {
			// Outside thumbnail mode the root is first placed at the sheet origin; the stamp and
			// design branches below reparent it and overwrite this position when a matching sheet
			// object exists.
			TileMapTransform.localPosition = new Vector3(sheet.origin.column * tileWidth, sheet.origin.row * tileWidth, 0f);	
		}
		
		if (mode == EditorBuilderMode.Stamp)
		{
			// The root goes under the editor sheet object with the same PPEditorSheet id, is
			// scaled by 4.1765, and is shifted left and up by half the scaled grid plus fixed
			// offsets. With 20 columns and tileWidth 2.6333332, x = −(19 × 2.6333332) × 4.1765 / 2
			// − 0.55 ≈ −105.03.
			for(int i = 0; i < pageControllerComponent.editorSheets.Count; i++)
			{
				GameObject targetGO = pageControllerComponent.editorSheets[i];
				
				if(targetGO.GetComponent<PPEditorSheet>().sheetID == sheet.sheetID)
				{
					TileMapTransform.parent = targetGO.transform;
					TileMapTransform.localScale = new Vector3(4.1765f, 4.1765f, 1f);
					TileMapTransform.localPosition = new Vector3(-((sheet.size ().columns - 1) * tileWidth) * 4.1765f / 2f -0.55f, ((sheet.size ().rows - 1) * tileWidth) * 4.1765f / 2f - 0.15f, 0f);
					break;
				}

			}
		}
		
		else if (mode == EditorBuilderMode.Design)
		{
			// Design mode applies the same parenting, scale and centring, but matches against the
			// bottom design overlay's sheet objects.
			foreach (KeyValuePair<int, GameObject> pair in pageControllerComponent.overlayBottomDesign.designSheets)
			{
				GameObject targetGO = pair.Value;
				if(targetGO.GetComponent<PPEditorSheet>().sheetID == sheet.sheetID)
				{
					TileMapTransform.parent = targetGO.transform;
					
					//set to ORIGINAL measurements for complete scaling function accuracy
					TileMapTransform.localScale = new Vector3(4.1765f, 4.1765f, 1f);
					
					TileMapTransform.localPosition = new Vector3(-((sheet.size ().columns - 1) * tileWidth) * 4.1765f / 2f -0.55f, ((sheet.size ().rows - 1) * tileWidth) * 4.1765f / 2f - 0.15f, 0f);
					break;
				}
			}
		}
		
		//tile holder for normal tiles
		sheetPlatformTiles = new GameObject();
		sheetPlatformTiles.transform.parent = TileMapTransform;
		sheetPlatformTiles.transform.localScale = Vector3.one;
		sheetPlatformTiles.name = "Static Tiles Holder";
		currentSheetStaticTilesHolder = sheetPlatformTiles.transform;
		currentSheetStaticTilesHolder.localPosition = new Vector3 (0f, 0f, 0f);
		
		
		// HighlightTile and UnhighlightTiles find this holder by its name, so the name must stay
		// in step with those lookups.
		if (mode == EditorBuilderMode.Design) {
			sheetPlatformOverlays = new GameObject();
			sheetPlatformOverlays.transform.parent = TileMapTransform;
			sheetPlatformOverlays.transform.localScale = Vector3.one;
			sheetPlatformOverlays.name = "Overlay Tiles Holder";
			sheetPlatformOverlays.transform.localPosition = new Vector3 (0f, 0f, 0f);
		}
		
		// Reset so a container from the previous sheet is never reused; it stays null outside
		// design mode.
		configContainer = null;
		//config object container. this one will be static for all moving platform slices, that is why we use localPosition (0, 0, 0)
		if (mode == EditorBuilderMode.Design) {
			// Show/HideConfigIndicators and initWorldPortalsForConfig look this container up by
			// this exact name.
			configContainer = new GameObject("Config Object Container");
			configContainer.transform.parent = TileMapTransform;
			configContainer.transform.localScale = Vector3.one;
			configContainer.transform.localPosition = new Vector3 (0f, 0f, 0f);
		}

		return TileMapTransform;
	}


	/// <summary>
	/// Bakes the collected sprites into a tk2dStaticSpriteBatcher on a new child of TileMap and
	/// destroys the static holder. In design mode it also bakes the indicator sprites into the
	/// config container.
	/// </summary>
	void PostLoadLandMass(HAN.Sheet sheet, Transform TileMapTransform)
	{
		GameObject go = NGUITools.AddChild(TileMap);
		tk2dStaticSpriteBatcher tk2dSpriteBatcher = go.AddComponent<tk2dStaticSpriteBatcher>();
		// Sorted by relativeMatrix.m23 (the z translation) in descending order; sprites with equal
		// z are ordered by the hash of their sprite collection, which places sprites from the same
		// collection next to each other.
		outputSprites.Sort(delegate(tk2dBatchedSprite l1, tk2dBatchedSprite r1)
			{
				return (int)((r1.relativeMatrix.m23) == (l1.relativeMatrix.m23) ? (r1.spriteCollection.GetHashCode() - l1.spriteCollection.GetHashCode()) : Math.Sign(r1.relativeMatrix.m23 - (l1.relativeMatrix.m23)));
			}
		);
		tk2dSpriteBatcher.batchedSprites = outputSprites.ToArray();
		// Cleared so nothing can append to the baked list, and so the next PrepareToLoadLandMasses
		// allocates a new one.
		outputSprites = null;
		// The batched object takes the holder's "Static Tiles Holder" name before the holder is
		// destroyed.
		go.name = sheetPlatformTiles.name;
		GameObject.Destroy(sheetPlatformTiles);
		
		MeshRenderer sprite_mr = go.GetComponent<MeshRenderer>();
		// Tiles draw at sorting order 1, and the indicator batch below uses 10, so the markers
		// draw above the tiles.
		sprite_mr.sortingOrder = 1;
		
		tk2dSpriteBatcher.SetFlag (tk2dStaticSpriteBatcher.Flags.GenerateCollider, false);
		
		//config object container. this one will be static for all moving platform slices, that is why we use localPosition (0, 0, 0)
		if (mode != EditorBuilderMode.Thumbnail && indicatorSpritesForBatching.Count > 0 && configContainer!=null) {
			
			tk2dStaticSpriteBatcher tk2dSpriteBatcherConfigContainer = 
				configContainer.AddComponent<tk2dStaticSpriteBatcher>();
			tk2dSpriteBatcherConfigContainer.batchedSprites = indicatorSpritesForBatching.ToArray();
			
			MeshRenderer config_sprite_mr = configContainer.GetComponent<MeshRenderer>();
			
			//let's hardcode some top level
			config_sprite_mr.sortingOrder = 10;
			
			tk2dSpriteBatcherConfigContainer.SetFlag (tk2dStaticSpriteBatcher.Flags.GenerateCollider, false);
			tk2dSpriteBatcherConfigContainer.Build ();
			
			// Indicators start hidden unless the configure overlay is active; ShowConfigIndicators
			// can turn them on later.
			if (!pageControllerComponent.overlayBottomDesign.isActiveConfigure) {
				config_sprite_mr.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Adds sprites for one land mass to outputSprites, with the offsets shifting every item (used
	/// for moving land masses). movingPlatform true skips checkpoints, start and end, and the
	/// stamp-mode ghosts, which belong to the sheet itself. In design mode configurable items are
	/// also registered and given indicator sprites.
	/// </summary>
	void LoadLandMass(HAN.LandMass landMass, HAN.Sheet sheet, int columnOffset = 0, int rowOffset = 0, bool movingPlatform = false)
	{
		// Returns at once unless PrepareToLoadLandMasses has allocated the sprite list.
		if (!(outputSprites != null))
			return;
			
		int columns = landMass.size().columns;
		int rows = landMass.size().rows;
		// A throwaway child whose transform is moved to each item's position and handed to
		// DesignBuilder as the placement; it is destroyed at the end of this method.
		GameObject theBatchedSpriteOwner = NGUITools.AddChild(sheetPlatformTiles);
		
		Transform spriteTransform = theBatchedSpriteOwner.transform;
		for (int column = 0; column < columns; column++)
		{
			for (int row = 0; row < rows; row++)
			{
				// NullTile and Empty cells produce no sprites.
				if (landMass.TileAtColumnRow(column, row) != Tile.NullTile && landMass.TileAtColumnRow(column, row) != Tile.Empty)
				{
					HAN.Tile tile = landMass.TileAtColumnRow(column, row);
					
			
					spriteTransform.localScale = Vector3.one;
					// With columnOffset 2 and rowOffset 0, column 4, row 1 and tileWidth 2.6333332
					// give (15.7999992, -2.6333332).
					spriteTransform.localPosition = new Vector3(((column + columnOffset) * tileWidth), ((row + rowOffset) * -tileWidth), 0f);
	
					DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, tile, (Variant)sheet.themeChoices.landTheme.choice);
				}
			}
		}
		
		if (!movingPlatform)
		{
			//checkpoint management
			if (landMass.checkpoints != null)
			{
				for (int i = 0; i < landMass.checkpoints.Count; i++) 
				{
					GridLocation gl = landMass.checkpoints[i];
					int c = gl.column;
					int r = gl.row;
                	bool skip = false;
                	
                	// A checkpoint on this sheet's start or end cell is skipped; those cells get
                	// their own sprites below.
                	if (project.StartingLocation().sheetID == sheet.sheetID) {
						if (project.StartingLocation().sheetLocation.column == c && project.StartingLocation().sheetLocation.row == r) {
							skip = true;
						}
					}
					
					if (project.EndingLocation().sheetID == sheet.sheetID) {
						if (project.EndingLocation().sheetLocation.column == c && project.EndingLocation().sheetLocation.row == r) {
							skip = true;
						}
					}
                	
                	if (!skip) {
						spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
						DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.CheckpointTile, Variant.None);
						
						if (mode == EditorBuilderMode.Design)
						{
							// The record uses the same local position as the sprite, and the
							// indicator is placed 1 unit above it.
							configManager.AddCheckPointToSheet(sheet.sheetID, gl, spriteTransform.localPosition, PPEditorTileCheckpoint.CheckpointType.Checkpoint);
							
							AddIndicatorSpriteToBatch(ref indicatorSpritesForBatching, spriteTransform);
						}
                	}
				}
			}
			
			//starting location
			if (project.StartingLocation().sheetID == sheet.sheetID) {
				GridLocation gl = project.StartingLocation().sheetLocation;
				int c = gl.column;
				int r = gl.row;
				
				HAN.HeroType player = project.GetStartingCharacter();
				
				CharacterName playerCharacter = CharacterName.Finn;
				switch (player) {
					case HeroType.Finn:
						playerCharacter = CharacterName.Finn;
						break;
					case HeroType.Jake:
						playerCharacter = CharacterName.Jake;
						break;
					case HeroType.Princess:
						playerCharacter = CharacterName.Marcelene;
						break;
					case HeroType.IceKing:
						playerCharacter = CharacterName.IceKing;
						break;
					case HeroType.FlamePrincess:
						playerCharacter = CharacterName.FlamePrincess;
						break;
					case HeroType.BMO:
						playerCharacter = CharacterName.BMO;
						break;
					case HeroType.FionnaCake:
						playerCharacter = CharacterName.FionaCake;
						break;
					case HeroType.Null:
						playerCharacter = CharacterName.Finn;
						break;
				}
				
				spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
				DesignBuilder.AddBatchedSpritesForStartingCharacter(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, player);
				
				if (mode == EditorBuilderMode.Design)
					{
					configManager.AddCheckPointToSheet(sheet.sheetID, project.StartingLocation().sheetLocation, spriteTransform.localPosition, PPEditorTileCheckpoint.CheckpointType.StartPoint);
					
					AddIndicatorSpriteToBatch(ref indicatorSpritesForBatching, spriteTransform);
				}
			}
			
			//ending location
			if (project.EndingLocation().sheetID == sheet.sheetID) {
				GridLocation gl = project.EndingLocation().sheetLocation;
				int c = gl.column;
				int r = gl.row;
				
				spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
				DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.EndPointTile, Variant.None);
				
				if (mode == EditorBuilderMode.Design)
					{
					configManager.AddCheckPointToSheet(sheet.sheetID, project.EndingLocation().sheetLocation, spriteTransform.localPosition, PPEditorTileCheckpoint.CheckpointType.EndPoint);
					
					AddIndicatorSpriteToBatch(ref indicatorSpritesForBatching, spriteTransform);
				}
			}
		}

		// Super special snailwave
		if (landMass.wavingSnail.present == Present.Present)
		{
			OptionalItem snailWaveItem = landMass.wavingSnail;
			int c = snailWaveItem.location.column;
			int r = snailWaveItem.location.row;
			
			spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
			DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.SimonPickupTile, Variant.None);
		}
		
		// little key pickups
		if (landMass.minorKeys != null)
		{
			for (int i = 0; i < landMass.minorKeys.Count; i++) 
			{
				GridLocation gl = landMass.minorKeys[i];
				int c = gl.column;
				int r = gl.row;

				spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);

				DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.MinorKeyTile, Variant.None);
				
				// Minor and major keys are registered with their key type so the config manager
				// can tell them apart.
				if (mode == EditorBuilderMode.Design)
				{
					configManager.AddKeyToSheet(sheet.sheetID, gl, spriteTransform.localPosition, PPEditorTileKey.KeyType.Minor);
					
					AddIndicatorSpriteToBatch(ref indicatorSpritesForBatching, spriteTransform);
				}
			}
		}
		
		//big key pickups
		if (landMass.majorKeys != null) 
		{
			for (int i = 0; i < landMass.majorKeys.Count; i++) 
			{
				GridLocation gl = landMass.majorKeys[i];
				int c = gl.column;
				int r = gl.row;

				spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);

				DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.MajorKeyTile, Variant.None);
				
				if (mode == EditorBuilderMode.Design)
				{
					configManager.AddKeyToSheet(sheet.sheetID, gl, spriteTransform.localPosition, PPEditorTileKey.KeyType.Major);
					
					AddIndicatorSpriteToBatch(ref indicatorSpritesForBatching, spriteTransform);
				}
			}
		}
		
		//coins
		if (landMass.coins != null) 
		{
			// Coins get sprites only, with no config record or indicator.
			for (int i = 0; i < landMass.coins.Count; i++) 
			{
				GridLocation gl = landMass.coins[i];
				int c = gl.column;
				int r = gl.row;

				spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);

				DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.CoinTile, Variant.None);
			}
		}
		
		//powerups
		if (landMass.powerups != null) 
		{
			for (int i = 0; i < landMass.powerups.Count; i++) 
			{
				PowerUp powerUp = landMass.powerups[i];
				int c = powerUp.location.column;
				int r = powerUp.location.row;

				spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);

				DesignBuilder.AddBatchedSpritesForPowerUp(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, powerUp.power);
				
				if (mode == EditorBuilderMode.Design)
				{
					configManager.AddPowerUpToSheet(sheet.sheetID, powerUp.location, spriteTransform.localPosition, powerUp.power);
					
					AddIndicatorSpriteToBatch(ref indicatorSpritesForBatching, spriteTransform);
				}
			}
		}
		
		//explodingBlocks
		if (landMass.explodingBlocks != null) 
		{
			// Destructible, locked and switchable blocks are stored as groups. Every block in
			// every group is drawn and, in design mode, registered as its own barrier with (-1,
			// -1) passed as the last location.
			foreach(List<GridLocation> explodingBlockGroup in landMass.explodingBlocks){
				foreach(GridLocation singleBlock in explodingBlockGroup){

                    int c = singleBlock.column;
                    int r = singleBlock.row;
    
                    spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
					DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.DestBlockTile, Variant.None);
					
					if (mode == EditorBuilderMode.Design)
					{
						configManager.AddBarrierToSheet(sheet.sheetID, singleBlock, spriteTransform.localPosition, PPEditorTileBarrier.BarrierType.Destructible, new GridLocation(-1,-1));
						
						AddIndicatorSpriteToBatch(ref indicatorSpritesForBatching, spriteTransform);
					}
				}
			}
        }
		
		
		//minorLockedBlocks: SmallLock & BigLock use the same block!
		if (landMass.minorLockedBlocks != null) 
		{
			foreach(List<GridLocation> minorLockedBlockGroup in landMass.minorLockedBlocks){
				foreach(GridLocation singleBlock in minorLockedBlockGroup){

                    int c = singleBlock.column;
                    int r = singleBlock.row;
    
                    spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
					DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.BigKeyBlockTile, Variant.None);
					
					if (mode == EditorBuilderMode.Design)
					{
						configManager.AddBarrierToSheet(sheet.sheetID, singleBlock, spriteTransform.localPosition, PPEditorTileBarrier.BarrierType.LockedMinor, new GridLocation(-1,-1));
						
						AddIndicatorSpriteToBatch(ref indicatorSpritesForBatching, spriteTransform);
					}
				}
			}
        }
        
		//majorLockedBlocks
		if (landMass.majorLockedBlocks != null) 
		{

			foreach(List<GridLocation> majorLockedBlockGroup in landMass.majorLockedBlocks){
				foreach(GridLocation singleBlock in majorLockedBlockGroup){

                    int c = singleBlock.column;
                    int r = singleBlock.row;
    
                    spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
					DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.SmallKeyBlockTile, Variant.None);
					
					if (mode == EditorBuilderMode.Design)
					{
						configManager.AddBarrierToSheet(sheet.sheetID, singleBlock, spriteTransform.localPosition, PPEditorTileBarrier.BarrierType.LockedMajor, new GridLocation(-1,-1));
						
						AddIndicatorSpriteToBatch(ref indicatorSpritesForBatching, spriteTransform);
					}
				}
			}
        }
        
		//switchableBlocks
		if (landMass.switchableBlocks != null) 
		{
			foreach(List<GridLocation> switchableBlockGroup in landMass.switchableBlocks){
				foreach(GridLocation singleBlock in switchableBlockGroup){

                    int c = singleBlock.column;
                    int r = singleBlock.row;
                    
                    int theID_of_switch_this_barrier_is_attached_to = -1;
                    
                    for(int i=0;i<landMass.switchButtons.Count;i++){
                        SwitchButton switchButton = landMass.switchButtons[i];
                        if(switchButton.targetLocation.column == c && switchButton.targetLocation.row == r){
                            theID_of_switch_this_barrier_is_attached_to = (switchButton.location.column *1000000)+ (switchButton.location.row *10000) + sheet.sheetID;
                        }
                    }
    
                    spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
					DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.SwitchableBlockTile, Variant.None);
					
					if (mode == EditorBuilderMode.Design)
					{
						configManager.AddBarrierToSheet(
							sheet.sheetID, 
							singleBlock, 
							spriteTransform.localPosition, 
							PPEditorTileBarrier.BarrierType.Switchable, 
							new GridLocation(-1,-1));
						
						AddIndicatorSpriteToBatch(ref indicatorSpritesForBatching, spriteTransform);
					}
				}
			}
		}
		
		if (landMass.switchButtons != null) 
		{
			
			//remove buttons that might be in here from the last loading pass
			if (!movingPlatform && configManager.configSwitchesForAllSheets.ContainsKey(sheet.sheetID)) {
				configManager.configSwitchesForAllSheets[sheet.sheetID].Clear();
			}
			
            for(int i=0;i<landMass.switchButtons.Count;i++){
                SwitchButton switchButton = landMass.switchButtons[i];
                
                int c = switchButton.location.column;
                int r = switchButton.location.row;
                
                int theNewID_of_this_switch = (c *1000000)+ (r *10000) + sheet.sheetID;
                spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
				
				DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.SwitchButtonTile, Variant.None);
				
				if (mode == EditorBuilderMode.Design)
				{
					// The target barrier's position uses the same grid formula and offsets as the
					// switch.
					Vector3 finalDesignPositionForTargetBarrier = new Vector3(((switchButton.targetLocation.column + columnOffset) * tileWidth), ((switchButton.targetLocation.row + rowOffset) * -tileWidth), 0);
					
					// Both positions are converted like portal positions in
					// setPortalDestinationsForConfig: centre-relative and scaled by 4.1765.
					Vector3 prefabConvertedBarrierPos = new Vector3(
						4.1765f * (finalDesignPositionForTargetBarrier.x - (tileWidth * (sheet.size().columns - 1) / 2)),
						4.1765f * (finalDesignPositionForTargetBarrier.y + (tileWidth * (sheet.size().rows - 1) / 2)),
						0);

					Vector3 prefabConvertedSwitchPos = new Vector3(
						4.1765f * (spriteTransform.localPosition.x - (tileWidth * (sheet.size().columns - 1) / 2)),
						4.1765f * (spriteTransform.localPosition.y + (tileWidth * (sheet.size().rows - 1) / 2)),
						0);
					
					configManager.AddSwitchButtonToSheet(
							sheet.sheetID, 
							switchButton.location,
							switchButton.targetLocation,
							prefabConvertedSwitchPos, 
							prefabConvertedBarrierPos);
					
					AddIndicatorSpriteToBatch( ref indicatorSpritesForBatching, spriteTransform);
				}
			}
		}
		
		//fallingBlocks
		if (landMass.fallingBlocks != null) 
		{
			// Falling blocks get sprites only, with no config record or indicator.
			foreach(GridLocation fallingBlockLocation in landMass.fallingBlocks){

                int c = fallingBlockLocation.column;
                int r = fallingBlockLocation.row;

                spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
				DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.FallingBlock, Variant.None);
			}
		}
		
		
		//pickup items
		if (landMass.heroPickupItems != null) 
		{
			for (int i = 0; i < landMass.heroPickupItems.Count; i++) 
			{
				HeroPickupItem heroPickupItem = landMass.heroPickupItems[i];
				int c = heroPickupItem.location.column;
				int r = heroPickupItem.location.row;

				spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
				
				//let's override hero pickup in stamp mode to finn
				if (mode == EditorBuilderMode.Stamp) 
				{
					DesignBuilder.AddBatchedSpritesForHeroPickup(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, 0);
				} else {
					DesignBuilder.AddBatchedSpritesForHeroPickup(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, heroPickupItem.hero);
				}
				
				
				if (mode == EditorBuilderMode.Design)
				{
					configManager.AddHeroToSheet(sheet.sheetID, heroPickupItem.location, spriteTransform.localPosition, heroPickupItem.hero);
					
					AddIndicatorSpriteToBatch(ref indicatorSpritesForBatching, spriteTransform);
				}

			}
		}
		
		//treasureChests
		if (landMass.treasureChests != null) 
		{
			for (int i = 0; i < landMass.treasureChests.Count; i++) 
			{
				TreasureChest treasureChest = landMass.treasureChests[i];
				int c = treasureChest.location.column;
				int r = treasureChest.location.row;

				spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
				
				PPEditorTileChest.ChestType chestType = PPEditorTileChest.ChestType.Chest;
				
				Tile pickupItemTile = Tile.DinkyChestTile;
				
				// The lock state selects the tile and chest type; any other state keeps the
				// unlocked defaults set above.
				switch(treasureChest.locked){
					case LockState.NotLocked:
						pickupItemTile = Tile.DinkyChestTile;
						chestType = PPEditorTileChest.ChestType.Chest;
						break;
					case LockState.SmallKeyLocked:
						pickupItemTile = Tile.MinorChestTile;
						chestType = PPEditorTileChest.ChestType.MinorChest;
						break;
					case LockState.BigKeyLocked:
						pickupItemTile = Tile.MajorChestTile;
						chestType = PPEditorTileChest.ChestType.MajorChest;
						break;
				}
				
				
				//NOT USING THIS IN EDITOR BECAUSE WE LOAD ALL THOSE IN SPECIFIC ORDER INSIDE THE TILE FOR CHESTS
				ChestItems[] items = new ChestItems[]{
					ChestItems.Coin
				};
	        	
				int[] itemCounts = new int[]{
					10
				};
	        	
				DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, pickupItemTile, Variant.None);
				
				if (mode == EditorBuilderMode.Design)
				{
					// The chest's prize() result is passed as its contents.
					configManager.AddCoinOrChestToSheet(sheet.sheetID, 
						treasureChest.location, 
						spriteTransform.localPosition, 
						chestType,
						treasureChest.prize());
					
					AddIndicatorSpriteToBatch(ref indicatorSpritesForBatching, spriteTransform);
				}
			}
		}
		
		//superCoins
		if (landMass.superCoin.present == Present.Present)
		{
			OptionalItem snailWaveItem = landMass.superCoin;
			int c = snailWaveItem.location.column;
			int r = snailWaveItem.location.row;

			spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
			DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.SimonTreasureChestTile, Variant.None);

			if (mode == EditorBuilderMode.Design)
			{
				// The super coin is registered as the SuperCoin chest type, and no prize is
				// passed.
				configManager.AddCoinOrChestToSheet(sheet.sheetID, 
					snailWaveItem.location, 
					spriteTransform.localPosition, 
					PPEditorTileChest.ChestType.SuperCoin);
				
				AddIndicatorSpriteToBatch(ref indicatorSpritesForBatching, spriteTransform);
			}
		}
		
		//treadmill
		if (landMass.treadmills != null)
		{
			for (int i = 0; i < landMass.treadmills.Count; i++) 
			{
				Treadmill treadmill = landMass.treadmills[i];
				int c = treadmill.location.column;
				int r = treadmill.location.row;
				int s = 1;
				if (treadmill.direction == Direction.West)
				{
					s = -1;
				}

				spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
                
				// The treadmill's width and tileWidth are passed so DesignBuilder can lay the
				// sprites out across the treadmill's span.
				DesignBuilder.AddBatchedSpritesForTreadmill(outputSprites, spriteTransform, tileWidth, (Theme)sheet.themeChoices.landTheme.theme,
					treadmill.direction, treadmill.width);
			}
		}
		
		//springLaunchers
		if (landMass.springLaunchers != null)
		{
			for (int i = 0; i < landMass.springLaunchers.Count; i++) 
			{
				SpringLauncher springLauncher = landMass.springLaunchers[i];
				int c = springLauncher.location.column;
				int r = springLauncher.location.row;

				spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
				
				// The spring launcher's direction is passed so the matching sprite is chosen.
				DesignBuilder.AddBatchedSpritesForSpringLauncher(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme,
					springLauncher.direction);
			}
		}
		
		//enemies
		if (landMass.enemies != null) 
		{
			// This pass can remove entries from landMass.enemies itself, which changes the project
			// data. After RemoveAt, i is stepped back so the element that slid into slot i is
			// examined next.
			for (int i = 0; i < landMass.enemies.Count; i++) 
			{
				Enemy enemy = landMass.enemies[i];
				int c = enemy.location.column;
				int r = enemy.location.row;
				
				bool shouldDeleteEnemy = true;
				
				//check if there is a tile there first
				Tile tile = sheet.TileAtColumnRow(c, r);
				if (tile != Tile.NullTile) {
					if (((int)tile < 80 || (int)tile > 124)
						&&
						((int)tile < 45 || (int)tile > 51)
					) {
						Debug.LogError("Deleting enemy...\n\n" + tile.ToString());
						shouldDeleteEnemy = false;
					}
				}
				
				if (!shouldDeleteEnemy) {
					landMass.enemies.RemoveAt(i);
					i--;
					continue;
				}
				//alright. we are good if there's no treasurechest combined with an enemy. So, this is only checking if enemy has a treasure chest in the same tile
				for(int t=0; t<sheet.stillFeatures.treasureChests.Count; t++){
					if(enemy.location.column == sheet.stillFeatures.treasureChests[t].location.column){
						if(enemy.location.row == sheet.stillFeatures.treasureChests[t].location.row){
							shouldDeleteEnemy = false;
							break;
						}
					}
				}
				
				if (!shouldDeleteEnemy) {
					landMass.enemies.RemoveAt(i);
					i--;
				}
			}
		}
		
		//enemies are not drawn in stamp mode
		if (landMass.enemies != null) 
		{
			// The enemies that remain are drawn in every mode except stamp.
			for (int i = 0; i < landMass.enemies.Count; i++) 
			{
				Enemy enemy = landMass.enemies[i];
				int c = enemy.location.column;
				int r = enemy.location.row;
				
				if (mode != EditorBuilderMode.Stamp) {
					spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);

					DesignBuilder.AddBatchedSpritesForEnemy(outputSprites, spriteTransform, enemy.enemyType);
				}
			}
		}

		//portals
		if (landMass.portals != null)
	    {
            // Portals get a sprite and, in design mode, an indicator; their config records come
            // from setPortalDestinationsForConfig instead.
            for (int i = 0; i < landMass.portals.Count; i++) 
            {
                Portal portal = landMass.portals[i];
                int c = portal.location.column;
                int r = portal.location.row;
                int p = ((portal.portalID)*10000 + sheet.sheetID);    // The level loader will use this to give the portal states and ids
                
                int destinationP = -1;
                
                WorldPortalID dest = project.destinationForPortalWithID(new WorldPortalID(sheet.sheetID, portal.portalID));
                if(dest.sheetID > -1 && dest.portalID > -1){
					
                    destinationP = ((dest.portalID)*10000 + dest.sheetID);
                }
                
                spriteTransform.localPosition = new Vector3(((c + columnOffset) * tileWidth), ((r + rowOffset) * -tileWidth), 0f);
				
				DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.PortalTile, Variant.None);
				
				if (mode == EditorBuilderMode.Design) {
					AddIndicatorSpriteToBatch( ref indicatorSpritesForBatching, spriteTransform);
				}
            }
	    }
		
		// In stamp mode, for the sheet's own land only, ghost sprites are drawn for fireballs by
		// direction and for the caret glyphs on the glyph sheet; caret values not listed draw
		// nothing.
		if (mode == EditorBuilderMode.Stamp && !movingPlatform)
		{
			sheet.enumerateAllFireballs(delegate(Direction fireballDirection, int column, int row) {
				spriteTransform.localPosition = new Vector3(((column + columnOffset) * tileWidth), ((row + rowOffset) * -tileWidth), 0f);
				
				switch(fireballDirection){
					case Direction.North:
						DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.GhostFireballUpTile, Variant.None);
						break;
					case Direction.South:
						DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.GhostFireballDownTile, Variant.None);
						break;
					case Direction.West:
						DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.GhostFireballLeftTile, Variant.None);
						break;
					case Direction.East:
						DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.GhostFireballRightTile, Variant.None);
						break;
				}
			});
			
			GlyphSheet glyphSheetLand = project.GlyphSheetWithID(sheet.sheetID);
			if (glyphSheetLand != null)
			{
				glyphSheetLand.enumerateAllCaratGlyphs(delegate(Int32 caret, Int32 column, Int32 row) {
					
					spriteTransform.localPosition = new Vector3(((column + columnOffset) * tileWidth), ((row + rowOffset) * -tileWidth), 0f);
				
					switch(caret){
						case 160:
							DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.FinnTile, Variant.None);
							break;
						case 176:
							DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.FlameTile, Variant.None);
							break;
						case 192:
							DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.MarcelineTile, Variant.None);
							break;
						case 208:
							DesignBuilder.AddBatchedSpritesForTile(outputSprites, spriteTransform, (Theme)sheet.themeChoices.landTheme.theme, Tile.IceTile, Variant.None);
							break;
					}
				});
			}
		}
		
		// The placement object is no longer needed once every item has been handed to
		// DesignBuilder.
		Destroy(theBatchedSpriteOwner);
	}
	
	/// <summary>
	/// Destroys every child of each tile map's overlay holder across all sheets; roots that were
	/// already destroyed are skipped.
	/// </summary>
	public void UnhighlightTiles() {
		
		if (tileMaps!=null) {
			
			foreach (KeyValuePair<int, List<GameObject>> tileMapForSheet in tileMaps) {
				
				List<GameObject> tileMaps = this.tileMaps[tileMapForSheet.Key];
				
				foreach (GameObject tileMap in tileMaps) {
					
					if (tileMap!=null) {
						Transform overlayTinesHolderTransform = tileMap.transform.FindChild("Overlay Tiles Holder");
						if (overlayTinesHolderTransform!=null) {
							// Destroy takes effect at the end of the frame, so childCount stays
							// the same during this loop and every index is reached.
							for (int i = 0; i < overlayTinesHolderTransform.childCount; i++) {
								Destroy (overlayTinesHolderTransform.GetChild(i).gameObject);
							}
						}
					}
				}
				
				
				
			}
		}
		
	}
		
	/// <summary>
	/// Clears existing highlights, then places one highlight instance on the overlay holder of the
	/// first tile map of the tile's sheet. Portal helper clones are ignored, and a target without
	/// PPEditorTile keeps sheetID -1 and gets no highlight.
	/// </summary>
	public void HighlightTile(GameObject targetTile) {
		
		UnhighlightTiles();
		
		if (targetTile.name.Equals("WarpPortal(Clone)")) {
			return;
		}
		
		int sheetID = -1;
		
		GridLocation loc = new HAN.GridLocation();
		PPEditorTile tileComp = targetTile.GetComponent<PPEditorTile>();
		
		if (tileComp != null) {
			sheetID = tileComp.sheetID;
			loc = tileComp.location;
		}
		
		
		if (sheetID > -1) {
			List<GameObject> tileMaps;
			
			tileMaps = this.tileMaps[sheetID];
			
			if (tileMaps!=null && tileMaps.Count > 0) {
				GameObject mainTileMap = tileMaps[0];
				
				GameObject overlayContainer = NGUITools.AddChild(mainTileMap.transform.FindChild("Overlay Tiles Holder").gameObject, prefabTileHighlight);
				

				if (overlayContainer!=null) {
					
					// Uses the grid formula from LoadLandMass with no offset; the highlight is
					// given a fixed local scale of 6.75.
					Vector3 pos = new Vector3((loc.column * tileWidth), (loc.row * -tileWidth), 0f);
					
					overlayContainer.transform.localPosition = pos;
					overlayContainer.transform.localScale = new Vector3(6.75f, 6.75f, 1f);
				}
			}
		}
	}
	
	/// <summary>
	/// Maps a compass Direction to an EmitDirection; any value outside the four directions returns
	/// Up.
	/// </summary>
	public EmitDirection EmitDirectionHANToMireNix(Direction hanDirection) {
		
		EmitDirection emitterDir = EmitDirection.Up;
		
		switch (hanDirection) {
			case Direction.North:
				emitterDir = EmitDirection.Up;
				break;
			case Direction.South:
				emitterDir = EmitDirection.Down;
				break;
			case Direction.West:
				emitterDir = EmitDirection.Left;
				break;
			case Direction.East:
				emitterDir = EmitDirection.Right;
				break;
		}
		
		return emitterDir;
	}
	
	/// <summary>
	/// Appends one indicator sprite built from indicatorSprite, 1 unit above the transform's
	/// current local position and with its rotation and scale. It must be called after the item's
	/// position is set, and it does nothing without an indicator prefab.
	/// </summary>
	void AddIndicatorSpriteToBatch(ref List<tk2dBatchedSprite> batchedSprites, Transform spriteTransform) {

		if (indicatorSprite==null) {
			return;
		}
		
		Vector3 indicatorPos = spriteTransform.localPosition + new Vector3(0f, 1f, 0f);
		
		tk2dBatchedSprite outputSpriteForIndicator = new tk2dBatchedSprite();
		
		outputSpriteForIndicator.name = indicatorSprite.name; //default
		outputSpriteForIndicator.position = indicatorPos;
		outputSpriteForIndicator.rotation = spriteTransform.localRotation;
		outputSpriteForIndicator.localScale = spriteTransform.localScale;
		outputSpriteForIndicator.baseScale = indicatorSprite.scale;
		
		// The matrix carries the same translation, rotation and scale as the separate fields
		// above.
		outputSpriteForIndicator.relativeMatrix.SetTRS(indicatorPos, spriteTransform.localRotation, spriteTransform.localScale);
		
		outputSpriteForIndicator.spriteId = indicatorSprite.spriteId;
		outputSpriteForIndicator.spriteCollection = indicatorSprite.Collection;
		
		batchedSprites.Add(outputSpriteForIndicator);
	}
	
	
	/// <summary>
	/// A moving land mass is drawn at its own column and row offset, with movingPlatform set so the
	/// sheet-level items are skipped.
	/// </summary>
	void LoadMovingLandMass(HAN.MovingLandMass movingLandMass, HAN.Sheet sheet)
	{
		LoadLandMass(movingLandMass.landMass, sheet, movingLandMass.column, movingLandMass.row, true);
	}
}
