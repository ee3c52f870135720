/*
 * Named priorities for enemy behaviours on an AIActor's behaviour stack, where the highest filled
 * priority is the active behaviour. Plain behaviours use 0 and 1; a weapon attack sits above them
 * at 2, as the other enemies' projectile attacks do, and CRITICAL (knockback, hurt) at 4 is above
 * every behaviour, so it always takes over.
 */
public static class EnemyPriority
{
	public const int WEAPON = 2;
	public const int CRITICAL = 4;
}
