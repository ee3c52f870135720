/*
 * A fireball or fire-spike emitter on a sheet cell: the direction it fires and how many cells its
 * shots reach.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct HazardEmitter
	{
		public GridLocation location;
		public Direction emitDirection;
		public int emitDistance;

		public HazardEmitter(int column, int row, Direction emitDirection, int emitDistance)
		{
			this.location = new GridLocation(column, row);
			this.emitDirection = emitDirection;
			this.emitDistance = emitDistance;
		}
	}
}
