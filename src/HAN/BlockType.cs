/*
 * The kinds a drawn barrier block can be given: destructible, switchable, or locked by a minor or
 * a major key.
 */
using System;

namespace HAN
{
	[Serializable]
	public enum BlockType
	{
		Destructible = 0,
		Switchable,
		LockedMinor,
		LockedMajor
	}
}
