/*
 * A piece of land that moves back and forth: its own land mass, placed with its top-left cell at
 * (column, row) on the sheet, moving movementDistance cells in movementDirection and back.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct MovingLandMass
	{
		public int column;
		public int row;
		public LandMass landMass;
		public Direction movementDirection;
		public int movementDistance;

		public MovingLandMass(int column, int row, LandMass landMass, Direction movementDirection, int movementDistance)
		{
			this.column = column;
			this.row = row;
			this.landMass = landMass;
			this.movementDirection = movementDirection;
			this.movementDistance = movementDistance;
		}
	}
}
