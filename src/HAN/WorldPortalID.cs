/*
 * Names one portal in a world: the sheet it is on and its number on that sheet. (-1, -1) means no
 * portal, which is what an unconnected portal's destination reads as.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct WorldPortalID
	{
		public int sheetID;
		public int portalID;

		public WorldPortalID(int sheetID, int portalID)
		{
			this.sheetID = sheetID;
			this.portalID = portalID;
		}

		public static bool operator ==(WorldPortalID a, WorldPortalID b)
		{
			return a.sheetID == b.sheetID && a.portalID == b.portalID;
		}

		public static bool operator !=(WorldPortalID a, WorldPortalID b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is WorldPortalID && this == (WorldPortalID)obj;
		}

		public override int GetHashCode()
		{
			return sheetID * 10007 + portalID;
		}
	}
}
