/*
 * The enemies a designer can place. Values are stored in saved sheets and in the editor's drawer
 * items, and the design builder adds them to Tile.EnemyWorm to find an enemy's tile, so they run
 * in the order of the enemy tiles with None first. Several names share one value: the level
 * loader, the shop pop-up and the unlock store each name the same enemies in their own words.
 */
using System;

namespace HAN
{
	[Serializable]
	public enum EnemyType
	{
		None = 0,
		Skeleton = 1,
		Pink_Cyclop = Skeleton,
		Snail = 2,
		BasicWorm = Snail,
		Anti_Kid_Block = Snail,
		BananaGuard = 3,
		Guard = BananaGuard,
		Anti_Kid_Crystal = BananaGuard,
		Bat = 4,
		MovingCandyBat = Bat,
		Anti_Kid_Thorn = Bat,
		Gunter = 5,
		GlassCasePistol = Gunter,
		Cupcake = 6,
		Mushroom = Cupcake,
		Roly_Poly = Cupcake,
		Barnacle_BWEE = 7,
		Pumpkin = Barnacle_BWEE,
		Lava_Thing = Barnacle_BWEE,
		Giant_Skeleton = 8,
		Hulk = Giant_Skeleton,
		Hopper = Giant_Skeleton,
		Bat_Blue = 9,
		Snowball = Bat_Blue,
		Orange_Cyclop = Bat_Blue,
		Bat_Black = 10,
		hurty = Bat_Black,
		Anti_Kid_Bouncer = Bat_Black,
		Cat_Doodle = 11,
		Sprinkles = Cat_Doodle,
		Booty_Bandit = Cat_Doodle,
		Man_Doodle = 12,
		Doodle = Man_Doodle,
		Bubble = Man_Doodle,
		Nightosphere_Demon = 13,
		Nightosphere_AirPumpkin = 14
	}
}
