/*
 * Evasive behavior for the boss: on entering it plays the teleport clip with the boss invincible,
 * and when the clip completes it lifts invincibility and has the actor relocate. While not staged,
 * each Update repeats this vanish once enough health has been lost, and hands control to the
 * projectile behavior when the actor's attack timer has run out.
 */
using UnityEngine;
using System;

public class MagicManEvasiveTeleport : AIActorBehavior
{
	private MagicManAIActor MMActor;

	private float currentHealth;
	private bool waitingToTeleport = false;

	public MagicManEvasiveTeleport( AIActor actor ) : base () 
	{
		Priority = 0;
		AIBehaviorType = AIBehavior.Evasive;
		
		AIActor = actor;
		Actor = actor;
		
		MMActor = actor as MagicManAIActor;
	}

	public override void Enter ()
	{
		currentHealth = MMActor.health.CurrentHitPoints;

		SetUpTeleport();

		base.Enter ();
	}

	private void SetUpTeleport()
	{
		Actor.AnimationController.Play("Teleport" + MMActor.idleNum, true, true, true);

		Actor.AnimationController.GetClipByName("Teleport" + MMActor.idleNum).anim.OnComplete += TeleportAnimOnComplete;

		MMActor.health.TurnOnInvincibility();

		string[] kArrSoundNames = { "sfx_boss_magicman_disappear1", "sfx_boss_magicman_disappear2", "sfx_boss_magicman_disappear3" };
		
		// Integer Random.Range excludes the upper bound, so one of the three sounds is picked,
		// index 0 to 2.
		Audio.PlaySoundEffect(kArrSoundNames[UnityEngine.Random.Range(0, kArrSoundNames.Length)]);		
	}

	private void TeleportAnimOnComplete( AfterEffectAnimation obj )
	{
		Actor.AnimationController.GetClipByName("Teleport" + MMActor.idleNum).anim.OnComplete -= TeleportAnimOnComplete;
		
		MMActor.health.TurnOffInvincibility();
		
		StartTeleport();
		
		// Subscribed after the teleport call starts; Exit removes it.
		MMActor.onTeleportFinish += FinishedTeleporting;
	}

	private void StartTeleport()
	{
		//Begin the Teleport
		MMActor.Teleport(false, 10f, float.PositiveInfinity);
	}

	private void FinishedTeleporting()
	{
	}

	public override void Exit ()
	{
		MMActor.onTeleportFinish -= FinishedTeleporting;

		base.Exit ();
	}

	public override void Update ()
	{
		if(!Staged)
		{
			// Example: with a recorded 100 and a threshold of 20, the vanish repeats once health
			// reaches 80 or less, and 80 becomes the new reference.
			if(MMActor.health.CurrentHitPoints <= currentHealth - MMActor.damageToTakeBeforeEvasiveTeleport)
			{
				currentHealth = MMActor.health.CurrentHitPoints;

	            SetUpTeleport();
			}

			if (MMActor.attackTimerOver && MMActor.nextAttack == "NormalProjectile")
	        {
	            // The projectile behavior is pushed and then started directly; the nextAttack
	            // string chooses normal or bouncing patterns.
	            this.AIActor.BehaviorCollection.Push(this.AIActor.ValidBehaviors[AIBehavior.Projectile]);
	            ((MagicManProjectileAttack) this.AIActor.ValidBehaviors[AIBehavior.Projectile]).EnterAttack();
	        }
	        else if(MMActor.attackTimerOver && MMActor.nextAttack == "BounceProjectile")
	        {
	            this.AIActor.BehaviorCollection.Push(this.AIActor.ValidBehaviors[AIBehavior.Projectile]);
	            ((MagicManProjectileAttack) this.AIActor.ValidBehaviors[AIBehavior.Projectile]).EnterAttack(true);
	        }
		}

		base.Update ();
	}
}
