/*
 * A power-up placed on a sheet cell.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct PowerUp
	{
		public GridLocation location;
		public PowerUpType power;

		public PowerUp(int column, int row, PowerUpType power)
		{
			this.location = new GridLocation(column, row);
			this.power = power;
		}
	}
}
