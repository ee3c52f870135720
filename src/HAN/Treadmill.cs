/*
 * A treadmill: its leftmost cell, how many cells wide it is and which way it runs.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct Treadmill
	{
		public GridLocation location;
		public int width;
		public Direction direction;

		public Treadmill(int column, int row, int width, Direction direction)
		{
			this.location = new GridLocation(column, row);
			this.width = width;
			this.direction = direction;
		}
	}
}
