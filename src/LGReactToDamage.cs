/*
 * Applies hits to the boss and ignores lava and crush damage. Other hits mark it hurt and switch
 * off its contact damage for a while, then go to Health, multiplied while the boss is stuck in the
 * ground. When hit points first reach zero, a death coroutine ends any chew, clears the states,
 * plays Death, opens the boss door and records the defeat. Die then plays the explosion and
 * destroys the object once the clip stops.
 */
using UnityEngine;
using System.Collections;

public class LGReactToDamage : MonoBehaviour, ReactToDamage 
{
	public float hurtDuration = 0.5f;
	private float contactDamageDisabledDuration = 0.75f;
	public float damageMultiplierWhileStuck;
	
	private bool hurt;
	private Health health;
	private LemongrabAIActor LGActor;
	private ContactDamage contactDamage;
	
	private ParticleSystemManager psm;
	bool dead;
	
	public void Awake()
	{
		health = GetComponent<Health>();
		LGActor = GetComponent<LemongrabAIActor>();
		contactDamage = GetComponentInChildren<ContactDamage>();
		
		// The particle manager is created and the explosion registered here so that Die can play
		// it.
		psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
		psm.RegisterEffect("BossDeath_Explosion", ParticleSystemManager.ParticleTypes.NPCs);
	}
	
	public void React(DamageEventArgs args)
	{
		if(args.DamageType == DamageEventArgs.DamageTypes.Lava || args.DamageType == DamageEventArgs.DamageTypes.Crush)
		{
			return;
		}
		IsHurt = true;
		contactDamage.isActive = false;
		StopCoroutine("HurtTimer");
		if(!dead) StartCoroutine("HurtTimer");
		DamageEventArgs realArgs = new DamageEventArgs(args);
		if (LGActor.stuckInGround)
		{
			// With a multiplier of 2, a 3-point hit taken while stuck costs 6 points.
			realArgs.DamageAmount *= damageMultiplierWhileStuck;
		}
		// Invincibility damage is replaced by the frame time, so each such hit costs about 0.017
		// at 60 frames per second.
		if(realArgs.DamageType == DamageEventArgs.DamageTypes.Invincibility)
			realArgs.DamageAmount = Time.deltaTime;
		health.TakeDamage(realArgs);
		
		string[] lgHurtSounds = {"sfx_boss_lemongrab_hurt1", "sfx_boss_lemongrab_hurt2"};
		if(Random.Range(0f,1f) > 0.5f)Audio.PlaySoundEffect( lgHurtSounds[Random.Range(0,lgHurtSounds.Length)] );
		
		if(health.CurrentHitPoints <= 0 && !dead)
		{
			dead = true;
			StopCoroutine("HurtTimer");
			contactDamage.isActive = false;
			StartCoroutine("StartDeath");
		}
	}	
	
	private IEnumerator StartDeath()
	{
		// If the boss dies mid-chew, the captive is spat out first and given 0.2 seconds before
		// the state stack is cleared.
		if(LGActor.StateCollection.Peek() == LGActor.ValidStates[ActorStateType.LGChew])
		{
			LemongrabChew chew = (LemongrabChew)LGActor.ValidStates[ActorStateType.LGChew];
			chew.FinishChewing();
			yield return new WaitForSeconds(0.2f);
		}
		Audio.PlaySoundEffect("sfx_boss_lemongrab_death");
		IsHurt = false;
		LGActor.StateCollection.Clear();
		LGActor.AnimationController.Play("Death", true, false, true);
		GameHUD.manager.CallOpenBossDoor();
		StartCoroutine(FinishDeathAnimation());
		if(GetComponent<GUID>() != null)
		{
			GameSaveData.AddToDeaftedBoss( GetComponent<GUID>().ID );
		}
		Game.UnlockAchievementId("ATGW_nohopelemondope");
	}
	
	private IEnumerator HurtTimer()
	{
		yield return new WaitForSeconds(hurtDuration);
		IsHurt = false;
		// Contact damage returns contactDamageDisabledDuration after the hurt flag clears, which
		// is 1.25 seconds after the last hit with the defaults; any new hit restarts this count.
		yield return new WaitForSeconds(contactDamageDisabledDuration);
		contactDamage.isActive = true;
	}

	private IEnumerator FinishDeathAnimation()
	{
		while(LGActor.AnimationController.IsClipPlaying("Death"))
		{
			yield return null;
		}
		Die();
	}

	public void Die()
	{
		Game.IncreaseKilledEnemies();
		CameraController.manager.ZoomToOriginal(0.5f);
		psm.Play("BossDeath_Explosion", LGActor.transform);
		Destroy(gameObject);
	}
	
	public bool IsHurt
	{ 
		get { return hurt; }
		set { hurt = value; }
	}
}
