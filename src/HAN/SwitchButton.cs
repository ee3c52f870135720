/*
 * A switch button on a sheet cell and the switchable block it toggles; a target of (-1, -1)
 * means it is not linked yet.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct SwitchButton
	{
		public GridLocation location;
		public GridLocation targetLocation;
		public SwitchButtonPressType pressType;

		public SwitchButton(int column, int row, int targetColumn, int targetRow, SwitchButtonPressType pressType)
		{
			this.location = new GridLocation(column, row);
			this.targetLocation = new GridLocation(targetColumn, targetRow);
			this.pressType = pressType;
		}
	}
}
