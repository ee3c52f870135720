/*
 * An AIActorBehavior subclass that adds no members of its own.
 */
using UnityEngine;

public class MagicManBounceProjectileAttack : AIActorBehavior
{
}
