/*
 * Runs one slide-out NGUI drawer for the editor's selected tile. Each ShowDrawer* method hides all
 * option panels, turns on the one for that tile type, highlights the item whose value matches the
 * tile's current setting, then toggles the drawer against targetObject. Opening the drawer hides
 * the bottom design overlay and sheet watermarks, and closing it brings the overlay back. Portal
 * and barrier-switch linking each take two clicks, with state held in PPEditorToolsDesign's active
 * target fields: the first click stores a target, and the second applies it and destroys the tile
 * just clicked. The config views wait a frame, then spawn line prefabs between linked positions
 * and keep them in configLines until ClearLines destroys them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PowerUpType = HAN.PowerUpType;

/// <summary>
/// pageController and drawer must be assigned before any Show, Hide or Toggle call, since those
/// paths use them directly.
/// </summary>
public class PPEditorToolsConfig : MonoBehaviour
{
	public PPEditorController pageController;

	// pop up drawers for the different components
	GameObject linePrefab;	// prefab for lines that will be used to connect the different components
	public UIDrawer drawer;
	public GameObject drawerCheckpoint;
	public GameObject drawerOptionStartPoint;
	public GameObject drawerOptionEndPoint;
	public GameObject drawerOptionCheckpoint;
	public GameObject drawerKeys;
	public GameObject drawerPowerUps;
	public GameObject drawerHeroes;
	public GameObject drawerChest;
	public GameObject drawerBarrier;
	public GameObject drawerBarrierSwitch;
	public GameObject drawerPortal;
	public GameObject drawerChestContents;
	public GameObject drawerBarrierConfigureButton;
	public GameObject drawerChestConfigureButton;


	public GameObject chestConfigureCoinIcon;
	public GameObject chestConfigureKeyDinkyIcon;
	public GameObject chestConfigureKeyFancyIcon;

	/// <summary>
	/// Set by Show and Hide. The public Toggle reads it to decide which of the two to call.
	/// </summary>
	public bool isActive = false;
	/// <summary>
	/// The tile whose drawer is open, or null after ToggleHide. It receives the forwarded
	/// DrawerItemSelected and ConfigItemSelected messages.
	/// </summary>
	public GameObject targetObject;

	void Awake()
	{
		configLines = new List<GameObject>();
		// Resources.Load paths are relative to a Resources folder. A missing asset leaves
		// linePrefab null, and only an error is logged.
		linePrefab = Resources.Load("PP/Prefabs/ConfigLine") as GameObject;
		if (linePrefab == null)
			Debug.LogError("Error loading config line prefab.");
	}

	void Start()
	{
	}
	
	void Update()
	{
	
	}

	/// <summary>
	/// Flips only the drawer's visibility. targetObject and the tile highlight are left unchanged.
	/// </summary>
	public void Toggle()
	{
		if (isActive == false)
			Show();
		else
			Hide();
	}

	/// <summary>
	/// Compares against targetObject, not isActive. Tapping tile A opens it, tapping A again closes
	/// it and clears the selection, and tapping B while A is open retargets without closing. If
	/// Hide closed the drawer while targetObject stayed set, tapping that tile runs ToggleHide
	/// rather than reopening.
	/// </summary>
	void Toggle(GameObject newTargetObject)
	{
		if (newTargetObject == targetObject) // the selected component's drawer is open
			ToggleHide();
		else // just switch the active component, or open the closed drawer and activate it
			ToggleShow(newTargetObject);
	}

	/// <summary>
	/// The target is stored and highlighted before Show, so item messages sent after opening reach
	/// the new tile.
	/// </summary>
	void ToggleShow(GameObject newTargetObject)
	{
		targetObject = newTargetObject;
		pageController.editorBuilder.HighlightTile(targetObject);
		Show();
	}

	void ToggleHide()
	{
		Hide();
		targetObject = null;
		pageController.editorBuilder.UnhighlightTiles();
	}


	/// <summary>
	/// Lines currently drawn by the portal or barrier config view. They are destroyed only through
	/// ClearLines.
	/// </summary>
	List<GameObject> configLines = new List<GameObject>();

	void ShowLines(List<GameObject[]> objectPairs)
	{
	}

	/// <summary>
	/// Destroys every spawned line and empties the list, so the next config view starts with no
	/// lines.
	/// </summary>
	void ClearLines()
	{
		for (int i = 0; i < configLines.Count; i++)
		{
			Destroy(configLines[i]);
		}
		configLines.Clear();
	}

	public void Show()
	{

		pageController.overlayBottomDesign.Hide();

		// Every value in designSheets must carry a PPEditorSheet component, or GetComponent
		// returns null here.
		foreach ( GameObject go in pageController.overlayBottomDesign.designSheets.Values )
		{
			go.GetComponent<PPEditorSheet>().HideWatermark();
		}

		drawer.showDrawer();

		isActive = true;
	}


	public void Hide()
	{
		isActive = false;
		drawer.hideDrawer();

		// The overlay is only shown if it is not already active, so it is never shown twice.
		if (!pageController.overlayBottomDesign.isActive)
		{
			pageController.overlayBottomDesign.Show();
		}
	}

	public void UnhighlightTiles()
	{
		pageController.editorBuilder.UnhighlightTiles();
	}


	/// <summary>
	/// Plays the click sound, then relays the chosen item's value to every component on the
	/// selected tile. DontRequireReceiver means a tile with no handler is not an error, but
	/// targetObject must not be null.
	/// </summary>
	void DrawerItemSelected(string messsage)
	{
		PPSoundManager.instance.PlaySound("button2");
		targetObject.SendMessage("DrawerItemSelected", messsage, SendMessageOptions.DontRequireReceiver);
	}

	void ConfigItemSelected(string messsage)
	{
		PPSoundManager.instance.PlaySound("button2");
		targetObject.SendMessage("ConfigItemSelected", messsage, SendMessageOptions.DontRequireReceiver);
	}


	/// <summary>
	/// Deactivates every content panel so that only the one the caller turns on next stays visible.
	/// Unassigned fields are skipped, and the option and configure-button objects are not touched.
	/// </summary>
	void HideDrawers()
	{
		if (drawerCheckpoint != null)
			drawerCheckpoint.SetActive(false);

		if (drawerKeys != null)
			drawerKeys.SetActive(false);

		if (drawerPowerUps != null)
			drawerPowerUps.SetActive(false);

		if (drawerHeroes != null)
			drawerHeroes.SetActive(false);

		if (drawerChest != null)
			drawerChest.SetActive(false);

		if (drawerBarrier != null)
			drawerBarrier.SetActive(false);

		if (drawerBarrierSwitch != null)
			drawerBarrierSwitch.SetActive(false);

		if (drawerPortal != null)
			drawerPortal.SetActive(false);

		if (drawerChestContents != null)
			drawerChestContents.SetActive(false);

	}

	public void ShowDrawerCheckpoint(GameObject newTargetObject, PPEditorTileCheckpoint.CheckpointType type )
	{
		HideDrawers();
		drawerCheckpoint.SetActive(true);
		// Checkpoint maps to item "3", StartPoint to "1" and EndPoint to "2". Any other type
		// leaves the highlight unchanged.
		if (type == PPEditorTileCheckpoint.CheckpointType.Checkpoint)
			drawer.HighlightChildWithValue("3");
		else if (type == PPEditorTileCheckpoint.CheckpointType.StartPoint)
			drawer.HighlightChildWithValue("1");
		else if (type == PPEditorTileCheckpoint.CheckpointType.EndPoint)
			drawer.HighlightChildWithValue("2");

		Toggle(newTargetObject);
	}


	public void ShowDrawerKeys(GameObject newTargetObject)
	{
		HideDrawers();
		drawerKeys.SetActive(true);

		// The enum's integer value, as a string, is the drawer item's value. For example, a key
		// type with value 2 highlights item "2".
		string value = ((int)newTargetObject.GetComponent<PPEditorTileKey>().keyType).ToString ();
		drawer.HighlightChildWithValue(value);

		Toggle(newTargetObject);
	}

	public void ShowDrawerPowerUps(GameObject newTargetObject)
	{
		HideDrawers();
		drawerPowerUps.SetActive(true);

		UpdateDrawerPowerUps( newTargetObject );

		Toggle(newTargetObject);
	}

	public void UpdateDrawerPowerUps(GameObject newTargetObject)
	{
		string value = ((int)newTargetObject.GetComponent<PPEditorTilePowerUp>().powerUpType).ToString ();
		// A power-up type whose integer value is 0 highlights the item valued "1" instead.
		if (value == "0")
		{
			value = "1";
		}

		drawer.HighlightChildWithValue(value);

		// Only items with a "lock" child are checked. Their value is parsed as a HAN.PowerUpType
		// integer and converted to a Collectables entry, and the lock stays visible unless that
		// power-up is unlocked. A non-numeric value on such an item makes int.Parse throw.
		UIDrawerItem[] powerItems = drawerPowerUps.GetComponentsInChildren<UIDrawerItem>();
		foreach (UIDrawerItem item in powerItems)
		{
			Transform lockTransform = item.transform.FindChild("lock");
			GameObject lockBtn = lockTransform != null ? lockTransform.gameObject : null;
			if (lockBtn != null)
			{
				HAN.PowerUpType han_type = (HAN.PowerUpType)(int.Parse(item.value));
				Collectables pu = LevelBuilder.PowerUpHANToMireNix(han_type);
				if (Unlocks.HasUnlockedPowerUp(pu))
				{
					lockBtn.SetActive(false);
				}
				else
				{
					lockBtn.SetActive(true);
				}
			}
		}
	} 

	void UpdateMenuHeroes()
	{
		UIDrawerItem[] heroItems = drawerHeroes.GetComponentsInChildren<UIDrawerItem>();
		foreach (UIDrawerItem item in heroItems)
		{
			Transform lockTransform = item.transform.FindChild("lock");
			GameObject lockBtn = lockTransform != null ? lockTransform.gameObject : null;
			if (lockBtn != null)
			{
				// Hero item values are parsed as unsigned integers, so a negative or non-numeric
				// value throws.
				HAN.HeroType han_type = (HAN.HeroType)(uint.Parse(item.value));
				CharacterName c_type = LevelBuilder.HeroCharacterHANToMireNix(han_type);
				if (Unlocks.HasUnlockedCharacter(c_type))
				{
					Debug.Log ("Unlock " + c_type);
					lockBtn.SetActive(false);
				}
				else
				{
					lockBtn.SetActive(true);
				}
			}
		}
	}

	public void ShowDrawerHeroes(GameObject newTargetObject)
	{
		HideDrawers();
		drawerHeroes.SetActive(true);

		UpdateDrawerHeroes( newTargetObject );

		Toggle(newTargetObject);
	}

	public void UpdateDrawerHeroes(GameObject newTargetObject)
	{
		HAN.HeroType hero = newTargetObject.GetComponent<PPEditorTileHero>().hero;

		string value = string.Empty;
		// Ribb and any hero not listed fall back to item "1". After the highlight, the lock
		// overlays are refreshed from the unlock state.
		switch (hero)
		{
		case HAN.HeroType.Barkley:		value = "2";	break;
		case HAN.HeroType.Dart:		value = "4";	break;
		case HAN.HeroType.Marvelous:		value = "5";	break;
		case HAN.HeroType.Snugbug:		value = "6";	break;
		case HAN.HeroType.Ribb:
		default:
			value = "1";
			break;
		}
		drawer.HighlightChildWithValue(value);

		UpdateMenuHeroes();
	}
	
	
	public void ShowDrawerChests(GameObject newTargetObject)
	{
		HideDrawers();
		drawerChest.SetActive(true);

		string value = ((int)newTargetObject.GetComponent<PPEditorTileChest>().type).ToString();
		drawer.HighlightChildWithValue(value);

		// The drawer is toggled before the configure button and content icons are set up, so these
		// run even when the toggle closes the drawer.
		Toggle(newTargetObject);

		// All three content icons are cleared first, so at most one is visible afterwards.
		chestConfigureCoinIcon.SetActive(false);
		chestConfigureKeyDinkyIcon.SetActive(false);
		chestConfigureKeyFancyIcon.SetActive(false);

		// Only Chest, MinorChest and MajorChest can be configured. Any other chest type dims the
		// button to half alpha and disables its collider so it cannot be tapped.
		if (newTargetObject.GetComponent<PPEditorTileChest>().type == PPEditorTileChest.ChestType.Chest ||
			newTargetObject.GetComponent<PPEditorTileChest>().type == PPEditorTileChest.ChestType.MinorChest ||
			newTargetObject.GetComponent<PPEditorTileChest>().type == PPEditorTileChest.ChestType.MajorChest)
		{
			drawerChestConfigureButton.GetComponent<UISprite>().alpha = 1f;
			drawerChestConfigureButton.GetComponent<BoxCollider>().enabled = true;

			// show treasure contents in icon
			if (newTargetObject.GetComponent<PPEditorTileChest>().contents == HAN.TreasurePrizeType.KeyDinky)
			{
				chestConfigureKeyDinkyIcon.SetActive(true);
			}
			else if (newTargetObject.GetComponent<PPEditorTileChest>().contents == HAN.TreasurePrizeType.KeyFancy)
			{
				chestConfigureKeyFancyIcon.SetActive(true);
			}
			else	// default
			{
				// Any content other than the two key types, such as every coin type, shows the
				// coin icon.
				chestConfigureCoinIcon.SetActive(true);
			}
		}
		else
		{
			drawerChestConfigureButton.GetComponent<UISprite>().alpha = .5f;
			drawerChestConfigureButton.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// Does not call Toggle, so targetObject and the drawer's open state are kept. All three coin
	/// types and any unlisted prize share the "coins" item.
	/// </summary>
	public void ShowDrawerChestContents(GameObject newTargetObject)
	{
		HideDrawers();
		drawerChestContents.SetActive(true);

		HAN.TreasurePrizeType contents = newTargetObject.GetComponent<PPEditorTileChest>().contents;

		string value = string.Empty;
		switch (contents)
		{
		case HAN.TreasurePrizeType.KeyDinky:		value = "keyDinky";	break;
		case HAN.TreasurePrizeType.KeyFancy:		value = "keyFancy";	break;
		case HAN.TreasurePrizeType.CoinCopper:
		case HAN.TreasurePrizeType.CoinSilver:
		case HAN.TreasurePrizeType.CoinGold:
		default:
			value = "coins";
			break;
		}
		drawer.HighlightChildWithValue(value);
	}


	public void ShowDrawerBarriers(GameObject newTargetObject)
	{
		HideDrawers();
		drawerBarrier.SetActive(true);

		string value = ((int)newTargetObject.GetComponent<PPEditorTileBarrier>().barrierType).ToString();
		// As with power-ups, integer value 0 highlights item "1".
		if (value == "0")
			value = "1";
		
		drawer.HighlightChildWithValue(value);

		Toggle(newTargetObject);

		// Only a Switch barrier gets an active configure button. Every other type is dimmed and
		// made untappable.
		if (newTargetObject.GetComponent<PPEditorTileBarrier>().barrierType == PPEditorTileBarrier.BarrierType.Switch)
		{
			drawerBarrierConfigureButton.GetComponent<UISprite>().alpha = 1f;
			drawerBarrierConfigureButton.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			drawerBarrierConfigureButton.GetComponent<UISprite>().alpha = .5f;
			drawerBarrierConfigureButton.GetComponent<BoxCollider>().enabled = false;
		}
	}


	public void PortalSelected(PPEditorTilePortal portal)
	{
		// First click with no stored portal: opens the portal panel, selects this portal, switches
		// the design tool to Portal and stores it. Second click: the stored portal is given the
		// clicked one as its destination, the tool and stored target are reset, and the clicked
		// portal is destroyed. Both branches then call ActivateConfigure.
		if (pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activePortalTarget == null)	// set this one's destination
		{
			HideDrawers();
			drawerPortal.SetActive(true);
			ToggleShow(portal.gameObject);
			pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activeDesignTool = PPEditorToolsDesign.DesignToolId.Portal;
			pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activePortalTarget = portal;
		}
		else	// set the first one activated's destination
		{
			pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activePortalTarget.SetDestination( portal );

			drawerPortal.SetActive(false);
			pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activeDesignTool = PPEditorToolsDesign.DesignToolId.None;
			pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activePortalTarget = null;
			// destroy the portal that was being placed
			Destroy(portal.gameObject);
		}

		pageController.overlayBottomDesign.ActivateConfigure();
	}

	public void ShowPortalConfig()
	{
		StartCoroutine(ShowPortalConfigCoroutine());		
	}

	IEnumerator ShowPortalConfigCoroutine()
	{
		// Waits until the end of the frame before asking the builder to refresh portal
		// destinations and reading them.
		yield return new WaitForEndOfFrame();


		pageController.editorBuilder.setPortalDestinationsForConfig();
		
		HAN.GridLocation invalidLocation = new HAN.GridLocation(-1, -1);
		List<ConfigObjectManager.ConfigPortal> lineTargets = new List<ConfigObjectManager.ConfigPortal>(20);
		List<int> usedIDs = new List<int>(20);

		
		foreach (Dictionary<int,ConfigObjectManager.ConfigPortal> innerDict in pageController.editorBuilder.configManager.configPortalsForAllSheets.Values)
		{
			foreach (ConfigObjectManager.ConfigPortal portalInfo in innerDict.Values)
			{
				// Skips portals whose destination is the (-1,-1) grid location or whose
				// destination position equals their own.
				if (portalInfo.destinationLocation != invalidLocation && portalInfo.destinationLocalPosition != portalInfo.localPosition)
				{
					// usedIDs keeps one line per linked pair. For portals 3→7 and 7→3, the first
					// adds IDs 3 and 7, and the second is skipped because 7 is already used. The
					// capacity of 20 is only the initial size.
					if (!usedIDs.Contains(portalInfo.portalID) && !usedIDs.Contains(portalInfo.destinationPortalID) ) 
					{
						lineTargets.Add(portalInfo);
						usedIDs.Add(portalInfo.portalID);
						usedIDs.Add(portalInfo.destinationPortalID);
					}
				}
			}
		}

		ShowPortalLines(lineTargets);
	}

	void ShowPortalLines(List<ConfigObjectManager.ConfigPortal> portals)
	{
		foreach (var portalInfo in portals)
		{
			// Both sheetID and destinationSheetID must also be keys in designSheets for the
			// lookups below.
			if (portalInfo.sheetID <= 0 || portalInfo.destinationSheetID <= 0)		// skip anything not placed on a page
				continue;

			// Lines are parented under the design canvas scroll view. The prefab must carry a
			// PPEditorConfigLine component.
			GameObject line = NGUITools.AddChild(pageController.designCanvasScrollView, linePrefab);
			line.layer = LayerMask.NameToLayer("NGUI Overlay");

			PPEditorConfigLine config = line.GetComponent<PPEditorConfigLine>();
			config.startSheetTransform = pageController.overlayBottomDesign.designSheets[ portalInfo.sheetID ].transform;
			config.endSheetTransform = pageController.overlayBottomDesign.designSheets[ portalInfo.destinationSheetID ].transform;
			config.SetPostions( portalInfo.localPosition, portalInfo.destinationLocalPosition );
			
			configLines.Add (line);
		}
	}
	
	/// <summary>
	/// Clears every line, including any drawn by the barrier config view.
	/// </summary>
	public void HidePortalConfig()
	{
		ClearLines();
	}


	public void BarrierSelected(PPEditorTileBarrier barrier)
	{
		// First click with no stored barrier: opens the switch panel, selects this barrier, sets
		// the Barrier tool and stores the barrier.
		if (pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activeBarrierTarget == null)	// set this one's destination
		{
			HideDrawers();
			drawerBarrierSwitch.SetActive(true);
			ToggleShow(barrier.gameObject);
			pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activeDesignTool = PPEditorToolsDesign.DesignToolId.Barrier;
			pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activeBarrierTarget = barrier;
		}
		else if (pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activeDesignTool == PPEditorToolsDesign.DesignToolId.Barrier)
		{
			// A link is made only within one sheet. A click on another sheet still resets the
			// tool, closes the drawer and destroys the clicked barrier without linking. If a
			// barrier is stored but the tool is no longer Barrier, only ActivateConfigure runs.
			if (pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activeBarrierTarget.sheetID == barrier.sheetID)
			{
				pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activeBarrierTarget.SetTarget( barrier );
			}

			UnhighlightTiles();
			drawerBarrierSwitch.SetActive(false);
			Hide();
			pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activeDesignTool = PPEditorToolsDesign.DesignToolId.None;
			pageController.overlayBottomDesign.GetComponent<PPEditorToolsDesign>().activeBarrierTarget = null;
			// destroy the barrier that was being placed
			Destroy(barrier.gameObject);
		}	// target was already selected and is a barrier

		pageController.overlayBottomDesign.ActivateConfigure();
	}

	

	
	public void ShowBarrierConfig()
	{
		StartCoroutine(ShowBarrierConfigCoroutine());
	}
	
	IEnumerator ShowBarrierConfigCoroutine()
	{
		yield return new WaitForEndOfFrame();


		// Collects every switch from every sheet without removing duplicates, since each switch
		// draws its own line to its target. The capacity of 2 is only the initial size.
		List<ConfigObjectManager.ConfigSwitchButton> switchConnections = new List<ConfigObjectManager.ConfigSwitchButton>(2);
		foreach (Dictionary<int,ConfigObjectManager.ConfigSwitchButton> innerDict in pageController.editorBuilder.configManager.configSwitchesForAllSheets.Values)
		{
			foreach (ConfigObjectManager.ConfigSwitchButton switchButton in innerDict.Values)
			{
				switchConnections.Add(switchButton);
			}
		}
		ShowBarrierLines(switchConnections);
	}

	public void ShowBarrierLines(List<ConfigObjectManager.ConfigSwitchButton> switches)
	{
		foreach (ConfigObjectManager.ConfigSwitchButton switchConnection in switches)
		{
			// Skips switches not on a sheet and switches whose target is the (-1,-1) grid
			// location.
			if (switchConnection.sheetID <= 0 || switchConnection.targetLocation == new HAN.GridLocation(-1, -1))		// skip anything not placed on a page
				continue;
			
			GameObject line = NGUITools.AddChild(pageController.designCanvasScrollView, linePrefab);
			line.layer = LayerMask.NameToLayer("NGUI Overlay");

			PPEditorConfigLine config = line.GetComponent<PPEditorConfigLine>();
			config.startSheetTransform = pageController.overlayBottomDesign.designSheets[ switchConnection.sheetID ].transform;
			// Both ends use the switch's own sheet, matching the same-sheet rule BarrierSelected
			// applies when linking.
			config.endSheetTransform = config.startSheetTransform;
			config.SetPostions( switchConnection.localPosition, switchConnection.targetLocalPosition );
			
			configLines.Add (line);
		}
	}

	/// <summary>
	/// Clears every line, including any drawn by the portal config view.
	/// </summary>
	public void HideBarrierConfig()
	{
		ClearLines();
	}




	public void ConfigureChest(PPEditorTileChest chest)
	{
		// If the contents panel is inactive, it opens for this chest without toggling the drawer.
		if ( !drawerChestContents.activeInHierarchy )
		{
			ShowDrawerChestContents(chest.gameObject);
		}
		else 
		{
			// Otherwise Toggle runs first, then ShowDrawerChests toggles again. When the chest is
			// already targetObject, the first call hides and clears the selection, and the second
			// reopens the drawer on the chest panel.
			Toggle(chest.gameObject);
			ShowDrawerChests(chest.gameObject);
		}
	}
}
