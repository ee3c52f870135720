/*
 * A cell in a world: the sheet it is on and the cell on that sheet. Equal when both match.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct WorldLocation
	{
		public int sheetID;
		public GridLocation sheetLocation;

		public WorldLocation(int sheetID, GridLocation sheetLocation)
		{
			this.sheetID = sheetID;
			this.sheetLocation = sheetLocation;
		}

		public static bool operator ==(WorldLocation a, WorldLocation b)
		{
			return a.sheetID == b.sheetID && a.sheetLocation == b.sheetLocation;
		}

		public static bool operator !=(WorldLocation a, WorldLocation b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is WorldLocation && this == (WorldLocation)obj;
		}

		public override int GetHashCode()
		{
			return sheetID * 31 + sheetLocation.GetHashCode();
		}
	}
}
