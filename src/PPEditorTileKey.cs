/*
 * Sets a level tile to hold a minor or a major key. A tap opens the key drawer. The chosen type
 * then replaces the tile's config entry and moves the tile's location into the matching key list
 * of the project's sheet.
 */
using UnityEngine;
using System.Collections.Generic;
using HAN;

public class PPEditorTileKey : PPEditorTile {

	
	public KeyType keyType;

	public enum KeyType {
		Minor = 1,
		/// <summary>
		/// Major is implicitly 2, so the drawer sends "1" or "2".
		/// </summary>
		Major
	}
	
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void gameObjectPressed(GameObject sender) {

		pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().ShowDrawerKeys(gameObject);
	}
	
	void DrawerItemSelected(string message) {

		keyType = (PPEditorTileKey.KeyType)int.Parse(message);
		pageControllerComponent.project.ModifySheetWithID(this.sheetID, delegate(ref HAN.Sheet targetSheet) {
			int locationID = (this.location.column + this.location.row)*(this.location.column + this.location.row + 1)/2 + this.location.row;
			pageControllerComponent.editorBuilder.configManager.configInfoForAllSheets[this.sheetID].Remove(locationID);
			pageControllerComponent.editorBuilder.configManager.AddKeyToSheet(
				this.sheetID, this.location, transform.localPosition, keyType);

			// The location is first removed from both lists so that a key never sits in both. Each
			// list is created only when a key is first added to it.
			if (targetSheet.stillFeatures.minorKeys != null) {
				targetSheet.stillFeatures.minorKeys.Remove(location);
			}

			if (targetSheet.stillFeatures.majorKeys != null) {
				targetSheet.stillFeatures.majorKeys.Remove(location);
			}
			
			// Any value other than 1 or 2 leaves the location in neither list.
			if (keyType == PPEditorTileKey.KeyType.Minor) {

				if (targetSheet.stillFeatures.minorKeys == null) {
					targetSheet.stillFeatures.minorKeys = new List<GridLocation>();
				}

				targetSheet.stillFeatures.minorKeys.Add(location);				
			} else if (keyType == PPEditorTileKey.KeyType.Major) {

				if (targetSheet.stillFeatures.majorKeys == null) {
					targetSheet.stillFeatures.majorKeys = new List<GridLocation>();
				}

				targetSheet.stillFeatures.majorKeys.Add(location);				
			}

		}, true);
		UpdateDisplay();
	}
}
