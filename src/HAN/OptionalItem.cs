/*
 * An item a sheet holds at most once (the super coin, the waving snail): whether it is present
 * and, if so, its cell.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct OptionalItem
	{
		public Present present;
		public GridLocation location;

		public OptionalItem(int column, int row)
		{
			this.present = Present.Present;
			this.location = new GridLocation(column, row);
		}
	}
}
