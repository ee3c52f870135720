/*
 * How a treasure chest is locked: open, by a minor (small) key or by a major (big) key. Each
 * state has the names the editor and the level loader give it.
 */
using System;

namespace HAN
{
	[Serializable]
	public enum LockState
	{
		Unlocked = 0,
		NotLocked = Unlocked,
		MinorLocked = 1,
		SmallKeyLocked = MinorLocked,
		Minor = MinorLocked,
		MajorLocked = 2,
		BigKeyLocked = MajorLocked,
		Major = MajorLocked
	}
}
