/*
 * One level project: its drawn glyph sheets (a HAN.GlyphWorld), the level sheets built from them
 * (a HAN.World, one sheet per glyph sheet with the same id, ids counting from 1), which sheets are
 * placed on the world map, the start and end locations, the starting hero, the portal links, the
 * title and the progress flags. The sheets placed on the map make up the playable world; sheets
 * left in staging are kept but not walked, counted or played.
 *
 * A project lives in persistentDataPath/Worlds/<id>, written with BinaryFormatter: world.ppworld
 * (metadata, locations, portal links, flags), glyphs.ppgworld (which sheets are placed),
 * sheet<N>.ppgsheet (one glyph sheet) and sheet<N>.ppsheet (one level sheet). Screenshots and
 * AllSheetThumbnails hold its images. ProjectWithID reads a project back, or gives null when its
 * folder holds no world file. Changes stay in memory until SaveProject, except ModifyMetaData and
 * SetWorldTitle, which write the world file at once.
 *
 * The ids of the user's own projects are listed one a line in persistentDataPath/MyWorlds.txt, and
 * those of worlds downloaded from the arcade in DownloadedWorlds.txt. Publishing moves a project's
 * folder to the world id the server gave it and lists it as downloaded; unpublishing lists it as
 * the user's own again, flagged so that its details show it came back from the arcade.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using HAN;

public class HANProject
{
	public delegate void ProjectMetaDataCallback(ref HANProjectMetaData metaData);

	[Serializable]
	class WorldFile
	{
		public HANProjectMetaData metaData;
		public WorldLocation startingLocation = NoLocation;
		public WorldLocation endingLocation = NoLocation;
		public List<WorldPortalID> portalSources = new List<WorldPortalID>();
		public List<WorldPortalID> portalDestinations = new List<WorldPortalID>();
		public bool hasScannedSheet;
		public bool testedWorld;
		public bool unpublished;
	}

	[Serializable]
	class GlyphWorldFile
	{
		public List<int> positionedSheetIDs = new List<int>();
	}

	static readonly WorldLocation NoLocation = new WorldLocation(-1, new GridLocation(-1, -1));
	static readonly WorldPortalID NoPortal = new WorldPortalID(-1, -1);

	WorldFile state = new WorldFile();
	GlyphWorldFile placement = new GlyphWorldFile();
	GlyphWorld glyphWorld = new GlyphWorld();
	World world = new World();

	// A new project gets a fresh id; it is written only when saved.
	public HANProject(bool newProject)
	{
		if (newProject)
			state.metaData.projectID = Guid.NewGuid().ToString();
		state.metaData.worldTitle = "";
	}

	#region Files

	static string WorldsPath()
	{
		return Application.persistentDataPath + "/Worlds/";
	}

	static string ProjectPath(string projectID)
	{
		return WorldsPath() + projectID;
	}

	static string WorldFilePath(string projectID)
	{
		return ProjectPath(projectID) + "/world.ppworld";
	}

	static string MyWorldsListPath()
	{
		return Application.persistentDataPath + "/MyWorlds.txt";
	}

	static string DownloadedListPath()
	{
		return Application.persistentDataPath + "/DownloadedWorlds.txt";
	}

	static void WriteObject(string path, object value)
	{
		using (Stream stream = File.Open(path, FileMode.Create))
		{
			new BinaryFormatter().Serialize(stream, value);
		}
	}

	static object ReadObject(string path)
	{
		using (Stream stream = File.Open(path, FileMode.Open))
		{
			return new BinaryFormatter().Deserialize(stream);
		}
	}

	static List<string> ReadIDList(string path)
	{
		List<string> ids = new List<string>();
		if (File.Exists(path))
		{
			foreach (string line in File.ReadAllLines(path))
			{
				if (line.Length > 0)
					ids.Add(line);
			}
		}
		return ids;
	}

	static void AddToIDList(string path, string id)
	{
		List<string> ids = ReadIDList(path);
		if (!ids.Contains(id))
		{
			ids.Add(id);
			File.WriteAllLines(path, ids.ToArray());
		}
	}

	static void RemoveFromIDList(string path, string id)
	{
		List<string> ids = ReadIDList(path);
		if (ids.Remove(id))
			File.WriteAllLines(path, ids.ToArray());
	}

	// Reads the project stored under the id, or gives null when there is none.
	public static HANProject ProjectWithID(string projectID)
	{
		string path = ProjectPath(projectID);
		if (!File.Exists(WorldFilePath(projectID)))
			return null;
		HANProject project = new HANProject(false);
		project.state = (WorldFile)ReadObject(WorldFilePath(projectID));
		project.state.metaData.projectID = projectID;
		if (File.Exists(path + "/glyphs.ppgworld"))
			project.placement = (GlyphWorldFile)ReadObject(path + "/glyphs.ppgworld");
		foreach (string file in Directory.GetFiles(path, "*.ppgsheet"))
			project.glyphWorld.glyphSheets.Add((GlyphSheet)ReadObject(file));
		foreach (string file in Directory.GetFiles(path, "*.ppsheet"))
			project.world.sheets.Add((Sheet)ReadObject(file));
		project.glyphWorld.glyphSheets.Sort((a, b) => a.sheetID().CompareTo(b.sheetID()));
		project.world.sheets.Sort((a, b) => a.sheetID.CompareTo(b.sheetID));
		return project;
	}

	public static HANProjectMetaData MetaDataForProjectID(string projectID)
	{
		HANProjectMetaData metaData = new HANProjectMetaData();
		metaData.worldTitle = "";
		if (File.Exists(WorldFilePath(projectID)))
			metaData = ((WorldFile)ReadObject(WorldFilePath(projectID))).metaData;
		metaData.projectID = projectID;
		return metaData;
	}

	void WriteWorldFile()
	{
		Directory.CreateDirectory(ProjectPath(ProjectID()));
		WriteObject(WorldFilePath(ProjectID()), state);
	}

	// Writes every file of the project, replacing the sheets saved before.
	public bool SaveProject()
	{
		try
		{
			string path = ProjectPath(ProjectID());
			Directory.CreateDirectory(path + "/Screenshots");
			Directory.CreateDirectory(path + "/AllSheetThumbnails");
			foreach (string file in Directory.GetFiles(path, "*.ppgsheet"))
				File.Delete(file);
			foreach (string file in Directory.GetFiles(path, "*.ppsheet"))
				File.Delete(file);
			WriteWorldFile();
			WriteObject(path + "/glyphs.ppgworld", placement);
			foreach (GlyphSheet glyphSheet in glyphWorld.glyphSheets)
				WriteObject(path + "/sheet" + glyphSheet.sheetID() + ".ppgsheet", glyphSheet);
			foreach (Sheet sheet in world.sheets)
				WriteObject(path + "/sheet" + sheet.sheetID + ".ppsheet", sheet);
			return true;
		}
		catch (Exception e)
		{
			Debug.LogError("Could not save project " + ProjectID() + ": " + e.Message);
			return false;
		}
	}

	// Lists the project among the user's own.
	public bool SaveProjectToMyWorlds()
	{
		AddToIDList(MyWorldsListPath(), ProjectID());
		return true;
	}

	public static List<string> MyLocalProjectIDs()
	{
		return ReadIDList(MyWorldsListPath());
	}

	public static string[] DownloadedWorldIDs()
	{
		return ReadIDList(DownloadedListPath()).ToArray();
	}

	public static void AddToDownloadedWorldsList(string worldID)
	{
		AddToIDList(DownloadedListPath(), worldID);
	}

	public static bool IsWorldAvailableLocally(string worldID)
	{
		return MyLocalProjectIDs().Contains(worldID) || ReadIDList(DownloadedListPath()).Contains(worldID);
	}

	// The project's folder becomes the local copy of the published world.
	public static void ProjectWasPublishedAsWorld(string projectID, string worldID)
	{
		HANProject project = ProjectWithID(projectID);
		if (Directory.Exists(ProjectPath(worldID)))
			Directory.Delete(ProjectPath(worldID), true);
		Directory.Move(ProjectPath(projectID), ProjectPath(worldID));
		RemoveFromIDList(MyWorldsListPath(), projectID);
		AddToDownloadedWorldsList(worldID);
		if (project != null)
		{
			project.state.metaData.projectID = worldID;
			project.state.unpublished = false;
			project.WriteWorldFile();
		}
	}

	// The local copy of a world taken off the arcade becomes one of the user's projects again.
	public static void WorldWasUnpublished(string worldID, string worldTitle)
	{
		RemoveFromIDList(DownloadedListPath(), worldID);
		AddToIDList(MyWorldsListPath(), worldID);
		HANProject project = ProjectWithID(worldID);
		if (project != null)
		{
			project.state.metaData.worldTitle = worldTitle;
			project.state.unpublished = true;
			project.WriteWorldFile();
		}
	}

	public static bool DeleteLocalWorld(string projectID)
	{
		try
		{
			if (Directory.Exists(ProjectPath(projectID)))
				Directory.Delete(ProjectPath(projectID), true);
			RemoveFromIDList(MyWorldsListPath(), projectID);
			RemoveFromIDList(DownloadedListPath(), projectID);
			return true;
		}
		catch (Exception e)
		{
			Debug.LogError("Could not delete project " + projectID + ": " + e.Message);
			return false;
		}
	}

	// The world's thumbnail screenshot, for example Worlds/<id>/Screenshots/thumbnail_20x16.png.
	public static string GetWorldThumb(string projectID)
	{
		string folder = ProjectPath(projectID) + "/Screenshots";
		if (Directory.Exists(folder))
		{
			string[] thumbs = Directory.GetFiles(folder, "thumbnail*");
			if (thumbs.Length > 0)
				return thumbs[0];
		}
		return folder + "/thumbnail.png";
	}

	// Where a world image (banner or thumbnail) of cols x rows cells is written.
	public static string worldImageThumbFilePath(string projectID, string name, int cols, int rows)
	{
		string folder = ProjectPath(projectID) + "/Screenshots";
		Directory.CreateDirectory(folder);
		return folder + "/" + name + "_" + cols + "x" + rows + ".png";
	}

	// Where one sheet's image for moderation is written, for example AllSheetThumbnails/thumbnail3.png.
	public static string thumbFilePathForMod(string projectID, string name, int sheetID)
	{
		string folder = ProjectPath(projectID) + "/AllSheetThumbnails";
		Directory.CreateDirectory(folder);
		return folder + "/" + name + sheetID + ".png";
	}

	#endregion

	#region Metadata and flags

	public string ProjectID()
	{
		return state.metaData.projectID;
	}

	public string worldTitle()
	{
		return state.metaData.worldTitle;
	}

	public void setWorldTitle(string title)
	{
		state.metaData.worldTitle = title;
	}

	public void SetWorldTitle(string title)
	{
		ModifyMetaData(delegate(ref HANProjectMetaData metaData) { metaData.worldTitle = title; });
	}

	// Lets the callback change the metadata, then writes it.
	public void ModifyMetaData(ProjectMetaDataCallback callback)
	{
		callback(ref state.metaData);
		WriteWorldFile();
	}

	public bool getScannedSheetStatus()
	{
		return state.hasScannedSheet;
	}

	public void setHasScannedSheet()
	{
		state.hasScannedSheet = true;
	}

	public bool hasUserCompletedTestingTheWorld()
	{
		return state.testedWorld;
	}

	public void setUserHasCompletedTestingTheWorld()
	{
		state.testedWorld = true;
	}

	public void resetUserTestedWorld()
	{
		state.testedWorld = false;
	}

	// True for a project that came back from the arcade.
	public bool wasDeniedByModeration()
	{
		return state.unpublished;
	}

	// Everything the checklist asks for is defined.
	public bool isComplete()
	{
		return hasUserDefinedStartPoint() && hasUserDefinedEndPoint() && hasUserDefinedThemeForAllSheets()
			&& hasUserDefinedAllPortalConnections() && hasUserDefinedAllHeroPickups();
	}

	// Complete and beaten in a test play: ready to publish.
	public bool hasUserCompletedWorld()
	{
		return isComplete() && hasUserCompletedTestingTheWorld();
	}

	public bool hasUserDefinedStartPoint()
	{
		return IsPositioned(state.startingLocation.sheetID);
	}

	public bool hasUserDefinedEndPoint()
	{
		return IsPositioned(state.endingLocation.sheetID);
	}

	public bool hasUserDefinedThemeForAllSheets()
	{
		bool allThemed = numberOfPositionedSheets() > 0;
		EnumerateAllWorldSheets(delegate(ref Sheet sheet) {
			if (sheet.themeChoices.landTheme.theme == 0)
				allThemed = false;
		});
		return allThemed;
	}

	public bool hasUserDefinedAllPortalConnections()
	{
		bool allConnected = true;
		EnumerateAllWorldSheets(delegate(ref Sheet sheet) {
			foreach (Portal portal in sheet.stillFeatures.portals)
			{
				if (!IsPositioned(destinationForPortalWithID(new WorldPortalID(sheet.sheetID, portal.portalID)).sheetID))
					allConnected = false;
			}
		});
		return allConnected;
	}

	public bool hasUserDefinedAllHeroPickups()
	{
		bool allDefined = true;
		EnumerateAllWorldSheets(delegate(ref Sheet sheet) {
			foreach (HeroPickupItem pickup in sheet.stillFeatures.heroPickupItems)
			{
				if (pickup.hero == HeroType.NONE)
					allDefined = false;
			}
		});
		return allDefined;
	}

	#endregion

	#region Sheets

	bool IsPositioned(int sheetID)
	{
		return placement.positionedSheetIDs.Contains(sheetID);
	}

	int SheetIndex(int sheetID)
	{
		return world.sheets.FindIndex(sheet => sheet.sheetID == sheetID);
	}

	// The level sheet with the id, or an empty sheet when there is none.
	public Sheet SheetWithID(int sheetID)
	{
		int index = SheetIndex(sheetID);
		return index >= 0 ? world.sheets[index] : new Sheet();
	}

	// Hands the stored sheet to the callback by reference; with persist the sheet's file is
	// written at once.
	public void ModifySheetWithID(int sheetID, World.SheetCallback callback, bool persist = false)
	{
		int index = SheetIndex(sheetID);
		if (index < 0)
			return;
		Sheet sheet = world.sheets[index];
		callback(ref sheet);
		world.sheets[index] = sheet;
		if (persist)
		{
			Directory.CreateDirectory(ProjectPath(ProjectID()));
			WriteObject(ProjectPath(ProjectID()) + "/sheet" + sheetID + ".ppsheet", sheet);
		}
	}

	// Walks the sheets placed in the world, in id order.
	public void EnumerateAllSheets(World.SheetCallback callback)
	{
		for (int i = 0; i < world.sheets.Count; i++)
		{
			if (!IsPositioned(world.sheets[i].sheetID))
				continue;
			Sheet sheet = world.sheets[i];
			callback(ref sheet);
			world.sheets[i] = sheet;
		}
	}

	public void EnumerateAllWorldSheets(World.SheetCallback callback)
	{
		EnumerateAllSheets(callback);
	}

	// Walks the placed sheets that touch the given sheet at an edge or a corner. Rows count up, so
	// a sheet covers the rows from origin.row - rows + 1 to origin.row.
	public void EnumerateSheetsNeighboringSheet(Sheet sheet, World.SheetCallback callback)
	{
		EnumerateAllSheets(delegate(ref Sheet other) {
			if (other.sheetID == sheet.sheetID)
				return;
			bool columnsTouch = other.origin.column <= sheet.origin.column + sheet.size().columns
				&& other.origin.column + other.size().columns >= sheet.origin.column;
			bool rowsTouch = other.origin.row - other.size().rows <= sheet.origin.row
				&& other.origin.row >= sheet.origin.row - sheet.size().rows;
			if (columnsTouch && rowsTouch)
				callback(ref other);
		});
	}

	public List<int> getAllSheetIDs()
	{
		List<int> ids = new List<int>();
		foreach (Sheet sheet in world.sheets)
			ids.Add(sheet.sheetID);
		return ids;
	}

	public int NumberOfSheetsInProject()
	{
		return glyphWorld.glyphSheets.Count;
	}

	public int numberOfPositionedSheets()
	{
		return placement.positionedSheetIDs.Count;
	}

	public GlyphSheet GlyphSheetWithID(int sheetID)
	{
		return glyphWorld.glyphSheets.Find(glyphSheet => glyphSheet.sheetID() == sheetID);
	}

	public void EnumerateAllGlyphSheets(GlyphWorld.GlyphSheetCallback callback)
	{
		foreach (GlyphSheet glyphSheet in glyphWorld.glyphSheets.ToArray())
			callback(glyphSheet);
	}

	public void EnumerateUnpositionedSheets(GlyphWorld.GlyphSheetCallback callback)
	{
		foreach (GlyphSheet glyphSheet in glyphWorld.glyphSheets.ToArray())
		{
			if (!IsPositioned(glyphSheet.sheetID()))
				callback(glyphSheet);
		}
	}

	// Gives the stored glyph sheet to change in place, and the callback that rebuilds its level
	// sheet once the changes are done.
	public void GetGlyphSheetForModificationWithID(int sheetID, ref GlyphSheet glyphSheet, ref GlyphWorld.GlyphSheetCallback postModificationAction)
	{
		glyphSheet = GlyphSheetWithID(sheetID);
		postModificationAction = RebuildSheet;
	}

	// Adds a new unplaced sheet drawn with the grid.
	public GlyphSheet CreateSheetFromGrid(GlyphGrid grid, SheetMode mode)
	{
		int sheetID = 1;
		foreach (GlyphSheet existing in glyphWorld.glyphSheets)
			sheetID = Mathf.Max(sheetID, existing.sheetID() + 1);
		GlyphSheet glyphSheet = new GlyphSheet(sheetID, grid, mode);
		glyphWorld.glyphSheets.Add(glyphSheet);
		world.sheets.Add(BuildSheet(glyphSheet, new Sheet()));
		return glyphSheet;
	}

	// Removes the sheet with its start, end and portal links.
	public void DeleteGlyphSheet(int sheetID)
	{
		glyphWorld.glyphSheets.RemoveAll(glyphSheet => glyphSheet.sheetID() == sheetID);
		world.sheets.RemoveAll(sheet => sheet.sheetID == sheetID);
		placement.positionedSheetIDs.Remove(sheetID);
		if (state.startingLocation.sheetID == sheetID)
			ClearStartingLocation();
		if (state.endingLocation.sheetID == sheetID)
			ClearEndingLocation();
		for (int i = state.portalSources.Count - 1; i >= 0; i--)
		{
			if (state.portalSources[i].sheetID == sheetID || state.portalDestinations[i].sheetID == sheetID)
			{
				state.portalSources.RemoveAt(i);
				state.portalDestinations.RemoveAt(i);
			}
		}
	}

	// Places the sheet on the world map with its top-left cell at (column, row).
	public void PositionGlyphSheet(int sheetID, int column, int row)
	{
		if (!IsPositioned(sheetID))
			placement.positionedSheetIDs.Add(sheetID);
		GlyphSheet glyphSheet = GlyphSheetWithID(sheetID);
		if (glyphSheet != null)
			glyphSheet.placedOrigin = new GridLocation(column, row);
		ModifySheetWithID(sheetID, delegate(ref Sheet sheet) {
			sheet.origin = new GridLocation(column, row);
		});
	}

	public void UnpositionGlyphSheet(int sheetID)
	{
		placement.positionedSheetIDs.Remove(sheetID);
	}

	// Replaces the sheet's glyphs and rebuilds its level sheet.
	public void setGlyphsForSheet(GlyphGrid grid, SheetMode mode, int sheetID)
	{
		GlyphSheet glyphSheet = GlyphSheetWithID(sheetID);
		if (glyphSheet == null)
			return;
		glyphSheet.glyphGrid = grid;
		glyphSheet.mode = mode;
		RebuildSheet(glyphSheet);
	}

	public void setSheetMode(SheetMode mode)
	{
		foreach (GlyphSheet glyphSheet in glyphWorld.glyphSheets)
			glyphSheet.mode = mode;
	}

	public int glyphBlockAt(int sheetID, int column, int row)
	{
		GlyphSheet glyphSheet = GlyphSheetWithID(sheetID);
		return glyphSheet == null ? 0 : glyphSheet.grid().blockAt(column, row);
	}

	// A level sheet freshly built from the glyph sheet, at the stored sheet's place and theme.
	public Sheet sheetFromGlyphSheetWithID(int sheetID)
	{
		return BuildSheet(GlyphSheetWithID(sheetID), SheetWithID(sheetID));
	}

	void RebuildSheet(GlyphSheet glyphSheet)
	{
		int index = SheetIndex(glyphSheet.sheetID());
		if (index >= 0)
			world.sheets[index] = BuildSheet(glyphSheet, world.sheets[index]);
	}

	// Builds the level sheet of the glyph sheet, keeping the place and theme of the one it replaces,
	// with the enemies placed on it and the hero, power-up and chest settings of features that are
	// still at their cells. Rows count down from the top. Terrain is every cell holding the whole
	// terrain block 4080 or closed in by drawn edges with nothing inside, each classed by its
	// terrain neighbours (an open side gets an edge, an open top a topper, a closed side under an
	// open top a cap where the land goes on upwards). 4064 and 4048 are jump-through platforms,
	// plain and spiked. The glyphs give the features: plus a coin, square a power-up (two squares
	// one above the other, or 4016, a portal; a two-by-two square, or 4000, a hero pickup),
	// equal-pipe a checkpoint, double pipe a key; boxed: plus a treasure chest, equal-pipe the
	// waving snail, pipe a falling block, a caret a spring launcher, and two or more left or right
	// carets side by side a treadmill. Slashes either way (or 4032) are lava, X spikes, a boxed dash
	// vines or a ladder and a boxed equal a tiny tunnel, each piece classed by the sides where the
	// next cell is of another kind, a tunnel by its left and right only; lava sends up fireballs. A
	// boxed double pipe is a secret passage, land that is walked through, classed with the land
	// around it. Boxed X cells side by side are one barrier, breakable until design mode makes it
	// switchable, locked or a switch. An unboxed caret makes a moving block or an expanding one.
	static Sheet BuildSheet(GlyphSheet glyphSheet, Sheet replaced)
	{
		GlyphGrid grid = glyphSheet.grid();
		int columns = grid.columns();
		int rows = grid.rows();
		Sheet sheet = new Sheet(glyphSheet.sheetID(), columns, rows);
		sheet.origin = replaced.origin;
		sheet.themeChoices = replaced.themeChoices;
		LandMass land = sheet.stillFeatures;
		bool[,] terrain = EnclosedCells(grid);
		bool[,] claimed = new bool[columns, rows];
		for (int row = 0; row < rows; row++)
		{
			for (int column = 0; column < columns; column++)
			{
				int glyph = grid.blockAt(column, row) & GlyphGrid.GlyphBits;
				terrain[column, row] = glyph == 4080 || (terrain[column, row] && glyph == 0) || grid.blockAt(column, row) == 111;
			}
		}
		AddCaretBlocks(grid, land, sheet.movingLandMasses, terrain);
		for (int row = rows - 1; row >= 0; row--)
		{
			for (int column = 0; column < columns; column++)
			{
				int block = grid.blockAt(column, row);
				int glyph = block & GlyphGrid.GlyphBits;
				bool boxed = (block & GlyphGrid.EdgeBits) == GlyphGrid.EdgeBits;
				if (terrain[column, row])
				{
					Tile tile = TerrainTile(terrain, column, row);
					land.SetTileAtColumnRow(column, row, block == 111 ? SecretTiles[Array.IndexOf(LandTiles, tile)] : tile);
				}
				else if (glyph == 4064 || glyph == 4048)
					land.SetTileAtColumnRow(column, row, PlatformTile(grid, glyph, column, row));
				else if (IsLava(block))
					land.SetTileAtColumnRow(column, row, LavaTiles[OpenSides(grid, IsLava, column, row)]);
				else if (IsSpike(block))
					land.SetTileAtColumnRow(column, row, SpikeTiles[OpenSides(grid, IsSpike, column, row)]);
				else if (block == 127)
					land.SetTileAtColumnRow(column, row, VineTiles[OpenSides(grid, next => next == 127, column, row)]);
				else if (block == 143)
					land.SetTileAtColumnRow(column, row, TunnelTiles[OpenSides(grid, next => next == 143, column, row) & 3]);
				else if (glyph == 4016)
					land.portals.Add(new Portal(column, row, land.portals.Count));
				else if (glyph == 4000)
					land.heroPickupItems.Add(new HeroPickupItem(column, row, HeroType.NONE));
				else if (claimed[column, row])
					continue;
				else if (glyph == 16 && !boxed)
					AddSquare(grid, land, claimed, column, row);
				else if (glyph == 144)
				{
					if (boxed)
						land.treasureChests.Add(new TreasureChest(column, row, LockState.Unlocked, 10));
					else
						land.coins.Add(new GridLocation(column, row));
				}
				else if (glyph == 224)
				{
					if (boxed)
						land.wavingSnail = new OptionalItem(column, row);
					else
						land.checkpoints.Add(new GridLocation(column, row));
				}
				else if (glyph == 96 && !boxed)
					land.minorKeys.Add(new GridLocation(column, row));
				else if (glyph == 80 && boxed)
					land.fallingBlocks.Add(new GridLocation(column, row));
				else if (boxed && (glyph == 160 || glyph == 176 || glyph == 192 || glyph == 208))
					AddCaretBox(grid, land, claimed, glyph, column, row);
				else if (block == 79)
					land.explodingBlocks.Add(Group(grid, claimed, (c, r) => grid.blockAt(c, r) == 79, false, column, row));
			}
		}
		AddFireballs(grid, land);
		sheet.stillFeatures = land;
		KeepSettings(ref sheet, replaced, grid);
		return sheet;
	}

	// The land pieces and, in the same order, their secret-passage forms.
	static readonly Tile[] LandTiles = { Tile.TerrainTop, Tile.TerrainTopLeft, Tile.TerrainTopRight, Tile.TerrainMid, Tile.TerrainRight,
		Tile.TerrainLeft, Tile.TerrainBottom, Tile.TerrainTopBothEdges, Tile.TerrainBothEdges, Tile.TerrainBottomBothEdges,
		Tile.TerrainTopBottomLeft, Tile.TerrainTopBottom, Tile.TerrainTopBottomRight, Tile.TerrainSingle, Tile.TerrainBottomLeft,
		Tile.TerrainBottomRight, Tile.TerrainTopLeftEdgeCaps, Tile.TerrainTopRightEdgeCaps, Tile.TerrainTopLeftCap, Tile.TerrainTopRightCap,
		Tile.TerrainTopBottomLeftCap, Tile.TerrainTopBottomRightCap, Tile.TerrainTopBothCaps, Tile.TerrainTopBottomBothCaps,
		Tile.TerrainTopBottomRightEdgeCaps, Tile.TerrainTopBottomLeftEdgeCaps };
	static readonly Tile[] SecretTiles = { Tile.TerrainTunnelTopLeftCorner, Tile.TerrainTunnelTopLeft, Tile.TerrainTunnelTopRight,
		Tile.TerrainTunnelTopMid, Tile.TerrainTunnelRight, Tile.TerrainTunnelLeft, Tile.TerrainTunnelBottom, Tile.TerrainTunnelTopBothEdges,
		Tile.TerrainTunnelBothEdges, Tile.TerrainTunnelBottomBothEdges, Tile.TerrainTunnelTopBottomLeft, Tile.TerrainTunnelTopBottom,
		Tile.TerrainTunnelTopBottomRight, Tile.TerrainTunnelSingleBlock, Tile.TerrainTunnelLeftCorner, Tile.TerrainTunnelRightCorner,
		Tile.TerrainTunnelTopLeftEdgeCaps, Tile.TerrainTunnelTopRightEdgeCaps, Tile.TerrainTunnelTopLeftCap, Tile.TerrainTunnelTopRightCap,
		Tile.TerrainTunnelTopBottomLeftCap, Tile.TerrainTunnelTopBottomRightCap, Tile.TerrainTunnelTopBothCaps,
		Tile.TerrainTunnelTopBottomBothCaps, Tile.TerrainTunnelTopBottomRightEdgeCaps, Tile.TerrainTunnelTopBottomLeftEdgeCaps };

	// Lava, spike, vine and tunnel pieces by the sides open to another kind (OpenSides).
	static readonly Tile[] LavaTiles = { Tile.HazardPit, Tile.HazardPitMidLeft, Tile.HazardPitMidRight, Tile.HazardPitRight,
		Tile.HazardPitTopCornerInside, Tile.HazardPitTopLeftCornerInside, Tile.HazardPitTopRightCornerInside, Tile.HazardPitSingle,
		Tile.HazardPitBottom, Tile.HazardPitBottomLeftCornerInside, Tile.HazardPitBottomRightCornerInside, Tile.HazardPitLeft,
		Tile.HazardPitUpperLeftSmall, Tile.HazardPitTopLeftCornerOutside, Tile.HazardPitCornerOutside, Tile.HazardPitBottomLeftCornerOutside };
	static readonly Tile[] SpikeTiles = { Tile.HazardSpikeLeftEdge, Tile.HazardSpikeRightEdge, Tile.HazardSpikeDownRightEdge,
		Tile.HazardSpikeSideEdges, Tile.HazardSpikeUpEdge, Tile.HazardSpikeSingleUp, Tile.HazardSpikeSingleRight, Tile.HazardSpikeTopCap,
		Tile.HazardSpikeSingleDown, Tile.HazardSpikeDownLeftEdge, Tile.HazardSpikeDownRightCorner, Tile.HazardSpikeBottomCap,
		Tile.HazardSpikeUpDownEdges, Tile.HazardSpikeDownLeftCornerBothEdges, Tile.HazardSpikeLeftRightEdges, Tile.HazardSpikeQuad };
	static readonly Tile[] VineTiles = { Tile.VineH_Center, Tile.VineH_Left, Tile.VineH_Right, Tile.VineV_LeftRight, Tile.VineH_Top,
		Tile.VineH_TopLeft, Tile.VineH_TopRight, Tile.VineV_TopLeftRight, Tile.VineH_Bottom, Tile.VineH_BottomLeft, Tile.VineH_BottomRight,
		Tile.VineV_LeftBottomRight, Tile.VineV_TopBottom, Tile.VineV_TopLeftBottom, Tile.VineV_TopRightBottom, Tile.VineV_Single };
	static readonly Tile[] TunnelTiles = { Tile.TunnelEnd_Center, Tile.TunnelEnd_Left, Tile.TunnelEnd_Right, Tile.TunnelEnd_Single };

	static bool IsLava(int block)
	{
		int glyph = block & GlyphGrid.GlyphBits;
		return glyph == 32 || glyph == 48 || glyph == 4032;
	}

	static bool IsSpike(int block)
	{
		return (block & GlyphGrid.GlyphBits) == 64 && (block & GlyphGrid.EdgeBits) != GlyphGrid.EdgeBits;
	}

	static bool IsCaret(int block)
	{
		int glyph = block & GlyphGrid.GlyphBits;
		return (glyph == 160 || glyph == 176 || glyph == 192 || glyph == 208) && (block & GlyphGrid.EdgeBits) != GlyphGrid.EdgeBits;
	}

	static Direction CaretDirection(int glyph)
	{
		return glyph == 160 ? Direction.Up : glyph == 176 ? Direction.Down : glyph == 192 ? Direction.Left : Direction.Right;
	}

	// The sides of a cell whose next cell is not of the kind: 1 left, 2 right, 4 top, 8 bottom, as
	// the drawn edges are numbered.
	static int OpenSides(GlyphGrid grid, Predicate<int> kind, int column, int row)
	{
		return (kind(grid.blockAt(column - 1, row)) ? 0 : 1) | (kind(grid.blockAt(column + 1, row)) ? 0 : 2)
			| (kind(grid.blockAt(column, row - 1)) ? 0 : 4) | (kind(grid.blockAt(column, row + 1)) ? 0 : 8);
	}

	// The cells joined to (column, row) through neighbours that pass the test and are not taken yet,
	// taking them all; with walls a drawn edge between two cells parts them.
	static List<GridLocation> Group(GlyphGrid grid, bool[,] taken, Func<int, int, bool> joins, bool walls, int column, int row)
	{
		List<GridLocation> group = new List<GridLocation>();
		Stack<GridLocation> open = new Stack<GridLocation>();
		taken[column, row] = true;
		open.Push(new GridLocation(column, row));
		while (open.Count > 0)
		{
			GridLocation cell = open.Pop();
			group.Add(cell);
			for (int side = 0; side < 4; side++)
			{
				int c = cell.column + (side == 0 ? -1 : side == 1 ? 1 : 0);
				int r = cell.row + (side == 2 ? -1 : side == 3 ? 1 : 0);
				bool parted = walls && ((grid.blockAt(cell.column, cell.row) & (1 << side)) != 0 || (grid.blockAt(c, r) & (1 << (side ^ 1))) != 0);
				if (IsInside(grid, new GridLocation(c, r)) && !taken[c, r] && !parted && joins(c, r))
				{
					taken[c, r] = true;
					open.Push(new GridLocation(c, r));
				}
			}
		}
		return group;
	}

	static void Bounds(List<GridLocation> cells, out GridLocation topLeft, out GridLocation bottomRight)
	{
		topLeft = bottomRight = cells[0];
		foreach (GridLocation cell in cells)
		{
			topLeft = new GridLocation(Mathf.Min(topLeft.column, cell.column), Mathf.Min(topLeft.row, cell.row));
			bottomRight = new GridLocation(Mathf.Max(bottomRight.column, cell.column), Mathf.Max(bottomRight.row, cell.row));
		}
	}

	// Unboxed carets (160 up, 176 down, 192 left, 208 right) side by side are a moving block, as the
	// stamp view draws them, together with the land closed in with them by drawn edges: its cells
	// leave the still land and, classed as land of their own, go toward the first caret in reading
	// order and back, as far as the cells ahead hold nothing drawn. Carets just outside the edge of
	// drawn land, pointing away from it, are arrows instead: that land expands toward them by its own
	// length, as an expanding platform does. Stamped land (4080) is never taken along.
	static void AddCaretBlocks(GlyphGrid grid, LandMass land, List<MovingLandMass> moving, bool[,] terrain)
	{
		Func<int, int, bool> drawnLand = (c, r) => IsDrawnLand(grid, terrain, new GridLocation(c, r));
		bool[,] taken = new bool[grid.columns(), grid.rows()];
		for (int row = 0; row < grid.rows(); row++)
		{
			for (int column = 0; column < grid.columns(); column++)
			{
				if (taken[column, row] || !IsCaret(grid.blockAt(column, row)))
					continue;
				List<GridLocation> cells = Group(grid, taken, (c, r) => drawnLand(c, r) || IsCaret(grid.blockAt(c, r)), true, column, row);
				GridLocation topLeft, bottomRight;
				int arrow = cells.FindIndex(cell => IsDrawnLand(grid, terrain, Behind(grid, cell)));
				if (arrow >= 0 && !cells.Exists(cell => terrain[cell.column, cell.row]))
				{
					GridLocation behind = Behind(grid, cells[arrow]);
					Direction outward = CaretDirection(grid.blockAt(cells[arrow].column, cells[arrow].row) & GlyphGrid.GlyphBits);
					Bounds(Group(grid, new bool[grid.columns(), grid.rows()], drawnLand, true, behind.column, behind.row),
						out topLeft, out bottomRight);
					int length = outward == Direction.Up || outward == Direction.Down
						? bottomRight.row - topLeft.row + 1 : bottomRight.column - topLeft.column + 1;
					land.landSpikes.Add(new LandSpike(topLeft, bottomRight, outward, length));
					continue;
				}
				Bounds(cells, out topLeft, out bottomRight);
				bool[,] block = new bool[bottomRight.column - topLeft.column + 1, bottomRight.row - topLeft.row + 1];
				foreach (GridLocation cell in cells)
				{
					block[cell.column - topLeft.column, cell.row - topLeft.row] = true;
					terrain[cell.column, cell.row] = false;
				}
				LandMass mass = new LandMass(block.GetLength(0), block.GetLength(1));
				foreach (GridLocation cell in cells)
				{
					GridLocation at = new GridLocation(cell.column - topLeft.column, cell.row - topLeft.row);
					mass.SetTileAtColumnRow(at.column, at.row, TerrainTile(block, at.column, at.row));
				}
				Direction direction = CaretDirection(grid.blockAt(column, row) & GlyphGrid.GlyphBits);
				int distance = 0;
				while (cells.TrueForAll(cell => IsFreeFor(grid, terrain, cells, Step(cell, direction, distance + 1))))
					distance++;
				moving.Add(new MovingLandMass(topLeft.column, topLeft.row, mass, direction, distance));
			}
		}
	}

	static GridLocation Step(GridLocation cell, Direction direction, int cells)
	{
		int column = direction == Direction.Left ? -cells : direction == Direction.Right ? cells : 0;
		int row = direction == Direction.Up ? -cells : direction == Direction.Down ? cells : 0;
		return new GridLocation(cell.column + column, cell.row + row);
	}

	// The cell a caret points away from.
	static GridLocation Behind(GlyphGrid grid, GridLocation caret)
	{
		return Step(caret, CaretDirection(grid.blockAt(caret.column, caret.row) & GlyphGrid.GlyphBits), -1);
	}

	static bool IsInside(GlyphGrid grid, GridLocation cell)
	{
		return cell.column >= 0 && cell.row >= 0 && cell.column < grid.columns() && cell.row < grid.rows();
	}

	// Land closed in by drawn edges, not stamped.
	static bool IsDrawnLand(GlyphGrid grid, bool[,] terrain, GridLocation cell)
	{
		return IsInside(grid, cell) && terrain[cell.column, cell.row] && (grid.blockAt(cell.column, cell.row) & GlyphGrid.GlyphBits) == 0;
	}

	// A cell a moving block may pass: inside the sheet and the block's own, or with nothing drawn
	// and no land.
	static bool IsFreeFor(GlyphGrid grid, bool[,] terrain, List<GridLocation> block, GridLocation cell)
	{
		if (!IsInside(grid, cell))
			return false;
		return block.Contains(cell) || (grid.blockAt(cell.column, cell.row) == 0 && !terrain[cell.column, cell.row]);
	}

	// Each pool of lava sends fireballs up from the middle of its surface (its cells under an empty
	// cell), as high as the empty cells above go.
	static void AddFireballs(GlyphGrid grid, LandMass land)
	{
		bool[,] taken = new bool[grid.columns(), grid.rows()];
		for (int row = 0; row < grid.rows(); row++)
		{
			for (int column = 0; column < grid.columns(); column++)
			{
				if (taken[column, row] || !IsLava(grid.blockAt(column, row)))
					continue;
				List<GridLocation> surface = Group(grid, taken, (c, r) => IsLava(grid.blockAt(c, r)), false, column, row)
					.FindAll(cell => cell.row > 0 && land.TileAtColumnRow(cell.column, cell.row - 1) == Tile.Empty);
				if (surface.Count == 0)
					continue;
				surface.Sort((a, b) => a.row != b.row ? a.row - b.row : a.column - b.column);
				GridLocation at = surface[surface.Count / 2];
				int reach = 1;
				while (at.row - reach > 0 && land.TileAtColumnRow(at.column, at.row - reach - 1) == Tile.Empty)
					reach++;
				land.fireballEmitters.Add(new HazardEmitter(at.column, at.row, Direction.Up, reach));
			}
		}
	}

	// True for the cells that cannot be reached from outside the grid without crossing a drawn edge.
	static bool[,] EnclosedCells(GlyphGrid grid)
	{
		int columns = grid.columns();
		int rows = grid.rows();
		bool[,] outside = new bool[columns + 2, rows + 2];
		Stack<GridLocation> open = new Stack<GridLocation>();
		open.Push(new GridLocation(-1, -1));
		outside[0, 0] = true;
		while (open.Count > 0)
		{
			GridLocation cell = open.Pop();
			int block = grid.blockAt(cell.column, cell.row);
			TryStep(grid, outside, open, cell.column - 1, cell.row, (block & 1) != 0, 2);
			TryStep(grid, outside, open, cell.column + 1, cell.row, (block & 2) != 0, 1);
			TryStep(grid, outside, open, cell.column, cell.row - 1, (block & 4) != 0, 8);
			TryStep(grid, outside, open, cell.column, cell.row + 1, (block & 8) != 0, 4);
		}
		bool[,] enclosed = new bool[columns, rows];
		for (int row = 0; row < rows; row++)
		{
			for (int column = 0; column < columns; column++)
				enclosed[column, row] = !outside[column + 1, row + 1];
		}
		return enclosed;
	}

	static void TryStep(GlyphGrid grid, bool[,] outside, Stack<GridLocation> open, int column, int row, bool blockedHere, int facingEdge)
	{
		if (blockedHere || column < -1 || row < -1 || column > grid.columns() || row > grid.rows() || outside[column + 1, row + 1])
			return;
		if ((grid.blockAt(column, row) & facingEdge) != 0)
			return;
		outside[column + 1, row + 1] = true;
		open.Push(new GridLocation(column, row));
	}

	static bool IsTerrain(bool[,] terrain, int column, int row)
	{
		return column >= 0 && row >= 0 && column < terrain.GetLength(0) && row < terrain.GetLength(1) && terrain[column, row];
	}

	// The terrain piece for a cell from its four neighbours, and under an open top from the cells
	// above its neighbours.
	static Tile TerrainTile(bool[,] terrain, int column, int row)
	{
		bool left = !IsTerrain(terrain, column - 1, row);
		bool right = !IsTerrain(terrain, column + 1, row);
		bool top = !IsTerrain(terrain, column, row - 1);
		bool bottom = !IsTerrain(terrain, column, row + 1);
		if (!top)
		{
			if (left && right)
				return bottom ? Tile.TerrainBottomBothEdges : Tile.TerrainBothEdges;
			if (left)
				return bottom ? Tile.TerrainBottomLeft : Tile.TerrainLeft;
			if (right)
				return bottom ? Tile.TerrainBottomRight : Tile.TerrainRight;
			return bottom ? Tile.TerrainBottom : Tile.TerrainMid;
		}
		bool leftCap = !left && IsTerrain(terrain, column - 1, row - 1);
		bool rightCap = !right && IsTerrain(terrain, column + 1, row - 1);
		if (left && right)
			return bottom ? Tile.TerrainSingle : Tile.TerrainTopBothEdges;
		if (left)
		{
			if (rightCap)
				return bottom ? Tile.TerrainTopBottomLeftEdgeCaps : Tile.TerrainTopLeftEdgeCaps;
			return bottom ? Tile.TerrainTopBottomLeft : Tile.TerrainTopLeft;
		}
		if (right)
		{
			if (leftCap)
				return bottom ? Tile.TerrainTopBottomRightEdgeCaps : Tile.TerrainTopRightEdgeCaps;
			return bottom ? Tile.TerrainTopBottomRight : Tile.TerrainTopRight;
		}
		if (leftCap && rightCap)
			return bottom ? Tile.TerrainTopBottomBothCaps : Tile.TerrainTopBothCaps;
		if (leftCap)
			return bottom ? Tile.TerrainTopBottomLeftCap : Tile.TerrainTopLeftCap;
		if (rightCap)
			return bottom ? Tile.TerrainTopBottomRightCap : Tile.TerrainTopRightCap;
		return bottom ? Tile.TerrainTopBottom : Tile.TerrainTop;
	}

	// A jump-through platform piece (4064) or a spiked one (4048), with an end where the row of
	// the same platform stops.
	static Tile PlatformTile(GlyphGrid grid, int glyph, int column, int row)
	{
		bool leftEnd = (grid.blockAt(column - 1, row) & GlyphGrid.GlyphBits) != glyph;
		bool rightEnd = (grid.blockAt(column + 1, row) & GlyphGrid.GlyphBits) != glyph;
		if (glyph == 4048)
			return leftEnd ? (rightEnd ? Tile.RailingCapStampBothSides : Tile.RailingCapLeftStamp) : (rightEnd ? Tile.RailingCapRightStamp : Tile.RailingCapMidStamp);
		return leftEnd ? (rightEnd ? Tile.RailingMidBothEdges : Tile.RailingMidLeftEdge) : (rightEnd ? Tile.RailingMidRightEdge : Tile.RailingMidWithNothing);
	}

	static bool IsFreeSquare(GlyphGrid grid, bool[,] claimed, int column, int row)
	{
		return column >= 0 && row >= 0 && column < grid.columns() && row < grid.rows() && !claimed[column, row]
			&& grid.blockAt(column, row) == 16;
	}

	// A square with squares above, beside and above-beside it is a hero pickup, one with a square
	// above it a portal, a lone square a power-up; the feature sits at the lower (left) cell.
	static void AddSquare(GlyphGrid grid, LandMass land, bool[,] claimed, int column, int row)
	{
		claimed[column, row] = true;
		if (IsFreeSquare(grid, claimed, column, row - 1) && IsFreeSquare(grid, claimed, column + 1, row) && IsFreeSquare(grid, claimed, column + 1, row - 1))
		{
			claimed[column, row - 1] = claimed[column + 1, row] = claimed[column + 1, row - 1] = true;
			land.heroPickupItems.Add(new HeroPickupItem(column, row, HeroType.NONE));
		}
		else if (IsFreeSquare(grid, claimed, column, row - 1))
		{
			claimed[column, row - 1] = true;
			land.portals.Add(new Portal(column, row, land.portals.Count));
		}
		else
		{
			land.powerups.Add(new PowerUp(column, row, PowerUpType.None));
		}
	}

	// Left or right caret boxes side by side make one treadmill from the leftmost cell; any other
	// caret box is a spring launcher facing its caret.
	static void AddCaretBox(GlyphGrid grid, LandMass land, bool[,] claimed, int glyph, int column, int row)
	{
		int width = 1;
		if (glyph == 192 || glyph == 208)
		{
			while (column + width < grid.columns() && grid.blockAt(column + width, row) == (glyph | GlyphGrid.EdgeBits))
			{
				claimed[column + width, row] = true;
				width++;
			}
		}
		Direction direction = CaretDirection(glyph);
		if (width > 1)
			land.treadmills.Add(new Treadmill(column, row, width, direction));
		else
			land.springLaunchers.Add(new SpringLauncher(column, row, direction, 0));
	}

	// Enemies are placed on the level sheet itself; they and the choices made for a hero pickup,
	// power-up or chest stay with the rebuilt sheet while a feature of that kind is at the cell, and
	// so do a barrier's kind and a switch with its target while a barrier is drawn there.
	static void KeepSettings(ref Sheet sheet, Sheet replaced, GlyphGrid grid)
	{
		LandMass old = replaced.stillFeatures;
		if (old.enemies == null)
			return;
		LandMass land = sheet.stillFeatures;
		land.enemies.AddRange(old.enemies);
		for (int i = 0; i < land.heroPickupItems.Count; i++)
		{
			GridLocation at = land.heroPickupItems[i].location;
			int index = old.heroPickupItems.FindIndex(item => item.location == at);
			if (index >= 0)
				land.heroPickupItems[i] = old.heroPickupItems[index];
		}
		for (int i = 0; i < land.powerups.Count; i++)
		{
			GridLocation at = land.powerups[i].location;
			int index = old.powerups.FindIndex(item => item.location == at);
			if (index >= 0)
				land.powerups[i] = old.powerups[index];
		}
		for (int i = 0; i < land.treasureChests.Count; i++)
		{
			GridLocation at = land.treasureChests[i].location;
			int index = old.treasureChests.FindIndex(item => item.location == at);
			if (index >= 0)
				land.treasureChests[i] = old.treasureChests[index];
		}
		KeepBlocks(ref sheet, old.switchableBlocks, BlockType.Switchable);
		KeepBlocks(ref sheet, old.minorLockedBlocks, BlockType.LockedMinor);
		KeepBlocks(ref sheet, old.majorLockedBlocks, BlockType.LockedMajor);
		foreach (SwitchButton button in old.switchButtons)
		{
			if (grid.blockAt(button.location.column, button.location.row) != 79)
				continue;
			sheet.subdefineSwitchButton(button.location.column, button.location.row);
			land.switchButtons[land.switchButtons.Count - 1] = button;
		}
	}

	// A barrier made switchable or locked in design mode stays so while it is drawn.
	static void KeepBlocks(ref Sheet sheet, List<List<GridLocation>> groups, BlockType type)
	{
		foreach (List<GridLocation> group in groups)
		{
			foreach (GridLocation at in group)
				sheet.subdefineBlock(type, at.column, at.row);
		}
	}

	// Starts a device capture of a sheet of the size; the callback gets the captured grid.
	public void CaptureSheetGrid(SheetSize sheetSize, HANNativeInterface.GlyphGridCallback callback)
	{
		int columns = 20;
		int rows = 20;
		switch (sheetSize)
		{
		case SheetSize.Sheet40x40: columns = 40; rows = 40; break;
		case SheetSize.Sheet20x40: columns = 20; rows = 40; break;
		case SheetSize.Sheet20x60: columns = 20; rows = 60; break;
		case SheetSize.Sheet40x60: columns = 40; rows = 60; break;
		case SheetSize.Sheet40x20: columns = 40; rows = 20; break;
		case SheetSize.Sheet60x20: columns = 60; rows = 20; break;
		case SheetSize.Sheet60x40: columns = 60; rows = 40; break;
		}
		HANNativeInterface.CaptureSheetGrid(columns, rows, callback);
	}

	#endregion

	#region Start, end, hero and portals

	public WorldLocation StartingLocation()
	{
		return state.startingLocation;
	}

	// The start to play from: the defined start, else the top-left cell of the starting sheet.
	public WorldLocation StartingLocationForGameplay()
	{
		if (hasUserDefinedStartPoint())
			return state.startingLocation;
		return new WorldLocation(StartingSheet().sheetID, new GridLocation(0, 0));
	}

	public WorldLocation EndingLocation()
	{
		return state.endingLocation;
	}

	public void SetStartingLocation(WorldLocation location)
	{
		state.startingLocation = location;
	}

	public void SetEndingLocation(WorldLocation location)
	{
		state.endingLocation = location;
	}

	public void ClearStartingLocation()
	{
		state.startingLocation = NoLocation;
	}

	public void ClearEndingLocation()
	{
		state.endingLocation = NoLocation;
	}

	// The sheet holding the start; without one, the first placed sheet, else the first sheet.
	public Sheet StartingSheet()
	{
		if (SheetIndex(state.startingLocation.sheetID) >= 0)
			return SheetWithID(state.startingLocation.sheetID);
		if (placement.positionedSheetIDs.Count > 0)
			return SheetWithID(placement.positionedSheetIDs[0]);
		return world.sheets.Count > 0 ? world.sheets[0] : new Sheet();
	}

	public HeroType GetStartingCharacter()
	{
		return (HeroType)state.metaData.worldCharacterChoice;
	}

	// Sets the hero the player starts as; the game has one player, number 0.
	public void SetStartingCharacter(int player, uint hero)
	{
		state.metaData.worldCharacterChoice = hero;
	}

	// Makes the hero pickup at the cell give the hero.
	public void SetHeroPickup(int sheetID, GridLocation location, HeroType hero)
	{
		ModifySheetWithID(sheetID, delegate(ref Sheet sheet) {
			sheet.stillFeatures.heroPickupItems.RemoveAll(pickup => pickup.location == location);
			sheet.stillFeatures.heroPickupItems.Add(new HeroPickupItem(location.column, location.row, hero));
		});
	}

	// Where the portal leads, or (-1, -1) when it is not connected.
	public WorldPortalID destinationForPortalWithID(WorldPortalID source)
	{
		int index = state.portalSources.IndexOf(source);
		return index >= 0 ? state.portalDestinations[index] : NoPortal;
	}

	// Connects the portal to the destination; (-1, -1) disconnects it.
	public void SetDestinationForPortalWithID(WorldPortalID source, WorldPortalID destination)
	{
		int index = state.portalSources.IndexOf(source);
		if (index >= 0)
		{
			state.portalSources.RemoveAt(index);
			state.portalDestinations.RemoveAt(index);
		}
		if (destination != NoPortal)
		{
			state.portalSources.Add(source);
			state.portalDestinations.Add(destination);
		}
	}

	// The portals that lead to the destination, or null when none does.
	public List<WorldPortalID> sourcePortalsForPortalWithID(WorldPortalID destination)
	{
		List<WorldPortalID> sources = null;
		for (int i = 0; i < state.portalDestinations.Count; i++)
		{
			if (state.portalDestinations[i] == destination)
			{
				if (sources == null)
					sources = new List<WorldPortalID>();
				sources.Add(state.portalSources[i]);
			}
		}
		return sources;
	}

	#endregion

	#region Counts over the placed sheets

	int CountOverWorld(Func<LandMass, int> count)
	{
		int total = 0;
		EnumerateAllWorldSheets(delegate(ref Sheet sheet) {
			total += count(sheet.stillFeatures);
			foreach (MovingLandMass moving in sheet.movingLandMasses)
				total += count(moving.landMass);
		});
		return total;
	}

	public int numberOfCheckpoints()
	{
		return CountOverWorld(land => land.checkpoints.Count);
	}

	public int numberOfCoins()
	{
		return CountOverWorld(land => land.coins.Count);
	}

	public int numberOfTreasureChests()
	{
		return CountOverWorld(land => land.treasureChests.Count);
	}

	public int numberOfSuperCoins()
	{
		return CountOverWorld(land => land.superCoin.present == Present.Present ? 1 : 0);
	}

	public int numberOfWavingSnails()
	{
		return CountOverWorld(land => land.wavingSnail.present == Present.Present ? 1 : 0);
	}

	#endregion
}
