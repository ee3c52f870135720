/*
 * One level sheet as built from its glyphs: its id, where its top-left cell sits in the world
 * (origin, in cells), its theme, the still land with its features and any moving land masses.
 * It is a value: a copy can be changed without touching the project's sheet, and the project's
 * ModifySheetWithID hands the stored sheet by reference for changes that must stay. The subdefine
 * calls re-specify what a placed block, switch or chest is.
 */
using System;
using System.Collections.Generic;

namespace HAN
{
	[Serializable]
	public struct Sheet
	{
		public delegate void FireballCallback(Direction fireballDirection, int column, int row);

		public int sheetID;
		public GridLocation origin;
		public ThemeChoices themeChoices;
		public LandMass stillFeatures;
		public List<MovingLandMass> movingLandMasses;

		public Sheet(int sheetID, int columns, int rows)
		{
			this.sheetID = sheetID;
			origin = new GridLocation(0, 0);
			themeChoices = new ThemeChoices();
			stillFeatures = new LandMass(columns, rows);
			movingLandMasses = new List<MovingLandMass>();
		}

		public GridSize size()
		{
			return stillFeatures.size();
		}

		public Tile TileAtColumnRow(int column, int row)
		{
			return stillFeatures.TileAtColumnRow(column, row);
		}

		// Calls back once for each fireball emitter of the still land, with its direction and cell.
		public void enumerateAllFireballs(FireballCallback callback)
		{
			if (stillFeatures.fireballEmitters == null)
				return;
			foreach (HazardEmitter emitter in stillFeatures.fireballEmitters)
			{
				callback(emitter.emitDirection, emitter.location.column, emitter.location.row);
			}
		}

		public bool HasSwitchableBlockAt(int column, int row)
		{
			return IndexOfGroupHolding(stillFeatures.switchableBlocks, new GridLocation(column, row)) >= 0;
		}

		// Makes the block group that holds the cell (or the cell alone, if it was a switch button)
		// a group of the given type.
		public void subdefineBlock(BlockType type, int column, int row)
		{
			GridLocation location = new GridLocation(column, row);
			List<List<GridLocation>> owner;
			List<GridLocation> group = TakeGroupHolding(location, out owner);
			if (group == null)
			{
				if (RemoveSwitchButtonAt(location) == false)
					return;
				group = new List<GridLocation>();
				group.Add(location);
			}
			GroupsOfType(type).Add(group);
		}

		// Makes the cell a switch button with no target: the cell leaves its block group.
		public void subdefineSwitchButton(int column, int row)
		{
			GridLocation location = new GridLocation(column, row);
			List<List<GridLocation>> owner;
			List<GridLocation> group = TakeGroupHolding(location, out owner);
			if (group != null)
			{
				group.Remove(location);
				if (group.Count > 0)
					owner.Add(group);
			}
			RemoveSwitchButtonAt(location);
			stillFeatures.switchButtons.Add(new SwitchButton(column, row, -1, -1, SwitchButtonPressType.Inspect));
		}

		// Makes the cell a chest locked the given way, keeping the prize of a chest already there.
		public void subdefineTreasureChest(LockState locked, int column, int row)
		{
			GridLocation location = new GridLocation(column, row);
			if (stillFeatures.superCoin.present == Present.Present && stillFeatures.superCoin.location == location)
				stillFeatures.superCoin = new OptionalItem();
			for (int i = 0; i < stillFeatures.treasureChests.Count; i++)
			{
				if (stillFeatures.treasureChests[i].location == location)
				{
					TreasureChest chest = stillFeatures.treasureChests[i];
					chest.locked = locked;
					stillFeatures.treasureChests[i] = chest;
					return;
				}
			}
			stillFeatures.treasureChests.Add(new TreasureChest(column, row, locked, 10));
		}

		// Makes the cell the sheet's super coin; a chest there goes, and so does the super coin's
		// old cell.
		public void subdefineSuperCoin(int column, int row)
		{
			GridLocation location = new GridLocation(column, row);
			stillFeatures.treasureChests.RemoveAll(chest => chest.location == location);
			stillFeatures.superCoin = new OptionalItem(column, row);
		}

		List<List<GridLocation>> GroupsOfType(BlockType type)
		{
			switch (type)
			{
			case BlockType.Switchable:
				return stillFeatures.switchableBlocks;
			case BlockType.LockedMinor:
				return stillFeatures.minorLockedBlocks;
			case BlockType.LockedMajor:
				return stillFeatures.majorLockedBlocks;
			default:
				return stillFeatures.explodingBlocks;
			}
		}

		// Removes and returns the block group holding the cell, with the list it was taken from.
		List<GridLocation> TakeGroupHolding(GridLocation location, out List<List<GridLocation>> owner)
		{
			foreach (List<List<GridLocation>> groups in new List<List<GridLocation>>[] { stillFeatures.explodingBlocks, stillFeatures.switchableBlocks, stillFeatures.minorLockedBlocks, stillFeatures.majorLockedBlocks })
			{
				int index = IndexOfGroupHolding(groups, location);
				if (index >= 0)
				{
					List<GridLocation> group = groups[index];
					groups.RemoveAt(index);
					owner = groups;
					return group;
				}
			}
			owner = null;
			return null;
		}

		static int IndexOfGroupHolding(List<List<GridLocation>> groups, GridLocation location)
		{
			if (groups == null)
				return -1;
			for (int i = 0; i < groups.Count; i++)
			{
				if (groups[i].Contains(location))
					return i;
			}
			return -1;
		}

		bool RemoveSwitchButtonAt(GridLocation location)
		{
			return stillFeatures.switchButtons.RemoveAll(button => button.location == location) > 0;
		}
	}
}
