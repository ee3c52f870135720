/*
 * Handles damage taken by a bounce bullet. Each hit marks the bullet as hurt for hurtDuration
 * seconds and applies the damage to its Health. The first time hit points drop to zero or below,
 * it plays a small explosion and hands off to MagicManBullet.Die.
 */
using UnityEngine;
using System.Collections;

public class BounceBulletReactToDamage : MonoBehaviour, ReactToDamage
{
    private MagicManBullet       MMBullet;
    private Health                  health;
    private ParticleSystemManager    psm;

    private bool       hurt;
    private bool deathTriggered;

    public float     hurtDuration = .5f;

    public void Awake()
    {
        MMBullet = GetComponent<MagicManBullet>();
        health   = GetComponent<Health>();

        // Register particle systems
        psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
        psm.RegisterEffect("MiniDeathExplosion", ParticleSystemManager.ParticleTypes.NPCs);
    }

    public void React(DamageEventArgs args)
    {
        IsHurt = true;

        // Stopping the named coroutine before restarting it means repeated hits extend the hurt
        // window instead of stacking timers. StopCoroutine by string only matches coroutines that
        // were started by string, as they are here.
        StopCoroutine("HurtTimer");
        StartCoroutine("HurtTimer");

        // Take damage and check for death
        health.TakeDamage(args);
        if ( health.CurrentHitPoints <= 0 && !deathTriggered)
        {
            // deathTriggered keeps Die from running twice when more hits arrive after hit points
            // are already at zero.
            deathTriggered = true;
            IsHurt = false;

            this.Die();
            return;
        }
    }

    private IEnumerator HurtTimer()
    {
        // Wait for timer to run out
        yield return new WaitForSeconds(hurtDuration);

        IsHurt = false;
    }

   public void Die()
   {
        psm.Play("MiniDeathExplosion", transform);
        MMBullet.Die();
   }
    

   #region Properties

    public bool IsHurt
    {
        get { return hurt; }
        set { hurt = value; }
    }

    #endregion
}
