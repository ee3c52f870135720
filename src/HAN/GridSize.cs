/*
 * The size of a sheet or land mass in cells.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct GridSize
	{
		public int columns;
		public int rows;

		public GridSize(int columns, int rows)
		{
			this.columns = columns;
			this.rows = rows;
		}
	}
}
