/*
 * A block of land that pushes out in one direction and back: the rectangle of cells from topLeft
 * to bottomRight, its direction and the most cells it travels.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct LandSpike
	{
		public GridLocation topLeft;
		public GridLocation bottomRight;
		public Direction emitDirection;
		public int emitMaxDistance;

		public LandSpike(GridLocation topLeft, GridLocation bottomRight, Direction emitDirection, int emitMaxDistance)
		{
			this.topLeft = topLeft;
			this.bottomRight = bottomRight;
			this.emitDirection = emitDirection;
			this.emitMaxDistance = emitMaxDistance;
		}
	}
}
