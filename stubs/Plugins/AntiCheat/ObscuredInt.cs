/*
 * Stand-in for Anti-Cheat Toolkit's ObscuredInt: an int kept XOR-ed with a key, converted to and
 * from int implicitly. Serializable, so BinaryFormatter can write it and GameSaveData's binder
 * admits it by namespace.
 */
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt
	{
		private const int cryptoKey = 0x5A3C96E1;
		private int hiddenValue;

		public static implicit operator ObscuredInt(int value)
		{
			ObscuredInt obscured = new ObscuredInt();
			obscured.hiddenValue = value ^ cryptoKey;
			return obscured;
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.hiddenValue ^ cryptoKey;
		}
	}
}
