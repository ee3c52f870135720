/*
 * The playable heroes a world can start with or offer as pickups. NONE is 0 and the heroes run
 * 1 to 7 in the order of the hero pickup and start tiles (the design builder adds a hero's value
 * to the group's first tile) and of the editor's hero drawer items, whose values are these
 * numbers. The other names are the spellings other parts of the game use for the same heroes.
 */
using System;

namespace HAN
{
	[Serializable]
	public enum HeroType
	{
		NONE = 0,
		None = NONE,
		Null = NONE,
		UNSET = NONE,
		Finn = 1,
		FINN = Finn,
		Ribb = Finn,
		Jake = 2,
		JAKE = Jake,
		Barkley = Jake,
		Marceline = 3,
		MARCELINE = Marceline,
		Princess = Marceline,
		IceKing = 4,
		ICE_KING = IceKing,
		Ice_king = IceKing,
		Icecreamking = IceKing,
		Dart = IceKing,
		FlamePrincess = 5,
		FLAME_PRINCESS = FlamePrincess,
		Flameprincess = FlamePrincess,
		PrincessBubblegum = FlamePrincess,
		Marvelous = FlamePrincess,
		BMO = 6,
		Bmo = BMO,
		Snugbug = BMO,
		Fiona = 7,
		FIONA_CAKE = Fiona,
		FionnaCake = Fiona,
		Fionna = Fiona
	}
}
