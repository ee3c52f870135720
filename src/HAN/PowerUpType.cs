/*
 * The power-ups a designer can place. UNSET is 0 and the power-ups run 1 to 6 in the order of the
 * power-up tiles and of the editor's power-up drawer items, whose values are these numbers. The
 * older names (Health, JetPack, ...) are kept by the config records and share the same values.
 */
using System;

namespace HAN
{
	[Serializable]
	public enum PowerUpType
	{
		UNSET = 0,
		None = UNSET,
		Apple_Pie = 1,
		ApplePie = Apple_Pie,
		Health = Apple_Pie,
		Lumpy_Potion = 2,
		JetPack = Lumpy_Potion,
		Peppermint_Butler = 3,
		Robot = Peppermint_Butler,
		Candy_Armor = 4,
		Armor = Candy_Armor,
		Candy_Bomb = 5,
		Bombs = Candy_Bomb,
		Candy_Rocket = 6,
		Gun = Candy_Rocket
	}
}
