/*
 * One body of land and everything placed on it: a grid of tiles (stored row by row) and the lists
 * of features, each at a cell of this grid. Blocks that act together (destructible, switchable,
 * minor- and major-locked) are kept in groups. A cell outside the grid reads as NullTile.
 */
using System;
using System.Collections.Generic;

namespace HAN
{
	/// <summary>
	/// Holds one land body as a plain struct, so a copy shares the same tiles array and lists as
	/// the original. Only the constructor gives a usable value: it sizes tiles to columns times
	/// rows and creates every list empty, while a default LandMass has null tiles and null lists.
	/// Both tile accessors map a cell to the row-major index and do not touch cells outside the
	/// grid.
	/// </summary>
	[Serializable]
	public struct LandMass
	{
		public int columns;
		public int rows;
		/// <summary>
		/// Cell (column, row) is at index row * columns + column; with 4 columns, cell (1, 2) is
		/// index 9.
		/// </summary>
		public Tile[] tiles;

		public List<GridLocation> checkpoints;
		public List<GridLocation> coins;
		public List<GridLocation> minorKeys;
		public List<GridLocation> majorKeys;
		public List<GridLocation> fallingBlocks;
		/// <summary>
		/// Each inner list is one group of cells that act together.
		/// </summary>
		public List<List<GridLocation>> explodingBlocks;
		public List<List<GridLocation>> switchableBlocks;
		public List<List<GridLocation>> minorLockedBlocks;
		public List<List<GridLocation>> majorLockedBlocks;
		public List<SwitchButton> switchButtons;
		public List<Enemy> enemies;
		public List<Portal> portals;
		public List<PowerUp> powerups;
		public List<HeroPickupItem> heroPickupItems;
		public List<TreasureChest> treasureChests;
		public List<Treadmill> treadmills;
		public List<SpringLauncher> springLaunchers;
		public List<LandSpike> landSpikes;
		public List<HazardEmitter> fireballEmitters;
		public List<HazardEmitter> fireSpikeEmitters;
		/// <summary>
		/// new OptionalItem() leaves present at 0, NotPresent, with location (0, 0).
		/// </summary>
		public OptionalItem superCoin;
		public OptionalItem wavingSnail;

		public LandMass(int columns, int rows)
		{
			this.columns = columns;
			this.rows = rows;
			tiles = new Tile[columns * rows];
			checkpoints = new List<GridLocation>();
			coins = new List<GridLocation>();
			minorKeys = new List<GridLocation>();
			majorKeys = new List<GridLocation>();
			fallingBlocks = new List<GridLocation>();
			explodingBlocks = new List<List<GridLocation>>();
			switchableBlocks = new List<List<GridLocation>>();
			minorLockedBlocks = new List<List<GridLocation>>();
			majorLockedBlocks = new List<List<GridLocation>>();
			switchButtons = new List<SwitchButton>();
			enemies = new List<Enemy>();
			portals = new List<Portal>();
			powerups = new List<PowerUp>();
			heroPickupItems = new List<HeroPickupItem>();
			treasureChests = new List<TreasureChest>();
			treadmills = new List<Treadmill>();
			springLaunchers = new List<SpringLauncher>();
			landSpikes = new List<LandSpike>();
			fireballEmitters = new List<HazardEmitter>();
			fireSpikeEmitters = new List<HazardEmitter>();
			superCoin = new OptionalItem();
			wavingSnail = new OptionalItem();
		}

		public GridSize size()
		{
			return new GridSize(columns, rows);
		}

		public Tile TileAtColumnRow(int column, int row)
		{
			// A null tiles array, as in a default LandMass, also reads as NullTile, so callers can
			// probe neighbours past an edge.
			if (tiles == null || column < 0 || row < 0 || column >= columns || row >= rows)
				return Tile.NullTile;
			return tiles[row * columns + column];
		}

		public void SetTileAtColumnRow(int column, int row, Tile tile)
		{
			// A write outside the grid is silently ignored.
			if (column >= 0 && row >= 0 && column < columns && row < rows)
				tiles[row * columns + column] = tile;
		}
	}
}
