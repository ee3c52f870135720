/*
 * An enemy placed on a sheet cell.
 */
using System;

namespace HAN
{
	[Serializable]
	public struct Enemy
	{
		public GridLocation location;
		public EnemyType enemyType;

		public Enemy(int column, int row, EnemyType enemyType)
		{
			this.location = new GridLocation(column, row);
			this.enemyType = enemyType;
		}
	}
}
