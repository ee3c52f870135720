/*
 * Handles every hit the boss takes: it filters damage types, runs a short hurt window that also
 * pauses contact damage, and forwards the damage to Health. On the first drop to zero hit points
 * it freezes the boss, clears its states, behaviors and icicles, opens the boss door and records
 * the defeat. Die runs only when the Death clip's OnComplete fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GiantGunterReactToDamage : MonoBehaviour, ReactToDamage {
    private bool hurt = false;
    private bool deathTriggered = false;
    private Health health;
    private GiantGunterAIActor GGActor;
    private ParticleSystemManager psm;

    public ContactDamage contactDamage;

    public float hurtDuration = 0.5f;
    private float contactDamageDisabledDuration = 0.75f;

	public void Awake()
	{
        health = GetComponent<Health>();
        GGActor = GetComponent<GiantGunterAIActor>();
        psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
        psm.RegisterEffect("BossDeath_Explosion", ParticleSystemManager.ParticleTypes.NPCs);
	}

	public void React(DamageEventArgs args)
	{
		// Lava and Crush hits are ignored entirely: they cause no hurt state and no health loss.
		if (args.DamageType == DamageEventArgs.DamageTypes.Lava || args.DamageType == DamageEventArgs.DamageTypes.Crush)
		{
			return;
		}
		this.IsHurt = true;
        if(!GGActor.isPursuingPlayer)
        { 
		    // While the boss chases the player for the laser, contact damage stays on during the
		    // hurt window.
		    contactDamage.isActive = false;
        }
		// Restarting by name resets the window on each new hit; StopCoroutine with a string stops
		// only coroutines that were started with the same string.
		base.StopCoroutine("HurtTimer");
		base.StartCoroutine("HurtTimer");
		if (args.DamageType == DamageEventArgs.DamageTypes.Invincibility)
		{
			// Invincibility damage becomes one frame's delta time, for example about 0.0167 at 60
			// frames per second.
			args.DamageAmount = Time.deltaTime;
		}

		this.health.TakeDamage(args);

        if (args.DamageType == DamageEventArgs.DamageTypes.BounceDamage &&
             !GGActor.BehaviorCollection.Contains(GGActor.ValidBehaviors[AIBehavior.GiantGunterSlide]))
        {
            GGActor.GunterBouncedOn();
        }

		// deathTriggered makes this block run only once, even when later hits arrive with health
		// already at or below zero.
		if(health.CurrentHitPoints <= 0f && !deathTriggered)
        {
            deathTriggered = true;
			this.IsHurt = false;
			base.StopCoroutine("HurtTimer");
			contactDamage.isActive = false;
            GGActor.StateCollection.Clear();
            GGActor.AnimationController.Play("Death", true, false, true);
			GGActor.Collider2D.enabled = false;
			GGActor.Rigidbody2D.gravityScale = 0f;
			GGActor.Rigidbody2D.velocity = Vector2.zero;
			GGActor.SetInputVelocityX(0f, 0f);
            GGActor.DestroyLooseIcicles();
            GGActor.EmptyIcicleQueue();
            GameHUD.manager.CallOpenBossDoor();
            GGActor.BehaviorCollection.Clear();
            GGActor.AnimationController.GetClipByName("Death").anim.OnComplete += FinishDeathAnimation;
            Audio.PlaySoundEffect("sfx_boss_gunter_death");

            if(GetComponent<GUID>() != null)
            {
                GameSaveData.AddToDeaftedBoss(GetComponent<GUID>().ID);
            }
		}
	}

    private void FinishDeathAnimation(AfterEffectAnimation obj)
    {
        Die();
    }

	private IEnumerator HurtTimer()
	{
        yield return new WaitForSeconds(hurtDuration);
		IsHurt = false;
		// With the default values, contact damage returns 1.25 seconds after the last hit, unless
		// the slide is active, since the slide switches contact damage itself.
		yield return new WaitForSeconds(contactDamageDisabledDuration);
        if(!GGActor.BehaviorCollection.Contains(GGActor.ValidBehaviors[AIBehavior.GiantGunterSlide]))
        {
		    contactDamage.isActive = true;
        }
	}

    public void Die()
    {
        GGActor.DestroyAllInactiveIcicles();
        Game.IncreaseKilledEnemies();
        CameraController.manager.ZoomToOriginal(0.5f);

        psm.Play("BossDeath_Explosion", GGActor.transform);
        Destroy(gameObject);
    }

	public bool IsHurt
	{
		get
		{
			return this.hurt;
		}
		set
		{
			this.hurt = value;
		}
	}
}
