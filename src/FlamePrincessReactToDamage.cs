/*
 * Damage receiver for the fire character. When a hit gets through, it clears states above priority
 * 0, gives the hurt state the damage data before pushing it, applies the damage, flashes while she
 * is alive and plays a death sound when health runs out.
 */
using UnityEngine;

public class FlamePrincessReactToDamage : MonoBehaviour, ReactToDamage
{
    Health health;
    Actor actor;

    float lastTimeHit;

    bool hurt;

    public string[] deathClipNames = new string[] { "sfx_character_flameprincess_death1" };
    public float invincibilityTimeWhileHurt = 2f;

    public void Awake()
    {
        health = GetComponent<Health>();
        actor = GetComponent<Actor>();
    }

    public void React(DamageEventArgs args)
    {
        // Every hit is dropped while both the CampaignGameStart and StoryModeIntro managers exist.
        if (CampaignGameStart.manager != null && StoryModeIntro.manager != null)
        {
            return;
        }

        // A hit must come more than invincibilityTimeWhileHurt after the last accepted one (2 by
        // default, so hits at 10 and 11.5 cause one reaction), with no invincibility active and a
        // damage type other than Fire or Lava.
        if (Time.time - lastTimeHit > invincibilityTimeWhileHurt && !health.IsInvincible
            && args.DamageType != DamageEventArgs.DamageTypes.Fire
            && args.DamageType != DamageEventArgs.DamageTypes.Lava)
        {
            lastTimeHit = Time.time;

            //Hurt The Player
            actor.StateCollection.ClearExceptPriority0();
            ((FlamePrincessHurt)actor.ValidStates[ActorStateType.Hurt]).Initialize(args);
            actor.StateCollection.Push(actor.ValidStates[ActorStateType.Hurt]);

            health.TakeDamage(args);

            //Flash
            if (GetComponent<FlashOnDamage>() && health.IsAlive && gameObject.activeSelf)
            {
                GetComponent<FlashOnDamage>().StartBlink(8);
            }

            if (!health.IsAlive)
            {
                Audio.PlaySoundEffect(deathClipNames[Random.Range(0, deathClipNames.Length)]);
            }
        }
    }

    public bool IsHurt
    {
        get { return hurt; }
        set { hurt = value; }
    }
}
