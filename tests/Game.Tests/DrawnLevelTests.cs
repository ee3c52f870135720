/*
 * Drawn levels: sheets drawn through the edit tools' write step (a glyph sheet taken for
 * modification, its blocks written, the rebuild called back) are saved, read back and played in
 * the ArcadeGameplay scene, where LevelBuilder builds every drawn feature; and the rules by which
 * HANProject reads the glyphs of lava, spikes, vines, tunnels, secret passages, barriers and carets.
 */
using System;
using System.Collections.Generic;
using HAN;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test builds its project in memory with NewProject and draws through Draw, so every sheet is
/// rebuilt as the editor would rebuild it. The last three tests then read the rebuilt Sheet's tiles
/// and features directly, while the first plays the saved project and inspects what LevelBuilder
/// made.
/// </summary>
public class DrawnLevelTests : GameTest
{
	/// <summary>
	/// Clears the static ArcadeGameStart.manager and the Messenger's listeners, so nothing left by
	/// an earlier test on the shared engine reaches this one.
	/// </summary>
	public DrawnLevelTests()
	{
		ArcadeGameStart.manager = null;
		Messenger.Clear();
	}

	// Writes on the sheet's glyph grid as the edit tools do, then runs the rebuild they call back.
	static void Draw(HANProject project, int sheetID, Action<GlyphGrid> write)
	{
		// Both start null and are filled through ref: the sheet to write on, and the callback that
		// rebuilds the level sheet from it. The checks read the rebuilt Sheet, so done has to run
		// after the writes.
		GlyphSheet sheet = null;
		GlyphWorld.GlyphSheetCallback done = null;
		project.GetGlyphSheetForModificationWithID(sheetID, ref sheet, ref done);
		write(sheet.grid());
		done(sheet);
	}

	// A boxed tool's write in glyph mode: the glyph, then the four edges.
	static void Boxed(GlyphGrid grid, int column, int row, int glyph)
	{
		grid.drawBlock(column, row, glyph);
		// drawBlock merges into what the cell already holds, so the glyph drawn first survives the
		// edge write. EditorTests draws 15 and then 64 and reads back 79.
		grid.drawBlock(column, row, 15);
	}

	// Edges drawn around the rectangle of cells, as the line tool leaves them.
	static void Outline(GlyphGrid grid, int left, int top, int right, int bottom)
	{
		// Each column gets 4 in the top row and 8 in the bottom row, and each row gets 1 in the
		// left column and 2 in the right column. Corner cells therefore receive two values merged.
		// In a one-row rectangle such as Outline(grid, 8, 4, 9, 4), every cell gets both 4 and 8.
		for (int column = left; column <= right; column++)
		{
			grid.drawBlock(column, top, 4);
			grid.drawBlock(column, bottom, 8);
		}
		for (int row = top; row <= bottom; row++)
		{
			grid.drawBlock(left, row, 1);
			grid.drawBlock(right, row, 2);
		}
	}

	static HANProject NewProject(int sheets)
	{
		// The sheets are created in order, so the loop counter serves as each new sheet's ID.
		// Sheet id is placed at column (id - 1) * 20, so with 20-wide grids sheet 2 starts at
		// column 20, right beside sheet 1. Every sheet gets the Grasslands land theme, which is
		// the theme Art loads art for.
		HANProject project = new HANProject(true);
		for (int id = 1; id <= sheets; id++)
		{
			project.CreateSheetFromGrid(new GlyphGrid(20, 10), SheetMode.Canvas);
			project.PositionGlyphSheet(id, (id - 1) * 20, 0);
			project.ModifySheetWithID(id, delegate(ref Sheet sheet) { sheet.themeChoices.landTheme.theme = (byte)Theme.Grasslands; });
		}
		return project;
	}

	static void Prefab<T>(string path) where T : Component
	{
		// The component is added only when the loaded prefab lacks it, so calling this again for
		// the same path still leaves one.
		GameObject prefab = (GameObject)Resources.Load(path);
		if (prefab.GetComponent<T>() == null)
			prefab.AddComponent<T>();
	}

	// The art a built level loads: the segments its tile pieces are made of, the fireball marker,
	// the switch and the switch block, each with the component the game looks for on it.
	static void Art(Theme theme)
	{
		// One space-separated list, split at the spaces. Each name is loaded from the theme's
		// Segments folder, e.g. "Prefabs/Environments/Grasslands/Segments/topper".
		string segments = "background bottomEdge caveBackground leftCrossHatch leftEdgeLower leftEdgeUpper leftSmallCap "
			+ "rightCrossHatch rightEdgeLower rightEdgeUpper rightSmallCap topper tunnelLeftEdge tunnelRightEdge tunnelTopper "
			+ "hazard_liquid_bottom hazard_liquid_goos hazard_liquid_goos_half hazard_liquid_half_left hazard_liquid_half_right "
			+ "hazard_liquid_half_tilecenter hazard_liquid_left hazard_liquid_right hazard_liquid_tilecenter hazard_liquid_top "
			+ "hazard_liquid_top_half spike_Background spike_Bottom spike_BottomLeftCorner spike_BottomRightCorner spike_Left "
			+ "spike_Right spike_Top spike_TopLeftCorner spike_TopRightCorner vines_background vines_bottom vines_bottomLeftCorner "
			+ "vines_bottomRightCorner vines_left vines_right vines_top vines_topLeftCorner vines_topRightCorner";
		foreach (string segment in segments.Split(' '))
			Prefab<tk2dSprite>("Prefabs/Environments/" + theme + "/Segments/" + segment);
		Prefab<tk2dSprite>("Prefabs/Hazards/HazardBallEmitterEditorVisual");
		Prefab<Switch>("Prefabs/Interactables/Switch");
		Prefab<SwitchBlock>("Prefabs/Interactables/SwitchBlock");
	}

	static List<T> Built<T>(int sheetID) where T : Component
	{
		// tileMaps[sheetID] holds the root objects built for that sheet. GetComponentsInChildren
		// also returns a root's own component, so a match on a root counts too.
		List<T> found = new List<T>();
		foreach (GameObject root in LevelBuilder.instance.tileMaps[sheetID])
			found.AddRange(root.GetComponentsInChildren<T>());
		return found;
	}

	static bool BuiltClass(int sheetID, string prefix)
	{
		// Compares against the start of the classification's enum name, so "vines_" is true if any
		// built tile's classification begins with it.
		return Built<TileInfo>(sheetID).Exists(info => info.Classification.ToString().StartsWith(prefix));
	}

	[Fact]
	public void ATwoSheetWorldDrawnInTheEditorIsBuiltWholeInArcadeGameplay()
	{
		HANProject project = NewProject(2);
		Draw(project, 1, grid =>
		{
			// Row 9 is stamped across the full width as ground, and the glyphs drawn on and above
			// it are the features the sheet-1 asserts look for. The boxed cell at (17,8) is the
			// barrier that design mode locks below.
			for (int column = 0; column < 20; column++)
				grid.stampMode_drawBlockAt(column, 9, 4080);
			grid.stampMode_drawBlockAt(9, 9, 4032);
			grid.drawBlock(10, 9, 32);
			grid.drawBlock(5, 8, 64);
			grid.drawBlock(6, 8, 64);
			for (int row = 6; row <= 8; row++)
				Boxed(grid, 14, row, 112);
			grid.drawBlock(2, 8, 96);
			Boxed(grid, 17, 8, 64);
		});
		Draw(project, 2, grid =>
		{
			// A two-row outline across the sheet gives the ground. The one-row outline at
			// (8,4)-(9,4) plus the glyph at (9,4) is the piece the single MovingPlatform is built
			// from, and its two cells give the two TileInfo pieces. The boxed cells at (14,7) and
			// (16,7) become the switch block and the button.
			Outline(grid, 0, 8, 19, 9);
			for (int column = 3; column <= 5; column++)
				Boxed(grid, column, 7, 128);
			Outline(grid, 8, 4, 9, 4);
			grid.drawBlock(9, 4, 208);
			Boxed(grid, 14, 7, 64);
			Boxed(grid, 16, 7, 64);
		});
		// Design mode makes the barrier on sheet 1 a locked one and the one on sheet 2 a switch's.
		project.ModifySheetWithID(1, delegate(ref Sheet sheet) { sheet.subdefineBlock(BlockType.LockedMinor, 17, 8); });
		project.ModifySheetWithID(2, delegate(ref Sheet sheet)
		{
			// The switch button is subdefined first, then replaced at index 0 with a button at
			// (16,7) that targets the switchable block at (14,7). Writing index 0 relies on this
			// being the sheet's only button.
			sheet.subdefineSwitchButton(16, 7);
			sheet.subdefineBlock(BlockType.Switchable, 14, 7);
			sheet.stillFeatures.switchButtons[0] = new SwitchButton(16, 7, 14, 7, SwitchButtonPressType.Inspect);
		});
		// Drawing again after the design-mode edits runs the rebuild once more, and the switch and
		// switch block checked below must come through it.
		Draw(project, 2, grid => grid.drawBlock(1, 7, 144));
		project.SetStartingLocation(new WorldLocation(1, new GridLocation(1, 8)));
		project.SetEndingLocation(new WorldLocation(2, new GridLocation(18, 7)));
		// The play below uses the project read back by its ID, so what is checked is what survived
		// the save.
		Assert.True(project.SaveProject());

		// The ArcadeGameplay scene's controller with its level builder wired, as the scene has them.
		Art(Theme.Grasslands);
		// PlayArcade runs the one frame in which the level is built into tileMaps.
		PlayArcade(HANProject.ProjectWithID(project.ProjectID()));

		Assert.True(BuiltClass(1, "terrain_ground"));
		Assert.True(BuiltClass(2, "terrain_ground"));
		Assert.True(BuiltClass(1, "spike_hazard_"));
		Assert.True(BuiltClass(1, "hazardPit_"));
		Assert.True(BuiltClass(1, "vines_"));
		Assert.True(BuiltClass(2, "terrain_tunnel_"));
		Assert.Single(Built<HazardBallEmitter>(1));
		MovingPlatform moving = Assert.Single(Built<MovingPlatform>(2));
		// The test pins the built piece to 10 spaces of movement to the right.
		Assert.Equal(10, moving.Spaces);
		Assert.Equal(Vector2.right, moving.MoveDirection);
		Assert.Equal(2, moving.GetComponentsInChildren<TileInfo>().Length);
		// Instantiated objects carry Unity's "(Clone)" suffix, while "DinkyKey" is matched without
		// one.
		Assert.Contains(Built<Transform>(1), piece => piece.name == "DinkyKey");
		Assert.Contains(Built<Transform>(1), piece => piece.name == "barrier_locked_dinky(Clone)");
		Switch button = Assert.Single(Built<Switch>(2));
		Assert.Equal(button.switchID, Assert.Single(Built<SwitchBlock>(2)).SwitchId);
		// The button is at column 16, row 7 on sheet 2, giving 16 * 1000000 + 7 * 10000 + 2 =
		// 16070002. The switch block must carry the same ID.
		Assert.Equal(16 * 1000000 + 7 * 10000 + 2, button.switchID);
	}

	[Fact]
	public void LavaSpikesVinesAndTunnelsAreClassedByTheirOwnKindAndLavaSendsUpAFireball()
	{
		HANProject project = NewProject(1);
		Draw(project, 1, grid =>
		{
			// A 3x2 block is drawn with 32 on its top row and 48 beneath it; this becomes the pit
			// whose corner and top tiles are checked below.
			for (int column = 2; column <= 4; column++)
			{
				grid.drawBlock(column, 7, 32);
				grid.drawBlock(column, 8, 48);
			}
			grid.stampMode_drawBlockAt(4, 8, 4032);
			// A single stamped cell at (3,3) stands above the pit's middle column.
			grid.stampMode_drawBlockAt(3, 3, 4080);
			grid.drawBlock(8, 8, 64);
			grid.drawBlock(9, 8, 64);
			for (int row = 6; row <= 8; row++)
				Boxed(grid, 12, row, 112);
			for (int column = 15; column <= 17; column++)
				Boxed(grid, column, 8, 128);
		});

		Sheet level = project.SheetWithID(1);
		Assert.Equal(Tile.Pit_Corner_Left_Top, level.TileAtColumnRow(2, 7));
		Assert.Equal(Tile.Pit_Gap_Top, level.TileAtColumnRow(3, 7));
		Assert.Equal(Tile.Pit_Corner_Right_Bottom, level.TileAtColumnRow(4, 8));
		HazardEmitter fireball = Assert.Single(level.stillFeatures.fireballEmitters);
		// The fireball sits on the pit's top middle cell (3,7) and fires upward. The cell stamped
		// at (3,3) is four rows up, and a reach of 3 covers rows 6 to 4 beneath it.
		Assert.Equal(new GridLocation(3, 7), fireball.location);
		Assert.Equal(Direction.Up, fireball.emitDirection);
		Assert.Equal(3, fireball.emitDistance);
		// Two spike cells side by side become tips growing left and right. The boxed column of
		// three becomes top, middle and bottom vine tiles, and the boxed row of three becomes
		// left, center and right tunnel ends.
		Assert.Equal(Tile.Spikes_GrowLeft_Tip, level.TileAtColumnRow(8, 8));
		Assert.Equal(Tile.Spikes_GrowRight_Tip, level.TileAtColumnRow(9, 8));
		Assert.Equal(Tile.VineV_TopLeftRight, level.TileAtColumnRow(12, 6));
		Assert.Equal(Tile.VineV_LeftRight, level.TileAtColumnRow(12, 7));
		Assert.Equal(Tile.VineV_LeftBottomRight, level.TileAtColumnRow(12, 8));
		Assert.Equal(Tile.TunnelEnd_Left, level.TileAtColumnRow(15, 8));
		Assert.Equal(Tile.TunnelEnd_Center, level.TileAtColumnRow(16, 8));
		Assert.Equal(Tile.TunnelEnd_Right, level.TileAtColumnRow(17, 8));
	}

	[Fact]
	public void ACaretMovesTheLandItIsOnAndArrowsOutsideALandExpandIt()
	{
		HANProject project = NewProject(1);
		Draw(project, 1, grid =>
		{
			// A 2x2 outline at (2,2)-(3,3) with a glyph on its top-left cell; it becomes the
			// moving mass checked below.
			Outline(grid, 2, 2, 3, 3);
			grid.drawBlock(2, 2, 176);
			// Land is stamped at (2,8). Rows 4 to 7 lie empty between it and the block's bottom
			// row 3, matching the movementDistance of 4.
			grid.stampMode_drawBlockAt(2, 8, 4080);
			// A one-row outline over columns 10 to 12, with the same glyph drawn in the two cells
			// to its right.
			Outline(grid, 10, 5, 12, 5);
			grid.drawBlock(13, 5, 208);
			grid.drawBlock(14, 5, 208);
			// The cell stamped at (17,1) has land at (17,2) below it and at (16,1) beside it.
			grid.stampMode_drawBlockAt(17, 1, 160);
			grid.stampMode_drawBlockAt(17, 2, 4080);
			grid.stampMode_drawBlockAt(16, 1, 4080);
		});

		Sheet level = project.SheetWithID(1);
		Assert.Equal(2, level.movingLandMasses.Count);
		// The test relies on the order the sheet produces: index 1 is the 2x2 block and index 0 is
		// the lone cell.
		MovingLandMass block = level.movingLandMasses[1];
		Assert.Equal(new GridLocation(2, 2), new GridLocation(block.column, block.row));
		Assert.Equal(new GridSize(2, 2), block.landMass.size());
		Assert.Equal(Direction.Down, block.movementDirection);
		Assert.Equal(4, block.movementDistance);
		Assert.Equal(Tile.TerrainTopLeft, block.landMass.TileAtColumnRow(0, 0));
		Assert.Equal(Tile.TerrainBottomRight, block.landMass.TileAtColumnRow(1, 1));
		// The block's cells are cleared from the sheet's tiles. They live in landMass, whose own
		// corners start at (0,0).
		Assert.Equal(Tile.Empty, level.TileAtColumnRow(2, 2));
		MovingLandMass lone = level.movingLandMasses[0];
		Assert.Equal(new GridLocation(17, 1), new GridLocation(lone.column, lone.row));
		Assert.Equal(Tile.TerrainSingle, lone.landMass.TileAtColumnRow(0, 0));
		Assert.Equal(1, lone.movementDistance);
		// Only the cell at (17,1) moves; the land at (16,1) stays a still TerrainSingle in the
		// sheet.
		Assert.Equal(Tile.TerrainSingle, level.TileAtColumnRow(16, 1));

		LandSpike expanding = Assert.Single(level.stillFeatures.landSpikes);
		Assert.Equal(new GridLocation(10, 5), expanding.topLeft);
		Assert.Equal(new GridLocation(12, 5), expanding.bottomRight);
		Assert.Equal(Direction.Right, expanding.emitDirection);
		Assert.Equal(3, expanding.emitMaxDistance);
		// Unlike the moving block, the expanding land stays in the sheet, with its middle cell a
		// TerrainTopBottom.
		Assert.Equal(Tile.TerrainTopBottom, level.TileAtColumnRow(11, 5));
	}

	[Fact]
	public void BarriersGroupSecretPassagesBlendAndDesignModeChoicesOutliveARedraw()
	{
		HANProject project = NewProject(1);
		Draw(project, 1, grid =>
		{
			// (2,5) and (3,5) touch and form one group of 2, while (6,5) stands alone as the
			// second group.
			Boxed(grid, 2, 5, 64);
			Boxed(grid, 3, 5, 64);
			Boxed(grid, 6, 5, 64);
			for (int column = 0; column < 10; column++)
				grid.stampMode_drawBlockAt(column, 8, 4080);
			// The boxed cell in the ground row becomes a green platform, and its neighbour (3,8)
			// becomes a plain two-sided platform.
			Boxed(grid, 4, 8, 96);
		});
		Sheet level = project.SheetWithID(1);
		Assert.Equal(2, level.stillFeatures.explodingBlocks.Count);
		Assert.Equal(2, level.stillFeatures.explodingBlocks.Find(group => group.Contains(new GridLocation(2, 5))).Count);
		Assert.Equal(Tile.GreenPlatform_TwoSided_Center, level.TileAtColumnRow(4, 8));
		Assert.Equal(Tile.Platform_TwoSided_Center, level.TileAtColumnRow(3, 8));
		Assert.Empty(level.stillFeatures.minorKeys);

		// (6,5) becomes a button and (2,5) switchable, and the button is pointed at (3,5), the
		// other cell of that group.
		project.ModifySheetWithID(1, delegate(ref Sheet sheet)
		{
			sheet.subdefineSwitchButton(6, 5);
			sheet.subdefineBlock(BlockType.Switchable, 2, 5);
			sheet.stillFeatures.switchButtons[0] = new SwitchButton(6, 5, 3, 5, SwitchButtonPressType.Inspect);
		});
		// A redraw elsewhere on the sheet runs the rebuild, which must keep the design-mode
		// choices.
		Draw(project, 1, grid => grid.drawBlock(9, 2, 144));
		level = project.SheetWithID(1);
		Assert.Empty(level.stillFeatures.explodingBlocks);
		// The former exploding group is now a single switchable group still holding both cells,
		// and the button keeps its target.
		Assert.Equal(2, Assert.Single(level.stillFeatures.switchableBlocks).Count);
		Assert.Equal(new GridLocation(3, 5), Assert.Single(level.stillFeatures.switchButtons).targetLocation);

		// Erasing the button's cell removes the button on the rebuild.
		Draw(project, 1, grid => grid.stampMode_EraseBlockAt(6, 5));
		Assert.Empty(project.SheetWithID(1).stillFeatures.switchButtons);
	}
}
