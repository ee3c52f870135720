/*
 * A hero pickup placed on a sheet cell: touching it swaps the player to that hero.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct HeroPickupItem
	{
		public GridLocation location;
		public HeroType hero;

		public HeroPickupItem(int column, int row, HeroType hero)
		{
			this.location = new GridLocation(column, row);
			this.hero = hero;
		}
	}
}
