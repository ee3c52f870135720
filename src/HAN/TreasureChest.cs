/*
 * A treasure chest on a sheet cell: how it is locked and what it gives. A chest built with a coin
 * count gives that many coins; one built with a prize type gives that prize.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct TreasureChest
	{
		public GridLocation location;
		public LockState locked;
		public TreasurePrizeType prizeType;
		public int coins;

		public TreasureChest(int column, int row, LockState locked, TreasurePrizeType prize)
		{
			this.location = new GridLocation(column, row);
			this.locked = locked;
			this.prizeType = prize;
			this.coins = 0;
		}

		public TreasureChest(int column, int row, LockState locked, int coins)
		{
			this.location = new GridLocation(column, row);
			this.locked = locked;
			this.prizeType = TreasurePrizeType.Coins;
			this.coins = coins;
		}

		public TreasurePrizeType prize()
		{
			return prizeType;
		}
	}
}
