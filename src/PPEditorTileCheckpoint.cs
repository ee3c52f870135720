/*
 * Marks a level tile as the start point, the end point or an ordinary checkpoint, and keeps the
 * project's single start and end locations in step with the tiles. A tap opens the checkpoint
 * drawer. The drawer's numeric choice comes back through DrawerItemSelected, which updates the
 * project, clears stale config info and demotes any other start or end tile to a checkpoint.
 * Assigning Type always calls UpdateDisplay, so changing it on any tile also redraws that tile.
 */
using UnityEngine;
using System;
using HAN;

public class PPEditorTileCheckpoint : PPEditorTile {
	public SpriteRenderer spriteRendererComponent;

	public DesignChoice themeChoice;
	private CheckpointType _type;
	/// <summary>
	/// The setter redraws even when the value is unchanged. ClearOtherStartingLocations and
	/// ClearOtherEndingLocations depend on this to refresh the tiles they demote.
	/// </summary>
	public CheckpointType Type
	{
		get
		{
			return _type;
		}
		set
		{
			_type = value;
			UpdateDisplay();
		}
	}

	public enum CheckpointType {
		StartPoint = 1,
		EndPoint = 2,
		Checkpoint = 3
	}

	// Use this for initialization
	public void EarlyStart () {
		// Lets a caller run setup before Unity's own Start, so Start can run twice on one tile.
		Start ();
	}

	void Start () {
		base.Start ();

		// The tint is applied only for theme 0 and only once, at Start: start point (0.25, 1, 0)
		// green, end point red, checkpoint white. Later Type changes go through UpdateDisplay
		// instead.
		if (themeChoice.theme == 0) {
			tk2dSprite checkpointSprite = gameObject.GetComponentInChildren<tk2dSprite>();
			
			if (checkpointSprite != null) {
				
				switch (Type) {
				case CheckpointType.Checkpoint:
					checkpointSprite.color = Color.white;
					break;
					
				case CheckpointType.StartPoint:
					checkpointSprite.color = new Color(0.25f, 1.0f, 0.0f);
					break;
					
				case CheckpointType.EndPoint:
					checkpointSprite.color = Color.red;
					break;
				}
			}
		}
	}
	
	public bool checkStatus(){
		// True only for an ordinary checkpoint, false for a start or end point.
		if(Type == PPEditorTileCheckpoint.CheckpointType.Checkpoint)
		{	
			return true;
		}
		return false;
		
	}

	// Update is called once per frame
	void Update () {
	
	}

	void gameObjectPressed(GameObject sender) {

		// In guided mode the controller can veto the tap by returning false, and then no drawer
		// opens.
		if (pageControllerComponent.isGuidedMode &&
		    !pageControllerComponent.guidedModeController.EventCheckpointSelected(location))
			return;

		pageControllerComponent.overlayBottomConfig.GetComponent<PPEditorToolsConfig>().ShowDrawerCheckpoint(gameObject, Type);
	}

	void DrawerItemSelected(string message) {
		// The message is the enum's integer as text, so "2" becomes EndPoint. A non-numeric
		// message makes int.Parse throw.
		CheckpointType type = (CheckpointType)int.Parse(message);
		pageControllerComponent.editorBuilder.configManager.configInfoForAllSheets[sheetID].Clear();
		
		if (type == PPEditorTileCheckpoint.CheckpointType.StartPoint) {
			//remove existing endpoint
			if (Type == PPEditorTileCheckpoint.CheckpointType.EndPoint) {
				// A tile switching from end to start gives up the project's end location, so one
				// tile is never both.
				pageControllerComponent.editorBuilder.project.ClearEndingLocation();
			}

			//clear the config info for the sheet that had the starting point before
			int oldStartingSheetId = pageControllerComponent.editorBuilder.project.StartingSheet().sheetID;

			//now update the project
			pageControllerComponent.editorBuilder.project.SetStartingLocation(new WorldLocation(sheetID, location));
			
			// The old start sheet id is read before SetStartingLocation overwrites it. The guard
			// skips a sheet that has no config entry.
			if (pageControllerComponent.editorBuilder.configManager.configInfoForAllSheets.ContainsKey(oldStartingSheetId)) {
				pageControllerComponent.editorBuilder.configManager.configInfoForAllSheets[oldStartingSheetId].Clear();
			}

			//tell other starting points that they need to become regular checkpoints
			ClearOtherStartingLocations();
			
			//tell the editor to update things
			pageControllerComponent.editorBuilder.UpdateSheetsWithIds(null, oldStartingSheetId);

			// Guided mode is told only after the project and the other tiles have been updated.
			if (pageControllerComponent.isGuidedMode) {
				pageControllerComponent.guidedModeController.EventStartPointConfigured();
			}
			
		} else if (type == PPEditorTileCheckpoint.CheckpointType.EndPoint) {
			//remove existing startpoint
			if (Type == PPEditorTileCheckpoint.CheckpointType.StartPoint) {
				// A tile switching from start to end gives up the project's start location first.
				pageControllerComponent.project.ClearStartingLocation();
			}

			//clear the config info for the sheet that had the ending point before
			int oldEndingSheetId = pageControllerComponent.project.EndingLocation().sheetID;

			//now update the project
			pageControllerComponent.project.SetEndingLocation(new WorldLocation(sheetID, location));
			
			// As in the start branch, the old end sheet id is captured before SetEndingLocation,
			// and its config info is cleared only if present.
			if (pageControllerComponent.editorBuilder.configManager.configInfoForAllSheets.ContainsKey(oldEndingSheetId)) {
				pageControllerComponent.editorBuilder.configManager.configInfoForAllSheets[oldEndingSheetId].Clear();
			}

			//tell other ending points that they need to become regular checkpoints
			ClearOtherEndingLocations();
			
			//tell the editor to update things
			pageControllerComponent.editorBuilder.UpdateSheetsWithIds(null, oldEndingSheetId);

			if (pageControllerComponent.isGuidedMode) {
				pageControllerComponent.guidedModeController.EventEndPointConfigured();
			}

		} else if (type == PPEditorTileCheckpoint.CheckpointType.Checkpoint) {
			// Demoting to a plain checkpoint clears whichever project location this tile held,
			// judged by its old Type.
			if(Type == PPEditorTileCheckpoint.CheckpointType.StartPoint)
			{
				pageControllerComponent.project.ClearStartingLocation();
			}
			else if(Type == PPEditorTileCheckpoint.CheckpointType.EndPoint)
			{
				pageControllerComponent.project.ClearEndingLocation();
			}
		}
		
		// Type is assigned last so that every branch above compares the tile's old Type with the
		// new choice. The setter then redraws this tile.
		Type = type;
	}

	void ClearOtherStartingLocations() {
		// A tile matches when both the sheet id and the grid location are equal. This tile is
		// therefore skipped, and every other start point becomes a checkpoint. Only the tiles
		// change here, because the project already holds the new start.
		WorldLocation location = new WorldLocation(sheetID, this.location);
		for (int i = 0; i < pageControllerComponent.editorBuilder.levelCheckpoints.Count; i++) {
			PPEditorTileCheckpoint checkpoint = pageControllerComponent.editorBuilder.levelCheckpoints[i];
			
			if (checkpoint.Type == PPEditorTileCheckpoint.CheckpointType.StartPoint) {
				if (location != new WorldLocation(checkpoint.sheetID, checkpoint.location)) {
					pageControllerComponent.editorBuilder.levelCheckpoints[i].Type = PPEditorTileCheckpoint.CheckpointType.Checkpoint;
					
				}
			}
		}
	}

	void ClearOtherEndingLocations() {
		// Mirror of ClearOtherStartingLocations for end points.
		WorldLocation location = new WorldLocation(sheetID, this.location);
		for (int i = 0; i < pageControllerComponent.editorBuilder.levelCheckpoints.Count; i++) {
			PPEditorTileCheckpoint checkpoint = pageControllerComponent.editorBuilder.levelCheckpoints[i];
			
			if (checkpoint.Type == PPEditorTileCheckpoint.CheckpointType.EndPoint) {
				if (location != new WorldLocation(checkpoint.sheetID, checkpoint.location)) {
					pageControllerComponent.editorBuilder.levelCheckpoints[i].Type = PPEditorTileCheckpoint.CheckpointType.Checkpoint;
					
				}
			}
		}
	}
}
