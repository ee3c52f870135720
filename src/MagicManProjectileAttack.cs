/*
 * Runs the boss's projectile barrage as a chain of callbacks instead of per-frame logic.
 * EnterAttack resets the count and starts a cycle: the vanish clip with invincibility, relocation
 * through the actor, the attack clip, and on its sixth frame a ring of bullets.
 * FinishExecuteAttack counts the cycle, then either waits briefly and starts another, or after the
 * last one removes the behavior once the attack clip completes. Each callback unsubscribes itself
 * before moving on, so every clip or teleport event advances the chain once per cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagicManProjectileAttack : AIActorBehavior
{
	private MagicManAIActor MMActor;

	//Will be used as a reference var to grab damage, speed, etc...
	private MagicManProjectileAttackProperties normalProperties;
	private MagicManBounceProjectileAttackProperties bounceProperties;

	//Reference to Bullet Prefab
	private List<GameObject> normalBulletObjList = new List<GameObject>();
	private List<GameObject> bounceBulletObjList = new List<GameObject>();

	/// <summary>
	/// Four bullets 90 degrees apart, eight bullets 45 degrees apart, or eight bouncing bullets
	/// with random extra spacing.
	/// </summary>
	public enum ShotPatterns { FourShotsFourDirections = 0, EightShotsEightDirections, BounceEightByEight };
	private ShotPatterns projectedShotPattern;

	/// <summary>
	/// Counts finished cycles in the current barrage; from the second cycle on it also speeds up
	/// the vanish and flips the teleport flag.
	/// </summary>
	private int timesAttackExecuted = 0;

	/// <summary>
	/// Seconds passed to WaitForSeconds between one cycle and the next.
	/// </summary>
	private float delayBetweenSubsequentAttacks = 0.25f;

	private bool eventSet = false;

	/// <summary>
	/// Set by EnterAttack; forces the bounce pattern and uses half of Barrage as the cycle limit.
	/// </summary>
	private bool bouncingProjectile = false;

	private int attackRoll;
	
	public MagicManProjectileAttack ( AIActor actor, MagicManProjectileAttackProperties newNormalProperties, MagicManBounceProjectileAttackProperties newBounceProperties ) : base ()
	{
		Priority = 1;
		AIBehaviorType = AIBehavior.Projectile;
		
		AIActor = actor;
		Actor = actor;
		
		normalProperties = newNormalProperties;
		bounceProperties = newBounceProperties;

		MMActor = actor as MagicManAIActor;
	}
	
	public override void Enter ()
	{
		base.Enter ();
	}

	/// <summary>
	/// Entry point called by the evasive behavior right after pushing this one; Enter by itself
	/// starts no attack.
	/// </summary>
	public void EnterAttack( bool bouncing = false )
	{
		//Reset timesAttackExecuted
		bouncingProjectile = bouncing;

		timesAttackExecuted = 0;

		SetUpAttack();
	}
	
	public override void Exit ()
	{
		Debug.Log("Projectile Attack Completely Finished");
		MMActor.AttackExecuted();
		base.Exit ();
	}
	
	public override void Update ()
    {
        base.Update();
	}

	private void SetUpAttack()
	{
		// Counts 0 to 1 and 2 to 4 pick a roll method; from 5 on nothing is set up, so no further
		// cycle starts.
		switch(timesAttackExecuted)
		{
		case 0:
		case 1:
			//Attack 1 & 2 normal projectile attack
			RollForNormalAttack();
			break;
		case 2:
		case 3:
		case 4:
			//Attack 3, 4 & 5 special attack
			RollForSpecialAttack();
			break;

		default:
			break;
		}
	}

	private void RollForNormalAttack()
	{
		if(!bouncingProjectile)
		{
			// Integer Random.Range excludes 2, so the roll is 0 or 1 with equal chance.
			attackRoll = UnityEngine.Random.Range(0,2);

			switch(attackRoll)
			{
			case 0:
				projectedShotPattern = ShotPatterns.FourShotsFourDirections;
				break;
			case 1:
				projectedShotPattern = ShotPatterns.EightShotsEightDirections;
				break;
			}

		}
		else
		{
			projectedShotPattern = ShotPatterns.BounceEightByEight;
		}

		//Teleport faster on subsequent attacks
		if(timesAttackExecuted > 0)
			MMActor.AnimationController.GetClipByName("Teleport" + MMActor.idleNum).anim.timeScale = 2f;

		//Play Teleport Animation first, then attack!
		MMActor.AnimationController.Play("Teleport" + MMActor.idleNum, true, true, true);

		// Repeat cycles have set this clip's time scale to 2; TeleportAnimFinished restores 1 and
		// removes this handler.
		MMActor.AnimationController.GetClipByName("Teleport" + MMActor.idleNum).anim.OnComplete += TeleportAnimFinished;

		// The boss cannot be damaged while the vanish clip plays.
		MMActor.health.TurnOnInvincibility();

		string[] kArrSoundNames = { "sfx_boss_magicman_disappear1", "sfx_boss_magicman_disappear2", "sfx_boss_magicman_disappear3" };
		
		Audio.PlaySoundEffect(kArrSoundNames[UnityEngine.Random.Range(0, kArrSoundNames.Length)]);
	}

	private void RollForSpecialAttack()
	{
		// Chooses the pattern exactly as RollForNormalAttack does.
		if(!bouncingProjectile)
		{
			attackRoll = UnityEngine.Random.Range(0,2);
			
			switch(attackRoll)
			{
			case 0:
				projectedShotPattern = ShotPatterns.FourShotsFourDirections;
				break;
			case 1:
				projectedShotPattern = ShotPatterns.EightShotsEightDirections;
				break;
			}
		}
		else
		{
			projectedShotPattern = ShotPatterns.BounceEightByEight;
		}

		//Teleport faster on subsequent attacks
		if(timesAttackExecuted > 0)
			MMActor.AnimationController.GetClipByName("Teleport" + MMActor.idleNum).anim.timeScale = 2f;

		//Play Teleport Animation first, then attack!
		MMActor.AnimationController.Play("Teleport" + MMActor.idleNum, true, true, true);
		
		MMActor.AnimationController.GetClipByName("Teleport" + MMActor.idleNum).anim.OnComplete += TeleportAnimFinished;

		MMActor.health.TurnOnInvincibility();

		string[] kArrSoundNames = { "sfx_boss_magicman_disappear1", "sfx_boss_magicman_disappear2", "sfx_boss_magicman_disappear3" };
		
		Audio.PlaySoundEffect(kArrSoundNames[UnityEngine.Random.Range(0, kArrSoundNames.Length)]);
	}

	private void TeleportAnimFinished(AfterEffectAnimation obj )
	{
		MMActor.health.TurnOffInvincibility();

		MMActor.AnimationController.GetClipByName("Teleport" + MMActor.idleNum).anim.timeScale = 1f;

		MMActor.AnimationController.GetClipByName("Teleport" + MMActor.idleNum).anim.OnComplete -= TeleportAnimFinished;
		
		ExecuteAttack();
	}

	private void ExecuteAttack()
	{		
		//Change position prior to the attack
		//The attack itself starts once the teleport has finished
		
		switch(projectedShotPattern)
		{
		case ShotPatterns.FourShotsFourDirections:
			// The first argument becomes true from the second cycle on, and the numbers passed
			// differ by pattern.
			if(timesAttackExecuted >= 1)
				MMActor.TeleportFourByFour(true, 4f, 10f);
			else
				MMActor.TeleportFourByFour(false, 4f, 10f);
			break;
		case ShotPatterns.EightShotsEightDirections:
			if(timesAttackExecuted >= 1)
				MMActor.Teleport(true, 7f, 10f);
			else
				MMActor.Teleport(false, 7f, 10f);
			break;
		case ShotPatterns.BounceEightByEight:
			if(timesAttackExecuted >= 1)
				MMActor.Teleport(true, 7f, 10f);
			else
				MMActor.Teleport(false, 7f, 10f);
			break;
		}

		// Subscribed after the teleport call, so the actor's finish event has to fire later for
		// the attack to go on.
		MMActor.onTeleportFinish += TeleportFinishedExecuteAttack;
	}

	private void TeleportFinishedExecuteAttack()
	{
		MMActor.onTeleportFinish -= TeleportFinishedExecuteAttack;

		MMActor.AnimationController.Play("Attack" + MMActor.idleNum, false, true, false);

		// Firing waits for a particular frame of the attack clip rather than its start.
		MMActor.AnimationController.GetClipByName("Attack" + MMActor.idleNum).anim.OnEnterFrame += AnimationOnEnterFrameExecuteAttack;

		switch(projectedShotPattern)
		{
		case MagicManProjectileAttack.ShotPatterns.FourShotsFourDirections:
			Audio.PlaySoundEffect("sfx_boss_magicman_attack1");
			break;
		case MagicManProjectileAttack.ShotPatterns.EightShotsEightDirections:
			Audio.PlaySoundEffect("sfx_boss_magicman_attack1");
			break;
		case MagicManProjectileAttack.ShotPatterns.BounceEightByEight:
			Audio.PlaySoundEffect("sfx_boss_magicman_attack2");
			break;
		}
	}

	private void AnimationOnEnterFrameExecuteAttack(int obj)
	{
		// Bullets spawn on frame 6; other frames are ignored and the handler stays attached until
		// then.
		if(obj == 6)
		{
			MMActor.AnimationController.GetClipByName("Attack" + MMActor.idleNum).anim.OnEnterFrame -= AnimationOnEnterFrameExecuteAttack;

			switch(projectedShotPattern)
			{
			case ShotPatterns.FourShotsFourDirections:
				FourByFourProjectileAttack();
				break;
			case ShotPatterns.EightShotsEightDirections:
				EightByEightProjectileAttack();
				break;
			case ShotPatterns.BounceEightByEight:
				BounceProjectileAttack();
				break;
			}
		}
	}

	

	private void AnimationFinishedExecuteAttack( AfterEffectAnimation obj)
	{
		// Runs only after the final cycle; taking this behavior out of the actor's collection ends
		// the barrage.
		MMActor.AnimationController.GetClipByName("Attack" + MMActor.idleNum).anim.OnComplete -= AnimationFinishedExecuteAttack;

		//Exit this behavior
		MMActor.BehaviorCollection.Remove(this);
	}

	private void FinishExecuteAttack()
	{
		//Run this at the very end of the last attack that occurs in the projectileattack
		timesAttackExecuted++;

		if(!bouncingProjectile)
		{
			// Example: with Barrage 3 the first two cycles each schedule the next through the
			// delay, and the third waits for the attack clip to end.
			if(timesAttackExecuted >= MMActor.Barrage)
			{
				MMActor.AnimationController.GetClipByName("Attack" + MMActor.idleNum).anim.OnComplete += AnimationFinishedExecuteAttack;
			}
			else if(timesAttackExecuted < MMActor.Barrage)
			{
				MMActor.StartCoroutine( DelayBeforeAttackingAgain() );
			}
		}
		else if(bouncingProjectile)
		{
			// The bounce barrage's cycle limit is half of Barrage as computed here.
			if(timesAttackExecuted >= Mathf.CeilToInt(MMActor.Barrage/2))
			{
				MMActor.AnimationController.GetClipByName("Attack" + MMActor.idleNum).anim.OnComplete += AnimationFinishedExecuteAttack;
			}
			else if(timesAttackExecuted < Mathf.CeilToInt(MMActor.Barrage/2))
			{
				MMActor.StartCoroutine( DelayBeforeAttackingAgain() );
			}
		}
	}

	private IEnumerator DelayBeforeAttackingAgain()
	{
		yield return new WaitForSeconds(delayBetweenSubsequentAttacks);

		SetUpAttack();
	}
	
	private void FourByFourProjectileAttack()
	{
		for (int i = 0; i < 4; i++) 
		{
			//Get bullet projectile
			//Position right in fron of the MMActor
			GameObject bullet = GetProjectile ();
			// Each bullet is created inactive, placed on the boss, then enabled, so OnEnable
			// records this spawn point before InitializeBullet sets its heading.
			bullet.transform.position = MMActor.transform.position;
			bullet.SetActive(true);

			//Initialize Bullet
			
			//send in the angle divided 360 by the amount of times you shoot
			//four times, each bullet should have 90 degree variance
			MagicManBullet newBullet = bullet.GetComponent<MagicManBullet>();
			// Angles 0, 90, 180 and 270 send bullets right, up, left and down.
			newBullet.InitializeBullet(normalProperties, (90) * i);
		}

		FinishExecuteAttack();
	}

	private void EightByEightProjectileAttack()
	{
		for (int i = 0; i < 8; i++) 
		{
			//Get bullet projectile
			//Position right in fron of the MMActor
			GameObject bullet = GetProjectile ();
			bullet.transform.position = MMActor.transform.position;
			bullet.SetActive(true);

			//Initialize Bullet
			
			//send in the angle divided 360 by the amount of times you shoot
			//eight times, each bullet should have 45 degree variance
			MagicManBullet newBullet = bullet.GetComponent<MagicManBullet>();
			// Angles run from 0 to 315 in steps of 45.
			newBullet.InitializeBullet(normalProperties, (45) * i);
		}

		FinishExecuteAttack();
	}

	private void BounceProjectileAttack()
	{
		// One random offset per volley widens every gap; for example, an offset of 10 gives angles
		// 0, 55, 110 and so on up to 385.
		float angleOffSet = UnityEngine.Random.Range(0f, 15f);

		for (int i = 0; i < 8; i++) 
		{
			//Get bullet projectile
			//Position right in fron of the MMActor
			GameObject bullet = GetBounceProjectile ();
			bullet.transform.position = MMActor.transform.position;
			bullet.SetActive(true);

			//Initialize Bullet
			
			//eight times, each bullet 45 degrees plus a random offset apart
			MagicManBounceBullet newBullet = bullet.GetComponent<MagicManBounceBullet>();
			newBullet.InitializeBullet(bounceProperties, (45 + angleOffSet) * i);
		}

		FinishExecuteAttack();
	}
	
	private GameObject GetProjectile()
	{
			return CreateNewProjectile ();
	}

	private GameObject GetBounceProjectile()
	{
			return CreateNewBounceProjectile ();
	}
	
	private GameObject CreateNewProjectile()
	{
		// A new instance is made for every shot; bullets destroy themselves in Die.
		GameObject bullet = (GameObject)MonoBehaviour.Instantiate( normalProperties.projectileObject ) as GameObject;
		
		//Make sure it's disbaled first
		bullet.SetActive (false);
		
		return bullet;
	}

	private GameObject CreateNewBounceProjectile()
	{
		GameObject bullet = (GameObject)MonoBehaviour.Instantiate( bounceProperties.projectileObject ) as GameObject;
			
		//Make sure it's disbaled first
		bullet.SetActive (false);
		
		return bullet;
	}
}
