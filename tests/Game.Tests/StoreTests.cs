/*
 * The project store (HANProject): a new project with sheets placed on the world map, a start, an
 * end, themes and a hero is saved and read back from disk by a fresh HANProject; a deleted sheet
 * takes its links and files with it; a deleted project leaves the lists and the disk, as the
 * project details' delete button asks.
 */
using System.Collections.Generic;
using HAN;
using Xunit;

public class StoreTests : GameTest
{
	// Sheets are made, placed and themed the way the editor's sheet, map and theme menu do it.
	static HANProject TwoSheetProject()
	{
		HANProject project = new HANProject(true);
		project.setWorldTitle("Candy Run");
		// Sheet 1 is a 40x20 canvas that gets positioned; sheet 2 (20x60, layout only) is never
		// placed here. So a read-back finds one positioned sheet and lists sheet 2 as
		// unpositioned. The tests rely on the first sheet created getting ID 1 and the second ID
		// 2.
		GlyphSheet placed = project.CreateSheetFromGrid(new GlyphGrid(40, 20), SheetMode.Canvas);
		project.CreateSheetFromGrid(new GlyphGrid(20, 60), SheetMode.LAYOUT_ONLY);
		// Block 79 at (3, 5) on sheet 1 is read back later through glyphBlockAt(1, 3, 5).
		placed.grid().drawBlock(3, 5, 79);
		// The origin (20, -40) is checked after loading through both GlyphSheetWithID and
		// SheetWithID.
		project.PositionGlyphSheet(placed.sheetID(), 20, -40);
		// The theme is stored as a byte and compared later as a uint.
		project.ModifySheetWithID(placed.sheetID(), delegate(ref Sheet sheet) { sheet.themeChoices.landTheme.theme = (byte)Theme.CandyKingdom; }, true);
		// Start and end both lie on sheet 1, so deleting sheet 2 in a later test leaves the end
		// point in place.
		project.SetStartingLocation(new WorldLocation(1, new GridLocation(2, 18)));
		project.SetEndingLocation(new WorldLocation(1, new GridLocation(39, 18)));
		project.SetStartingCharacter(0, (uint)HeroType.Marceline);
		return project;
	}

	[Fact]
	public void SavedProjectReadsBackWithItsSheetsPlacesAndMetadata()
	{
		HANProject project = TwoSheetProject();
		// Both saves must return true; the listing and metadata checks at the end read what they
		// wrote.
		Assert.True(project.SaveProject() && project.SaveProjectToMyWorlds());

		HANProject loaded = HANProject.ProjectWithID(project.ProjectID());
		Assert.NotNull(loaded);
		Assert.Equal(project.ProjectID(), loaded.ProjectID());
		Assert.Equal("Candy Run", loaded.worldTitle());
		Assert.Equal(HeroType.Marceline, loaded.GetStartingCharacter());
		Assert.Equal(2, loaded.NumberOfSheetsInProject());
		Assert.Equal(1, loaded.numberOfPositionedSheets());
		Assert.Equal(new GridLocation(20, -40), loaded.GlyphSheetWithID(1).origin());
		Assert.Equal(new GridLocation(20, -40), loaded.SheetWithID(1).origin);
		Assert.Equal(new GridSize(40, 20), loaded.SheetWithID(1).size());
		Assert.Equal((uint)Theme.CandyKingdom, loaded.SheetWithID(1).themeChoices.landTheme.theme);
		Assert.Equal(79, loaded.glyphBlockAt(1, 3, 5));
		Assert.Equal(new WorldLocation(1, new GridLocation(2, 18)), loaded.StartingLocation());
		Assert.Equal(new WorldLocation(1, new GridLocation(39, 18)), loaded.EndingLocation());
		List<int> staged = new List<int>();
		// Only sheet 2 should come back, since sheet 1 was the one positioned.
		loaded.EnumerateUnpositionedSheets(delegate(GlyphSheet sheet) { staged.Add(sheet.sheetID()); });
		Assert.Equal(new[] { 2 }, staged);
		Assert.Equal(new GridSize(20, 60), loaded.GlyphSheetWithID(2).size());
		Assert.Equal(SheetMode.LAYOUT_ONLY, loaded.GlyphSheetWithID(2).sheetMode());

		Assert.Contains(project.ProjectID(), HANProject.MyLocalProjectIDs());
		HANProjectMetaData listed = HANProject.MetaDataForProjectID(project.ProjectID());
		Assert.Equal("Candy Run", listed.worldTitle);
		Assert.Equal((uint)HeroType.Marceline, listed.worldCharacterChoice);
	}

	[Fact]
	public void RenamingWritesTheTitleAtOnceButOtherChangesWaitForSave()
	{
		HANProject project = TwoSheetProject();
		project.SaveProject();
		// SetWorldTitle writes the title to the stored metadata at once. ClearEndingLocation is
		// not written until the next save, so the reloaded project still has its end point.
		project.SetWorldTitle("Ice Run");
		project.ClearEndingLocation();
		Assert.Equal("Ice Run", HANProject.MetaDataForProjectID(project.ProjectID()).worldTitle);
		Assert.True(HANProject.ProjectWithID(project.ProjectID()).hasUserDefinedEndPoint());
	}

	[Fact]
	public void DeletedSheetTakesItsStartPortalLinksAndFileWithIt()
	{
		HANProject project = TwoSheetProject();
		// Sheet 2 is placed at (60, -40) and then made to hold the start point and the destination
		// of sheet 1's portal 0, so deleting it has to clear both.
		project.PositionGlyphSheet(2, 60, -40);
		project.SetStartingLocation(new WorldLocation(2, new GridLocation(1, 1)));
		project.SetDestinationForPortalWithID(new WorldPortalID(1, 0), new WorldPortalID(2, 0));
		project.SaveProject();

		project.DeleteGlyphSheet(2);
		project.SaveProject();

		HANProject loaded = HANProject.ProjectWithID(project.ProjectID());
		Assert.Equal(new List<int> { 1 }, loaded.getAllSheetIDs());
		Assert.Equal(1, loaded.NumberOfSheetsInProject());
		Assert.Null(loaded.GlyphSheetWithID(2));
		Assert.False(loaded.hasUserDefinedStartPoint());
		Assert.True(loaded.hasUserDefinedEndPoint());
		// A link whose destination was deleted reads back as (-1, -1).
		Assert.Equal(new WorldPortalID(-1, -1), loaded.destinationForPortalWithID(new WorldPortalID(1, 0)));
		// With the start point gone, the starting sheet resolves to sheet 1, the only one left.
		Assert.Equal(1, loaded.StartingSheet().sheetID);
	}

	[Fact]
	public void DeletedProjectLeavesTheListAndTheDisk()
	{
		HANProject project = TwoSheetProject();
		project.SaveProject();
		project.SaveProjectToMyWorlds();
		// A second saved project shows that deletion removes only the named world from the list
		// and the disk.
		HANProject other = new HANProject(true);
		other.SaveProject();
		other.SaveProjectToMyWorlds();

		Assert.True(HANProject.DeleteLocalWorld(project.ProjectID()));

		Assert.Null(HANProject.ProjectWithID(project.ProjectID()));
		Assert.Equal(new List<string> { other.ProjectID() }, HANProject.MyLocalProjectIDs());
		Assert.False(HANProject.IsWorldAvailableLocally(project.ProjectID()));
		Assert.True(HANProject.IsWorldAvailableLocally(other.ProjectID()));
	}
}
