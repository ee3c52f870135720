/*
 * The four directions a feature faces or moves in. Compass, capitalised and lower-case names
 * are the same four values.
 */
using System;

namespace HAN
{
	[Serializable]
	public enum Direction
	{
		Up = 0,
		North = Up,
		up = Up,
		Right = 1,
		East = Right,
		right = Right,
		Down = 2,
		South = Down,
		down = Down,
		Left = 3,
		West = Left,
		left = Left
	}
}
