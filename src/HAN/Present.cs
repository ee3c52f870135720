/*
 * Whether an optional one-per-sheet item (the super coin, the waving snail) is on the sheet.
 */
using System;

namespace HAN
{
	[Serializable]
	public enum Present
	{
		NotPresent = 0,
		Present = 1
	}
}
