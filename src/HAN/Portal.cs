/*
 * A warp portal on a sheet cell, numbered within its sheet. Where it leads is kept by the
 * project, keyed by WorldPortalID.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct Portal
	{
		public GridLocation location;
		public int portalID;

		public Portal(int column, int row, int portalID)
		{
			this.location = new GridLocation(column, row);
			this.portalID = portalID;
		}
	}
}
