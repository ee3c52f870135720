/*
 * A cell on a sheet: column counts right from 0 and row counts down from 0. Two locations are
 * equal when both numbers match; (-1, -1) is the "nowhere" location the editor uses for unset
 * targets.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct GridLocation
	{
		public int column;
		public int row;

		public GridLocation(int column, int row)
		{
			this.column = column;
			this.row = row;
		}

		public static bool operator ==(GridLocation a, GridLocation b)
		{
			return a.column == b.column && a.row == b.row;
		}

		public static bool operator !=(GridLocation a, GridLocation b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is GridLocation && this == (GridLocation)obj;
		}

		public override int GetHashCode()
		{
			return column * 10007 + row;
		}

		public override string ToString()
		{
			return "(" + column + ", " + row + ")";
		}
	}
}
