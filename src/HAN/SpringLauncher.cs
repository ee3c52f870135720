/*
 * A spring launcher on a sheet cell: the direction it throws the player and how many cells far.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct SpringLauncher
	{
		public GridLocation location;
		public Direction direction;
		public int distance;

		public SpringLauncher(int column, int row, Direction direction, int distance)
		{
			this.location = new GridLocation(column, row);
			this.direction = direction;
			this.distance = distance;
		}
	}
}
