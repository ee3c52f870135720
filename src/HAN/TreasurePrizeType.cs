/*
 * What a treasure chest gives: coins, a minor (dinky) key, a major (fancy) key or a lightning
 * bolt. The key and coin names used by the editor and the level loader share values.
 */
using System;

namespace HAN
{
	[Serializable]
	public enum TreasurePrizeType
	{
		None = 0,
		CoinCopper = 1,
		Coins = CoinCopper,
		CoinSilver = 2,
		CoinGold = 3,
		KeyDinky = 4,
		Minor_Key = KeyDinky,
		Dinky = KeyDinky,
		KeyFancy = 5,
		Major_Key = KeyFancy,
		Fancy = KeyFancy,
		Lightning_Bolt = 6
	}
}
