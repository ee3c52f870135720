/*
 * Turns a level tile into a super coin or a treasure chest and sets a chest's contents. Each
 * choice writes to two stores: the project's sheet, through ModifySheetWithID, and the config
 * manager's per-sheet info keyed by a location id. A tap opens the chest drawer.
 * DrawerItemSelected sets the kind, or opens the contents panel when it receives "configure".
 * ConfigItemSelected then rewrites the matching sheet chest with coins or a key.
 */
using UnityEngine;
using System.Collections.Generic;
using HAN;

public class PPEditorTileChest : PPEditorTile {

	public ChestType type;
	/// <summary>
	/// Set by ConfigItemSelected and passed to the config manager when a chest is added.
	/// </summary>
	public TreasurePrizeType contents;

	public enum ChestType {
		SuperCoin = 0,
		Chest = 1,
		MinorChest = 2,
		MajorChest = 3
	}
	
	// Use this for initialization
	void Awake () {
	}


	
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void gameObjectPressed(GameObject sender) {
		
		pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().ShowDrawerChests(gameObject);
	}
	
	void DrawerItemSelected(string message) {
		
		ConfigObjectManager configManager = pageControllerComponent.editorBuilder.configManager;
				
		// "configure" is the only non-numeric drawer message. Every other message is parsed as a
		// ChestType integer.
		if (message == "configure") {
			pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().ConfigureChest(this);
		} else {
			this.type = (ChestType)int.Parse(message);
			
			pageControllerComponent.project.ModifySheetWithID(this.sheetID, delegate(ref HAN.Sheet targetSheet) {
				
				// Type 0 is SuperCoin. It clears the config info for the whole sheet, not just
				// this location.
				if ((int)this.type == 0) {
					configManager.configInfoForAllSheets[this.sheetID].Clear();
					targetSheet.subdefineSuperCoin(this.location.column, this.location.row);					
				} else {
					// Cantor pairing gives each non-negative (column, row) its own key. For column
					// 2 and row 3: (5*6)/2 + 3 = 18. The entry is removed and then added again so
					// that it is replaced.
					int locationID = (this.location.column + this.location.row)*(this.location.column + this.location.row + 1)/2 + this.location.row;
					configManager.configInfoForAllSheets[this.sheetID].Remove(locationID);

					configManager.AddCoinOrChestToSheet(this.sheetID, this.location, transform.localPosition, type, contents);

					// SuperCoin does not appear here because the branch above already handled it.
					switch (type) {
						
					case ChestType.Chest:
						targetSheet.subdefineTreasureChest(LockState.Unlocked, this.location.column, this.location.row);
						break;
						
					case ChestType.MinorChest:
						targetSheet.subdefineTreasureChest(LockState.Minor, this.location.column, this.location.row);
						break;
						
					case ChestType.MajorChest:
						targetSheet.subdefineTreasureChest(LockState.Major, this.location.column, this.location.row);
						break;
					}
				}
			}, true);
			

			
			UpdateDisplay();
		}
		
	}

	void ConfigItemSelected(string message) {

		// "back" reopens the chest configuration panel.
		if (message == "back") { 
			pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().ConfigureChest(this);
		} else {
			
			pageControllerComponent.project.ModifySheetWithID(this.sheetID, delegate(ref HAN.Sheet targetSheet) {

				for (int i = 0; i < targetSheet.stillFeatures.treasureChests.Count; i++) {
					// Each sheet chest at this location is rebuilt, keeping its existing lock
					// state. Coins give a prize of 10. A message other than the three choices
					// leaves the chest unchanged.
					if (targetSheet.stillFeatures.treasureChests[i].location == this.location) {
						HAN.TreasureChest chest = targetSheet.stillFeatures.treasureChests[i];
						if (message == "coins") {
							targetSheet.stillFeatures.treasureChests[i] = new TreasureChest(this.location.column, this.location.row, chest.locked,
							                                                                10);
							this.contents = TreasurePrizeType.Coins;
						} else if (message == "keyDinky") {
							targetSheet.stillFeatures.treasureChests[i] = new TreasureChest(this.location.column, this.location.row, chest.locked,
							                                                                TreasurePrizeType.Dinky);
							this.contents = TreasurePrizeType.Dinky;
						} else if (message == "keyFancy") {
							targetSheet.stillFeatures.treasureChests[i] = new TreasureChest(this.location.column, this.location.row, chest.locked,
							                                                                TreasurePrizeType.Fancy);
							this.contents = TreasurePrizeType.Fancy;
						}

						int locationID = (this.location.column + this.location.row)*(this.location.column + this.location.row + 1)/2 + this.location.row;
						// Expects the entry that DrawerItemSelected added under the same pairing
						// key for this location.
						ConfigObjectManager.ConfigInfo info = pageControllerComponent.editorBuilder.configManager.configInfoForAllSheets[this.sheetID][locationID];
						
						info.treasureContents = this.contents;
					}
				}
			}, true);

			UpdateDisplay();
		}
	}
}
