/*
 * The built side of a world: its level sheets. SheetCallback is how the project hands each sheet,
 * by reference, to a caller that walks the sheets.
 */
using System;
using System.Collections.Generic;

namespace HAN
{
	[Serializable]
	public class World
	{
		public delegate void SheetCallback(ref Sheet sheet);

		public List<Sheet> sheets = new List<Sheet>();
	}
}
