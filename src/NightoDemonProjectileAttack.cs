/*
 * Projectile attack for the ground demon. Enter sets the shot count and plays the attack
 * animation, hooking its completion and per-frame events. When the animation reaches attackFrame
 * the first projectile fires, and the rest of a burst follows on a coroutine delay. Finishing the
 * animation and firing the last shot each raise a private exit event. The behaviour removes itself
 * only when both are done. Exit raises onAttackFinish for listeners such as the jump, then calls
 * AttackExecuted. Projectiles come from a pool that reuses inactive objects.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class NightoDemonProjectileAttack : AIActorBehavior
{
	public NightoDemonProjectileAttack(AIActor actor, NightoDemonProjectileAttackProperties newProperties)
	{
		base.Priority = 3;
		base.AIBehaviorType = AIBehavior.Projectile;
		this.Actor = actor;
		this.AIActor = actor;

        DemonAIActor = (NightoDemonGroundAIActor)actor;
		properties = newProperties;
        // The private exit event always has this handler, so invoking it later cannot hit a null
        // delegate.
        exitProjectileAttack += HandleExitProjectileAttack;
	}

    private event ExitProjectileAttack exitProjectileAttack;
    public event ProjectileAttackFinished onAttackFinish;

    /// <summary>
    /// Burst count, or 1 for a single shot; counts down as shots fire.
    /// </summary>
    int shotsLeft;

    bool firingProjectileOver;

    bool animationOver;

    NightoDemonGroundAIActor DemonAIActor;

	private NightoDemonProjectileAttackProperties properties;

    private List<GameObject> bulletObjList = new List<GameObject>();

	public override void Enter()
	{
        firingProjectileOver = false;
        animationOver = false;

        if (properties.burstAttack)
        {
            shotsLeft = properties.numOfBurstProjectiles;
        }
        else
        {
            shotsLeft = 1;
        }

        StartAttack();

		base.Enter();
	}

    private void StartAttack()
    {
        animationOver = false;
        Actor.AnimationController.Play(properties.attackAnimation, true, false, true);

        Actor.AnimationController.GetClipByName(properties.attackAnimation).anim.OnComplete -= AttackAnimationOver;
        Actor.AnimationController.GetClipByName(properties.attackAnimation).anim.OnComplete += AttackAnimationOver;

        Actor.AnimationController.GetClipByName(properties.attackAnimation).anim.OnEnterFrame -= WaitTillAttackFrame;
        Actor.AnimationController.GetClipByName(properties.attackAnimation).anim.OnEnterFrame += WaitTillAttackFrame;

        if (properties.attackClip != null)
        {
            Audio.PlaySoundEffectClip(properties.attackClip);
        }
    }

    void AttackAnimationOver(AfterEffectAnimation obj)
    {
        animationOver = true;
        exitProjectileAttack();
    }

    void WaitTillAttackFrame(int currentFrame)
    {
        if (currentFrame == properties.attackFrame)
        {
            // Unsubscribes on the matching frame, so only the first pass through attackFrame
            // starts firing.
            Actor.AnimationController.GetClipByName(properties.attackAnimation).anim.OnEnterFrame -= WaitTillAttackFrame;

            FireProjectile();
        }
    }

    void FireProjectile()
    {
        GameObject obj = GetProjectile();

        // Spawns at the actor's position and travels horizontally in the facing direction.
        obj.transform.position = Actor.transform.position;
        obj.SetActive(true);
        EnemyProjectile component = obj.GetComponent<EnemyProjectile>();

        component.allowPlayerCollisions = true;
        component.allowTerrainCollisions = true;

        component.allowEnemyCollisions = false;

        component.InitializeProjectile(
            properties.damage,
            properties.stunDuration,
            properties.knockbackVelocity,
            properties.projectileSpeed,
            properties.projectileRange,
            new Vector2(Actor.GetFacing(), 0));

        shotsLeft--;

        // With numOfBurstProjectiles 3, the shots leave 2, then 1, then 0 remaining, and only the
        // last sets firingProjectileOver.
        if (properties.burstAttack && shotsLeft > 0)
        {
            // The delay runs as a coroutine on the actor, which hosts the coroutine for this
            // behaviour.
            Actor.StartCoroutine(BurstDelay(properties.delayBetweenBurstShots));
        }
        else if (shotsLeft <= 0)
        {
            firingProjectileOver = true;
            exitProjectileAttack();
        }
    }

    IEnumerator BurstDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        FireProjectile();
    }

    void HandleExitProjectileAttack()
    {
        // Either event can arrive first; removal waits until both flags are true.
        if (animationOver && firingProjectileOver)
        {
            DemonAIActor.BehaviorCollection.Remove(this);
        }
    }

	public override void Exit()
	{
        // The null check covers the case where no listener is subscribed.
        if (onAttackFinish != null)
        {
            onAttackFinish();
        }

        DemonAIActor.AttackExecuted();

		base.Exit();
	}

	/// <summary>
	/// Reuses the first inactive projectile, or creates one when all are in flight.
	/// </summary>
	private GameObject GetProjectile()
	{
			for (int i = 0; i < bulletObjList.Count; i++)
			{
				if (!bulletObjList[i].activeInHierarchy)
				{
					return bulletObjList[i];
				}
			}
			return GetAndCreateNewProjectile();
	}

	private GameObject GetAndCreateNewProjectile()
	{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(properties.projectileObject);
			// Created inactive; FireProjectile positions and activates it.
			gameObject.SetActive(false);
			this.bulletObjList.Add(gameObject);
			return gameObject;
	}
}
