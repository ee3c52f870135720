/*
 * The level editor: drawing and stamping on a sheet's glyph grid (the edit tools' calls, the undo
 * snapshots), the publish checklist and HANProject.isComplete with what each check asks for, and
 * capturing a printed sheet, which leaves the editor for the Empty scene and comes back to it.
 */
using HAN;
using UnityEngine;
using Xunit;

public class EditorTests : GameTest
{
	// A project with one 20x20 sheet placed on the map, themed, with a start and an end.
	static HANProject CompleteProject()
	{
		HANProject project = new HANProject(true);
		project.CreateSheetFromGrid(new GlyphGrid(20, 20), SheetMode.Canvas);
		project.PositionGlyphSheet(1, 0, 0);
		project.ModifySheetWithID(1, delegate(ref Sheet sheet) { sheet.themeChoices.landTheme.theme = (byte)Theme.Grasslands; });
		// Start and end both lie on the one placed, themed sheet. The completion test asserts this
		// is enough for isComplete.
		project.SetStartingLocation(new WorldLocation(1, new GridLocation(1, 18)));
		project.SetEndingLocation(new WorldLocation(1, new GridLocation(18, 18)));
		return project;
	}

	[Fact]
	public void DrawingAddsGlyphsAndEdgesAndErasingTakesOnlyWhatMatches()
	{
		HANProject project = CompleteProject();
		GlyphSheet sheet = null;
		GlyphWorld.GlyphSheetCallback done = null;
		// Takes the grid the same way the edit tools do; done runs only after every write below.
		project.GetGlyphSheetForModificationWithID(1, ref sheet, ref done);
		GlyphGrid grid = sheet.grid();

		// drawBlock returns whether the cell changed. 15 and then 64 merge to 64 | 15 = 79, and
		// repeating 64 changes nothing, so it returns false.
		Assert.True(grid.drawBlock(2, 3, 15));
		Assert.True(grid.drawBlock(2, 3, 64));
		Assert.False(grid.drawBlock(2, 3, 64));
		// Reading through the project by sheet ID sees the write before done is called.
		Assert.Equal(79, project.glyphBlockAt(1, 2, 3));
		// A second glyph replaces 64 but keeps the edges, giving 144 | 15.
		Assert.True(grid.drawBlock(2, 3, 144));
		Assert.Equal(144 | 15, grid.blockAt(2, 3));
		// A negative value erases only what matches. -64 fails because 64 is gone, while -4 clears
		// that edge, so 15 becomes 11.
		Assert.False(grid.drawBlock(2, 3, -64));
		Assert.True(grid.drawBlock(2, 3, -4));
		Assert.Equal(144 | 11, grid.blockAt(2, 3));
		// Stamping 0 inside the cell clears the glyph and leaves the edges, 11.
		Assert.True(grid.stampInsideBlockAt(2, 3, 0));
		Assert.Equal(11, grid.blockAt(2, 3));
		// Cell (3,2) stays empty, which shows the arguments are column then row.
		Assert.Equal(0, grid.blockAt(3, 2));

		// (19,19) is the last cell of the 20x20 grid, and stamping there succeeds. Erase succeeds
		// once, then fails when nothing is left.
		Assert.True(grid.stampMode_drawBlockAt(19, 19, 160));
		Assert.Equal(160, project.glyphBlockAt(1, 19, 19));
		Assert.True(grid.stampMode_EraseBlockAt(19, 19));
		Assert.False(grid.stampMode_EraseBlockAt(19, 19));
		// Column 20 and row -1 are outside the grid, so writes are refused, and reading outside
		// gives 0.
		Assert.False(grid.drawBlock(20, 0, 16));
		Assert.False(grid.stampMode_drawBlockAt(0, -1, 16));
		Assert.Equal(0, grid.blockAt(20, 0));

		// The rebuild leaves the sheet's placement and theme as they were.
		done(sheet);
		Assert.Equal(new GridLocation(0, 0), project.SheetWithID(1).origin);
		Assert.Equal((uint)Theme.Grasslands, project.SheetWithID(1).themeChoices.landTheme.theme);
	}

	[Fact]
	public void DrawnOutlinesBecomeClassedTerrainAndGlyphsBecomeFeatures()
	{
		HANProject project = CompleteProject();
		GlyphSheet sheet = null;
		GlyphWorld.GlyphSheetCallback done = null;
		project.GetGlyphSheetForModificationWithID(1, ref sheet, ref done);
		GlyphGrid grid = sheet.grid();
		// A hand-drawn outline of columns 2-4, rows 10-11, using the same values as
		// DrawnLevelTests' Outline; the corner cells get two edges each.
		for (int column = 2; column <= 4; column++)
		{
			grid.drawBlock(column, 10, 4);
			grid.drawBlock(column, 11, 8);
		}
		grid.drawBlock(2, 10, 1);
		grid.drawBlock(2, 11, 1);
		grid.drawBlock(4, 10, 2);
		grid.drawBlock(4, 11, 2);
		grid.stampMode_drawBlockAt(8, 5, 4080);
		// A glyph drawn just above the outline leaves that tile empty and adds a coin there.
		grid.drawBlock(3, 9, 144);
		done(sheet);

		Sheet level = project.SheetWithID(1);
		Assert.Equal(Tile.TerrainTopLeft, level.TileAtColumnRow(2, 10));
		Assert.Equal(Tile.TerrainTop, level.TileAtColumnRow(3, 10));
		Assert.Equal(Tile.TerrainTopRight, level.TileAtColumnRow(4, 10));
		Assert.Equal(Tile.TerrainBottom, level.TileAtColumnRow(3, 11));
		Assert.Equal(Tile.TerrainSingle, level.TileAtColumnRow(8, 5));
		Assert.Equal(Tile.Empty, level.TileAtColumnRow(3, 9));
		Assert.Equal(new GridLocation(3, 9), Assert.Single(level.stillFeatures.coins));
		Assert.Equal((uint)Theme.Grasslands, level.themeChoices.landTheme.theme);
	}

	[Fact]
	public void UndoSnapshotRestoresTheGridThroughTheProject()
	{
		HANProject project = CompleteProject();
		// Sheet 2 is 40x20 and left unplaced.
		project.CreateSheetFromGrid(new GlyphGrid(40, 20), SheetMode.Canvas);
		GlyphGrid grid = project.GlyphSheetWithID(2).grid();
		// Writes to opposite corners, so a swap of columns and rows in the round trip would show.
		grid.drawBlock(39, 0, 208);
		grid.drawBlock(0, 19, 1);
		System.IO.MemoryStream memory = new System.IO.MemoryStream();
		System.IO.BinaryWriter writer = new System.IO.BinaryWriter(memory);
		// The bytes written here are the undo snapshot. The erase comes after it, so the restore
		// must bring back 208.
		grid.saveData(ref writer);
		grid.stampMode_EraseBlockAt(39, 0);

		// Replaces sheet 2's glyphs and mode with those read from the snapshot; the level sheet's
		// size follows.
		project.setGlyphsForSheet(GlyphGrid.gridFromBytes(memory.ToArray()), SheetMode.Edit_Mode, 2);

		GlyphSheet restored = project.GlyphSheetWithID(2);
		Assert.Equal(new GridSize(40, 20), restored.size());
		Assert.Equal(208, project.glyphBlockAt(2, 39, 0));
		Assert.Equal(1, project.glyphBlockAt(2, 0, 19));
		Assert.Equal(SheetMode.Edit_Mode, restored.sheetMode());
		Assert.Equal(new GridSize(40, 20), project.SheetWithID(2).size());
	}

	[Fact]
	public void ProjectIsCompleteOnlyWithStartEndThemesPortalsAndHeroesOnPlacedSheets()
	{
		HANProject project = CompleteProject();
		// Having beaten the world is tracked apart from isComplete: the project is complete before
		// the flag is set.
		Assert.True(project.isComplete());
		Assert.False(project.hasUserCompletedWorld());
		project.setUserHasCompletedTestingTheWorld();
		Assert.True(project.hasUserCompletedWorld());

		project.CreateSheetFromGrid(new GlyphGrid(20, 20), SheetMode.Canvas);
		// An unplaced extra sheet does not stop the project being complete.
		Assert.True(project.isComplete());
		project.SetEndingLocation(new WorldLocation(2, new GridLocation(5, 5)));
		// An end on an unplaced sheet does not count until that sheet is placed.
		Assert.False(project.hasUserDefinedEndPoint());
		project.PositionGlyphSheet(2, 20, 0);
		Assert.True(project.hasUserDefinedEndPoint());
		Assert.False(project.hasUserDefinedThemeForAllSheets());
		project.ModifySheetWithID(2, delegate(ref Sheet sheet) { sheet.themeChoices.landTheme.theme = (byte)Theme.IceKingdom; });
		Assert.True(project.isComplete());

		// A portal without a destination blocks completion until a destination is set.
		project.ModifySheetWithID(2, delegate(ref Sheet sheet) { sheet.stillFeatures.portals.Add(new Portal(3, 3, 0)); });
		Assert.False(project.isComplete());
		project.SetDestinationForPortalWithID(new WorldPortalID(2, 0), new WorldPortalID(1, 0));
		Assert.True(project.hasUserDefinedAllPortalConnections());
		// Unplacing sheet 1 loses the start point that lies on it, so the sheet is placed back
		// afterwards.
		project.UnpositionGlyphSheet(1);
		Assert.False(project.hasUserDefinedStartPoint());
		project.PositionGlyphSheet(1, 0, 0);

		// A hero pickup with NONE blocks completion. SetHeroPickup at the same cell sets its hero
		// without adding a second pickup.
		project.ModifySheetWithID(1, delegate(ref Sheet sheet) { sheet.stillFeatures.heroPickupItems.Add(new HeroPickupItem(4, 4, HeroType.NONE)); });
		Assert.False(project.isComplete());
		project.SetHeroPickup(1, new GridLocation(4, 4), HeroType.Jake);
		Assert.True(project.isComplete());
		Assert.Single(project.SheetWithID(1).stillFeatures.heroPickupItems);

		project.ClearStartingLocation();
		Assert.False(project.isComplete());
		// A project with no sheets does not count as themed for all sheets.
		Assert.False(new HANProject(true).hasUserDefinedThemeForAllSheets());
	}

	static GameObject ChecklistRow(string name, Transform parent)
	{
		// Each row holds a Status child and a Strike child. Status reads the sprite that sits
		// beside UIChecklistStatus.
		GameObject row = new GameObject(name);
		row.transform.parent = parent;
		GameObject status = new GameObject("Status");
		status.transform.parent = row.transform;
		status.AddComponent<UISprite>();
		status.AddComponent<UIChecklistStatus>();
		GameObject strike = new GameObject("Strike");
		strike.transform.parent = row.transform;
		strike.AddComponent<UISprite>();
		strike.AddComponent<UIStrikeThrough>();
		return row;
	}

	// The checklist menu as its prefab holds it, opened over an editor holding the project.
	static PPChecklist OpenChecklist(HANProject project)
	{
		PPEditorController editor = new GameObject("PageController").AddComponent<PPEditorController>();
		editor.project = project;
		// Starts false, so after a dismissal, finding it true shows the dismissal set it. The
		// checklist's pageController is never assigned here.
		editor.backToTitle = false;
		GameObject menu = new GameObject("Menu - Checklist");
		// The menu stays inactive while its fields are wired, then is activated and given a frame,
		// so the checklist sets up with every field in place.
		menu.SetActive(false);
		PPChecklist checklist = menu.AddComponent<PPChecklist>();
		checklist.menuIndex = new GameObject("Index");
		checklist.uiButtonDismiss = new GameObject("Dismiss");
		checklist.checklistItem1 = ChecklistRow("Start", menu.transform);
		checklist.checklistItem2 = ChecklistRow("End", menu.transform);
		checklist.checklistItem3 = ChecklistRow("Themes", menu.transform);
		checklist.checklistItem4 = ChecklistRow("Portals", menu.transform);
		checklist.checklistItem5 = ChecklistRow("Heroes", menu.transform);
		checklist.checklistItem6 = ChecklistRow("Beaten", menu.transform);
		checklist.checkmarkComplete = new GameObject("Complete");
		checklist.checkmarkComplete.AddComponent<UISprite>();
		menu.SetActive(true);
		Engine.RunFrame();
		return checklist;
	}

	static string Status(GameObject row)
	{
		return row.GetComponentInChildren<UIChecklistStatus>().GetComponent<UISprite>().spriteName;
	}

	[Fact]
	public void ChecklistTicksWhatIsDoneAndShowsCompleteOnlyWhenAllSixAre()
	{
		HANProject project = CompleteProject();
		// The portal has no destination and the world is untested, so items 4 and 6 stay open.
		project.ModifySheetWithID(1, delegate(ref Sheet sheet) { sheet.stillFeatures.portals.Add(new Portal(3, 3, 0)); });
		PPChecklist checklist = OpenChecklist(project);

		Assert.Equal("ui_checkmark_green", Status(checklist.checklistItem1));
		Assert.Equal("ui_checkmark_green", Status(checklist.checklistItem2));
		Assert.Equal("ui_checkmark_green", Status(checklist.checklistItem3));
		Assert.Equal("indicator", Status(checklist.checklistItem4));
		// An open item's strike has alpha 0, and a ticked item's strike has alpha 1.
		Assert.Equal(0f, checklist.checklistItem4.GetComponentInChildren<UIStrikeThrough>().GetComponent<UISprite>().alpha);
		Assert.Equal(1f, checklist.checklistItem1.GetComponentInChildren<UIStrikeThrough>().GetComponent<UISprite>().alpha);
		Assert.Equal("ui_checkmark_green", Status(checklist.checklistItem5));
		Assert.Equal("indicator", Status(checklist.checklistItem6));
		Assert.Equal(0f, checklist.checkmarkComplete.GetComponent<UISprite>().alpha);

		// Clicking Dismiss and running a frame removes the checklist.
		UICamera.Click(checklist.uiButtonDismiss);
		Engine.RunFrame();
		Assert.True(checklist.pageController.backToTitle);
		Assert.Null(Object.FindObjectOfType<PPChecklist>());
	}

	[Fact]
	public void ChecklistShowsCompleteForAFinishedTestedWorld()
	{
		// With no portal and the world tested, all six items tick and the complete mark shows.
		HANProject project = CompleteProject();
		project.setUserHasCompletedTestingTheWorld();
		PPChecklist checklist = OpenChecklist(project);
		Assert.Equal("ui_checkmark_green", Status(checklist.checklistItem4));
		Assert.Equal("ui_checkmark_green", Status(checklist.checklistItem6));
		Assert.Equal(1f, checklist.checkmarkComplete.GetComponent<UISprite>().alpha);
	}

	[Fact]
	public void CaptureAnswersABlankGridOfTheAskedSize()
	{
		GlyphGrid captured = null;
		new HANProject(true).CaptureSheetGrid(SheetSize.Sheet60x20, grid => captured = grid);
		// The grid reaches the callback within three frames.
		Engine.Run(3);
		Assert.Equal(60, captured.columns());
		Assert.Equal(20, captured.rows());
		Assert.Equal(0, captured.blockAt(59, 19));
	}

	[Fact]
	public void CapturingASheetLeavesForEmptyAndComesBackToTheEditorWithTheProject()
	{
		// Registers the scenes so that loading "Empty" and "CreateEditorMulti" works.
		Program.RegisterScenes();
		AppStateManager appState = new GameObject("AppStateManager").AddComponent<AppStateManager>();
		HANProject project = CompleteProject();
		GameObject page = new GameObject("PageController");
		// The page stays inactive, so this editor is never started.
		page.SetActive(false);
		PPEditorController editor = page.AddComponent<PPEditorController>();
		editor.appStateManager = appState;
		editor.project = project;

		// One frame reaches Empty with the project held by the AppStateManager. Three more frames
		// return to the editor scene with a new PPEditorController.
		editor.CaptureSheetOfSize(SheetSize.Sheet40x20);
		Engine.RunFrame();
		Assert.Equal("Empty", Application.loadedLevelName);
		Assert.Same(project, appState.currentProject);

		Engine.Run(3);
		Assert.Equal("CreateEditorMulti", Application.loadedLevelName);
		Assert.NotNull(Object.FindObjectOfType<PPEditorController>());
		Assert.True(appState.postCapture);
		Assert.True(project.getScannedSheetStatus());
		// The unwired editor never ran the return action; later editors must not run it.
		typeof(PPEditorController).GetField("onSceneLoadAction", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}
}
