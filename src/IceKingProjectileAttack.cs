/*
 * The Ice King's attack, the ProjectileAttack state his idle state pushes on B. Entering plays the
 * attack clip and throws one ice shot from the spawn point towards his facing; the shot freezes
 * what it hits. Idle, Jump and Move are not paused, so he throws while walking or in mid-jump and
 * goes on doing so (JumpC and Move hold back their own clips while this state is in the
 * collection). The state removes itself once the attack clip has stopped, so a further B press
 * throws again.
 */
using UnityEngine;

public class IceKingProjectileAttack : ActorState
{
	private IceKingProjectileAttackProperties properties;

	public IceKingProjectileAttack(Actor actor, IceKingProjectileAttackProperties properties)
	{
		Priority = 3;
		StateType = ActorStateType.ProjectileAttack;
		Actor = actor;
		this.properties = properties;
	}

	public override void Enter()
	{
		Actor.AnimationController.Play(properties.attackAnimation, true, true, true);
		Fire();
	}

	public override void Update()
	{
		if (!Actor.AnimationController.IsClipPlaying(properties.attackAnimation))
		{
			Actor.StateCollection.Remove(this);
		}
	}

	private void Fire()
	{
		properties.spawnPoint.SetLocalX(Mathf.Abs(properties.spawnPoint.localPosition.x) * Actor.GetFacing());

		GameObject clone = Object.Instantiate(properties.standardProjectile, properties.spawnPoint.position, Quaternion.identity) as GameObject;
		ProjectileAT shot = clone.GetComponent<ProjectileAT>();
		shot.damage = properties.damage;
		shot.stunDuration = properties.freezeDuration;
		shot.knockback = properties.knockback;
		shot.moveSpeed = properties.projectileSpeed;
		shot.scale = properties.projectileScale;
		shot.direction = Actor.GetFacing();
		// Ice first and projectile second, as the fireball carries fire and projectile, so
		// barriers and enemies tell it from other shots.
		shot.SetDamageType(DamageEventArgs.DamageTypes.Freeze);
		shot.SetDamageTypeSecondary(DamageEventArgs.DamageTypes.Projectile);
	}
}
